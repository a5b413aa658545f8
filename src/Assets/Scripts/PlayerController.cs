using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves either through MoveTo, stepped in Update, or through a path coroutine; followingPath keeps
/// Update from also moving during the coroutine.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Player Model Settings")]
    [Tooltip("Assign the player model prefab here")]
    public GameObject playerMod;

    [Header("Movement Settings")]
    [Tooltip("Speed at which the player moves between tiles")]
    public float movementSpeed = 3f;

    [Header("Grid Settings")]
    [Tooltip("Spacing between tiles (should match the grid generator spacing)")]
    public float spacing = 1.1f;

    [Header("Rotation Settings")]
    [Tooltip("Rotation offset for aligning the player model")]
    public Vector3 rotationOffset = Vector3.zero; // Adjust this value in the Inspector for alignment

    [Tooltip("Horizontal offset along X-axis for grid alignment")]
    public float xOffset = 0f;
    [Tooltip("Vertical offset along Y-axis for grid alignment")]
    public float yOffset;
    [Tooltip("Horizontal offset along Z-axis for grid alignment")]
    public float zOffset = 0f;

    private Vector3 targetPosition;
    private bool isMoving = false;
    /// <summary>
    /// TurnManager waits for this to become true and clears it through resetMoveFlag after the
    /// enemy phase.
    /// </summary>
    private bool hasMoved = false;
    private bool followingPath = false;

    void Start()
    {
        if(playerMod == null)
        {
            Debug.LogError("Player model prefab not assigned in the Inspector!");
            return;
        }

        // Instantiate the player model at the PlayerController's position
        GameObject modelInstance = Instantiate(playerMod, transform.position, Quaternion.identity, transform);

        // aligns the player model to match the offsets
        modelInstance.transform.localPosition = Vector3.zero;

        // Offsets are applied to the root once here and again to every target, so the player sits
        // at tile centre plus offset.
        Vector3 offsetPos = transform.position;
        offsetPos.x += xOffset;
        offsetPos.y += yOffset;
        offsetPos.z += zOffset;
        transform.position = offsetPos;
        // The model is a child, so it inherits this rotation.
        transform.rotation = Quaternion.Euler(rotationOffset);

        // Initialize target position and movement flag
        targetPosition = transform.position;
        hasMoved = false; // Reset movement flag at start
    }

    void Update()
    {
        if (TurnManager.Instance == null)
        {
            Debug.LogWarning("TurnManager instance not found! Player input is disabled until TurnManager is added.");
            return;
        }
        
        // If it's not the player's turn, ignore player input.
        if (!TurnManager.Instance.IsPlayerTurn)
        {
            return;
        }

        // Continue moving if currently en route to the target set by MoveTo.
        if (isMoving && !followingPath)
        {
            MoveToTarget();
        }
    }

    void MoveToTarget()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
        {
            isMoving = false;
            // The flag ensures endPlayerTurn is called once per arrival.
            if (!hasMoved)
            {
                hasMoved = true;
                // Notify the TurnManager if it exists.
                if (TurnManager.Instance != null)
                {
                    TurnManager.Instance.endPlayerTurn();
                }
            }
        }
    }

    // Sets the target position (from TileSelector) and begins moving.
    public void MoveTo(Vector3 newPosition)
    {
        // Callers pass raw tile centres; offsets are added here.
        targetPosition = new Vector3(newPosition.x + xOffset, newPosition.y + yOffset, newPosition.z + zOffset);
        isMoving = true;
        hasMoved = false; // Reset flag until reaching the tile.
    }

    // Follow the path coroutine. Tile by tile, will stop when reaching the end
    public void MoveAlongPath(List<Vector3> path)
    {
        // Does not reset hasMoved, so the turn ends on arrival only if it was already false. An
        // empty path ends it at once.
        StartCoroutine(FollowPath(path));
    }

    private IEnumerator FollowPath(List<Vector3> path)
    {
        isMoving = true;
        followingPath = true;
        foreach(Vector3 tile in path)
        {
            targetPosition = new Vector3(tile.x + xOffset, tile.y + yOffset, tile.z + zOffset);
            while(Vector3.Distance(transform.position, targetPosition) > 0.01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeed * Time.deltaTime);
                yield return null;
            }
        }

        isMoving = false;
        followingPath = false;
        if (!hasMoved)
        {
            hasMoved = true;
            // Notify the TurnManager if it exists.
            if (TurnManager.Instance != null)
            {
                TurnManager.Instance.endPlayerTurn();
            }
        }
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    public bool HasMoved()
    {
        return hasMoved;
    }

    /// <summary>
    /// Called by TurnManager after all enemies have moved.
    /// </summary>
    public void resetMoveFlag()
    {
        hasMoved = false;
    }
}
