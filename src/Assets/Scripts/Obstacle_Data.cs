/*
 * Stores the obstacle map as a flat bool array in a ScriptableObject asset, with bounds-checked
 * reads and writes by column and row.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObstacleData", menuName = "Grid/Obstacle Data")]
public class Obstacle_Data : ScriptableObject
{
    // grid dimensions
    public int gridWidth = 10;
    public int gridHeight = 10;

    // 1D array size = gridWidth * gridHeight
    // True means 'blocked', false means 'open'
    public bool[] obstacleGrid = new bool[100]; 

    // 2D-to-1D indexing
    public bool GetObstacle(int x, int y)
    {
        // Out-of-range cells log an error and read as open, so a probe past the edge gets false
        // rather than an exception.
        if(x < 0 || x >= gridWidth || y < 0 || y >= gridHeight)
        {
            Debug.LogError("Out of bounds");
            return false;
        }
        // Row-major: with width 10, (4, 1) maps to element 14.
        return obstacleGrid[y * gridWidth + x];
    }

    public void SetObstacle(int x, int y, bool value)
    {
        if (x < 0 || x >= gridWidth || y < 0 || y >= gridHeight)
        {
            Debug.LogError("Out of bounds");
            return;
        }
        obstacleGrid[y * gridWidth + x] = value;
    }
}
