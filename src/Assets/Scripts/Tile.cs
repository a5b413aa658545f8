using UnityEngine;

/// <summary>
/// Indices set by GridGenerator; gridY indexes world z.
/// </summary>
public class Tile : MonoBehaviour
{
    // grid coordinates for this tile
    public int gridX;
    public int gridY;
}
