using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 37: collection buffs from the shipped table. Each gear piece of a set is registered with the
// server; the completed set raises every allied hero's attack, an unfinished one gives nothing.
public class GuideBookTests
{
	[Fact]
	public void CompletedSetRaisesHeroAttack()
	{
		World.Boot();
		World.Give("2", World.Hero(3701, 10005));
		CombinationBuff set = CombinationBuffDataHelper.Instance.combinationBuff[1];
		set.EquipId.Clear();
		int[] pieces = { 6101, 6102 };
		foreach (int netId in pieces)
		{
			SFSObject register = SFSObject.NewInstance();
			register.PutInt("1", netId);
			register.PutInt("2", set.id);
			register.PutByte("3", 1);
			Protocol.SetCombinationBuff.Send(register, (ok, sfs, code, rc) => set.Equip(netId, true));
			World.Sent(Protocol.SetCombinationBuff);
			Assert.Equal(0f, (float)HeroDataHelper.Instance.GetHero(3701).GetCollectionBuff().att);
			World.Reply(Protocol.SetCombinationBuff, World.Ok());
		}

		Assert.True(set.isCompleted);
		Assert.Equal(30f, (float)HeroDataHelper.Instance.GetHero(3701).GetCollectionBuff().att);
		set.EquipId.Clear();
		CombinationBuffDataHelper.Instance.CheckHeroCollection();
	}

	// The hero book and the pet book share request number 231: the reply answers the one waiting.
	[Fact]
	public void PetBookReplyReachesPetRequest()
	{
		World.Boot();
		bool answered = false;
		SFSObject pets = SFSObject.NewInstance();
		pets.PutByte("1", 1);
		Protocol.GetUserBookPetInfo.Send(pets, (ok, sfs, code, rc) => answered = ok);
		World.Sent(Protocol.GetUserBookPetInfo);
		World.Reply(Protocol.GetUserBookPetInfo, World.Ok());
		Assert.True(answered);
	}

	// The collection window's row of a gear set has five slots; those the set does not use (id 0
	// in the table) are hidden.
	[Fact]
	public void SetRowHidesTheSlotsTheSetDoesNotUse()
	{
		World.Boot();
		GameObject row = new GameObject("Set");
		foreach (string path in new[] { "CollectionOff/Title", "CollectionOff/Buff", "CollectionOn/Title", "CollectionOn/Buff", "Rock/Label" })
			World.Child(row, path).AddComponent<UILabel>();
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = World.Child(row, "Grid/" + i);
			World.Child(slot, "Icon").AddComponent<UITexture>();
			World.Child(slot, "Name").AddComponent<UILabel>();
			World.Child(slot, "Mask").AddComponent<UISprite>();
			foreach (string name in new[] { "Delete", "EquipButton", "Help" })
				World.Child(slot, name);
			slot.AddComponent<CollectionIconHelper>();
		}
		CombinationBuff set = CombinationBuffDataHelper.Instance.combinationBuff[1];
		set.EquipId.Clear();
		row.AddComponent<EquipCombinationHelper>().Init(set);
		Assert.True(row.transform.Find("Grid/1").gameObject.activeSelf);
		Assert.False(row.transform.Find("Grid/2").gameObject.activeSelf);
		Assert.False(set.isCompleted);
	}
}
