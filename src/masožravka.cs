/*
 * Fires the animator's clap trigger when called after each cleared level.
 */
using UnityEngine;

public class masožravka : MonoBehaviour
{
    public Animator animator;
    public void tleskyTlesky()
    {
        animator.SetTrigger("clap");
    }
}
