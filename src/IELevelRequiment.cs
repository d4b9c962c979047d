/// <summary>
/// The unit level a skill needs; each value equals its level, so (int)Level6 is 6.
/// </summary>
public enum IELevelRequiment
{
    Level1 = 1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7,
    Level8,
    Level9,
    Level10,
    Level11,
    Level12
}
