/*
 * Clicking this object spawns the prefab at pipl's position and rotation.
 */
using UnityEngine;

public class button : MonoBehaviour
{
    public GameObject buttonPrefab;
    public Transform pipl;
    private void OnMouseDown()
    {
        Instantiate(buttonPrefab, pipl.position, pipl.rotation);

    }
}
