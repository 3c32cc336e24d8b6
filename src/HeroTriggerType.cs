/// <summary>
/// Which part of the hero a HeroTrigger collider stands for.
/// </summary>
public enum HeroTriggerType
{
    head,
    foot,
}
