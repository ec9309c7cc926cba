/// <summary>
/// Harpoon counts hits, Catch counts prey drawn in, GainExp counts the experience they give.
/// </summary>
public enum TaskAction
{
    Harpoon,
    GainExp,
    Catch
}
