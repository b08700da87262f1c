/*
 * Polls a jackpot web API for one display terminal and pushes the results into shared static state
 * that the scene scripts read. Start looks the terminal up by its Ethernet MAC in GetTerminal,
 * which retries until it succeeds. It then stores the terminal, customer and bank ids, rewrites
 * Settings.json, and starts GetLinks, GetHistory and GetMessage. After that, CallAPI runs every 10
 * seconds to refresh each linked jackpot through GetJackpot, report the terminal's win status and
 * check for a restart flag, while a 60 second timer reports the last connection. GetJackpot,
 * UpdateJackpot and SendWin coordinate through the jackpotState, jackpotSent and controlPrizeLog
 * flags and the SetJackpot.prizeStatus list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class APIHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently woken handler, so other scripts can reach it without a
    /// reference.
    /// </summary>
    public static APIHandler Instance;

    /// <summary>
    /// Gate so a win is logged and posted through SendWin only once. GetJackpot clears it when it
    /// sends; it is set again when SendWin fails or when UpdateJackpot sees no active prize.
    /// </summary>
    public static bool controlPrizeLog = true;
    public static int terminalId;
    public static int customerId;
    public static string bankId;
    /// <summary>
    /// Links for this terminal, filled by GetLinks. Each link's position in this list is the index
    /// GetJackpot uses into jackpotState and jackpotModule, so there must be no more than 4 links.
    /// </summary>
    private List<Links> linksListId = new List<Links>();

    /// <summary>
    /// Paid jackpot history from GetHistory; addressesList and namesBanking hold the bank address
    /// and name for the entry at the same index.
    /// </summary>
    public static JackpotWon[] wins;
    /// <summary>
    /// Scratch results of the latest GetBankingInfo call, which GetHistory copies out right after
    /// each call.
    /// </summary>
    public static string address;
    public static string nameBank;
    public static string[] addressesList;
    public static string[] namesBanking;

	private string apiHost = "http://203.0.113.10:3000/";

    // Jackpot Changes

    private static bool[] jackpotState = new bool[4];
    /// <summary>
    /// Per-link flag written by GetJackpotStatusModule when the module reports the jackpot active.
    /// The static jackpotState above marks links whose prize UpdateJackpot should report as
    /// terminal status 1.
    /// </summary>
    private bool[] jackpotModule = new bool[4];
    /// <summary>
    /// True after UpdateJackpot has posted status 1 and until it posts status 0; while it is true,
    /// GetJackpot sets no new jackpotState entries.
    /// </summary>
    private static bool jackpotSent = false;

    private int moduleId;

    private string mac;

    /// <summary>
    /// Becomes true after the first successful GetTerminal; SetBackground waits on it before
    /// choosing a scene.
    /// </summary>
    public bool IsInitialized { get; private set; } = false;


    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The MAC identifies the terminal to the API; GetTerminal, GetMessage and GetRestart all
        // query by it.
        mac = GetMACID.GetEthernetMacAddress();


        // Both arrays start at size 10; GetHistory grows them when the history is longer and never
        // shrinks them.
        addressesList = new string[10];
        namesBanking = new string[10];

        // First call after 10 seconds, then every 10 seconds; each call does nothing while the
        // object is inactive.
        InvokeRepeating("CallAPI",10,10);
        InvokeRepeating("StartSendLastConnection", 60, 60);
        StartCoroutine(GetTerminal(mac));

        // Added on each Start call, in this fixed order.
        SetJackpot.jackpotTitles.Add("SUPER JACKPOT");
        SetJackpot.jackpotTitles.Add("JACKPOT BANCA");
        SetJackpot.jackpotTitles.Add("MINI JACKPOT");
        SetJackpot.jackpotTitles.Add("BANKING JACKPOT");
    }

    /// <summary>
    /// Each tick refreshes the jackpots and the scrolling message through UpdateJackpot, and only
    /// then checks whether the server asked for a restart.
    /// </summary>
    void CallAPI()
    {
        if (gameObject.activeSelf)
        {
            UpdateJackpot();

            // Restart polling begins only once the scene manager reports that the MAC lookup is
            // done.
            if (SceneManagerBehavior.macAddressFound)
            {
                StartCoroutine(GetRestart());
            }
        }
    }

    void StartSendLastConnection()
    {
        if (gameObject.activeSelf)
            StartCoroutine(SendLastConexion(terminalId.ToString()));
    }

    public IEnumerator GetTerminal(string mac)
    {
        UnityWebRequest www;

        string url = (apiHost + "terminales-jackpots/terminal/" + mac);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
                string recoverMessage = "Intentando recuperar conexion con el servidor";
                // A log is sent only when the notice text is not already the recovery text.
                // ErrorNotificationBehavior overwrites message while the notice is shown, so a
                // later failure sends another log.
                if (ErrorNotificationBehavior.message == recoverMessage)
                {
                    ErrorNotificationBehavior.showNotification = true;
                }
                else
                {
                    ErrorNotificationBehavior.showNotification = true;
                    ErrorNotificationBehavior.message = recoverMessage;

                    StackTrace st = new StackTrace();
                    var dateTime = DateTime.UtcNow;
                    string dateTimeISO = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                    LogsJackpot errorLog = new LogsJackpot(terminalId, dateTimeISO, recoverMessage, st.ToString());

                    StartCoroutine(SendLog(errorLog));
                }
                // Retries after 3 seconds by running a fresh GetTerminal inside this one, so the
                // outer coroutine ends only once a lookup succeeds. Each failed attempt nests one
                // level deeper.
                yield return new WaitForSeconds(3);
                yield return StartCoroutine(GetTerminal(mac));
            }
            else
            {
                ErrorNotificationBehavior.showNotification = false;

                // The body is expected to hold a JSON array; the text between the first '[' and
                // the following ']' is parsed as a single MacTerminalResponse.
                MacTerminalResponse getMacTerminal = JsonUtility.FromJson<MacTerminalResponse>(www.downloadHandler.text.Split('[', ']')[1]);

                terminalId = getMacTerminal.IdTerminal;
                customerId = getMacTerminal.id_cliente;
                bankId = getMacTerminal.id_banca;
                SetBackground.background = getMacTerminal.Background;
                StageTitles.framesFolder = getMacTerminal.Frames;
                // The logo file is named after the customer id, for example customer 7 gives
                // "7.png".
                SetLogo.logoName = getMacTerminal.id_cliente + ".png";

                // Saves the resolved terminal id in the local settings file: it reads the whole
                // file, changes idTerminal, and writes the whole object back.
                string path = Application.streamingAssetsPath + "/Boveda/Settings/Settings.json";

                string settings = File.ReadAllText(path);

                JsonAPITerminalID api = JsonUtility.FromJson<JsonAPITerminalID>(settings);
                api.idTerminal = terminalId;

                string saveSettings = JsonUtility.ToJson(api);
                File.WriteAllText(path, saveSettings);

                if (terminalId != null)
                {
                    // GetLinks needs terminalId and GetHistory needs customerId, and both were
                    // assigned above.
                    StartCoroutine(GetLinks(terminalId)); 
                    StartCoroutine(GetHistory());

                    IsInitialized = true;
                }
                    // Runs on each successful lookup, so the scrolling message appears as soon as
                    // the terminal is known.
                    StartCoroutine(GetMessage(mac));

            }
        }
    }

    IEnumerator GetMessage(string mac)
    {
        UnityWebRequest www;

        string url = (apiHost + "terminales-jackpots/terminal/" + mac);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
                yield return new WaitForSeconds(3);
            }
            else
            {
                MacTerminalResponse getMacTerminal = JsonUtility.FromJson<MacTerminalResponse>(www.downloadHandler.text.Split('[', ']')[1]);

                string message = getMacTerminal.Mensaje;

                // A non-empty message is started only when nothing is scrolling, so a running
                // scroll is not restarted on every poll; an empty message cancels it.
                if (message != string.Empty )
                {
                    if (!TextScroller.Instance.scrolling)
                    {
                        TextScroller.Instance.StartScrollTextMessage(message, getMacTerminal.Background);
                    }
                } else
                {
                    TextScroller.Instance.CancelScrollTextMessage();
                }
            }
        }
    }


    IEnumerator GetRestart()
    {
        UnityWebRequest www;

        string url = (apiHost + "terminales-jackpots/terminal/" + mac);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            // Failed restart checks are ignored; the next CallAPI tick tries again.
            if (www.isNetworkError || www.isHttpError)
            {
                
            }
            else
            {
                MacTerminalResponse getMacTerminal = JsonUtility.FromJson<MacTerminalResponse>(www.downloadHandler.text.Split('[', ']')[1]);

                // When the server sets Restart, the terminal switches to the "Updating" scene.
                if (getMacTerminal.Restart)
                {
                    SceneManager.LoadScene("Updating");
                }
            }
        }
    }

    IEnumerator GetLinks(int IdTerminal)
    {
        UnityWebRequest www;

        string url = (apiHost + "terminales-links/terminal/" + IdTerminal);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                string message = "No se pudo conectar al API: " + www.error;

                ErrorNotificationBehavior.showNotification = true;
                Debug.Log(message);

                StackTrace st = new StackTrace();
                var dateTime = DateTime.UtcNow;
                string dateTimeISO = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                LogsJackpot errorLog = new LogsJackpot(terminalId, dateTimeISO, message, st.ToString());

                StartCoroutine(SendLog(errorLog));
            }
            else
            {
                ErrorNotificationBehavior.showNotification = false;

                string fetchLinks = www.downloadHandler.text;
                // FixJson wraps the top-level array as {"Items":[...]} because JsonUtility parses
                // only objects; FromJson then returns the Items array.
                string fixJson = FixJson(fetchLinks);
                linksListId = FromJson<Links>(fixJson).ToList();
                
                for (int i = 0; i < linksListId.Count; i++)
                {
                    // Each link gets its own request, and i is its slot in jackpotState and
                    // jackpotModule.
                    StartCoroutine(GetJackpot(linksListId[i].LinkId, i));
                }

                // Tells SetJackpot how many jackpots this terminal shows.
                SetJackpot.amountTitles = linksListId.Count;
            }
        }
    }

    /// <summary>
    /// Refreshes one link's value and decides whether that link currently holds a prize for this
    /// terminal. When it finishes, it appends exactly one entry to SetJackpot.prizeStatus.
    /// </summary>
    IEnumerator GetJackpot(int idLink, int index)
    {
        UnityWebRequest www;

        string url = (apiHost + "links/" + idLink);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                string message = "No se pudo conectar al internet: " + www.error;

                Debug.Log(message);
                

                ErrorNotificationBehavior.showNotification = true;

                NewPrizeSequence.active = false;

                StackTrace st = new StackTrace();
                var dateTime = DateTime.UtcNow;
                string dateTimeISO = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                LogsJackpot errorLog = new LogsJackpot(terminalId, dateTimeISO, message, st.ToString());

                StartCoroutine(SendLog(errorLog));
            }
            else
            {
                NewPrizeSequence.active = true;

                ErrorNotificationBehavior.showNotification = false;

                ApiLinkResponse linkResponse = JsonUtility.FromJson<ApiLinkResponse>(www.downloadHandler.text.Split('[', ']')[1]);
                // Jackpot type ids 1 to 4 select the key used for SetJackpot's value table and for
                // the frame type that NewPrizeSequence blinks.
                string customJackpotText = ""; 

                // Asignar info

                if (linkResponse.Id_TipoJackpot == 1)
                {
                    customJackpotText = SetJackpot.superJackpotText;
                } else if (linkResponse.Id_TipoJackpot == 2)
                {
                    customJackpotText = SetJackpot.jackpotBankText;
                } else if (linkResponse.Id_TipoJackpot == 3)
                {
                    customJackpotText = SetJackpot.miniJackpotText;
                } else if (linkResponse.Id_TipoJackpot == 4)
                {
                    customJackpotText = SetJackpot.bankingJackpotText;
                }

                // The stored value is replaced only when the new value is higher, or lower by more
                // than 10; see SetJackpot.WasValueUpdated.
                if (SetJackpot.WasValueUpdated(customJackpotText, linkResponse.ValorJackpot))
                {
                    SetJackpot.SetJackpotValue(customJackpotText, linkResponse.ValorJackpot);
                }

                // Records each distinct jackpot type for StageTitles. The check allows an add only
                // while the count is 3 or less, so the list ends with at most 4 entries.
                if (StageTitles.customFramesValue.Count <= 3)
                {
                    if (StageTitles.customFramesValue.Count == 0)
                    {
                        StageTitles.customFramesValue.Add(linkResponse.Id_TipoJackpot);
                    }
                    else
                    {
                        if (!SetJackpot.ExistsInList(linkResponse.Id_TipoJackpot, StageTitles.customFramesValue))
                        {
                            StageTitles.customFramesValue.Add(linkResponse.Id_TipoJackpot);
                        }
                    }
                }

                bool validatePrize = false;

                // A prize counts only when the value has reached its limit, a machine position is
                // set, and the awarded bank is this terminal's bank.
                if (linkResponse.ValorJackpot >= linkResponse.LimiteJackpot && linkResponse.PosicionMaquina > 0 && linkResponse.BancaPremiada == bankId)
                {
                    // Waits for the module lookup chain, which writes jackpotModule[index] before
                    // this method continues; a failed lookup leaves the previous value in place.
                    yield return StartCoroutine(GetModule(bankId, index));

                

                    if (jackpotModule[index])
                    {
                        // While status 1 is already posted, no further link is flagged.
                        if (!jackpotSent)
                        {
                            jackpotState[index] = true;
                            
                        }


                        validatePrize = true;

                        NewPrizeSequence.typeJackpot = customJackpotText;

                        SetJackpot.SetMachineID(linkResponse.PosicionMaquina);

                        string message = "Premio en maquina: " + SetJackpot.machineId;

                        // Only the first poll that sees this prize logs it and posts the win;
                        // later polls skip this until controlPrizeLog is reset.
                        if (controlPrizeLog)
                        {
                            controlPrizeLog = false;

                            
                            Debug.Log(message);

                            StackTrace st = new StackTrace();
                            var dateTime = DateTime.UtcNow;
                            string dateTimeISO = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                            LogsJackpot errorLog = new LogsJackpot(terminalId, dateTimeISO, message, st.ToString());

                            StartCoroutine(SendLog(errorLog));

                            // The win record reuses the log's timestamp and carries the link id,
                            // bank, customer, value and machine position.
                            JackpotWon newJackpot = new JackpotWon(linkResponse.id_Link, bankId, "", customerId, linkResponse.ValorJackpot, linkResponse.PosicionMaquina, dateTimeISO);
                            StartCoroutine(SendWin(newJackpot));

                        }
                        else
                        {
                            print("Jackpot todavia no esta activo en el modulo");
                        }
                    }
                }
                else
                {
                    // Clearing both flags for this link lets UpdateJackpot post status 0 once no
                    // link holds a prize.
                    validatePrize = false;
                    jackpotState[index] = false;
                    jackpotModule[index] = false;
                }
                
                // UpdateJackpot reads and then clears this list on its next tick.
                SetJackpot.prizeStatus.Add(validatePrize);

            }
        }
    }

    public IEnumerator SendLog(LogsJackpot log)
    {
        string url = (apiHost + "log-jackpots");
        string logInJson = JsonUtility.ToJson(log);

        using UnityWebRequest www = new UnityWebRequest(url, "POST");
        // The body is the JSON form of the log, sent as UTF-8 with a JSON content type.
        byte[] postData = new UTF8Encoding().GetBytes(logInJson);

        www.uploadHandler = new UploadHandlerRaw(postData);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        // Only network errors are logged here; an HTTP error status passes without a message.
        if (www.isNetworkError)
        {
            Debug.Log("Error While Sending Log: " + www.error);
        }
        else
        {

        }
    }

    /// <summary>
    /// Loads the customer's paid jackpots and then looks up each entry's bank, filling
    /// addressesList and namesBanking by index.
    /// </summary>
    public IEnumerator GetHistory()
    {
        UnityWebRequest www;

        string url = (apiHost + "jackpots-pagados/consorsio/" + customerId);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
                
                ErrorNotificationBehavior.showNotification = true;
            }
            else
            {
                string getHistory = www.downloadHandler.text;

                string fixJson = FixJson(getHistory);

                ErrorNotificationBehavior.showNotification = false;

                wins = FromJson<JackpotWon>(fixJson);
                HistoryManager.historyListLenght = wins.Length;
                // The arrays only grow, so with 3 wins and a previous size of 10, indexes 3 to 9
                // keep their older values.
                if (addressesList.Length < wins.Length)
                {
                    Array.Resize(ref addressesList, wins.Length);
                }
                if (namesBanking.Length < wins.Length)
                {
                    Array.Resize(ref namesBanking, wins.Length);
                }
                for (int i = 0; i < wins.Length; i++)
                {
                    // Bank lookups run one after another because each one writes the shared
                    // address and nameBank; a failed lookup stores null for that entry.
                    yield return StartCoroutine(GetBankingInfo(wins[i].id_Banca));
                    addressesList[i] = address;
                    namesBanking[i] = nameBank;
                }
                
            }
        }
    }

    /// <summary>
    /// Posts a win record. Unlike SendLog, it treats HTTP errors as failures too.
    /// </summary>
    public IEnumerator SendWin(JackpotWon log)
    {
        string url = (apiHost + "jackpots-pagados");
        string winInJson = JsonUtility.ToJson(log);

        using UnityWebRequest www = new UnityWebRequest(url, "POST");
        byte[] postData = new UTF8Encoding().GetBytes(winInJson);

        www.uploadHandler = new UploadHandlerRaw(postData);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("Error While Sending Log: " + www.error);
            // A failed post re-opens the gate, so the next poll that still sees the prize retries
            // the report.
            controlPrizeLog = true;
        }
        else
        {

        }
    }

    private void UpdateJackpot()
    {
        // Posts status 1 once when any link holds a prize, but not while the win scene is already
        // showing.
        if (jackpotState.Contains(true) && !jackpotSent )
        {
            if (SceneManager.GetActiveScene().name != "JackpotWin_Horizontal")
            {
                StartCoroutine(SendTerminalStatus(terminalId.ToString(), 1));
                jackpotSent = true;
            }
        }
        
        // Posts status 0 once after every flag has been cleared.
        if (!jackpotState.Contains(true) && jackpotSent)
        {
            if(jackpotSent)
            {
                StartCoroutine(SendTerminalStatus(terminalId.ToString(), 0));
                jackpotSent = false;
            }
        }

        // Starts this round's requests. Their results reach prizeStatus only after their web
        // requests complete, not during this method.
        for (int i = 0; i < linksListId.Count; i++)
        {
            StartCoroutine(GetJackpot(linksListId[i].LinkId, i));
        }

        // The status computed here therefore comes from results added since the previous Clear.
        // For example, a link that reported a prize 4 seconds ago makes isPrizeActive true now.
        SetJackpot.UpdatePrizeStatus(SetJackpot.prizeStatus);

        // With no active prize the win log gate is reset, so a later prize is logged again.
        if (!SetJackpot.isPrizeActive)
        {
            controlPrizeLog = true;
        }

        StartCoroutine(GetMessage(mac));

        SetJackpot.prizeStatus.Clear();

    }

    IEnumerator GetBankingInfo(string id)
    {
        UnityWebRequest www;

        string url = (apiHost + "bancas/" + id);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
                // Both are set to null so GetHistory stores nulls rather than the previous bank's
                // data.
                address = nameBank = null;
            }
            else
            {
                InfoBanca newBankingInfo = JsonUtility.FromJson<InfoBanca>(www.downloadHandler.text);
                address = newBankingInfo.direccion;
                nameBank = newBankingInfo.Nombre;
            }
        }
    }

    IEnumerator SendLastConexion(string id)
    {
        UnityWebRequest www;

        string url = (apiHost + "ultconexion?idTerminal=" + id);
        // Empty POST body; the terminal id travels in the query string.
        using (www = UnityWebRequest.Post(url, ""))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
            }
            else
            {

            }
        }
    }

    IEnumerator SendTerminalStatus(string id,int status)
    {
        UnityWebRequest www;

        // UpdateJackpot sends status 1 while a prize is held and 0 after it clears.
        string url = (apiHost + "terminalStatus?idTerminal=" + id + "&status=" + status);
        using (www = UnityWebRequest.Post(url, ""))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
            }
            else
            {
                print(www.downloadHandler.text);
            }
        }
    }

    IEnumerator GetJackpotStatusModule(int id,int position)
    {
        UnityWebRequest www;

        string url = (apiHost + "jackpotMod?idModulo=" + id);

        print(url);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
            }
            else
            {
                // Only the exact body "true" marks the module active; any other successful body
                // clears the flag.
                if (www.downloadHandler.text == "true")
                {
                    jackpotModule[position] = true;
                }
                else
                {
                    jackpotModule[position] = false;
                }
            }
        }
    }

    /// <summary>
    /// Resolves the bank's module id and then waits for that module's jackpot status, so a caller
    /// that yields on this sees jackpotModule updated.
    /// </summary>
    IEnumerator GetModule(string bankId,int index)
    {
        UnityWebRequest www;

        string url = (apiHost + "terminalMod?id_Banca=" + bankId);
        using (www = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("No se pudo conectar al API: " + www.error);
            }
            else
            {
                // The body is parsed as a plain integer module id, which is kept in moduleId and
                // passed on.
                moduleId = int.Parse(www.downloadHandler.text);

                yield return StartCoroutine(GetJackpotStatusModule(moduleId,index));
            }
        }
    }

    private string FixJson(string information)
    {
        // For example, "[{...}]" becomes {"Items":[{...}]}.
        information = "{\"Items\":" + information + "}";
        return information;
    }

    public static T[] FromJson<T>(string json)
    {
        // Wrapper<T> must expose its array as Items for this to be filled.
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }
}
