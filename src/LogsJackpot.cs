/// <summary>
/// Carries one log entry, made of terminal id, timestamp text, message and stack trace, all set by
/// its constructor.
/// </summary>
public class LogsJackpot
{
    public int Id_Terminal;
    public string FechaHora;
    public string Mensaje;
    public string StackTrace;

    public LogsJackpot(int id_Terminal, string fechaHora, string mensaje, string stackTrace)
    {
        Id_Terminal = id_Terminal;
        FechaHora = fechaHora;
        Mensaje = mensaje;
        StackTrace = stackTrace;
    }
}
