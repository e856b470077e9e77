using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 8: equipment: the owned gear (packed records, data from the shipped equipment table) and
// putting a piece on a hero once the server accepts it.
public class EquipmentTests
{
	[Fact]
	public void GearListThenEquipOnHero()
	{
		World.Boot();
		World.Give("2", World.Hero(801, World.HeroId(0)));
		EquipmentDataHelper.Instance.LoadServerData(() => { });
		World.Sent(Protocol.GetEquipmentsList);
		ByteArray b = new ByteArray();
		b.WriteInt(8001);
		b.WriteInt(EquipmentDataHelper.Instance.equipmentDic.Keys.Min());
		b.WriteByte(1);
		b.WriteByte(0);
		for (int i = 0; i < 3; i++)
		{
			b.WriteByte(0);
			b.WriteShort(0);
		}
		b.WriteInt(0);
		b.WriteInt(0);
		SFSArray gear = new SFSArray();
		gear.AddByteArray(b);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", gear);
		World.Reply(Protocol.GetEquipmentsList, list);

		Hero hero = HeroDataHelper.Instance.GetHero(801);
		Equipment sword = EquipmentDataHelper.Instance.GetEquipment(8001);
		EquipmentDataHelper.Instance.EquipEquipment(hero, sword, () => { });
		SFSObject sent = World.Sent(Protocol.SetHeroEquip);
		Assert.Equal(801, sent.GetInt("1"));
		Assert.Equal(8001, sent.GetSFSArray("2").GetSFSObject(0).GetInt("2"));
		World.Reply(Protocol.SetHeroEquip, World.Ok());

		Assert.Same(sword, hero.equipment[(int)sword.Data.Parts]);
		Assert.True(sword.isEquip);
	}
}
