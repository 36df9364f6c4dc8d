/*
 * Each call flips the Animator's out bool, toggling the panel animation.
 */
using UnityEngine;

public class MovingPanel : MonoBehaviour {

    public void MovePanel()
    {
        gameObject.GetComponent<Animator>().SetBool("out", !gameObject.GetComponent<Animator>().GetBool("out"));
    }
}
