/// <summary>
/// Holds one multi-dungeon damage report for a network index, with parallel per-hit type and damage
/// arrays.
/// </summary>
public class MultiDungeonDamage
{
	public int skillIndex { get; set; }

	public short networkIndex { get; set; }

	public byte state { get; set; }

	public byte damageCnt { get; set; }

	public byte[] type { get; set; }

	public int[] damage { get; set; }

	public MultiDungeonDamage(short networkIndex, byte state, byte damageCnt, int skillIndex)
	{
		this.networkIndex = networkIndex;
		this.state = state;
		this.damageCnt = damageCnt;
		this.skillIndex = skillIndex;
		// Both arrays are sized to damageCnt and start zeroed for the caller to fill; the
		// one-argument constructor leaves them null.
		this.type = new byte[(int)damageCnt];
		this.damage = new int[(int)damageCnt];
	}

	public MultiDungeonDamage(short networkIndex)
	{
		this.networkIndex = networkIndex;
	}
}
