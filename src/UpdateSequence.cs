/*
 * Runs the update screen. It looks up this terminal by MAC, PATCHes its Restart flag to false, and
 * meanwhile cycles two status messages. After about 17 seconds it clears the static frame state in
 * StageTitles and loads the TitlesJackpot scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class UpdateSequence : MonoBehaviour
{

    /// <summary>
    /// Makes Update start the message coroutine on the first frame only.
    /// </summary>
    bool control = true;
    private string apiHost = "http://203.0.113.10:3000/";
    public TextMeshProUGUI messages;

    string mac;
    int terminalId;


    // Start is called before the first frame update
    void Start()
    {
        // Taken from the static value set when GetMACID woke; the address is not looked up again.
        mac = GetMACID.macAddr;
        messages.text = "Actualizando Aplicación...";

        StartCoroutine(GetTerminal(mac));
    }

    // Update is called once per frame
    void Update()
    {
        if (control)
        {
            control = false;
            StartCoroutine(UpdateMessages());
        }
    }


    IEnumerator UpdateMessages()
    {
        yield return new WaitForSeconds(5f);
        messages.text = "Por favor, espere...";
        yield return new WaitForSeconds(2f);
        messages.text = "Actualizando Aplicación...";
        yield return new WaitForSeconds(5f);
        messages.text = "Por favor, espere...";
        yield return new WaitForSeconds(2f);
        messages.text = "Actualizando Aplicación...";
        yield return new WaitForSeconds(3f);
        // Resetting these lets the next StageTitles choose fonts and frames afresh.
        StageTitles.customFramesValue.Clear();
        StageTitles.staging = true;
        SceneManager.LoadScene("TitlesJackpot");

    }

    IEnumerator GetTerminal(string mac)
    {
        UnityWebRequest www;
        string url = apiHost + "terminales-jackpots/terminal/" + mac;
        using (www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                // Retries immediately, with no delay, until the lookup succeeds.
                StartCoroutine(GetTerminal(mac));
            }

            else
            {
                // Splitting on brackets takes the first object of a JSON array. A body of [{...}]
                // splits into "", "{...}" and "", so the object itself must contain no brackets.
                string[] jsonArray = www.downloadHandler.text.Split(new char[] { '[', ']' });

                MacTerminalResponse response = JsonUtility.FromJson<MacTerminalResponse>(jsonArray[1]);
                terminalId = response.IdTerminal;
                StartCoroutine(Restart());
                
            }
        }
    }


    public IEnumerator Restart()
    {
        string requestUrl = apiHost + "terminales-jackpots/" + terminalId;
        // Produces the body {"Restart":false}.
        string convertToJson = JsonUtility.ToJson(new TerminalRestart(false));

        using UnityWebRequest www = new UnityWebRequest(requestUrl, "PATCH");
        byte[] bodyData = new System.Text.UTF8Encoding().GetBytes(convertToJson);
        www.uploadHandler = new UploadHandlerRaw(bodyData);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        //Send Request and wait
        yield return www.SendWebRequest();
        print(requestUrl);

        // Only network errors are retried; an HTTP error response ends the coroutine.
        if (www.isNetworkError)
        {
            Debug.Log("Error While Sending Log: " + www.error);

            StartCoroutine(Restart());
        }
    }
}
