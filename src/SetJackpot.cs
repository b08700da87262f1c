/*
 * Static shared jackpot state: current values keyed by text names, per-link prize results, titles
 * and the winning machine position. APIHandler writes the values and prize results, and
 * NewPrizeSequence reads the active flag and values.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SetJackpot
{
    public static int amountTitles = 0;
    public static List<string> jackpotTitles = new List<string>();
    public static float jackpotPrizeValue = 0;
    public static bool isPrizeActive = false;
    public static List<bool> prizeStatus = new List<bool>();
    public static string jackpotPrizeText = "jackpot-premio";
    public static int machineId = 001;
    public static int bankingJackpotValue = 0;
    public static int bankingJackpotId = 14;
    public static string bankingJackpotText = "banking-jackpot";
    public static int jackpotBankValue = 0;
    public static int jackpotBankId = 325;
    public static string jackpotBankText = "jackpot-banca";
    public static int miniJackpotValue = 0;
    public static int miniJackpotId = 327;
    public static string miniJackpotText = "mini-jackpot";
    public static int superJackpotValue = 0;
    public static int superJackpotId = 324;
    public static string superJackpotText = "super-jackpot";

    /// <summary>
    /// The int value fields only seed these entries at startup; later values live in this table,
    /// and an unknown key throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, float> jackpotValues = new Dictionary<string, float>()
    {
        {bankingJackpotText, bankingJackpotValue},
        {jackpotBankText, jackpotBankValue},
        {miniJackpotText, miniJackpotValue},
        {superJackpotText, superJackpotValue },
        {jackpotPrizeText, jackpotPrizeValue}
    };

    public static float GetJackpotValue(string type)
    {
        return jackpotValues[type];
    }

    public static void SetJackpotValue(string type, float value)
    {
        jackpotValues[type] = value;
    }

    public static bool WasValueUpdated(string type, float value)
    {
        // Example with a stored value of 1000: a new 995 gives false, 985 gives true because it
        // dropped by 15, and 1001 gives true because any rise counts.
        float minChange = 10;

        return (jackpotValues[type] - value > minChange) || jackpotValues[type] < value;
    }

    public static void SetMachineID(int id)
    {
        machineId = id;
    }

    public static int GetAmountTitles()
    {
        return amountTitles;
    }

    /// <summary>
    /// Any true entry makes a prize active; an empty list gives false.
    /// </summary>
    public static void UpdatePrizeStatus(List<bool> prizes)
    {
        foreach (bool prize in prizes)
        {
            if (prize)
            {
                isPrizeActive = true;
                return;
            }
        }
        isPrizeActive = false;
    }
    public static bool ExistsInList(int target, List<int> frames)
    {
        return frames.Contains(target);
    }
}
