using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads the game's data tables from CSV text assets: each row after the header becomes its cells,
/// and the row classes turn cells into numbers, text and "&amp;"-separated lists.
/// </summary>
public class CSVReaderGameData
{
    public static readonly string SPLIT_RE = ",";
    public static readonly string SPLIT_AT = "&";
    public static readonly string LINE_SPLIT_RE = @"\n";

    /// <summary>
    /// Row 0 is the header and is skipped. Like CSVReaderTowerData, the file must not end with a
    /// newline.
    /// </summary>
    public static List<string[]> Read(string file)
    {
        var data = Resources.Load(file) as TextAsset;
        List<string[]> result = new List<string[]>();
        string[] lines = Regex.Split(data.text, LINE_SPLIT_RE);

        for (int j = 1; j < lines.Length; j++)
        {
            result.Add(Regex.Split(lines[j].Trim(), SPLIT_RE));
        }

        return result;
    }

    /// <summary>
    /// Cells that fail to parse become 0.
    /// </summary>
    public static int GetInt(string input)
    {
        int value;
        int.TryParse(input, out value);
        return value;
    }

    public static float GetFloat(string input)
    {
        float value;
        float.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    /// <summary>
    /// An empty cell gives an empty list, e.g. "3&amp;5" gives [3, 5] and "" gives [].
    /// </summary>
    public static List<string> GetList(string input)
    {
        List<string> list = new List<string>();
        if (input.Length == 0)
        {
            return list;
        }
        list.AddRange(Regex.Split(input, SPLIT_AT));
        return list;
    }

    public static List<int> GetInts(string input)
    {
        return GetList(input).ConvertAll(GetInt);
    }

    /// <summary>
    /// Reads a table whose first column is its key, one row per key.
    /// </summary>
    public static Dictionary<int, T> ReadByKey<T>(string file, System.Func<string[], T> create)
    {
        Dictionary<int, T> result = new Dictionary<int, T>();
        foreach (var row in Read(file))
        {
            result.Add(GetInt(row[0]), create(row));
        }
        return result;
    }

    /// <summary>
    /// Reads a table whose first column is its key, several rows per key kept in file order (for
    /// example the levels of one card).
    /// </summary>
    public static Dictionary<int, List<T>> ReadListByKey<T>(string file, System.Func<string[], T> create)
    {
        Dictionary<int, List<T>> result = new Dictionary<int, List<T>>();
        foreach (var row in Read(file))
        {
            int key = GetInt(row[0]);
            if (!result.ContainsKey(key))
            {
                result.Add(key, new List<T>());
            }
            result[key].Add(create(row));
        }
        return result;
    }
}
