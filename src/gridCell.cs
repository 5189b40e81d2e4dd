using UnityEngine;

public class gridCell : MonoBehaviour
{
    public gameManager gameManager;
    public bool IamFlowered;
    public bool IamHole;
    public bool human;
    public int distanceFromFlower;
    public int distanceFromHooman;
    public int estimateDistance;
    public SpriteRenderer spriteRenderer;

    private void Start()
    {
        gameManager = FindFirstObjectByType<gameManager>();
        human = false;
    }

    private void OnMouseDown()
    {
        // Cells holding a person cannot be swapped with the hole.
        if (human == false)
        {
            gameManager.Swap(this);
        }

    }

    private void Update()
    {
        // The hole hides its sprite and every other cell shows it; the cell object itself stays active.
        if (IamHole == true)
        {
            spriteRenderer.gameObject.SetActive(false);
        }
        else { spriteRenderer.gameObject.SetActive(true); }
    }


}
