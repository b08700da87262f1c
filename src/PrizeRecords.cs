/*
 * Labels for one history row. HistoryManager writes entries 0 to 4, so each row needs at least
 * five.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[System.Serializable]
public class PrizeRecords
{
    public List<TextMeshProUGUI> listTextValues;

}
