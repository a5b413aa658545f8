/*
 * Spawns a visible marker above each grid cell that the Obstacle_Data asset flags as blocked, once
 * at start. Markers are copies of either the assigned prefab or a generated red sphere. Each is
 * placed at its cell index times spacing plus the x, y and z offsets, and is parented to this
 * object. Markers only line up with the board when spacing matches the grid's.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    [Tooltip("Scriptable object holding obstacle grid data")]
    public Obstacle_Data obstacleData; 
    
    [Tooltip("Vertical offset so the obstacle appears above the grid tile")]
    public float obstacleYOffset = 1.0f;
    
    [Tooltip("Spacing between grid cells (should match your grid generator spacing)")]
    public float spacing = 1.1f;
    
    [Tooltip("Optional prefab for the obstacle. If none assigned, a red sphere will be created.")]
    public GameObject obstaclePrefab;

    [Tooltip("Horizontal offset along the X-axis for positioning obstacles")]
    public float xOffset = 0f;

    [Tooltip("Horizontal offset along the Z-axis for positioning obstacles")]
    public float zOffset = 0f;

    void Start()
    {
        if (obstacleData == null)
        {
            Debug.LogError("ObstacleData is not set on ObstacleManager!");
            return;
        }

        // creates a default red sphere if no prefab is provided
        if (obstaclePrefab == null)
        {
            // The generated sphere stays in the scene as an inactive template, hidden while its
            // copies are shown.
            obstaclePrefab = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            Renderer renderer = obstaclePrefab.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.material = new Material(Shader.Find("Standard"));
                renderer.material.color = Color.red;
            }
            // Hide the default prefab (it will be used as a template)
            obstaclePrefab.SetActive(false);
        }

        // spawns obstacles on tiles flagged as obstacles in the data.
        for (int gridY = 0; gridY < obstacleData.gridHeight; gridY++)
        {
            for (int gridX = 0; gridX < obstacleData.gridWidth; gridX++)
            {
                // Row-major index matching Obstacle_Data: with width 10, cell (3, 2) reads element
                // 23.
                int index = gridY * obstacleData.gridWidth + gridX;
                if (obstacleData.obstacleGrid[index])
                {
                    // With spacing 1.1, zero x and z offsets and a y offset of 1, cell (3, 2) gets
                    // a marker at (3.3, 1, 2.2).
                    Vector3 position = new Vector3(gridX * spacing, 0, gridY * spacing) + new Vector3(xOffset, obstacleYOffset, zOffset);
                    GameObject obstacleInstance = Instantiate(obstaclePrefab, position, Quaternion.identity, transform);
                    // Copies of an inactive template start inactive, so each copy is switched on
                    // explicitly.
                    obstacleInstance.SetActive(true);
                }
            }
        }
    }
}
