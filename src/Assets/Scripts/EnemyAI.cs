using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns its model on a random open tile, then each turn moves at most one tile toward a free tile
/// beside the player.
/// </summary>
public class EnemyAI : MonoBehaviour, AI
{
    [Header("Enemy Settings")]
    [Tooltip("Enemy prefab to spawn")]
    public GameObject enemyPrefab;

    [Tooltip("Speed at which the enemy moves between tiles")]
    public float movementSpeed = 2f;
    [Tooltip("Spacing between tiles (must match the grid generator spacing)")]
    public float spacing = 1.1f;
    [Tooltip("Vertical offset for grid alignment")]
    public float yOffset = 0f;
    
    [Header("References")]
    [Tooltip("Reference to the player object")]
    public Transform player;
    [Tooltip("Pathfinding system reference")]
    public PathFinding pathfinding;

    /// <summary>
    /// TurnManager waits on IsMoving, and TakeTurn ignores calls while this is set.
    /// </summary>
    private bool isMoving = false;
    private Vector3 targetPosition;

    private void Start()
    {
        // attempts to look for a pathfinding component if not assigned already
        if(pathfinding == null)
        {
            pathfinding = FindObjectOfType<PathFinding>();
            if (pathfinding == null)
            {
                Debug.LogError("Pathfinding component not found in the scene!");
                return;
            }
        }

        // ensures the obstacle data is checked
        if(pathfinding.obs_dat == null)
        {
            Debug.LogError("ObstacleData is not assigned in the Pathfinding component!");
            return;
        }

        // attempts to spawn on a random unblocked tile
        if(enemyPrefab == null)
        {
            Debug.LogError("Enemy prefab not assigned in the Inspector!");
            return;
        }

        // Any early return above leaves the enemy at its scene position with no model spawned.
        Vector3? spawnPos = getRandomUnblockedTile();
        if(spawnPos == null)
        {
            Debug.LogError("No valid tiles to spawn the enemy!");
            return;
        }

        // spawns the enemy on the chosen tile
        transform.position = spawnPos.Value;
        GameObject enemyInstance = Instantiate(enemyPrefab, spawnPos.Value, Quaternion.identity, transform);
        enemyInstance.transform.localPosition = Vector3.zero;
    }
    public void TakeTurn()
    {
        // Returning without starting a coroutine lets TurnManager's IsMoving wait pass at once.
        if(isMoving || player == null)
        {
            return;
        }

        // Both snap to tile centres but keep their own y, which Is_Adjacent's 3D distance counts.
        Vector3 currentTile = GetGridPosition(transform.position);
        Vector3 playerTile = GetGridPosition(player.position);

        // checks whether the enemy is already on a tile adjacent to the player tile
        if (Is_Adjacent(currentTile, playerTile))
        {
            // already adjacent, no movement needed
            return;
        }

        // get adjacent tiles to the player
        List<Vector3> adjacentTiles = GetAdjacentTiles(playerTile);
        // Only a placeholder; bestDistance staying at MaxValue is what signals that nothing was
        // chosen.
        Vector3 bestAdjacentTile = Vector3.zero;
        float bestDistance = float.MaxValue;

        // find the adjacent tile closest to the enemy that's not blocked
        foreach (Vector3 tile in adjacentTiles)
        {
            if (!pathfinding.IsBlocked(tile))
            {
                // Straight-line distance, not path length; with strict less-than, ties keep the
                // earlier tile in east, west, north, south order.
                float distance = Vector3.Distance(currentTile, tile);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestAdjacentTile = tile;
                }
            }
        }

        // in case all adjacent tiles are blocked, the enemy stays put
        if(bestDistance == float.MaxValue)
        {
            return;
        }

        // get a path to the chosen adjacent tile and follow it
        List<Vector3> path = pathfinding.FindPath(currentTile, bestAdjacentTile);
        // path[0] is the current tile, so fewer than two entries means no route or already there.
        if(path == null || path.Count < 2)
        {
            return;
        }

        // just get the next step towards the target tile
        Vector3 nextStep = path[1];
        List<Vector3> singleStepPath = new List<Vector3> { nextStep };
        StartCoroutine(FollowPath(singleStepPath));
    }
    // helper methods
    private bool Is_Adjacent(Vector3 pos1, Vector3 pos2)
    {
        // Measured in 3D, so both positions must share y. With spacing 1.1, side neighbours give
        // exactly 1.1 and diagonals about 1.556.
        return Mathf.Approximately(Vector3.Distance(pos1, pos2), spacing);
    }

    /// <summary>
    /// converts any world position to the closest grid tile center (x-z plane)
    /// </summary>
    private Vector3 GetGridPosition(Vector3 worldPosition)
    {
        // Uses the obstacle asset's dimensions. Example: x 2.3 / 1.1 ≈ 2.09 rounds to 2, giving
        // 2.2; off-grid positions clamp to the edge tile.
        int gridW = pathfinding.obs_dat.gridWidth;
        int gridH = pathfinding.obs_dat.gridHeight;

        // calulcates grid indices
        int xIndex = Mathf.RoundToInt(worldPosition.x / spacing);
        int zIndex = Mathf.RoundToInt(worldPosition.z / spacing);

        xIndex = Mathf.Clamp(xIndex, 0, gridW - 1);
        zIndex = Mathf.Clamp(zIndex, 0, gridH - 1);

        // returns the center of that grid cell
        return new Vector3(xIndex * spacing, worldPosition.y, zIndex * spacing);
    }

    /// <summary>
    /// returns all valid 4-adjacent tiles (N, S, E, W) of a gridPosition
    /// </summary>
    private List<Vector3> GetAdjacentTiles(Vector3 gridPosition)
    {
        // Up to four tiles, two at a corner; list order decides ties in TakeTurn.
        List<Vector3> tiles = new List<Vector3>();

        int gridW = pathfinding.obs_dat.gridWidth;
        int gridH = pathfinding.obs_dat.gridHeight;

        // boundary checks
        float minX = 0f;
        float maxX = (gridW - 1) * spacing;
        float minZ = 0f;
        float maxZ = (gridH - 1) * spacing;

        // the north(+z), south(-z), east(+x), and west(-x)
        Vector3 north = new Vector3(gridPosition.x, gridPosition.y, gridPosition.z + spacing);
        Vector3 south = new Vector3(gridPosition.x, gridPosition.y, gridPosition.z - spacing);
        Vector3 east  = new Vector3(gridPosition.x + spacing, gridPosition.y, gridPosition.z);
        Vector3 west  = new Vector3(gridPosition.x - spacing, gridPosition.y, gridPosition.z);

        // adds if in boundaries
        if (east.x >= minX && east.x <= maxX && east.z >= minZ && east.z <= maxZ)
            tiles.Add(east);
        if (west.x >= minX && west.x <= maxX && west.z >= minZ && west.z <= maxZ)
            tiles.Add(west);
        if (north.z >= minZ && north.z <= maxZ && north.x >= minX && north.x <= maxX)
            tiles.Add(north);
        if (south.z >= minZ && south.z <= maxZ && south.x >= minX && south.x <= maxX)
            tiles.Add(south);

        return tiles;
    }

    /// <summary>
    /// picks a random tile center (x,z) that is NOT an obstacle, or null if none found.
    /// </summary>
    private Vector3? getRandomUnblockedTile()
    {
        // Scans every cell at y 0 and picks uniformly; null only when every cell is blocked or the
        // grid has no cells.
        List<Vector3> validTiles = new List<Vector3>();
        int gridW = pathfinding.obs_dat.gridWidth;
        int gridH = pathfinding.obs_dat.gridHeight;

        for (int x = 0; x < gridW; x++)
        {
            for (int z = 0; z < gridH; z++)
            {
                Vector3 checkPos = new Vector3(x * spacing, 0f, z * spacing);
                if (!pathfinding.IsBlocked(checkPos))
                {
                    validTiles.Add(checkPos);
                }
            }
        }

        if (validTiles.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so the index stays in range.
            int randomIndex = Random.Range(0, validTiles.Count);
            Vector3 chosen = validTiles[randomIndex];
            return new Vector3(chosen.x, chosen.y + yOffset, chosen.z);
        }

        return null;
    }

    private System.Collections.IEnumerator FollowPath(List<Vector3> path)
    {
        // Set for the whole walk so TakeTurn and TurnManager see the enemy as busy; an empty path
        // sets and clears it in the same call.
        isMoving = true;
        foreach (Vector3 waypoint in path)
        {
            targetPosition = waypoint;
            while (Vector3.Distance(transform.position, targetPosition) > 0.01f)
            {
                // MoveTowards never overshoots, so the 0.01 loop ends; speed is units per second
                // through deltaTime.
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeed * Time.deltaTime);
                yield return null;
            }
        }
        isMoving = false;
    }
    public bool IsMoving()
    {
        return isMoving;
    }
}
