/*
 * Checks StaticData's rules directly with no scene: rewards, exp levelling, barriers opened by
 * player level, species chances, save and load through the prefs file, and upgrade prices. Each
 * test starts from Fresh.Start, so gold and exp begin at zero and random draws start from seed 7.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StaticDataTests
{
    public StaticDataTests() => Fresh.Start();

    [Fact]
    public void RewardGivesTheSpeciesGoldAndExpAndSaysSo()
    {
        // A large prey pays 75 gold and 350 exp, returns the popup text and saves gold to prefs at
        // once.
        string text = StaticData.GetRewardForDwer(Species.Large);
        Assert.Equal(75, StaticData.Gold);
        Assert.Equal(350, StaticData.Exp);
        Assert.Equal("Gold: +75\nExp: +350 ", text);
        Assert.Equal(75, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void AddExpGainsAtMostOneLevelACall()
    {
        // 1200 exp from level 1 gives level 2 with 700 left, so that step took 500; a call with 0
        // then spends the stored 700 on level 3, one level per call.
        StaticData.AddExp(1200);
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal(700, StaticData.Exp);
        StaticData.AddExp(0);
        Assert.Equal(3, StaticData.PlayerLevel);
        Assert.Equal(0, StaticData.Exp);
    }

    [Fact]
    public void OpenBariersFollowsThePlayerLevel()
    {
        // -1 means none open; the open index rises at levels 1, 3, 7, 12 and 18.
        var open = new[] { 0, 1, 2, 3, 6, 7, 12, 18, 30 }.Select(level => { StaticData.PlayerLevel = level; return StaticData.OpenBariers; });
        Assert.Equal(new[] { -1, 0, 0, 1, 1, 2, 3, 4, 4 }, open);
    }

    [Fact]
    public void SelectChanceGivesOnlyTheFirstSpeciesWhileNoBarrierIsOpen()
    {
        StaticData.PlayerLevel = 0;
        // Level 0 always picks index 0; at level 30, 400 draws give four distinct values.
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(0, StaticData.SelectChance()));
        StaticData.PlayerLevel = 30;
        Assert.Equal(4, Enumerable.Range(0, 400).Select(_ => StaticData.SelectChance()).Distinct().Count());
    }

    [Fact]
    public void SaveThenLoadGivesTheProgressBackThroughThePrefsFile()
    {
        StaticData.AddGold(300);
        StaticData.AddExp(120);
        StaticData.PlayerLevel = 4;
        StaticData.HigestLevel = 6;
        StaticData.TutorialCompleted = true;
        StaticData.StatLevels[StatType.Penetration] = 3;
        // Save writes the prefs file; Load then reads a copy of it after the in-memory values are
        // overwritten.
        StaticData.Save();

        string copy = Fresh.Prefs + ".copy";
        File.Copy(Fresh.Prefs, copy, true);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
        StaticData.PlayerLevel = StaticData.HigestLevel = StaticData.StatLevels[StatType.Penetration] = 1;
        StaticData.TutorialCompleted = false;
        StaticData.Load();
        Assert.Equal((300, 120, 4, 6, true, 3), (StaticData.Gold, StaticData.Exp, StaticData.PlayerLevel, StaticData.HigestLevel, StaticData.TutorialCompleted, StaticData.StatLevels[StatType.Penetration]));
    }

    [Fact]
    public void UpgradePriceFollowsTheStatLevel()
    {
        // Range costs 250 at level 1 and 670 at level 3; Durability at level 5 costs 320.
        Assert.Equal(250, StaticData.GetUpgradePrice(StatType.Range));
        StaticData.StatLevels[StatType.Range] = 3;
        Assert.Equal(670, StaticData.GetUpgradePrice(StatType.Range));
        StaticData.StatLevels[StatType.Durability] = 5;
        Assert.Equal(320, StaticData.GetUpgradePrice(StatType.Durability));
    }
}
