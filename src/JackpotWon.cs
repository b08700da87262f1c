/*
 * Serializable record of one paid jackpot. HistoryManager shows PosicionMaquina, ImporteJackpot
 * after an RD$ prefix, and FechaPago, which must contain a T between the date and the time.
 */
using System;
using UnityEngine;

[Serializable]
public class JackpotWon
{
    public int IdLink;
    public string id_Banca;
    public string direccion;
    public int id_Consorcio;
    public int ImporteJackpot;
    public int PosicionMaquina;
    public string FechaPago;

    public JackpotWon(int idLink, string id_Banca, string direccion, int id_Consorcio, int importeJackpot, int posicionMaquina, string fechaPago)
    {
        IdLink = idLink;
        this.id_Banca = id_Banca;
        this.direccion = direccion;
        this.id_Consorcio = id_Consorcio;
        ImporteJackpot = importeJackpot;
        PosicionMaquina = posicionMaquina;
        FechaPago = fechaPago;
    }
}
