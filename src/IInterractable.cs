/// <summary>
/// Marks what InterractableSercher reports when it enters or leaves its trigger.
/// </summary>
public interface IInterractable
{
}
