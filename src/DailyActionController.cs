using System;
using UnityEngine;

/// <summary>
/// The daily refresh of the shop's card offers. Once TimeCoolDown has passed since the last
/// refresh, HasResetCardInShop is set, so the shop deals new cards the next time it opens, and the
/// cooldown starts again. The refresh time is saved, so the cooldown holds over a restart.
/// </summary>
public class DailyActionController : MonoBehaviour
{
    public float TimeCoolDown = 86400;

    private const string KeyLastRefresh = "LastRefreshCardInShop";

    private void Update()
    {
        if ((DateTime.Now - new DateTime(long.Parse(PlayerPrefs.GetString(KeyLastRefresh, "0")))).TotalSeconds >= TimeCoolDown)
        {
            PlayerPrefs.SetInt(StaticDatagame.HasResetCardInShop, 1);
            rewardClicked();
        }
    }

    /// <summary>
    /// Starts the cooldown from now.
    /// </summary>
    public void rewardClicked()
    {
        PlayerPrefs.SetString(KeyLastRefresh, DateTime.Now.Ticks.ToString());
    }
}
