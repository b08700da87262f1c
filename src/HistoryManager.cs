/*
 * Shows a pop-up panel listing recent jackpot wins, filled from lists held in APIHandler.
 * ReloadData runs every 590 seconds to fetch the history and set a waiting flag.
 * CheckShowNotification runs every 600 seconds; it fetches again, plays a sound, writes the rows,
 * slides the panel in for 15 seconds and blinks a marker. Both timers skip their work while
 * SetJackpot reports an active prize, and the showing also waits while an error notification is
 * up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using DG.Tweening;
using UnityEngine;

public class HistoryManager : MonoBehaviour
{
    public List<PrizeRecords> historyPrizes = new List<PrizeRecords>();
    /// <summary>
    /// This is the count of rows WriteHistoryRecords fills. It must not exceed historyPrizes or the
    /// APIHandler wins, namesBanking and addressesList lists.
    /// </summary>
    public static int historyListLenght;


    AudioSource audioPrize;

    public GameObject prizeBlinking;

    public RectTransform showPosition;
    public RectTransform hidePosition;

    /// <summary>
    /// ReloadData sets this and only a shown notification clears it, so ReloadData fetches at most
    /// once between showings.
    /// </summary>
    bool waitingForNotification = false;


    // Start is called before the first frame update
    void Start()
    {
        audioPrize = GetComponent<AudioSource>();

        // The panel starts off screen; MoveNotification tweens it between the hide and show
        // anchors.
        transform.position = hidePosition.position;
        InvokeRepeating("CheckShowNotification", 600, 600);
        InvokeRepeating("ReloadData", 590, 590);

        StartCoroutine(APIHandler.Instance.GetHistory());

    }

    public void CheckShowNotification()
    {
        if (!SetJackpot.isPrizeActive && !ErrorNotificationBehavior.showNotification)
        {
            StartCoroutine(APIHandler.Instance.GetHistory());
            // GetHistory is started but not awaited, so the rows are written from the APIHandler
            // lists as they stand, such as those filled by the earlier ReloadData fetch.
            StartCoroutine(ShowHistory());
            waitingForNotification = false;
        }
    }

    public void ReloadData()
    {
        if (!SetJackpot.isPrizeActive && !waitingForNotification)
        {
            StartCoroutine(APIHandler.Instance.GetHistory());
            waitingForNotification = true;
        }
    }


    public IEnumerator ShowHistory()
    {
        audioPrize.Play();
        WriteHistoryRecords();
        // Blinking lasts about 26 seconds (a 1 s delay plus 25 one-second cycles), so it keeps
        // going after the panel hides at 15 seconds.
        StartCoroutine(Blinking(25));
        MoveNotification(true);

        yield return new WaitForSeconds(15f);
        MoveNotification(false);
    }

    public void MoveNotification(bool show)
    {
        if (show)
        {
            transform.DOMove(showPosition.position, 1.5f);
        }

        else
        {
            transform.DOMove(hidePosition.position, 1.5f);
        }
        
    }


    public void WriteHistoryRecords()
    {

        for (int i = 0; i < historyListLenght; i++)
        {
            // Row i takes entry i of each APIHandler list: column 0 is machine position, 1 date, 2
            // name, 3 address and 4 amount.
            historyPrizes[i].listTextValues[0].text = APIHandler.wins[i].PosicionMaquina.ToString();

            // Needs a "T" in FechaPago; the time ends at a "." or at the end, so both
            // "2020-01-05T14:30:00.000" and "2020-01-05T14:30:00" show "01/05/2020 02:30 PM".
            int dateEndIndex = APIHandler.wins[i].FechaPago.IndexOf("T");
            int timeEndIndex = (APIHandler.wins[i].FechaPago + ".").IndexOf(".");

            string currentDate = APIHandler.wins[i].FechaPago.Substring(0, dateEndIndex);
            string hour = APIHandler.wins[i].FechaPago.Substring(dateEndIndex + 1, timeEndIndex - dateEndIndex - 1);
            DateTime dt = DateTime.Parse(currentDate + " " + hour);
            string newDateFormat = dt.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
            newDateFormat = newDateFormat.ToUpper();

            historyPrizes[i].listTextValues[1].text = newDateFormat;
            historyPrizes[i].listTextValues[2].text = APIHandler.namesBanking[i];
            historyPrizes[i].listTextValues[3].text = APIHandler.addressesList[i];
            historyPrizes[i].listTextValues[4].text = "RD$ " + APIHandler.wins[i].ImporteJackpot.ToString();



        }

    }

    public IEnumerator Blinking(int times)
    {
        // The object that is going to blink.
        // Number of times that we are goint to blink.

        yield return new WaitForSeconds(1f);
        // Repeat this loop as much as we want (func variable).
        while (times > 0)
        {
            prizeBlinking.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            prizeBlinking.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            times--;
        }
        // The marker is left visible when blinking ends.
        prizeBlinking.SetActive(true);
    }
}
