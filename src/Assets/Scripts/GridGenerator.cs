/*
 * Builds the board once at start: a gridWidth by gridHeight field of block prefab copies laid out
 * on the x-z plane and parented to this object. Each block carries a Tile recording its column and
 * row, so hovers and clicks on a block can be mapped back to grid indices.
 */
using UnityEngine;

public class GridGenerator : MonoBehaviour
{
    [Header("Grid Settings")]
    public int gridWidth = 10;
    public int gridHeight = 10;
    public float spacing = 1.1f; 

    [Header("Prefab Settings")]
    public GameObject blockPrefab;

    void Start()
    {
        if (blockPrefab == null)
        {
            Debug.LogError("Block prefab not assigned in the inspector!");
            return;
        }

        // Loop through the grid dimensions and instantiate blocks.
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                // The loop's y index runs along world z; with spacing 1.1, cell (3, 2) lands at
                // (3.3, 0, 2.2).
                Vector3 position = new Vector3(x * spacing, 0, y * spacing);
                GameObject block = Instantiate(blockPrefab, position, Quaternion.identity, transform);
                
                // Attach a Tile component and assign grid indices.
                Tile tile = block.GetComponent<Tile>();
                // A Tile is added only when the prefab lacks one, so a prefab's own Tile is reused
                // rather than duplicated.
                if (tile == null)
                {
                    tile = block.AddComponent<Tile>();
                }
                
                tile.gridX = x;
                tile.gridY = y;
            }
        }
    }
}
