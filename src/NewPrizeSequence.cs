/*
 * Runs the win presentation while SetJackpot.isPrizeActive and the static active flag are both
 * true. Each frame it finds the frame whose type matches typeJackpot, gives it the blink material,
 * toggles it every half second and starts the win song once. On the first such frame it also
 * starts WaitPrize, which after 30 seconds copies the prize value and loads the win scene if the
 * link is still active. When active turns false, it restores the frame and stops the song.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class NewPrizeSequence : MonoBehaviour
{
    public static NewPrizeSequence Instance;

    public Material blink;

    private AudioSource winSong;
    /// <summary>
    /// Stays false from the first prize frame until active turns false, which keeps the song and
    /// WaitPrize from restarting every frame.
    /// </summary>
    public static bool isPlaying = true;

    public static string typeJackpot;

    private FrameController winningFrame;

    public static bool active;

    private float time;

    private int waitTime;


    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        winSong = gameObject.GetComponent<AudioSource>();
    }

    private void Update()
    {

        if (SetJackpot.isPrizeActive && active)
        {
            // Set before SetBlinkingMaterial so that WaitPrize waits 30 seconds.
            waitTime = 30;
            SetBlinkingMaterial(typeJackpot);
            if (isPlaying)
            {
                isPlaying = false;
                winSong.Play();
            }
            winningFrame.TextNow();
            BlinkValue();
        }

        if (!active && winningFrame != null && winningFrame.gameObject != null)
        {
            waitTime = 0;
            StopFrameShine();
            winSong.Stop();
            isPlaying = true;
        }
        
    }

    public void SetBlinkingMaterial(string typeJackpot)
    {
        GameObject[] myFrames = GameObject.FindGameObjectsWithTag("Frame");

        foreach (GameObject frame in myFrames)
        {
            if (frame.GetComponent<FrameController>().type == typeJackpot)
            {
                winningFrame = frame.GetComponent<FrameController>();
                winningFrame.SetMaterial(blink);
                break;
            }
        }

        // Only on the prize's first frame, before Update clears isPlaying.
        if (isPlaying)
        {
            StartCoroutine(WaitPrize());
        }

    }

    public void BlinkValue()
    {
        time += Time.deltaTime;

        // After a reset the frame stays hidden until 0.5 s, shows until 1 s, and then hides again
        // as the timer restarts, giving a one second blink cycle.
        if (time >= 0.5)
        {
            winningFrame.gameObject.SetActive(true);
        }
        if (time >= 1f)
        {
            winningFrame.gameObject.SetActive(false);
            time = 0;
        }
    }



    IEnumerator WaitPrize()
    {
        yield return new WaitForSeconds(waitTime);
        // The value is copied before the scene load so that the win scene can read
        // jackpotPrizeValue.
        SetJackpot.jackpotPrizeValue = SetJackpot.GetJackpotValue(typeJackpot);
        if (active)
        {
            SceneManager.LoadScene("JackpotWin_Horizontal");
        }
    }


    public void StopFrameShine()
    {
        winningFrame.gameObject.GetComponent<RawImage>().material = null;
        winningFrame.gameObject.SetActive(true);
    }
    
}
