using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the game. After a won battle, on every DistanceCheckShowRate-th level
/// (those that show this panel instead of an ad), the panel opens until the player rates or
/// declines; StateRateGame then holds 2 and the panel stays closed. Later keeps asking (1). The
/// answers and their dates are kept with SaveLoadManager.
/// </summary>
public class RateUltiamateController : MonoBehaviour
{
    public int DistanceCheckShowRate = 5;
    public GameObject RatePanel;
    public Button RateButton;
    public Button LaterButton;
    public Button NeverButton;

    private RateData _rateData;

    private void Start()
    {
        RateButton.onClick.AddListener(() =>
        {
            _rateData.userRateDate = Now();
            Answer(2);
            Application.OpenURL("market://details?id=" + Application.identifier);
        });
        LaterButton.onClick.AddListener(() =>
        {
            _rateData.userRemindDate = Now();
            Answer(1);
        });
        NeverButton.onClick.AddListener(() =>
        {
            _rateData.userDeclineDate = Now();
            Answer(2);
        });
    }

    /// <summary>
    /// Counts a return from battle and opens the panel when its level is due. The level is the
    /// same MaxLevelMap - 1 that GuiMenuController tests for ads.
    /// </summary>
    public void CheckShowRatePanel()
    {
        _rateData = SaveLoadManager.Load() ?? new RateData(Now(), 0, 0, 0, 0, 0, 0, Application.version);
        _rateData.userEventCounter++;
        Save();
        int currentLevel = PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1;
        if (PlayerPrefs.GetInt(StaticDatagame.StateRateGame) != 2 && currentLevel % DistanceCheckShowRate == 0)
        {
            RatePanel.SetActive(true);
        }
    }

    private void Answer(int stateRateGame)
    {
        PlayerPrefs.SetInt(StaticDatagame.StateRateGame, stateRateGame);
        Save();
        RatePanel.SetActive(false);
    }

    private void Save()
    {
        SaveLoadManager.Save(_rateData.firstLaunchDate, _rateData.launchTimes, _rateData.userEventCounter,
            _rateData.userRemindDate, _rateData.launchTimesAfterRemind, _rateData.userDeclineDate,
            _rateData.userRateDate, _rateData.rateVersion);
    }

    private static double Now()
    {
        return DateTime.Now.ToOADate();
    }
}
