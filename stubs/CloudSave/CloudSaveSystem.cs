// Stand-in for the cloud save service (Google Play saved games). Sign-in is never granted, so the
// "cloud" is a local file in persistentDataPath, one per save name; the bundle goes in and out of
// it unchanged.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CloudSaveSystem
{
    private const string SaveName = "becastle";

    /// <summary>The bundle SaveToCloud sends and LoadFromCloud fills (null when the cloud holds none).</summary>
    public Dictionary<string, int> m_defaultSaveBundle;

    private static string FileName(string saveName) { return "/" + saveName + ".cloud"; }

    /// <summary>True while nothing has been saved to the cloud yet.</summary>
    public bool CheckFirstLogin()
    {
        return !File.Exists(Application.persistentDataPath + FileName(SaveName));
    }

    public void SaveToCloud()
    {
        SaveLoadBinaryController.Save(m_defaultSaveBundle, FileName(SaveName));
    }

    public void LoadFromCloud()
    {
        m_defaultSaveBundle = SaveLoadBinaryController.Load(FileName(SaveName));
    }

    public void DeleteGameData(string saveName)
    {
        File.Delete(Application.persistentDataPath + FileName(saveName));
    }
}
