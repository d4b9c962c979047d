/*
 * Parses a newline-separated CSV text asset into map-id and tower-level pairs. It skips the first
 * line as a header and keys every later line by its line index starting at 1; Read(string) loads
 * the asset from Resources first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class CSVReaderTowerEnemyData : MonoBehaviour
{
    /// <summary>
    /// One row: the map id from the first field and the tower level from the second.
    /// </summary>
    public class LevelTowerEnemy
    {
        private int IdMap;
        private int LevelTower;

        public LevelTowerEnemy(int _idMap, int _levelTower)
        {
            IdMap = _idMap;
            LevelTower = _levelTower;
        }

        public int GSIdMap
        {
            get{return IdMap;}
            set{IdMap = value;}
        }

        public int GSLevelTower
        {
            get{return LevelTower;}
            set{LevelTower = value;}
        }
    }
    public static readonly string SPLIT_RE = ",";
    public static readonly string SPLIT_AT = "&";
    public static readonly string LINE_SPLIT_RE = @"\n";

    public static Dictionary<int,LevelTowerEnemy> Read(TextAsset data)
    {
        Dictionary<int,LevelTowerEnemy> result = new Dictionary<int, LevelTowerEnemy>();
        string[] lines = Regex.Split(data.text, LINE_SPLIT_RE);

        if (lines.Length == 1)
        {
            return result;
        }

        for (int j = 1; j < lines.Length; j++)
        {
            // Keys are line positions, not map ids, so two rows with the same IdMap remain
            // separate entries.
            result.Add(j, GetData(lines[j]));
        }

        return result;
        
    }
    public static Dictionary<int,LevelTowerEnemy> Read(string file)
    {
        var data = Resources.Load(file) as TextAsset;
        return Read(data);
    }

    private static LevelTowerEnemy GetData(string input)
    {
        // A line with fewer than two comma fields makes the indexing throw, e.g. an empty line
        // left by a trailing newline; unparsable fields become 0.
        var data = Regex.Split(input, SPLIT_RE);

        int id;
        int.TryParse(data[0], out id);//IdMap

        int level;
        int.TryParse(data[1], out level);//LevelTower

        return new LevelTowerEnemy(id, level);
    }

    /// <summary>
    /// Splits one field on "&amp;" into integers, with failed parses becoming 0, and returns an
    /// empty list for blank input.
    /// </summary>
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
