using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid searches over Obstacle_Data; all bounds come from obs_dat.
/// </summary>
public class PathFinding : MonoBehaviour
{
    public Obstacle_Data obs_dat;
    
    [Header("Grid Settings")]
    public int gridWidth = 10;
    public int gridHeight = 10;
    public float spacing = 1.1f;

    // converts world position to grid se that gridlocking is maintaimed
    private Vector2Int GetGridIndices(Vector3 worldPosition)
    {
        // Clamping maps any position outside the grid to the nearest edge cell, so IsBlocked there
        // reports that cell.
        int x = Mathf.RoundToInt(worldPosition.x / spacing);
        int z = Mathf.RoundToInt(worldPosition.z / spacing);
        
        x = Mathf.Clamp(x, 0, obs_dat.gridWidth - 1);
        z = Mathf.Clamp(z, 0, obs_dat.gridHeight - 1);
        
        return new Vector2Int(x, z);
    }

    // converts grid indicies to world position that would maintatin grid alignment 
    private Vector3 GetWorldPosition(Vector2Int indices, float yValue)
    {
        // indices.y is the z index; y comes from the caller.
        return new Vector3(indices.x * spacing, yValue, indices.y * spacing);
    }

    // Finds path from start to target using BFS so that obstacle will be avoided
    public List<Vector3> FindPath(Vector3 start, Vector3 target)
    {
        List<Vector3> path = new List<Vector3>();

        // These are grid index-based coordinates of the start and target tiles (BFS initialization)
        Vector2Int startTile = GetGridIndices(start);
        Vector2Int targetTile = GetGridIndices(target);

        Queue<Vector2Int> queue = new Queue<Vector2Int>();
        queue.Enqueue(startTile);

        Dictionary<Vector2Int, Vector2Int> cameFrom = new Dictionary<Vector2Int, Vector2Int>();
        // Mapping start to itself marks it visited and stops the walk back below.
        cameFrom[startTile] = startTile;

        bool foundTarget = false;
        
        // defines the four cardinal directions: right, left, forward, backward
        Vector2Int[] directions = new Vector2Int[]
        {
            new Vector2Int(1, 0),  
            new Vector2Int(-1, 0), 
            new Vector2Int(0, 1),  
            new Vector2Int(0, -1)  
        }; 

        // performs breadth-first search
        while (queue.Count > 0)
        {
            Vector2Int current = queue.Dequeue();

            if (current == targetTile)
            {
                foundTarget = true;
                break;
            }

            // Neighbour order decides which of several equally short paths is returned.
            foreach (Vector2Int dir in directions)
            {
                Vector2Int neighbor = new Vector2Int(current.x + dir.x, current.y + dir.y);
                
                if (neighbor.x >= 0 &&
                    neighbor.x < obs_dat.gridWidth &&
                    neighbor.y >= 0 &&
                    neighbor.y < obs_dat.gridHeight &&
                    !obs_dat.GetObstacle(neighbor.x, neighbor.y) && // checks if tile is NOT an obstacle
                    !cameFrom.ContainsKey(neighbor))
                {
                    queue.Enqueue(neighbor);
                    cameFrom[neighbor] = current;
                }
            }
        }
  
        // Return an empty path if no route was found.
        if (!foundTarget)
        {
            Debug.LogWarning("No path found from start to target!");
            return path; // Return an empty path.
        }
    
        // gets valid path of tile indices from the target back to the start.
        List<Vector2Int> tilePath = new List<Vector2Int>();
        Vector2Int current2 = targetTile;
        // Each tile's entry points one step closer to start, so this ends.
        while (current2 != startTile)
        {
            tilePath.Add(current2);
            current2 = cameFrom[current2];
        }
        tilePath.Add(startTile);
        tilePath.Reverse();

        // converts each grid index to a world position
        foreach (Vector2Int tile in tilePath)
        {
            // Every waypoint takes start's y.
            Vector3 worldPos = GetWorldPosition(tile, start.y);
            path.Add(worldPos);
        }

        return path;
    }

    // Helper method: Returns true if the given world position is on an obstacle tile.
    public bool IsBlocked(Vector3 worldPosition)
    {
        Vector2Int indices = GetGridIndices(worldPosition);
        return obs_dat.GetObstacle(indices.x, indices.y);
    }
}
