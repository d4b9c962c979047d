/// <summary>
/// Random whole numbers from min up to, but not including, max.
/// </summary>
public static class RandomNumber
{
    private static int _last = -1;

    public static int GenerateRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Like GenerateRandom, but never the number it gave last time while the range holds another.
    /// </summary>
    public static int GenerateNewRandom(int min, int max)
    {
        int value = GenerateRandom(min, max);
        while (value == _last && max - min > 1)
        {
            value = GenerateRandom(min, max);
        }
        _last = value;
        return value;
    }
}
