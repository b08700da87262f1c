/*
 * Sets the title text from SetJackpot.jackpotTitles; orderTitle is 1-based, so orderTitle 1 reads
 * element 0.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SetTitlesText : MonoBehaviour
{
    public TMP_Text textTitle;
    public int orderTitle = 0;
    void Start()
    {
        textTitle.text = SetJackpot.jackpotTitles[orderTitle-1];
    }
}
