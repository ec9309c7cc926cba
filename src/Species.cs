/// <summary>
/// Prey sizes, smallest first; StaticData's per-species tables follow this order.
/// </summary>
public enum Species
{
    Small,
    Medium,
    Large,
    Huge
}
