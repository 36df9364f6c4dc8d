/*
 * Counts time down by one each second through a self-restarting coroutine, shows it every frame,
 * and at zero ends the run through the player's Finish; a start of 60 ends after about 60 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCounter : MonoBehaviour {

    public int time;
    public GameObject playerObj;

    private void Start()
    {
        StartCoroutine(startTimer());
    }

    private void Update()
    {
        
        gameObject.GetComponent<Text>().text = " Time Remaining: " + time.ToString();
    }

    System.Collections.IEnumerator startTimer()
        {
            if (time > 0)
            {
                yield return new WaitForSeconds(1);
                time -= 1;
                StartCoroutine(startTimer());
            }
            else
            {
                StartCoroutine(playerObj.GetComponent<PlayerMovement>().Finish());
            }
        }
}
