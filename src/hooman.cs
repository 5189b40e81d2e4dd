/*
 * Lets the player drag a person onto the grid once. Pressing and dragging keep it under the cursor
 * on the z = 0 plane. On release it snaps onto a nearby free cell that is not the hole, marks that
 * cell as taken, makes every flower reconsider whom to chase, and then locks in place.
 */
using UnityEngine;

public class hooman : MonoBehaviour
{
    public gridCell tileImPlacedOn;
    public gameManager gameManager;
    public Camera mainCamera;
    public bool imDown;

    public void Awake()
    {
        gameManager = FindFirstObjectByType<gameManager>();
        mainCamera = FindFirstObjectByType<Camera>();
    }

    public void OnMouseDown()
    {
        if(imDown != true)
        {
            Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            transform.position = mousePos;
        }
    }

    public void OnMouseDrag()
    {
        if (imDown != true) { 
            Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            transform.position = mousePos;
        }
    }

    public void OnMouseUp()
    {
        foreach (var item in gameManager.allGridInScene)
        {
            // Cells more than 1.5 units away are ignored; if none qualifies, imDown stays false
            // and the person can be picked up again.
            if (Vector2.Distance(transform.position, item.transform.position) < 1.5f && item.IamHole != true && item.human == false)
            {
                transform.position = item.transform.position;
                tileImPlacedOn = item;
                item.human = true;
                foreach (var flower in gameManager.allFlowers)
                {
                    flower.calculateHoomans(this);
                }
                imDown = true;
            }
        }
    }


}
