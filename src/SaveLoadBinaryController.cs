using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a save bundle (PlayerPrefs key to int value) in a binary file in persistentDataPath:
/// the number of entries, then each key and value.
/// </summary>
public class SaveLoadBinaryController
{
    public const string LocalSaveFile = "/savegame.lu";

    public static void Save(Dictionary<string, int> bundle, string fileName = LocalSaveFile)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Open(Application.persistentDataPath + fileName, FileMode.Create)))
        {
            writer.Write(bundle.Count);
            foreach (var item in bundle)
            {
                writer.Write(item.Key);
                writer.Write(item.Value);
            }
        }
    }

    /// <summary>
    /// Returns null when nothing was saved under fileName.
    /// </summary>
    public static Dictionary<string, int> Load(string fileName = LocalSaveFile)
    {
        if (!File.Exists(Application.persistentDataPath + fileName))
        {
            return null;
        }
        Dictionary<string, int> bundle = new Dictionary<string, int>();
        using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + fileName, FileMode.Open)))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                bundle.Add(reader.ReadString(), reader.ReadInt32());
            }
        }
        return bundle;
    }
}
