/*
 * After 1.5 seconds, fills two texts from the static machine id, bank name and address,
 * upper-casing the last two. Values set after that point are not shown.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MaquinaMessage : MonoBehaviour
{
    public TMP_Text textMachineInformation, textAddress;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        textMachineInformation.text = "PREMIO EN MAQUINA " + SetJackpot.machineId;
        textAddress.text = "EN LA BANCA " + APIHandler.nameBank.ToUpper() + "\nUBICADA EN " + APIHandler.address.ToUpper();
    }
}
