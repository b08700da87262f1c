/*
 * Finds the MAC address of an active wired adapter at startup, keeps it in the static macAddr and
 * shows it in a text label. SceneManagerBehavior reads the macAddressFound flag set here and calls
 * the lookup again before initialising the API.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;
using TMPro;
using System.Net.Sockets;

public class GetMACID : MonoBehaviour
{

    public static GetMACID Instance;
    public TextMeshProUGUI textMac;
    public static string macAddr;


    // Start is called before the first frame update
    void Awake()
    {
        Instance = this;

        macAddr = GetEthernetMacAddress();
        if (Application.isEditor)
        {
           // This happens only in the editor and does not set macAddressFound. A later call to
           // GetEthernetMacAddress replaces the value when a matching adapter is up.
           macAddr = "0A0B0C0D0E0F";
        }

    }

    public void Start()
    {
        StartCoroutine(UpdateMacIdText());
    }


    public IEnumerator UpdateMacIdText()
    {
        textMac.text = macAddr;
        yield return null;
    }

    public static string GetEthernetMacAddress()
    {
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface adapter in nics)
        {
            if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet || adapter.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT)
            {
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                        // Each matching adapter overwrites macAddr, so the last one that is up
                        // wins. With no match, the previous macAddr is returned unchanged.
                        macAddr = ""+adapter.GetPhysicalAddress();
                        SceneManagerBehavior.macAddressFound = true;
                    
                }
            }
        }
        return macAddr;
    }
        




}
