using System;

/// <summary>
/// Stars earned on a level per difficulty; name is the banner name plus "_", e.g. "Level3_".
/// </summary>
[Serializable]
public class LevelInfo
{
    public string name;
    public int easy;
    public int medium;
    public int hard;
}
