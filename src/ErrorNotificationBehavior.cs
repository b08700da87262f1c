/*
 * Shows or hides a sliding connection error notice, driven by the static showNotification flag
 * that the API code sets. After a 5 second delay it checks the flag every 10 seconds. While the
 * flag is set, it slides the notice in and probes a public site to choose between a no-internet
 * message and a no-server message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine.Networking;

public class ErrorNotificationBehavior : MonoBehaviour
{
    public static bool showNotification = false;

    public TextMeshProUGUI textMessage;
    public static string message;

    public RectTransform hidePosition;
    public RectTransform showPosition;

    private void Start()
    {
        InvokeRepeating("CallCheckInternet", 5, 10);

    }

    public void CallCheckInternet()
    {
        StartCoroutine(CheckInternet());
    }

    IEnumerator CheckInternet()
    {
        if (showNotification)
        {
            // Because of the exact position check, a slide starts only from a resting position;
            // during the 1 second tween neither position matches.
            if (transform.position == hidePosition.position)
            {
                StartCoroutine(MoveNotification(true));
            }
            using var request = new UnityWebRequest("http://google.com")
            {
                downloadHandler = new DownloadHandlerBuffer()
            };

            yield return request.SendWebRequest();

            // An error reaching the public site means no internet; success means only the API
            // server is unreachable.
            if (request.error != null)
            {
                message = "Sin conexion a internet";
            }
            else
            {
                message = "Sin conexion al servidor";
            }
            textMessage.text = message;
        }
        else
        {
            if (transform.position == showPosition.position)
            {
                StartCoroutine(MoveNotification(false));
            }
        }
    }

    IEnumerator MoveNotification(bool show)
    {
        if (show)
        {
            if (transform.position == hidePosition.position)
            {
                transform.DOMove(showPosition.position, 1);
            }
        }
        else
        {
            if (transform.position == showPosition.position)
            {
                transform.DOMove(hidePosition.position, 1);
            }
        }
        yield return null;
    }
}
