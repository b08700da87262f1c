/*
 * Terminal record parsed from JSON; UpdateSequence reads only IdTerminal from it.
 */
using UnityEngine;

public class MacTerminalResponse 
{
    public int IdTerminal;
    public string id_banca;
    public string Mensaje;
    public int id_cliente;
    public string Background;
    public string Frames;
    public bool Restart;
}
