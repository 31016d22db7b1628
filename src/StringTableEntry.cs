using System;

/// <summary>
/// One localized string of Resources/Strings.txt.
/// </summary>
[Serializable]
public class StringTableEntry
{
    public string key;
    public string value;
}
