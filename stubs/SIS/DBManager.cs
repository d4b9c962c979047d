// Stand-in for Simple IAP System's DBManager (namespace SIS): each virtual currency is an int in
// PlayerPrefs under its id ("coins", "gems"), the same keys StaticDatagame.Coin and .Gem read.
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        public static int GetFunds(string currency)
        {
            return PlayerPrefs.GetInt(currency);
        }

        /// <summary>Adds value (negative to spend) to the currency. The flag some callers pass changes nothing.</summary>
        public static void IncreaseFunds(string currency, int value, bool flag = true)
        {
            PlayerPrefs.SetInt(currency, GetFunds(currency) + value);
        }
    }
}
