/*
 * Decodes one damage record from a SmartFox ByteArray by reading its fields strictly in the order
 * they are declared, so this order must match whatever wrote the bytes.
 */
using Sfs2X.Util;

public class GuildTownDamage
{
	public int userId;

	public int attackId;

	public short hitCount;

	public short segelCount;

	public byte attactNum;

	public AttackSkillInfo skillInfo;

	public byte[] damageType;

	public int[] damage;

	public GuildTownDamage(ByteArray array)
	{
		this.userId = array.ReadInt();
		this.attackId = array.ReadInt();
		this.hitCount = array.ReadShort();
		this.segelCount = array.ReadShort();
		this.attactNum = array.ReadByte();
		// The number of type/damage pairs is not in the stream: it comes from the repeatCount of
		// the skill looked up by attackId.
		this.skillInfo = (SkillDataManager.Instance.skillDic[this.attackId] as AttackSkillInfo);
		this.damageType = new byte[this.skillInfo.repeatCount];
		this.damage = new int[this.skillInfo.repeatCount];
		// Each pair is a 1-byte type followed by a 4-byte int, so a repeatCount of 3 consumes 15
		// bytes after the 13-byte header.
		for (int i = 0; i < this.skillInfo.repeatCount; i++)
		{
			this.damageType[i] = array.ReadByte();
			this.damage[i] = array.ReadInt();
		}
	}
}
