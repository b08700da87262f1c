/*
 * Stores the string it receives in the static GetMACID.macAddr field.
 */
using UnityEngine;

public class MacController : MonoBehaviour
{
    public void GetMac(string MAC) 
    { 
        GetMACID.macAddr = MAC; 
    }
}
