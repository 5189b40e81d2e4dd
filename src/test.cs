using UnityEngine;

public class test : MonoBehaviour
{
    public float arw;
    int are1;
    void Start()
    {
        arw = 0;

        // With arw at 0 the loop body never runs.
        for (int i = 1; i < arw; i++)
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
