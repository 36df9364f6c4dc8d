/*
 * Drives the player ball: input becomes force, trigger volumes track ground and lift contact, and
 * while grounded the camera follows and a volume value counts down from a random start. Space hops
 * the ball and draws a new value; R lifts and uprights it. Ten orbs, Escape, a Kill object or the
 * timer running out all go through Finish, which shows the death effect and reloads scene 0 after
 * six seconds. Two coroutine loops cycle the player's color between black and white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    private float f_hor, f_ver,  rand;
    private Rigidbody controller;
    private bool isGrounded;
    public bool volSet;
    public bool inLift;
    public float moveSpeed = 10f, fVal;
    private Renderer playerMat;
    public GameObject cameraObj, waveVisual, soundMenu, Lift, win, deathPrefab;
    public Vector3 camRelative, waveVisualRelative;
    public Text orbsCounter;
    public GameObject[] floors;
    public Light playerLight;
    public Image waveVisualImg;
    public Sprite[] rings;
    public int oneShot;
    public bool space;

    //color testing
    public float r, g, b;
    public Color rainbow, waveG = Color.green, waveY = Color.yellow, waveR = Color.red;
    public bool enableRainbow;

    // Use this for initialization
    void Start()
    {
        // The orb count is static, so it is reset here or it would carry over from the previous
        // run.
        Orbs.orbs = 0;
        win.SetActive(false);
        floors[0].SetActive(true);
        floors[1].SetActive(false);
        rainbow.a = 255;
        enableRainbow = true;
        Rainbow();
        soundMenu.GetComponent<PlayWave>().onWavePlay();
        playerMat = gameObject.GetComponent<Renderer>();
        controller = gameObject.GetComponent<Rigidbody>();
        // The int overload excludes the upper bound, giving a whole number from 1 to 5.
        rand = UnityEngine.Random.Range(1, 6);
    }

    void moveLift(int direction, Animator other)
    {
        other.SetInteger("direction", direction);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ground")
            isGrounded = true;

        if (other.tag == "Lift")
            inLift = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ground")
            isGrounded = false;

        if (other.tag == "Lift")
            inLift = false;
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Kill")
            StartCoroutine(Finish());
    }

    /// <summary>
    /// Counts fVal down by one every half second through chained restarts; rand 3 gives 3, 2, 1, 0
    /// over 1.5 s. volSet stays true afterwards so Update does not restart it until Space clears
    /// it, and each restart checks space, so a hop stops the chain.
    /// </summary>
    System.Collections.IEnumerator setVolume(float fValue)
    {
        if (!space)
        {
            volSet = true;
            fVal = fValue;

            yield return new WaitForSeconds(0.5f);

            if (fVal > 0)
            {
                fVal -= 1;
                StartCoroutine(setVolume(fVal));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            StartCoroutine(Finish());

        // The win screen, once shown, keeps this branch from restarting Finish every frame.
        if (Orbs.orbs == 10 && !win.activeSelf)
        {
            win.SetActive(true);
            StartCoroutine(Finish());
        }

        orbsCounter.text = " Orbs: " + Orbs.orbs.ToString();


        // r, g and b run 0 to 255 in the color loops, so dividing maps them to Color's 0..1 range.
        rainbow.r = r / 255;
        rainbow.g = g / 255;
        rainbow.b = b / 255;
        playerMat.material.color = rainbow;

        f_hor = Input.GetAxis("Horizontal") * moveSpeed;
        f_ver = Input.GetAxis("Vertical") * moveSpeed;

        // Update runs once a frame and each call pushes for a physics step, so scale by the frame's
        // share of a step to keep the speed the same at any frame rate.
        controller.AddForce(f_hor * Time.deltaTime / Time.fixedDeltaTime, 0, f_ver * Time.deltaTime / Time.fixedDeltaTime);
        
        if(inLift)
        {
            // use of onTrigger because more than 1 player presence can be inside of the trigger 
            // at the same time, and cause complications
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Lift.GetComponent<Animator>().SetBool("up", true);
                // Floors toggle as a pair so only the floor at the lift's level is active.
                floors[0].SetActive(false);
                floors[1].SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Lift.GetComponent<Animator>().SetBool("up", false);
                floors[0].SetActive(true);
                floors[1].SetActive(false);
            }
        }

        if(isGrounded)
        {
            space = false;
            cameraObj.transform.position = Vector3.MoveTowards(cameraObj.transform.position, gameObject.transform.position + camRelative, 10 * Time.deltaTime);

            // While a wave plays, PlayWave owns the light and ring sprite, so they are left alone
            // here.
            if(!soundMenu.GetComponent<PlayWave>().isPlayingWave)
            {
                waveVisual.transform.position = gameObject.transform.position + waveVisualRelative;
                // fVal is a whole number from setVolume, so rounding gives its exact ring index.
                waveVisualImg.sprite = rings[Mathf.RoundToInt(fVal)];
                playerLight.intensity = fVal;
            }

            if(!volSet)
            StartCoroutine(setVolume(rand));

            if (Input.GetKeyDown(KeyCode.R) && isGrounded)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1, gameObject.transform.position.z);
                gameObject.transform.rotation = Quaternion.identity;
                isGrounded = false;
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                waveVisualImg.sprite = rings[0];
                // A two-unit hop; isGrounded is cleared now so the grounded block stops before
                // OnTriggerExit fires, and clearing volSet with a fresh rand lets the countdown
                // restart on landing.
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2, gameObject.transform.position.z);
                isGrounded = false;
                volSet = false;
                space = true;
                rand = UnityEngine.Random.Range(1, 6);
            }
        }

        // Airborne, the light drops to a dim green and the wave image keeps following the player.
        if(!isGrounded)
        {
            waveVisual.transform.position = gameObject.transform.position + waveVisualRelative;
            playerLight.intensity = 1;
            playerLight.color = waveG;
        }
    }

    // used for testing colors
    void Rainbow()
    {
        // The coroutine runs only up to its first wait before returning, so this reset lands
        // before any step.
        StartCoroutine(RainbowE());
        r = 0;
        g = 0;
        b = 0;
    }

    /// <summary>
    /// Raises r, then g, then b by 5 every 0.05 s; 255 is a multiple of 5, so the equality checks
    /// are hit exactly, each channel filling in about 51 steps, and at full white control passes to
    /// InvertRainbow.
    /// </summary>
    public System.Collections.IEnumerator RainbowE()
    {
        if(enableRainbow)
        {
            yield return new WaitForSeconds(0.05f);
            if (r < 255)
            {
                r += 5;
            }

            if (r == 255)
            {
                if (g < 255)
                {
                    g += 5;
                }

                if (g == 255 && b < 255)
                {
                    b += 5;
                }
            }


            if (r != 255 || g != 255 || b != 255)
            {
                StartCoroutine(RainbowE());
            }
            else if (r == 255 && g == 255 && b == 255)
            {
                StartCoroutine(InvertRainbow());
            }
        }
    }

    // invert colors
    public System.Collections.IEnumerator InvertRainbow()
    {
        // Mirrors RainbowE down to black, then restarts it; clearing enableRainbow ends both loops
        // at their next call.
        if (enableRainbow)
        {
            yield return new WaitForSeconds(0.05f);
            if (r > 0)
            {
                r -= 5;
            }

            if (r == 0)
            {
                if (g > 0)
                {
                    g -= 5;
                }

                if (g == 0 && b > 0)
                {
                    b -= 5;
                }
            }


            if (r != 0 || g != 0 || b != 0)
            {
                StartCoroutine(InvertRainbow());
            }
            else if (r == 0 && g == 0 && b == 0)
            {
                StartCoroutine(RainbowE());
            }
        }
    }


    // kills player, instantiates death visual, and disables MeshRenderer used for player mat, so player can't walk around anymore
    public System.Collections.IEnumerator Finish()
    {
        // A player already finished (renderer off) stays with the first run.
        if (!gameObject.GetComponent<MeshRenderer>().enabled)
            yield break;
        // The camera jumps straight to its offset instead of easing there.
        cameraObj.transform.position = gameObject.transform.position + camRelative;
        Instantiate(deathPrefab, gameObject.transform.position, Quaternion.identity);
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        playerLight.intensity = 8;

        yield return new WaitForSeconds(6);
        SceneManager.LoadScene(0);
    }
}
