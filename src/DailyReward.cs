using System;
using LanleRex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cooldown of a daily deal. Claiming the reward (rewardClicked) locks the deal for its
/// DailyDealController's TimeCoolDown; CooldownTime counts down what is left, and then the deal is
/// offered again. The claim time is saved under "DailyReward" plus the reward's type, so a claimed
/// deal stays locked over a restart.
/// </summary>
public class DailyReward : MonoBehaviour
{
    public TypeDailyReward Reward;
    public TextMeshProUGUI CooldownTime;

    private DailyDealController _deal;

    private string Key
    {
        get { return "DailyReward" + Reward; }
    }

    private void Start()
    {
        _deal = GetComponent<DailyDealController>();
        if (PlayerPrefs.HasKey(Key))
        {
            SetCollected(true);
        }
    }

    private void Update()
    {
        if (!PlayerPrefs.HasKey(Key))
        {
            return;
        }
        double secondsLeft = _deal.TimeCoolDown - (DateTime.Now - new DateTime(long.Parse(PlayerPrefs.GetString(Key)))).TotalSeconds;
        if (secondsLeft > 0)
        {
            CooldownTime.text = TimeSpan.FromSeconds(secondsLeft).ToString(@"hh\:mm\:ss");
        }
        else
        {
            PlayerPrefs.DeleteKey(Key);
            SetCollected(false);
        }
    }

    public void rewardClicked()
    {
        PlayerPrefs.SetString(Key, DateTime.Now.Ticks.ToString());
    }

    /// <summary>
    /// The collected look DailyDealController gives a claimed deal, or the offered look back.
    /// </summary>
    private void SetCollected(bool isCollected)
    {
        GetComponent<Button>().interactable = !isCollected;
        _deal.Collected.gameObject.SetActive(isCollected);
        GetComponent<Image>().enabled = !isCollected;
        CooldownTime.margin = isCollected ? new Vector4(0, 10, 0, 0) : Vector4.zero;
        CooldownTime.text = string.Empty;
    }
}
