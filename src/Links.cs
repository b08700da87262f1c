/// <summary>
/// Serializable holder for a single integer LinkId, usable with JsonUtility.
/// </summary>
[System.Serializable]
public class Links
{
    public int LinkId;
}
