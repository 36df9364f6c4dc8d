/*
 * Fires a sound wave that brightens and widens the player light, then refills a cooldown image
 * while the light fades through red, yellow and green back to its saved range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayWave : MonoBehaviour {
    public Slider soundSlider;
    public Image soundWaiter, waveVisualImg;
    public float originRadius;
    public int test;
    public Light playerLight;
    public Sprite[] rings;
    public AudioClip clip;
    public bool isPlayingWave;
    public Color waveG = Color.green, waveY = Color.yellow, waveR = Color.red;

    public void onWavePlay()
    {
        // Fires only when the cooldown fill is full and the slider is nonzero; the current range
        // is saved so Update can restore it.
        if (soundWaiter.fillAmount == 1 && soundSlider.value != 0)
        {
            playerLight.intensity = 6;
            soundWaiter.fillAmount = 0;
            isPlayingWave = true;
            originRadius = playerLight.range;
            playerLight.range = (originRadius + soundSlider.value + 5);

            gameObject.GetComponent<AudioSource>().clip = clip;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    // Update is called once per frame
    void Update () {
        try
        {
            // An intensity that rounds outside rings throws here and is ignored, leaving the last
            // sprite.
            waveVisualImg.sprite = rings[Mathf.RoundToInt(playerLight.intensity)];
        }
        catch (Exception) { }

        if (soundWaiter.fillAmount < 1)
        {
            // Fill rises 0.1 per second, so from 0 a full recharge takes 10 s; intensity falls 0.8
            // per second, so from 6 it reaches 4 after 2.5 s and 2 after 5 s.
            soundWaiter.fillAmount += 0.1f * Time.deltaTime;
            playerLight.intensity -= 0.8f * Time.deltaTime;
            soundSlider.value -= 0.7f * Time.deltaTime;

            // The bands leave gaps, so between them the previous color stays.
            if (playerLight.intensity >= 5 && playerLight.intensity <= 6)
            {
                playerLight.color = waveR;
            }

            if (playerLight.intensity >= 3 && playerLight.intensity <= 4)
            {
                playerLight.color = waveY;
            }

            if (playerLight.intensity >= 1 && playerLight.intensity <= 2)
            {
                playerLight.color = waveG;
                playerLight.range = originRadius;
            }

        }
        else
        {
            isPlayingWave = false;
        }
    }
}
