/*
 * Cycles through frames by spawning a child Image every spawnTime seconds; each image fades in to
 * alphaFadeIn, fades out and is destroyed. Start caches the object's RectTransform size for the
 * new images. Update times the spawns and wraps the frame index, and InstantiateAndFade builds
 * each image, starts its tweens and advances the index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeOutAnim : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>();
    private Component targetScale = null;
    public float spawnTime;
    public float alphaFadeIn;

    int index;
    float time;
    float parentWidth;
    float parentHeight;
    bool callAnim = true;

    void Start()
    {
        if (targetScale == null)
        {
            if (gameObject.GetComponent<RectTransform>())
            {             
                targetScale = gameObject.GetComponent<RectTransform>();
                parentWidth = targetScale.gameObject.GetComponent<RectTransform>().sizeDelta.x;
                parentHeight = targetScale.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            }
            else
            {
                // Without a RectTransform there is no size or place for the images, so spawning
                // stays off.
                callAnim = false;
            }
        }
    }
    public void Update()
    {
        if ((callAnim == true) && (Time.time > time + spawnTime))
        {
            callAnim = false;
            if (index >= frames.Count) index = 0;
            // The out argument writes straight into the callAnim field, turning spawning back on
            // once the image is built.
            InstantiateAndFade(frames[index], out callAnim);
            time = Time.time;
        }
    }
    public void InstantiateAndFade(Sprite sprite, out bool callAnim)
    {

        GameObject imageObject = new GameObject("InstantiatedImage");
        RectTransform rt = imageObject.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector3(parentWidth, parentHeight, 1);
        Image img = imageObject.AddComponent<Image>();
        img.sprite = sprite;
        imageObject.transform.position = targetScale.transform.position;
        imageObject.transform.rotation = Quaternion.identity;
        imageObject.transform.SetParent(gameObject.transform);

        // SetParent keeps the world transform, which changes the local scale under a scaled
        // parent; setting it to 1 makes the image take the parent's scale.
        rt.localScale = new Vector3(1, 1, 1);
        var tempColor = img.color;
        tempColor.a = 0f;
        img.color = tempColor;

        // Each image lives 2.5 times spawnTime, so with spawnTime 2 it lasts 5 seconds and about
        // three images overlap.
        img.DOFade(alphaFadeIn, spawnTime * 1.5f).OnComplete(() =>
        {
            img.DOFade(0f, spawnTime).OnComplete(() =>
            {
                Destroy(imageObject);
            });
        });
        callAnim = true;
        index++;
    }

}
