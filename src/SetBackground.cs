/*
 * Waits for APIHandler to finish its first terminal lookup, then loads the server-named background
 * scene additively. It falls back to "default" when the name is not in the known list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetBackground : MonoBehaviour
{
    public static string background = "default";
    public APIHandler apiHandler;
    string[] backgroundList = new[]
    {
        "default",
        "desierto",
        "invierno",
        "vegas",
        "deporte",
        "oeste",
        "zeus",
        "ruleta",
    };

    private bool backgroundFound;
    IEnumerator Start()
    {
        // background is assigned by that lookup, so checking earlier would see the initial
        // "default".
        yield return new WaitUntil(() => apiHandler.IsInitialized);

        foreach (string option in backgroundList)
        {
            if (option == background)
            {
                backgroundFound = true;
            }
        }

        if (backgroundFound)
        {
            SceneManager.LoadScene(background,LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadScene("default", LoadSceneMode.Additive);
        }
    }
}
