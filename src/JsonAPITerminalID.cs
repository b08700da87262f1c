/// <summary>
/// Shape of StreamingAssets/Boveda/Settings/Settings.json, which keeps this terminal's id.
/// </summary>
[System.Serializable]
public class JsonAPITerminalID
{
    public int idTerminal;
}
