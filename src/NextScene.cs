/*
 * Loads nextScene about 10 seconds after SetJackpot.isPrizeActive turns false, and meanwhile flags
 * NewPrizeSequence as playing and clears the staged titles each frame. An error notification keeps
 * the prize flag set and marks that the 10 second delay must restart once the notification clears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : MonoBehaviour
{
    public string nextScene;
    public static float timeDelay;

    bool routine;
    private void Start()
    {
        SetJackpot.isPrizeActive = true;
        timeDelay = Time.time;
    }

    void Update()
    {
        if (ErrorNotificationBehavior.showNotification) 
        {
            routine = true;
            SetJackpot.isPrizeActive = true;
        }

        if (!SetJackpot.isPrizeActive)
        {
            if (routine)
            {
                routine = false;
                timeDelay = Time.time;
            }
            
            NewPrizeSequence.isPlaying = true;
            StageTitles.customFramesValue.Clear();
            StageTitles.staging = true;
            
            // Without an error, the delay counts from Start: a flag cleared at second 4 loads the
            // scene at second 10.
            if (Time.time > timeDelay + 10)
                OpenScene(nextScene);
        }
    }
    public void OpenScene(string scene) 
    {
        SceneManager.LoadScene(scene);
    }
}
