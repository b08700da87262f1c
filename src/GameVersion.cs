/*
 * Writes the fixed version label into the TextMeshProUGUI on this object at start.
 */
using UnityEngine;
using TMPro;

public class GameVersion : MonoBehaviour
{
    private TextMeshProUGUI text;
    string version = "v1.0.9";
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        text.text = version;
    }
}
