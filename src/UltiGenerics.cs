using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Small helpers shared by the battle, the shop and the chests: chance rolls, list and dictionary
/// work, product id and card kind parsing.
/// </summary>
public static class UltiGenerics
{
    /// <summary>
    /// An MEC coroutine calling func once a frame, from the next frame on, while scr is active and
    /// enabled; it ends when scr is destroyed.
    /// </summary>
    public static IEnumerator<float> _EmulateUpdate(Action func, MonoBehaviour scr)
    {
        yield return Timing.WaitForOneFrame;
        while (scr != null)
        {
            if (scr.isActiveAndEnabled)
            {
                func();
            }
            yield return Timing.WaitForOneFrame;
        }
    }

    /// <summary>
    /// True with a chance of rate percent: 0 never, 100 always.
    /// </summary>
    public static bool RandomMinTwice(float rate)
    {
        return RandomlizeMax(0, 100) < rate;
    }

    /// <summary>
    /// A random number from min to max, both included.
    /// </summary>
    public static float RandomlizeMax(float min, float max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// A shuffled copy; the list itself is left as it is.
    /// </summary>
    public static List<T> Shuffle<T>(List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    /// <summary>
    /// The same pairs in a random order.
    /// </summary>
    public static Dictionary<TKey, TValue> Shuffle<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return Shuffle(dictionary.ToList()).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    /// <summary>
    /// The items of list that are not in except, in their order: {1, 2, 3} except {2} gives {1, 3}.
    /// </summary>
    public static List<T> Except<T>(List<T> list, List<T> except)
    {
        return list.Where(item => !except.Contains(item)).ToList();
    }

    public static bool ExistIdInList<T>(this T id, List<T> list)
    {
        return list.Contains(id);
    }

    public static bool ExistIdInDictionary<TKey, TValue>(TKey id, Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.ContainsKey(id);
    }

    public static bool ExistInList<T>(T item, List<T> list)
    {
        return list.Contains(item);
    }

    public static bool ExistInList<T>(ref T item, ref List<T> list)
    {
        return list.Contains(item);
    }

    /// <summary>
    /// Pairs keys and values by position, as far as the shorter list goes: {0, 1, 2} with {a, b}
    /// gives {0: a, 1: b}.
    /// </summary>
    public static Dictionary<TKey, TValue> MakeDictionary<TKey, TValue>(List<TKey> keys, List<TValue> values)
    {
        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        for (int i = 0; i < keys.Count && i < values.Count; i++)
        {
            result.Add(keys[i], values[i]);
        }
        return result;
    }

    public static List<TKey> GetKeysDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.Keys.ToList();
    }

    public static List<TValue> GetValuesDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.Values.ToList();
    }

    /// <summary>
    /// Splits total into count random shares of at least minValue each, largest first: 3 shares of
    /// 100 with a minimum of 10 could be 50, 30, 20.
    /// </summary>
    public static List<float> RateWithCount(int count, float total, float minValue)
    {
        List<float> weights = new List<float>();
        for (int i = 0; i < count; i++)
        {
            weights.Add(Random.value);
        }
        float sum = weights.Sum();
        float left = total - count * minValue;
        return weights.Select(weight => minValue + left * weight / sum).OrderByDescending(rate => rate).ToList();
    }

    /// <summary>
    /// Shares maxNumberCard cards out by the percent rates, truncated, with what truncation leaves
    /// going to the first: 10 cards at 50, 30, 20 give 5, 3, 2.
    /// </summary>
    public static List<int> CaculateNumberCardFollowRate(int count, int maxNumberCard, List<float> rates)
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i < count; i++)
        {
            numbers.Add((int)(maxNumberCard * rates[i] / 100f));
        }
        numbers[0] += maxNumberCard - numbers.Sum();
        return numbers;
    }

    /// <summary>
    /// The first item of list other than transform, or null when there is none.
    /// </summary>
    public static Transform GetTransformDiffirent(Transform transform, List<Transform> list)
    {
        return list.FirstOrDefault(item => item != transform);
    }

    /// <summary>
    /// A random item of list whose tag is not tag.
    /// </summary>
    public static Transform GetRandomItemInListExcept(List<Transform> list, string tag)
    {
        List<Transform> items = list.Where(item => item.gameObject.tag != tag).ToList();
        return items[Random.Range(0, items.Count)];
    }

    /// <summary>
    /// The y at x on the line through a and b: through (0,0) and (2,4), x 1 gives 2.
    /// </summary>
    public static float GetY(Vector2 a, Vector2 b, float x)
    {
        return a.y + (b.y - a.y) * (x - a.x) / (b.x - a.x);
    }

    /// <summary>
    /// The card kind a text names, ignoring case and spaces around it: " rare" gives Rare. A text
    /// naming no kind gives a value outside the kinds, which the callers' switches pass over.
    /// </summary>
    public static Gamemanager.KindCard ParseKind(this string type)
    {
        Gamemanager.KindCard kind;
        return Enum.TryParse(type.Trim(), true, out kind) ? kind : (Gamemanager.KindCard)(-1);
    }

    /// <summary>
    /// The localization term of a character type: "Range" gives "TxtCardTypeRange".
    /// </summary>
    public static string ParseTypeToIdTerm(string type)
    {
        return "TxtCardType" + type;
    }

    /// <summary>
    /// The localization term describing a coin pack: "coin_pack_2" gives "TxtShopCoinDescription2".
    /// </summary>
    public static string PaseDescriptionShopCoin(string productId)
    {
        return "TxtShopCoinDescription" + productId.Substring(productId.LastIndexOf('_') + 1);
    }

    /// <summary>
    /// The kind of item a product id names, its first part: "rare_chest_1" gives "rare" and
    /// "monthly_pack" gives "monthly".
    /// </summary>
    public static string TypeItem(string productId)
    {
        return productId.Split('_')[0];
    }

    /// <summary>
    /// The localization term for a speed: "Fast" from fastLimit on, "Normal" from normalLimit,
    /// "Slow" from slowLimit, else "VerySlow". With isReverse the value is a time between actions,
    /// where less is faster: "Fast" up to fastLimit, and so on.
    /// </summary>
    public static string ConvertNumberproperty(float value, float slowLimit, float normalLimit, float fastLimit, bool isReverse)
    {
        if (isReverse)
        {
            value = -value;
            slowLimit = -slowLimit;
            normalLimit = -normalLimit;
            fastLimit = -fastLimit;
        }
        if (value >= fastLimit)
        {
            return "Fast";
        }
        if (value >= normalLimit)
        {
            return "Normal";
        }
        if (value >= slowLimit)
        {
            return "Slow";
        }
        return "VerySlow";
    }
}
