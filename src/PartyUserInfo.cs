// A member of a party room and the hero they bring; the hero's net id, strength, transcend and
// the member's vip level arrive with it but are not shown.
public class PartyUserInfo
{
	public int uid;
	public string name;
	public int heroIndex;
	public bool heroChange;
	public int curHp;
	public int maxHp;
	public byte grade;
	public short level;
	public int fightPoint;
	public bool isLeader;
	public bool isReady;

	public PartyUserInfo(int uid, string name, int heroNetId, int heroIndex, byte grade, short level, byte strength, byte transcend, int fightPoint, bool isLeader, bool isReady, byte vipLevel)
	{
		this.uid = uid;
		this.name = name;
		this.heroIndex = heroIndex;
		this.grade = grade;
		this.level = level;
		this.fightPoint = fightPoint;
		this.isLeader = isLeader;
		this.isReady = isReady;
	}
}
