/*
 * Turns a left click on a board tile into a move order for the player during the player's turn.
 * The clicked Tile's indices are first checked against the obstacle data. An open tile is then
 * converted to a world position and passed to PlayerController.MoveTo, which moves straight there
 * rather than along a path.
 */
using UnityEngine;

public class TileSelector : MonoBehaviour
{
    public float spacing = 1.1f;
    public Camera cam;
    public PlayerController player;
    public Obstacle_Data obs_dat;

    /// <summary>
    /// Clicks are ignored while the player is moving, when no TurnManager exists, or during the
    /// enemy phase, so a turn takes one move order at a time.
    /// </summary>
    void Update()
    {
        // only handle clicks on the player's turn and when not moving
        if (player.IsMoving() || TurnManager.Instance == null || !TurnManager.Instance.IsPlayerTurn)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            handleClick();
        }
    }

    void handleClick()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
            Tile tileComponent = hit.collider.GetComponent<Tile>();
            if(tileComponent != null)
            {
                // check if the tile is an obstacle
                if(obs_dat.GetObstacle(tileComponent.gridX, tileComponent.gridY))
                {
                    Debug.Log("Tile is blocked by an obstacle. Movement denied.");
                    return;
                }
                
                // call the player's MoveTo method 
                Vector3 targetWorldPos = new Vector3(tileComponent.gridX * spacing, 0, tileComponent.gridY * spacing);
                // The target sits at y 0 with x and z taken from indices times spacing, so (2, 3)
                // gives (2.2, 0, 3.3) for spacing 1.1; MoveTo then adds the player's own offsets.
                player.MoveTo(targetWorldPos);
            }
        }
    }
}
