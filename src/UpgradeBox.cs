/*
 * Upgrade screen for the Range, Penetration and Durability stats. Init maps each stat to its
 * UpgradeItem and calls Show. Show writes the gold labels, sets each slider from level / 5 with
 * the next price, and switches the crit sprite at level 21. IncreaseStat buys one level when gold
 * covers the price, then notifies, saves and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeBox : MonoBehaviour
{
    public UpgradeItem Range;
    public UpgradeItem Penetration;
    public UpgradeItem Durability;
    public UpgradeItem water;
    [Space(5)]
    public Text gold;
    public Image crit;
    [Space(5)]
    public Sprite crit_locked;
    public Sprite crit_unlocked;
    Dictionary<StatType, UpgradeItem> items;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        items = new Dictionary<StatType, UpgradeItem>();
        items.Add(StatType.Range, Range);
        items.Add(StatType.Penetration, Penetration);
        items.Add(StatType.Durability, Durability);
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        gold.text = StaticData.Gold.ToString();
        MainConroller.Instance.gold.text = StaticData.Gold.ToString();

        foreach (var item in items)
        {
            // Five levels fill the slider, the last tier of StaticData's tables.
            float percentage = StaticData.StatLevels[item.Key] / 5f;
            item.Value.SetValue(percentage, StaticData.GetUpgradePrice(item.Key));
        }

        crit.sprite = StaticData.PlayerLevel >= 21 ? crit_unlocked : crit_locked;
    }

    /// <summary>
    /// s_type is the StatType as an int, as UI button events pass it. The price is deducted at the
    /// current level before the level rises; RemoveGold saves as well.
    /// </summary>
    public void IncreaseStat(int s_type)
    {
        StatType type = (StatType)s_type;
        if (StaticData.Gold >= StaticData.GetUpgradePrice(type))
        {
            StaticData.RemoveGold(StaticData.GetUpgradePrice(type));

            StaticData.StatLevels[type]++;

            if (StaticData.OnStatsChange != null)
                StaticData.OnStatsChange();

            StaticData.Save();
            Show();
        }
    }

}
