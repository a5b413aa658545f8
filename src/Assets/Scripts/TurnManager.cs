/*
 * Alternates player and enemy phases in a coroutine loop started at Start. In the player phase it
 * waits until the PlayerController reports HasMoved. It then runs each EnemyAI's TakeTurn in array
 * order, waiting for each enemy to stop moving before the next, and then hands the turn back and
 * clears the player's move flag. Other scripts read IsPlayerTurn through the static Instance to
 * gate input.
 */
using System.Collections;
using UnityEngine;

public class TurnManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start or Update reads it.
    /// </summary>
    public static TurnManager Instance;

    [Tooltip("Assign the PlayerController component (or its GameObject)")]
    public PlayerController pc;
    
    [Tooltip("Assign all EnemyAI components in the scene")]
    public EnemyAI[] e_AIs;

    private bool isPlayerTurn = true;
    public bool IsPlayerTurn => isPlayerTurn;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(turnCycle());
    }

    IEnumerator turnCycle()
    {
        while (true)
        {
            if (isPlayerTurn)
            {
                Debug.Log("Player Turn active. Awaiting player's move.");
                yield return new WaitUntil(() => pc.HasMoved());
                Debug.Log("Player moved!! Ending player's turn.");
                isPlayerTurn = false;
            }
            else
            {
                Debug.Log("Enemy Turn active");
                // each enemy takes its turn in order
                foreach (EnemyAI enemy in e_AIs)
                {
                    enemy.TakeTurn();
                    // TakeTurn starts its movement coroutine, which sets the moving flag before
                    // yielding, so this wait covers the whole step.
                    yield return new WaitUntil(() => !enemy.IsMoving());
                }
                Debug.Log("Enemy Turn ended. Switching back to Player Turn.");
                isPlayerTurn = true;
                // Clearing the flag keeps the next player-phase wait from passing at once on the
                // previous move.
                pc.resetMoveFlag();
            }

            // Yields one frame between phases.
            yield return null; 
        }
    }

    /// <summary>
    /// Lets the player end the phase early; the loop itself still advances only once HasMoved is
    /// true.
    /// </summary>
    public void endPlayerTurn()
    {
        isPlayerTurn = false;
    }
}
