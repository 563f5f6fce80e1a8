/// <summary>
/// Which side fired a bullet, so a hit on the other side can end the round.
/// </summary>
public enum BulletOwner
{
    Player,
    Shadow
}
