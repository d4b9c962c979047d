using System.Collections.Generic;

/// <summary>
/// One row of Enemydata: a card's fixed values. KindOfEnemy is the land it stands on ("Ground",
/// "Fly") or "Spell"; Skill holds skill ids (0 is an empty slot) unlocked at the levels of
/// LevelUpgradeSkill at the same index.
/// </summary>
public class EnemyData
{
    public int Id;
    public float Mana;
    public string Type;
    public string TypeHero;
    public string KindOfEnemy;
    public string CharacterType;
    public float MoveSpeed;
    public float TimeBetweenAttack;
    public float ReloadTime;
    public float AttackRange;
    public List<string> TargetLand;
    public bool IsAttackInRange;
    public List<int> Skill;
    public List<int> LevelUpgradeSkill;

    public EnemyData(string[] row)
    {
        Id = CSVReaderGameData.GetInt(row[0]);
        Mana = CSVReaderGameData.GetFloat(row[1]);
        Type = row[2];
        TypeHero = row[3];
        KindOfEnemy = row[4];
        CharacterType = row[5];
        MoveSpeed = CSVReaderGameData.GetFloat(row[6]);
        TimeBetweenAttack = CSVReaderGameData.GetFloat(row[7]);
        ReloadTime = CSVReaderGameData.GetFloat(row[8]);
        AttackRange = CSVReaderGameData.GetFloat(row[9]);
        TargetLand = CSVReaderGameData.GetList(row[10]);
        IsAttackInRange = row[11] == "1";
        Skill = CSVReaderGameData.GetInts(row[12]);
        LevelUpgradeSkill = CSVReaderGameData.GetInts(row[13]);
    }
}
