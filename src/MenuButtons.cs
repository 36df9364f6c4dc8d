/*
 * Freezes every Rigidbody found at Start by turning off gravity; LoadLevel turns gravity back on,
 * lets the bodies fall for four seconds, then loads the scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour {

    public Rigidbody[] gravity;

    void Start() {
        // Only bodies that exist now are stored, so ones spawned later keep their gravity when the
        // level loads.
        gravity = FindObjectsOfType<Rigidbody>();
        foreach (Rigidbody grav in gravity) {
            grav.useGravity = false;
        }
    }

    public void LoadLevel(int level)
    {
        StartCoroutine(startScene(level));
    }

    System.Collections.IEnumerator startScene(int level)
    {
        foreach (Rigidbody grav in gravity)
        {
            grav.useGravity = true;
        }
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene(level);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
