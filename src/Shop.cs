/*
 * Runs an upgrade shop with three tabs for guns, harpoons and lines, each with five items shown
 * one at a time. The selected tab index is cast to a StatType, so tab order must match the enum
 * order, and item index n stands for stat level n+1. SelectItem refreshes icon, name, price,
 * description and buy button from StaticData, and Start, switchTab and Swype all end by calling
 * it. Buy writes the new level and takes the gold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public ToggleGroup tglGroup;
    public Text NameItem;
    public Text DescriptionItem;
    public Image IconItem;
    public Button BuyBtn;
    public Text PriceItem;
    public Sprite[] GunIcons;
    public Sprite[] HarpoonIcons;
    public Sprite[] LineIcons;
    public int CurrentItem;
    Sprite[] CurrentItememsIcons;
    string[] CurrentItememsNames;
    [NonSerialized]
    public string[] GunNames = { "Skewer Classic", "Nailer MKII", "Crossbow GT", "Bolt Thrower 9000", "Moby Dick Buster" };
    [NonSerialized]
    public string[] HarpoonNames = { "Toothpick ", "Nail", "Arrow", "Spear", "Neptunes Trident" };
    [NonSerialized]
    public string[] LineNames = { "Bootlace", "Monofiber", "Fishing line", "Nylon strap", "Kevlar cord" };
    public StatType SelectedStat;
    int IndexTab;
    // Use this for initialization
    void Start()
    {
        CurrentItememsIcons = GunIcons;
        CurrentItememsNames = GunNames;
        IconItem.sprite = CurrentItememsIcons[CurrentItem];
        NameItem.text = CurrentItememsNames[CurrentItem];
        SelectItem();
    }

    public void switchTab(bool isOn)
    {
        // If several toggles are on, the last one wins; if none is on, IndexTab keeps its previous
        // value.
        for (int i = 0; i < tglGroup.transform.childCount; i++)
        {
            Toggle tg = tglGroup.transform.GetChild(i).GetComponent<Toggle>();
            if (tg.isOn)
            {
                IndexTab = i;
            }
        }
        switch (IndexTab)
        {
            case 0:
                CurrentItememsIcons = GunIcons;
                CurrentItememsNames = GunNames;
                break;
            case 1:
                CurrentItememsIcons = HarpoonIcons;
                CurrentItememsNames = HarpoonNames;
                break;
            case 2:
                CurrentItememsIcons = LineIcons;
                CurrentItememsNames = LineNames;
                break;
            default:
                CurrentItememsIcons = GunIcons;
                CurrentItememsNames = GunNames;
                break;
        }
        CurrentItem = 0;
        SelectItem();
    }
    public void Swype(int dir)
    {
        CurrentItem += dir;
        // Wraps the index: from the last of five items, +1 gives 5 % 5 = 0; from 0, -1 gives -1,
        // and any negative result jumps to the last item.
        CurrentItem = CurrentItem % CurrentItememsIcons.Length;
        if (CurrentItem < 0)
        {
            CurrentItem = CurrentItememsIcons.Length - 1;
        }
        SelectItem();

    }

    public void Buy()
    {
        // Buy checks no gold itself; it relies on SelectItem having disabled the button when gold
        // is short or the item is already in use.
        StaticData.StatLevels[SelectedStat] = CurrentItem + 1;
        Debug.LogFormat("Stat {0} is {1} level", SelectedStat.ToString(),  StaticData.StatLevels[SelectedStat]);
        var currentprice = StaticData.StatUpgradePrices[SelectedStat][CurrentItem];
        StaticData.RemoveGold(currentprice);
        PriceItem.text = "Used now";
        BuyBtn.interactable = false;
    }
    void SelectItem()
    {
        SelectedStat = (StatType)IndexTab;
        var currentprice = StaticData.StatUpgradePrices[SelectedStat][CurrentItem];
        // An item is in use when its level, index plus one, equals the stored stat level.
        var isUsedNow = StaticData.StatLevels[SelectedStat] == CurrentItem + 1;
        PriceItem.text = isUsedNow ? "Used now" : currentprice.ToString();
        BuyBtn.interactable = StaticData.isEnoughGold(currentprice) && !isUsedNow;
        // Items below the current level hide the button: at level 3, index 1 tests 3 <= 2, which
        // is false, so it is hidden.
        BuyBtn.gameObject.SetActive(StaticData.StatLevels[SelectedStat] <= (CurrentItem + 1));

        string desc = string.Format("{0}:\n", SelectedStat.ToString());
        // Range and Durability show one upgrade value and Penetration shows a min-max pair; any
        // other stat gets only the heading.
        switch (SelectedStat)
        {
            case StatType.Range:
                desc += string.Format("{0}",
                    StaticData.StatUpgradeValues[StatType.Range][CurrentItem]);
                break;
            case StatType.Durability:
                desc += string.Format("{0}",
                    StaticData.StatUpgradeValues[StatType.Durability][CurrentItem]);
                break;
            case StatType.Penetration:
                desc += string.Format("{0} - {1}",
                    StaticData.MinPenetration[CurrentItem],
                    StaticData.MaxPenetration[CurrentItem]);
                break;
        }
        DescriptionItem.text = desc;
        IconItem.sprite = CurrentItememsIcons[CurrentItem];
        NameItem.text = CurrentItememsNames[CurrentItem];
    }
}
