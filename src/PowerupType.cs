/// <summary>
/// The powerup kinds, as six enum values.
/// </summary>
public enum PowerupType { StartWithBoosts, HalfDamage, DoubleGasTank, CrazyPhysics, Invincibility, DoubleBonusGold }
