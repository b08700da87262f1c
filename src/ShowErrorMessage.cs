/*
 * Copies the static input string into this object's text every frame, so setting
 * ShowErrorMessage.input updates each instance on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShowErrorMessage : MonoBehaviour
{
    public static string input = "";
    private TextMeshProUGUI message;

    void Start()
    {
        message = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        message.text = input;
    }
}
