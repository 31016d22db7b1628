using System;
using System.Collections.Generic;

/// <summary>
/// The contents of Resources/Strings.txt: {"entries":[{"key":..,"value":..}]}.
/// </summary>
[Serializable]
public class StringTable
{
    public List<StringTableEntry> entries = new List<StringTableEntry>();
}
