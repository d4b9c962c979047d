/*
 * Parses a newline-separated CSV text asset into TowerData rows. Read skips the first line as a
 * header and maps every later line, keyed by its line index from 1, to a level, health and
 * upgrade-experience triple.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class CSVReaderTowerData
{

    public static readonly string SPLIT_RE = ",";
    public static readonly string SPLIT_AT = "&";
    public static readonly string LINE_SPLIT_RE = @"\n";

    public static Dictionary<int,TowerData> Read(TextAsset data)
    {
        Dictionary<int,TowerData> result = new Dictionary<int, TowerData>();
        string[] lines = Regex.Split(data.text, LINE_SPLIT_RE);

        // A file with only a header, or with no newline at all, yields an empty dictionary.
        if (lines.Length == 1)
        {
            return result;
        }

        for (int j = 1; j < lines.Length; j++)
        {
            result.Add(j, GetData(lines[j]));
        }

        return result;
        
    }
    public static Dictionary<int,TowerData> Read(string file)
    {
        var data = Resources.Load(file) as TextAsset;
        return Read(data);
    }

    private static TowerData GetData(string input)
    {
        // Each line needs at least three comma fields or the indexing throws. A field that fails
        // to parse becomes 0, and a trailing \r from CRLF lines is accepted as trailing white
        // space.
        var data = Regex.Split(input, SPLIT_RE);

        int Level;
        int.TryParse(data[0], out Level);

        int Heath;
        int.TryParse(data[1], out Heath);

        int ExpUpgrade;
        int.TryParse(data[2], out ExpUpgrade);

        return new TowerData(Level, Heath, ExpUpgrade);
    }

    private static List<int> Getdata(string input)
    {
        List<int> intList = new List<int>();
        input = input.Trim();

        if (input.Length == 0)
        {
            return intList;
        }

        var data = Regex.Split(input, SPLIT_AT);

        for (int i = 0; i < data.Length; i++)
        {
            int number;
            int.TryParse(data[i], out number);

            intList.Add(number);
        }

        return intList;

    }
}
