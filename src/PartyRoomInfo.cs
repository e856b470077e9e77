// A party room of an open-world dungeon; rooms hold four players. The leader's uid arrives with
// it but is not kept.
public class PartyRoomInfo
{
	public int dungeonIndex;
	public int channel;
	public int roomIndex;
	public string name;
	public int minFightPoint;
	public bool isOpen;
	public byte remainSlot;

	public PartyRoomInfo(int dungeonIndex, int channel, int roomIndex, string name, int minFightPoint, int masterUid, bool isOpen, byte remainSlot)
	{
		this.dungeonIndex = dungeonIndex;
		this.channel = channel;
		this.roomIndex = roomIndex;
		this.name = name;
		this.minFightPoint = minFightPoint;
		this.isOpen = isOpen;
		this.remainSlot = remainSlot;
	}
}
