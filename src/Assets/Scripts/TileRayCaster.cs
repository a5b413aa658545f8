/*
 * Each frame, casts a ray from the mouse through the camera and shows the grid indices of the
 * hovered Tile in a text label. The label is cleared when nothing is hit or the hit collider has
 * no Tile.
 */
using UnityEngine;
using TMPro;

public class TileRayCaster : MonoBehaviour
{
    public Camera cam;
    public TMP_Text infoText;
    void Start()
    {
        // Falls back to the scene's main camera when none is assigned.
        if (cam == null)
            cam = Camera.main;
    }

    void Update()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
            // get reference to Tile component
            Tile tile = hit.collider.GetComponent<Tile>();
            if (tile != null)
            {
                infoText.text = string.Format("Tile: [{0}, {1}]", tile.gridX, tile.gridY);
            }
            else
            {
                infoText.text = "";
            }
        }
        else
        {
            infoText.text = "";
        }
    }
}
