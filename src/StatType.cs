/// <summary>
/// Gun, harpoon and line; Shop's tabs and UpgradeBox's buttons follow this order.
/// </summary>
public enum StatType
{
    Range,
    Penetration,
    Durability
}
