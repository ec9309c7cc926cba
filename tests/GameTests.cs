/*
 * Drives the whole game through its real scenes: Scenes.Register sets them up, Menu is loaded and
 * stepped, and a Host runs text commands such as click, down, up and wait against the frame loop.
 * Helpers find live UI components by object name, load a mission directly by level, and place a
 * spawned NPC straight in front of the player so a shot can hit it. Each test starts from
 * Fresh.Start's reset data and empty prefs, so gold and exp start at zero and the asserted numbers
 * follow from the mission, reward and price tables.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's features, each through the example's scenes and the runner as the example joins them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The host writes its log to TextWriter.Null, so command output stays silent.
    /// </summary>
    readonly Host host = new Host(TextWriter.Null);

    public GameTests()
    {
        Fresh.Start();
        Scenes.Register();
        Engine.LoadScene("Menu");
        Engine.Step();
    }

    void Do(params string[] commands)
    {
        foreach (string c in commands) host.Run(c);
    }

    /// <summary>
    /// Takes the first live component of that type whose object has the name, or null, which the
    /// tests use to assert a panel or button is gone.
    /// </summary>
    static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    static string Shown(string name) => Find<Text>(name)?.text;
    static MainConroller Main => MainConroller.Instance;

    /// <summary>Loads the Game scene on that mission; without sharks, no predator cuts a test short.</summary>
    void Mission(int level, bool sharks = false)
    {
        // The level is set before loading Game so the scene builds that mission's task.
        StaticData.MissionLevel = level;
        Engine.LoadScene("Game");
        // Replacing the spawner's keys before the first step keeps sharks out of the spawn list.
        if (!sharks) BotController.Instance.keys = new[] { "Fish", "Whale" };
        Engine.Step();
    }

    /// <summary>Waits for the spawner to bring an NPC of the genus, then puts it ahead of the player.</summary>
    static NPCBehaviour Ahead(Genus genus, Species specie, float distance)
    {
        NPCBehaviour npc = null;
        // Steps at most 1000 frames, waiting for the spawner to produce an NPC of that genus.
        for (int i = 0; i < 1000 && npc == null; i++)
        {
            Engine.Step();
            npc = BotController.Instance.GetSpawnedObjects().FirstOrDefault(n => n.genus == genus);
        }
        PlayerController player = Main.player;
        // Overriding species and position after spawning decides the reward and whether the shot
        // can hold the prey; the offset is along the player's forward, so the gun points straight
        // at it.
        npc.specie = specie;
        npc.position = player.position + player.trans.forward * distance;
        return npc;
    }

    /// <summary>
    /// Presses and releases Shoot, then waits three seconds for the shot to resolve.
    /// </summary>
    void Shoot() => Do("down Shoot", "up Shoot", "wait 3");

    void CatchSmallFishAhead()
    {
        Ahead(Genus.Fish, Species.Small, 10);
        Shoot();
    }

    [Fact]
    public void TheMenuOpensLevelsUpToTheHighestAndLoadsTheOneClicked()
    {
        StaticData.HigestLevel = 3;
        Engine.LoadScene("Menu");
        Do("click Play");
        // Level buttons are named by number; with HigestLevel 3 only buttons 1 to 3 are
        // interactable.
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(i => Find<Button>(i.ToString()).interactable));

        // Clicking locked level 4 changes nothing, so the click on 3 is the one that loads Game.
        Do("click 4", "click 3");
        Assert.Equal(("Game", 3), (Engine.Scene, StaticData.MissionLevel));
        Do("wait 2");
        // Mission 3 is the 750 exp task, the same tasks[3] entry read from the mission file.
        Assert.Equal("Gain 750 exp", Shown("InfoText"));
        Assert.Equal("(0/750) Expirience preys", Shown("Task"));
        Assert.False(Main.win_screen.gameObject.activeSelf);
    }

    [Fact]
    public void SurviveLoadsMissionZero()
    {
        // Survive loads mission 0, whose task counts 999 small preys.
        Do("click Survive", "wait 2");
        Assert.Equal(("Game", 0), (Engine.Scene, StaticData.MissionLevel));
        Assert.Equal("(0/999) Small preys", Shown("Task"));
        Assert.False(Main.win_screen.gameObject.activeSelf);
    }

    [Fact]
    public void SwipeTurnsTheArrows()
    {
        // One click on Forw reaches the last page, so Forw turns off; Prew turns both on again.
        Do("click Play", "click Forw");
        Assert.Equal((false, true), (Find<Button>("Forw").interactable, Find<Button>("Prew").interactable));
        Do("click Prew");
        Assert.Equal((true, true), (Find<Button>("Forw").interactable, Find<Button>("Prew").interactable));
        // The open level panel holds time at 0 until Back closes it, after which Forw no longer
        // exists.
        Assert.Equal(0f, Time.timeScale);
        Do("click Back");
        Assert.Equal((1f, null), (Time.timeScale, Find<Button>("Forw")));
    }

    [Fact]
    public void CatchingAFishAheadGivesItsRewardAndCountsOnTheTask()
    {
        Do("click Play", "click 1");
        // Fish only, so no shark interferes with the catch.
        BotController.Instance.keys = new[] { "Fish" };
        CatchSmallFishAhead();
        // A small fish pays 20 gold and 100 exp, and mission 1 counts it as 1 of 2.
        Assert.Equal((20, 100), (StaticData.Gold, StaticData.Exp));
        Assert.Equal("Gold: +20\nExp: +100 ", Shown("InfoText"));
        Assert.Equal("20", Shown("Gold"));
        Assert.Equal("(1/2) Small preys", Shown("Task"));
    }

    [Fact]
    public void HarpoonAndExpMissionsCountByTheirAction()
    {
        // Mission 2 counts harpooned small preys; mission 3 counts exp, so one small fish shows
        // 100 of 750.
        Mission(2);
        CatchSmallFishAhead();
        Assert.Equal("(1/3) Small preys", Shown("Task"));

        Mission(3);
        CatchSmallFishAhead();
        Assert.Equal("(100/750) ", Shown("Task"));

        // At penetration and durability 5 the harpoon holds medium fish, and four of them take the
        // exp count past 750, completing the task and removing the Task text.
        StaticData.StatLevels[StatType.Penetration] = StaticData.StatLevels[StatType.Durability] = 5;
        int completions = 0;
        Main.task_controller.OnComplete += () => completions++;
        for (int i = 0; i < 4; i++)
        {
            Ahead(Genus.Fish, Species.Medium, 10);
            Shoot();
        }
        Assert.Null(Find<Text>("Task"));
        // One more catch after the mission is done leaves completions at 1, so a finished task
        // does not raise OnComplete again.
        Do("wait 3", "click Play");
        Ahead(Genus.Fish, Species.Medium, 10);
        Shoot();
        Assert.Equal(1, completions);
    }

    [Fact]
    public void CompletingAMissionShowsTheWinScreenAndUnlocksTheNextLevel()
    {
        // Mission 1 needs two small preys; after the second the win screen opens, time stops and
        // HigestLevel 2 is stored both in memory and in prefs.
        Mission(1);
        for (int i = 0; i < 2; i++)
        {
            CatchSmallFishAhead();
        }
        Do("wait 2");
        Assert.True(Main.win_screen.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal((2, 2), (StaticData.HigestLevel, PlayerPrefs.GetInt("HigestLevel")));

        // Next loads mission 2, whose info text is its task description.
        Do("click Next");
        Assert.Equal(("Game", 2), (Engine.Scene, StaticData.MissionLevel));
        Assert.Equal("Harpoon 3 small preys", Shown("InfoText"));
    }

    [Fact]
    public void AShotThatCannotHoldItsPreySaysWhy()
    {
        Mission(1);
        // At distance 45 the fish is past the starting range, so the shot fails with the range
        // message.
        Ahead(Genus.Fish, Species.Small, 45);
        Shoot();
        Assert.Equal("You need a stronger harpoon gun", Shown("InfoText"));

        NPCBehaviour whale = Ahead(Genus.Whale, Species.Small, 10);
        Shoot();
        Assert.Equal("You need a tougher harpoon to hit that prey", Shown("InfoText"));
        // The whale is moved 30 back along forward, to 20 behind the player, out of the line of
        // the next shot.
        whale.position -= Main.player.trans.forward * 30;

        // Even with penetration 5, a large fish needs more line; no failed shot pays gold.
        StaticData.StatLevels[StatType.Penetration] = 5;
        Ahead(Genus.Fish, Species.Large, 10);
        Shoot();
        Assert.Equal("You need thicker line for bigger prey", Shown("InfoText"));
        Assert.Equal(0, StaticData.Gold);
    }

    [Fact]
    public void AnAggressiveFishThatReachesThePlayerEndsTheRun()
    {
        // Sharks stay in this mission; after 0.2 s the shark near the player is pushed 40 back and
        // given mobility 1, and over 5 s its direction changes.
        Mission(1, sharks: true);
        NPCBehaviour shark = Ahead(Genus.Shark, Species.Small, 7);
        Do("wait 0.2");
        shark.position -= Main.player.trans.forward * 40;
        shark.mobility = 1;
        Vector3 heading = shark.direction;
        Do("wait 5");
        Assert.NotEqual(heading, shark.direction);

        // A shark 6 ahead reaches the player within 3 s, which opens the lose screen and stops
        // time.
        Ahead(Genus.Shark, Species.Small, 6);
        Do("wait 3");
        Assert.True(Main.lose_screen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ShopBuysATierWithEnoughGold()
    {
        Mission(1);
        Do("click Left");
        Assert.Equal(("Moby Dick Buster", "1000"), (Shown("ItemName"), Shown("ItemPrice")));
        // With no gold, the 480 item's Buy button is not interactable.
        Do("click Right", "click Right");
        Assert.Equal(("480", false), (Shown("ItemPrice"), Find<Button>("Buy").interactable));

        // AddGold grants 10000; the Harpoon and Gun tabs and one Right select the 480 tier, and
        // buying it sets Range to 2 and marks it as in use.
        Do("click AddGold", "click Harpoon", "click Gun", "click Right", "click Buy");
        Assert.Equal(2, StaticData.StatLevels[StatType.Range]);
        Assert.Equal(10000 - 480, StaticData.Gold);
        Assert.Equal("Used now", Shown("ItemPrice"));
    }

    [Fact]
    public void UpgradeBoxRaisesAStat()
    {
        Mission(1);
        // With no gold the first upgrade leaves penetration at 1; after AddGold it costs 180 and
        // the next price shown is 240.
        Do("click Upgrades", "click UpgradePenetration");
        Assert.Equal(1, StaticData.StatLevels[StatType.Penetration]);
        Do("click AddGold", "click UpgradePenetration");
        Assert.Equal(2, StaticData.StatLevels[StatType.Penetration]);
        Assert.Equal((10000 - 180).ToString(), Shown("UpgradeGold"));
        Assert.Equal("240", Shown("PenetrationPrice"));

        Do("click CloseUpgrades");
        CatchSmallFishAhead();
        // Restart reloads the scene and its spawner, so the shark-free key list is set again.
        Do("click Restart");
        BotController.Instance.keys = new[] { "Fish" };
        CatchSmallFishAhead();
        Do("click Upgrades", "click UpgradePenetration");
        Assert.Equal(3, StaticData.StatLevels[StatType.Penetration]);
        // After the reload, every handler left on OnStatsChange must belong to a live object.
        Assert.All(StaticData.OnStatsChange.GetInvocationList(), handler => Assert.True((UnityEngine.Object)handler.Target));
    }

    [Fact]
    public void UpgradeBoxStopsAtTheLastTier()
    {
        Mission(1);
        Do("click AddGold", "click Upgrades");
        // Range levels 2 to 5 cost 250, 480, 670 and 820; at level 5 the upgrade button is gone.
        for (int i = 0; i < 5; i++) Do("click UpgradeRange");
        Assert.Equal(5, StaticData.StatLevels[StatType.Range]);
        Assert.Null(Find<Button>("UpgradeRange"));
        Assert.Equal(10000 - 250 - 480 - 670 - 820, StaticData.Gold);
        Do("click CloseUpgrades");
        // Maxed stats leave the mission count alone: one small fish is still 1 of 2.
        CatchSmallFishAhead();
        Assert.Equal("(1/2) Small preys", Shown("Task"));
    }

    [Fact]
    public void EarnAddsAHundredGold()
    {
        Mission(1);
        Do("click Earn");
        Assert.Equal(100, StaticData.Gold);
        Assert.Equal("100", Shown("Gold"));
    }

    [Fact]
    public void TheTutorialsStepsEndWithItSavedAndTimeRunning()
    {
        Mission(1);
        // The tutorial stops time; each of its 17 steps advances by a mouse press while the
        // clicker is enabled, otherwise by clicking the first button in the tutorial that is not
        // the clicker.
        Do("click Tutorial");
        Assert.Equal(0f, Time.timeScale);
        TutorialController tutor = Main.Tutor;
        for (int step = 0; step < 17; step++)
        {
            Assert.True(tutor.gameObject.activeSelf);
            if (tutor.clicker.enabled)
                Do("down Mouse0", "up Mouse0");
            else
                Do("click " + tutor.transform.GetComponentsInChildren<Button>().First(b => b != tutor.clicker).name);
        }
        Assert.False(tutor.gameObject.activeSelf);
        // Finishing saves TutorialCompleted in memory and as 1 in prefs, and lets time run again.
        Assert.Equal((true, 1), (StaticData.TutorialCompleted, PlayerPrefs.GetInt("TutorialCompleted")));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheRadarMarksAFishInReach()
    {
        Mission(1);
        // After 3 s a fish has spawned; its radar mark sits at the x and z offset from the player,
        // with z on the mark's y, and has a visible alpha.
        Do("wait 3");
        NPCBehaviour npc = BotController.Instance.GetSpawnedObjects().First();
        Vector3 d = npc.position - Main.player.position;
        RadarMark mark = UnityEngine.Object.FindObjectsOfType<RadarMark>().Single(m => m.transform.localPosition == new Vector3(d.x, d.z, 0));
        Assert.NotEqual(0f, mark.color.a);
    }

    [Fact]
    public void GoingUnderTheWaterSwitchesTheEffects()
    {
        Mission(1);
        CameraUnderwater underwater = UnityEngine.Object.FindObjectOfType<CameraUnderwater>();
        // Under water: fog on, the water scaled -1 on y and underwater music; holding E for 4 s
        // reverses all three.
        Assert.Equal((true, -1f, "underwater"), (RenderSettings.fog, Main.water.localScale.y, underwater.music.clip.name));
        Do("down E", "wait 4");
        Assert.Equal((false, 1f, "abovewater"), (RenderSettings.fog, Main.water.localScale.y, underwater.music.clip.name));
    }

    [Fact]
    public void UrlButtonsOpenTheStoreAddresses()
    {
        // Opened addresses are read from the console, so Console.Out is captured and restored in
        // finally.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Do("click Rate", "click MoreGames"); }
        finally { Console.SetOut(console); }
        Assert.Contains("market://details?id=com.evrotro.spearfishing", output.ToString());
        Assert.Contains("market://search?q=pub:Publisher+Alpha", output.ToString());
    }

    [Fact]
    public void ProgressSavedInOneRunIsThereInTheNext()
    {
        // Earn gives 100 gold; Fresh.Start with keepPrefs resets StaticData as a new run would,
        // and loading Menu reads the gold back from the prefs file.
        Mission(1);
        Do("click Earn", "click Menu");
        Assert.Equal("Menu", Engine.Scene);
        Fresh.Start(keepPrefs: true);
        Engine.LoadScene("Menu");
        Assert.Equal(100, StaticData.Gold);
    }
}
