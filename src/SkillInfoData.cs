using System.Collections.Generic;

/// <summary>
/// One row of DataSkillInfos: a skill's name and its description lines.
/// </summary>
public class SkillInfoData
{
    public int Id;
    public string Name;
    public List<string> Infos;

    public SkillInfoData(string[] row)
    {
        Id = CSVReaderGameData.GetInt(row[0]);
        Name = row[1];
        Infos = CSVReaderGameData.GetList(row[2]);
    }
}
