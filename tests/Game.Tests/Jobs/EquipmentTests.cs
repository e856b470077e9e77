using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 8: equipment: the owned gear (packed records, data from the shipped equipment table), each
// piece a hero wears in that hero's slot, whether it comes with the list or an update, and putting
// a piece on a hero once the server accepts it.
public class EquipmentTests
{
	[Fact]
	public void GearListThenEquipOnHero()
	{
		World.Boot();
		World.Give("2", World.Hero(801, World.HeroId(0)));
		int[] ids = EquipmentDataHelper.Instance.equipmentDic.Keys.OrderBy(k => k).ToArray();
		EquipmentDataHelper.Instance.isReceiveData = false;
		EquipmentDataHelper.Instance.LoadServerData(() => { });
		World.Sent(Protocol.GetEquipmentsList);
		SFSArray gear = new SFSArray();
		foreach (int[] piece in new[] { new[] { 8001, ids[0], 0 }, new[] { 8002, ids[1], 801 } })
		{
			ByteArray b = new ByteArray();
			b.WriteInt(piece[0]);
			b.WriteInt(piece[1]);
			b.WriteByte(1);
			b.WriteByte(0);
			for (int i = 0; i < 3; i++)
			{
				b.WriteByte(0);
				b.WriteShort(0);
			}
			b.WriteInt(piece[2]);
			b.WriteInt(0);
			gear.AddByteArray(b);
		}
		SFSObject list = World.Ok();
		list.PutSFSArray("1", gear);
		Assert.Null(World.Reply(Protocol.GetEquipmentsList, list));

		Hero hero = HeroDataHelper.Instance.GetHero(801);
		Equipment armor = EquipmentDataHelper.Instance.GetEquipment(8002);
		Assert.Same(armor, hero.equipment[(int)armor.Data.Parts]);
		SFSObject worn = new SFSObject();
		worn.PutInt("1", 8003);
		worn.PutInt("2", ids[2]);
		worn.PutByte("3", 1);
		worn.PutByte("4", 0);
		worn.PutIntArray("5", new int[3]);
		worn.PutIntArray("6", new int[3]);
		worn.PutInt("7", 801);
		worn.PutInt("8", 0);
		World.Give("3", worn);
		Equipment given = EquipmentDataHelper.Instance.GetEquipment(8003);
		Assert.Same(given, hero.equipment[(int)given.Data.Parts]);

		Equipment sword = EquipmentDataHelper.Instance.GetEquipment(8001);
		EquipmentDataHelper.Instance.EquipEquipment(hero, sword, () => { });
		SFSObject sent = World.Sent(Protocol.SetHeroEquip);
		Assert.Equal(801, sent.GetInt("1"));
		Assert.Equal(8001, sent.GetSFSArray("2").GetSFSObject(0).GetInt("2"));
		Assert.Null(World.Reply(Protocol.SetHeroEquip, World.Ok()));

		Assert.Same(sword, hero.equipment[(int)sword.Data.Parts]);
		Assert.True(sword.isEquip);
	}
}
