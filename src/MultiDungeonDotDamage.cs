/// <summary>
/// Carries one damage-over-time tick for a network index: its state, damage type, amount and an
/// isHero flag.
/// </summary>
public class MultiDungeonDotDamage
{
	public short networkIndex { get; set; }

	public byte state { get; set; }

	public byte type { get; set; }

	public int damage { get; set; }

	public bool isHero { get; set; }

	public MultiDungeonDotDamage(short networkIndex, byte state, byte type, int damage, bool isHero)
	{
		this.networkIndex = networkIndex;
		this.state = state;
		this.type = type;
		this.damage = damage;
		this.isHero = isHero;
	}
}
