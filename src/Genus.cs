/// <summary>
/// Kinds of NPC. Scenes builds pool templates for Fish, Shark and Whale.
/// </summary>
public enum Genus
{
    Fish,
    Shark,
    Orka,
    Whale
}
