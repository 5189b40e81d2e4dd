/*
 * Loads the scene whose name the caller passes in, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneCross : MonoBehaviour
{
    public void cross(string str)
    {
        SceneManager.LoadScene(str);
    }
}
