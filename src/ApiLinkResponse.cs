/*
 * Plain data holder for one link's jackpot value, limit, BancaPremiada, machine position and
 * jackpot type id.
 */
using UnityEngine;

public class ApiLinkResponse
{
    public int          id_Link;
    public int          ValorJackpot;
    public int          LimiteJackpot;
    public string       BancaPremiada;
    public int          PosicionMaquina;
    public int          Id_TipoJackpot;
}
