using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized text by key, read once from Resources/Strings.txt. A missing key returns the key, so
/// it shows up on screen.
/// </summary>
public static class L
{
    private const string STRINGS_RESOURCE_NAME = "Strings";

    private static Dictionary<string, string> mStrings;

    public static string Get(string key)
    {
        if (mStrings == null)
        {
            Load();
        }
        string value;
        if (mStrings.TryGetValue(key, out value))
        {
            return value;
        }
        Session.Log("L.Get missing key: {0}", key);
        return key;
    }

    private static void Load()
    {
        mStrings = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(STRINGS_RESOURCE_NAME);
        StringTable table = JsonUtility.FromJson<StringTable>(asset.text);
        foreach (StringTableEntry entry in table.entries)
        {
            mStrings[entry.key] = entry.value;
        }
    }
}
