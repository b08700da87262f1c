/*
 * Plays a lightning flash at random intervals. Update waits a random time, then starts Lighting,
 * which shows a random number of frames from the first one on, holds the last and restores
 * blankImage. callAnim blocks a new flash while one runs, and time is reset when a flash ends, so
 * each wait counts from the end of the last flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LightingBoltAnimation : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>();
    public Sprite blankImage;
    public float spawnTimeSecondsMinLimit;
    public float spawnTimeSecondsMaxLimit;
    public float framesRateMax;

    Image image;
    float time, spawn;
    bool callAnim = true;

    void Start()
    {
        image = GetComponent<Image>();
        time = Time.time;
        // The float Range includes both ends, so the added 1 lets min 3 and max 5 give waits from
        // 3 to 6 seconds.
        spawn = Random.Range(spawnTimeSecondsMinLimit, spawnTimeSecondsMaxLimit + 1);

        image.sprite = blankImage;
    }
    void Update()
    {
        if (callAnim && Time.time > time + spawn)
        {
            callAnim = false;
            StartCoroutine(Lighting());
            spawn = Random.Range(spawnTimeSecondsMinLimit, spawnTimeSecondsMaxLimit + 1);
        }
    }
    public IEnumerator Lighting()
    {
        // Shows between 0 and Count frames; the int Range excludes its max.
        int framesShown = Random.Range(0, frames.Count + 1);
        float framesRate = Random.Range(0.08f, framesRateMax);

        for (int i = 0; i < framesShown; ++i)
        {
            image.sprite = frames[i];
            yield return new WaitForSeconds(framesRate);
        }
        yield return new WaitForSeconds(framesRate+0.5f);
        image.sprite = blankImage;
        callAnim = true;
        time = Time.time;
    }
}
