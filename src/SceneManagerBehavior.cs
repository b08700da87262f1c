/*
 * Drives startup: shows an additive loading scene, checks internet access with a web request, and
 * once the MAC is known initialises APIHandler and swaps the loading scene for the titles scene. A
 * repeating timer re-runs the check every delay seconds, but only while isLoaded is false. Failed
 * checks are therefore retried, and a successful one stops the retries.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SceneManagerBehavior : MonoBehaviour
{

    public static float delay = 5f;
    /// <summary>
    /// This starts true, so the repeating timer does nothing until a failed check sets it false.
    /// </summary>
    public static bool isLoaded = true;
    public static bool macAddressFound = false;

    public GameObject apiHandler;



    // Start is called before the first frame update
    void Awake()
    {
        apiHandler.SetActive(true);
    }

   

    void Start()
    {
        Cursor.visible = false;

        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        StartCoroutine(CheckInternetConnection());
       
        // If a check succeeds but no MAC was found, isLoaded keeps its value and nothing else
        // happens on that pass.
        InvokeRepeating("CallCheckInternetConnection", 0.1f, delay);
    }


    public void CallCheckInternetConnection()
    {
        if (!isLoaded)
        {
            StartCoroutine(CheckInternetConnection());
        }
    }



    public static IEnumerator RestartApp()
    {
        SceneManager.LoadScene("Updating");
        yield return null;
    }

    /// <summary>
    /// Takes ten seconds in 2-second steps and updates the loading message text in between. The
    /// CallCheckInternetConnection at the end does nothing while isLoaded is true.
    /// </summary>
    IEnumerator WaitRemoveLoadingScene()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("New titles", LoadSceneMode.Additive);

        yield return new WaitForSeconds(2f);
        ShowErrorMessage.input = "Obteniendo datos del API...";
        
        yield return new WaitForSeconds(2f);
        ShowErrorMessage.input = "Cargando Jackpots...";
        
        yield return new WaitForSeconds(2f);
        ShowErrorMessage.input = "Iniciando Aplicación...";
        
        yield return new WaitForSeconds(2f);
        SceneManager.UnloadSceneAsync("Loading");
        apiHandler.SetActive(false);

        CallCheckInternetConnection();
    }

    IEnumerator CheckInternetConnection()
    {

        using UnityWebRequest uwr = UnityWebRequest.Get("http://google.com");
        yield return uwr.SendWebRequest();

        if (uwr.error != null)
        {
            ShowErrorMessage.input = "Error: No hay conexión a internet al iniciar sistema.";
            isLoaded = false;

        }

        else
        {
            yield return new WaitForSeconds(2f);
            if (macAddressFound)
            {
                isLoaded = true;
                APIHandler api = apiHandler.GetComponent<APIHandler>();
                if (!api.IsInitialized)
                {
                    // Waits for the terminal lookup, so APIHandler is initialised before the
                    // loading scene is removed.
                    yield return api.StartCoroutine(api.GetTerminal(GetMACID.GetEthernetMacAddress()));
                }
                StartCoroutine(GetMACID.Instance.UpdateMacIdText());
                StartCoroutine(WaitRemoveLoadingScene());
            }
        }
    }




}
