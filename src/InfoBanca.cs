/*
 * Holds a Nombre and direccion string pair, with no behaviour.
 */
using UnityEngine;

public class InfoBanca
{
    public string Nombre;
    public string direccion;
}
