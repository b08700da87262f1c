/*
 * At start, turns this text black when SetBackground.background is invierno, zeus or ruleta; other
 * backgrounds keep the text's existing color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextByBackgroundColor : MonoBehaviour
{
    private TextMeshProUGUI text;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        SetTextColor(SetBackground.background);
    }   
    private void SetTextColor(string themeName)
    {
        if (themeName.Equals("invierno") || themeName.Equals("zeus") || themeName.Equals("ruleta"))
        {
            Color newColor;
            if (ColorUtility.TryParseHtmlString("#000000", out newColor))
            {
                text.color = newColor;
            }
        }
    }
}
