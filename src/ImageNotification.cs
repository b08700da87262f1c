/*
 * Shows a prize image notification. ShowImagePremio activates the panel and downloads the texture
 * from the given link. The panel then slides from hidePoint to showPoint, stays ten seconds and
 * slides back before it is hidden. Instance points to the last object to run Awake, so other code
 * can call it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class ImageNotification : MonoBehaviour
{
    public static ImageNotification Instance;
    public RectTransform notificationPrize;
    public RawImage rawImage;
    public RectTransform showPoint;
    public RectTransform hidePoint;

    private void Awake()
    {
        Instance = this;
    }

    void Start() 
    {
        // Parking the panel at hidePoint here means the first slide-in starts from that point.
        notificationPrize.position = hidePoint.position;
    }
    public void ShowImagePremio(string imageLink)
    {
        notificationPrize.gameObject.SetActive(true);
        StartCoroutine(LoadImagePrize(imageLink)); 
    }
    IEnumerator LoadImagePrize(string imageLink)
    {
        // The using block disposes the request when the coroutine leaves it, after the display
        // sequence or after the retry is started.
        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(imageLink))
        {
            yield return uwr.SendWebRequest();
            if (uwr.result == UnityWebRequest.Result.Success)
            {
                rawImage.texture = DownloadHandlerTexture.GetContent(uwr);

                notificationPrize.transform.DOMove(showPoint.position, 1);
                yield return new WaitForSeconds(10);

                notificationPrize.transform.DOMove(hidePoint.position, 1).OnComplete(() => 
                {
                    notificationPrize.gameObject.SetActive(false);
                });
            }
            else
            {
                // A failed download retries 3 seconds later, as a new coroutine.
                yield return new WaitForSeconds(3);
                StartCoroutine(LoadImagePrize(imageLink));
            }
        }
    } 
}
