/*
 * Holds the global game state: gold, experience, player level, mission progress and stat upgrade
 * levels. It also holds the stat price and value tables, per-species reward and resistance tables,
 * and audio clips loaded from Resources. Init must run first: it builds the stat dictionaries,
 * loads audio, then Load fills values from PlayerPrefs or writes defaults. AddGold, RemoveGold and
 * AddExp change gold and experience, and each of them saves straight away. Species lookups find an
 * enum value's position in Enum.GetValues and use that position to index the parallel per-species
 * arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticData
{
    /// <summary>
    /// Invoked by UpgradeBox.IncreaseStat after a stat level goes up; it stays null until something
    /// subscribes.
    /// </summary>
    public static Action OnStatsChange = null;
    public static bool ShowedCrosPromo = false;

    public static Dictionary<StatType, int> StatLevels;
    public static Dictionary<StatType, int[]> StatUpgradePrices;
    public static Dictionary<StatType, int[]> StatUpgradeValues;

    /// <summary>
    /// Indexed directly by the Penetration level, not level minus one, so level 1 rolls from
    /// MinPenetration[1] = 150 up to 199, since MaxPenetration[1] is 200 and the maximum is
    /// exclusive.
    /// </summary>
    public static int[] MinPenetration = new int[] { 120, 150, 180, 220, 260, 310 };
    [NonSerialized]
    public static int[] MaxPenetration = new int[] { 160, 200, 240, 280, 320, 360 };

    /// <summary>
    /// Per-species tables: entry i belongs to the i-th value of Enum.GetValues(typeof(Species)), so
    /// their order must follow the enum's order.
    /// </summary>
    [NonSerialized]
    static int[] GoldBySpecie = new int[] { 20, 50, 75, 150 };
    [NonSerialized]
    static int[] ExpBySpecie = new int[] { 100, 200, 350, 500 };
    [NonSerialized]
    static int[] MinPenetrationBySpecie = new int[] { 0, 160, 210, 310 };
    [NonSerialized]
    static int[] MaxPenetrationBySpecie = new int[] { 150, 200, 300, 350 };
    [NonSerialized]
    static int[] MinDurabilityBySpecie = new int[] { 50, 70, 120, 160 };
    [NonSerialized]
    static int[] MaxDurabilityBySpecie = new int[] { 51, 120, 160, 180 };

    /// <summary>
    /// Ascending player levels at which each barrier opens; OpenBariers relies on this ascending
    /// order.
    /// </summary>
    [NonSerialized]
    public static int[] BarriersOpenFromLevel = new int[] { 1, 3, 7, 12, 18 };

    public static Action OnGoldChanged;

    /// <summary>
    /// Index of the last barrier whose opening level the player has reached, or -1 below the first.
    /// Example: PlayerLevel 8 passes 1, 3 and 7, giving 2.
    /// </summary>
    public static int OpenBariers
    {
        get
        {
            int max = -1;
            for (int i = 0; i < BarriersOpenFromLevel.Length; i++)
            {
                if (PlayerLevel >= BarriersOpenFromLevel[i])
                    max = i;
            }
            return max;
        }
    }

    public static int PlayerLevel = 1;

    public static int MissionLevel = 1;

    public static int HigestLevel = 1;

    public static bool TutorialCompleted = false;

    public static int MaxLevel = 30;

    private static bool loaded = false;

    private static int gold;

    /// <summary>
    /// The setter is private and raises OnGoldChanged on every change, including the assignments in
    /// Load and LoadDefault.
    /// </summary>
    public static int Gold
        {
            get
            {
                return gold;
            }
            private set
            {
                gold = value;
                if (OnGoldChanged != null)
                    OnGoldChanged();
            }
        }

    public static int Exp { get; private set; }

    /// <summary>
    /// Experience needed for the next level grows with PlayerLevel: level 1 needs 500, level 2
    /// needs 700.
    /// </summary>
    public static int NeedExp
    {
        get
        {
            return 300 + 200*PlayerLevel;
        }
    }

    public static void AddGold(int value)
    {
        Gold += value;
        Save();
    }

    /// <summary>
    /// Subtracts with no balance check; callers test Gold first, as UpgradeBox.IncreaseStat does.
    /// </summary>
    public static void RemoveGold(int value)
    {
        Gold -= value;
        Save();
    }

    /// <summary>
    /// Gains at most one level per call, and the surplus stays in Exp. Example at level 1: Exp 450
    /// plus 100 gives 550, which passes 500, leaving Exp 50 and PlayerLevel 2.
    /// </summary>
    public static void AddExp(int value)
    {
        Exp += value;
        if (Exp >= NeedExp)
        {
            Exp -= NeedExp;
            PlayerLevel++;
        }
        Save();
    }

    public static int RangeCurrentValue
    {
        get
        {
            // Indexed by the level itself, so Range at level 1 reads 40, the second table entry.
            return StatUpgradeValues[StatType.Range][StatLevels[StatType.Range]];
        }
    }

    public static int PenetrationCurrentValue
    {
        get
        {
            int min = MinPenetration[StatLevels[StatType.Penetration]];
            int max = MaxPenetration[StatLevels[StatType.Penetration]];
            // Rolled again on every read; the integer Random.Range excludes max.
            return UnityEngine.Random.Range(min, max);
        }
    }

    public static int DurabilityCurrentValue
    {
        get
        {
            return StatUpgradeValues[StatType.Durability][StatLevels[StatType.Durability]];
        }
    }

    /// <summary>
    /// Later calls return at once through loaded. The dictionaries must exist before Load, because
    /// Load writes into StatLevels.
    /// </summary>
    public static void Init()
    {
        if (loaded)
            return;
        StatLevels = new Dictionary<StatType, int>();
        StatLevels.Add(StatType.Range, 1);
        StatLevels.Add(StatType.Penetration, 1);
        StatLevels.Add(StatType.Durability, 1);

        StatUpgradePrices = new Dictionary<StatType, int[]>();
        // Five prices, read at level minus one, cover levels 1 to 5.
        StatUpgradePrices.Add(StatType.Range, new int[] { 250, 480, 670, 820, 1000 });
        StatUpgradePrices.Add(StatType.Penetration, new int[] { 180, 240, 360, 520, 710 });
        StatUpgradePrices.Add(StatType.Durability, new int[] { 80, 120, 180, 240, 320 });

        StatUpgradeValues = new Dictionary<StatType, int[]>();
        // No Penetration entry here: that stat uses MinPenetration and MaxPenetration instead.
        StatUpgradeValues.Add(StatType.Range, new int[] { 30, 40, 50, 60, 70, 80 });
        StatUpgradeValues.Add(StatType.Durability, new int[] { 50, 80, 110, 130, 150, 180 });

        InitAudio();
        Load();
        loaded = true;

    }

    /// <summary>
    /// Cumulative thresholds for SelectChance: a roll up to 0.5 picks 0, up to 0.75 picks 1, up to
    /// 0.9 picks 2, and the rest pick 3.
    /// </summary>
    public static float[] ChanceSpawn = new float[] { 0.5f, 0.75f, 0.9f, 1.0f };

    public static int GetUpgradePrice(StatType type)
    {
        // Price of the next upgrade: Range costs 250 at level 1 and 1000 at level 5.
        return StatUpgradePrices[type][StatLevels[type] - 1];
    }

    public static int GetGold(Species specie)
    {
        // Returns 0 for a value not found among the enum's values.
        Array values = Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
            if ((Species)values.GetValue(i) == specie)
                return GoldBySpecie[i];
        return 0;
    }

    public static bool isEnoughGold(int price)
    {
        return Gold - price >= 0;
    }

    public static int GetExp(Species specie)
    {
        Array values = Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
            if ((Species)values.GetValue(i) == specie)
                return ExpBySpecie[i];
        return 0;
    }

    /// <summary>
    /// Grants the species' gold and exp, which saves twice, and returns the text to display.
    /// </summary>
    public static string GetRewardForDwer(Species specie)
    {
        int gold = GetGold(specie);
        int exp = GetExp(specie);
        AddGold(gold);
        AddExp(exp);
        return string.Format("Gold: +{0}\nExp: +{1} ", gold, exp);
    }

    public static int GetPenetrationBySpecie(Species specie)
    {
        Array values = Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
            if ((Species)values.GetValue(i) == specie)
                return UnityEngine.Random.Range(MinPenetrationBySpecie[i], MaxPenetrationBySpecie[i]);
        return 0;
    }

    /// <summary>
    /// The maximum is exclusive, so the first species always gets 50, from the range 50 to 51.
    /// </summary>
    public static int GetDurabilityBySpecie(Species specie)
    {
        Array values = Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
            if ((Species)values.GetValue(i) == specie)
                return UnityEngine.Random.Range(MinDurabilityBySpecie[i], MaxDurabilityBySpecie[i]);
        return 0;
    }

    /// <summary>
    /// Both sides are random rolls, so the same species can pass on one call and fail on the next.
    /// </summary>
    public static bool WillPenetration(Species specie)
    {
        int specie_penetration = GetPenetrationBySpecie(specie);
        int player_penetration = PenetrationCurrentValue;
        return specie_penetration <= player_penetration;
    }

    /// <summary>
    /// Only the species side is rolled; the player's durability is fixed for its level.
    /// </summary>
    public static bool HaveDurability(Species specie)
    {
        int specie_durabbility = GetDurabilityBySpecie(specie);
        int player_durability = DurabilityCurrentValue;
        return specie_durabbility <= player_durability;
    }

    /// <summary>
    /// Loads every AudioClip under Resources/Sound, keyed by clip name; when names repeat, the
    /// first clip loaded is kept.
    /// </summary>
    private static void InitAudio()
    {
        Audio = new Dictionary<string, AudioClip>();

        string dir = "Sound";
        AudioClip[] tmp = Resources.LoadAll<AudioClip>(dir);
        foreach (AudioClip clip in tmp)
        {
            if (!Audio.ContainsKey(clip.name))
                Audio.Add(clip.name, clip);
        }
    }

    public static Dictionary<string, AudioClip> Audio;

    public static void Save()
    {
        PlayerPrefs.SetInt("Exp", Exp);
        // Writes the gold field directly, so saving does not raise OnGoldChanged.
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("HigestLevel", HigestLevel);
        PlayerPrefs.SetInt("MissionLevel", MissionLevel);
        PlayerPrefs.SetInt("TutorialCompleted", (TutorialCompleted ? 1 : 0));
        PlayerPrefs.SetInt("RangeLevel", StatLevels[StatType.Range]);
        PlayerPrefs.SetInt("PenetrationLevel", StatLevels[StatType.Penetration]);
        PlayerPrefs.SetInt("DurabilityLevel", StatLevels[StatType.Durability]);
    }

    public static void Load()
    {
        // The Gold key serves as the marker that any save exists.
        if (!PlayerPrefs.HasKey("Gold"))
        {
            LoadDefault();
            return;
        }
        Exp = PlayerPrefs.GetInt("Exp");
        Gold = PlayerPrefs.GetInt("Gold");
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
        HigestLevel = PlayerPrefs.GetInt("HigestLevel");
        MissionLevel = PlayerPrefs.GetInt("MissionLevel");
        TutorialCompleted = (PlayerPrefs.GetInt("TutorialCompleted") == 1);
        StatLevels[StatType.Range] = PlayerPrefs.GetInt("RangeLevel");
        StatLevels[StatType.Penetration] = PlayerPrefs.GetInt("PenetrationLevel");
        StatLevels[StatType.Durability] = PlayerPrefs.GetInt("DurabilityLevel");
    }

    /// <summary>
    /// Resets gold, levels and stat levels, then saves; Exp, MissionLevel and TutorialCompleted
    /// keep their current values.
    /// </summary>
    public static void LoadDefault()
    {
        Gold = 0;
        PlayerLevel = 1;
        HigestLevel = 1;
        StatLevels[StatType.Range] = 1;
        StatLevels[StatType.Penetration] = 1;
        StatLevels[StatType.Durability] = 1;
        Save();
    }

    /// <summary>
    /// Picks a spawn tier no higher than one above OpenBariers. Example with OpenBariers 0: the cap
    /// is ChanceSpawn[1] = 0.75 and the roll is clamped to 0..0.75, so the result is 0 when the
    /// roll is at most 0.5 and 1 otherwise.
    /// </summary>
    public static int SelectChance()
    {
        float chance = UnityEngine.Random.value;
        float min = 0f;
        // For OpenBariers of 3 or more, the index sticks at the last entry. For -1, index 0 caps
        // the roll at 0.5, so the result is always 0.
        float max = ChanceSpawn[OpenBariers + 1 < ChanceSpawn.Length ? OpenBariers + 1 : ChanceSpawn.Length - 1];
        chance = Mathf.Clamp(chance, min, max);

        for (int i = 0; i < ChanceSpawn.Length; i++)
            if (chance <= ChanceSpawn[i])
                return i;

        return UnityEngine.Random.Range(0, ChanceSpawn.Length);
    }
}
