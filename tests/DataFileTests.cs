/*
 * Reads the tower and enemy-tower CSV tables, both the shipped ones and ones built from inline
 * text. Also round-trips rate-prompt data through SaveLoadManager's file in persistentDataPath.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataFileTests : GameTest
{
    [Fact]
    public void TowerTableIsReadFromTheShippedCsvAndEnemyTowerLevelPerMapCoversEveryMap()
    {
        var towers = CSVReaderTowerData.Read("DataTowers");
        var levels = CSVReaderTowerEnemyData.Read("LevelTowerEnemyGameplan");

        Assert.Equal(30, towers.Count);
        Assert.Equal("1-1000-100", towers[1].ToString());
        Assert.True(towers[10].Health > towers[9].Health);
        Assert.Equal(10, towers[10].Level);
        Assert.Equal(StaticDatagame.MaxMapCountInGame, levels.Count);
        Assert.Equal(1, levels[1].GSIdMap);
        Assert.Equal(1, levels[1].GSLevelTower);
        Assert.Equal(60, levels[60].GSIdMap);
    }

    [Fact]
    public void CsvRowsKeyedByLineAndBadCellsBecomeZero()
    {
        // Row keys count data lines from 1 after the header, not the Level column, so the row with
        // Level 7 is key 1. Its unparsable Health cell reads as 0, and a header with no rows gives
        // an empty table.
        var towers = CSVReaderTowerData.Read(new TextAsset("Level,Health,Exp\r\n7,x,5\r\n2,300,9"));

        Assert.Equal(7, towers[1].Level);
        Assert.Equal(0, towers[1].Health);
        Assert.Equal(300, towers[2].Health);
        Assert.Empty(CSVReaderTowerEnemyData.Read(new TextAsset("IdMap,LevelTower")));
    }

    [Fact]
    public void RateDataIsSavedAndLoadedAgain()
    {
        Assert.Null(SaveLoadManager.Load());

        SaveLoadManager.Save(100.5, 3, 2, 200.25, 1, 0, 300, "1.2");
        RateData rate = SaveLoadManager.Load();

        Assert.Equal(100.5, rate.firstLaunchDate);
        Assert.Equal(3, rate.launchTimes);
        Assert.Equal(200.25, rate.userRemindDate);
        Assert.Equal("1.2", rate.rateVersion);

        // Broken JSON in the save file makes Load return null rather than throw.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "rateinfo.lu"), "{not json");
        Assert.Null(SaveLoadManager.Load());
    }
}
