using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Script.Data.Enum;
using Xunit;

// Job 9: pets: the owned pets (packed records, data from the shipped pet table), the evolution
// panel feeding a pet up to its grade's exp cap and refusing to evolve it without the gold, and
// dissolving one from the hero screen's pet tab, answered with the pet removed and its reward
// items, shown in the dissolve result.
public class PetTests
{
	// The panel as the pet screen holds it, not shown (its hold-to-feed loop runs while shown).
	static PetEvolutionSlot Panel()
	{
		GameObject root = new GameObject("PetEvolutionSlot");
		root.SetActive(false);
		E_StatType[] stats = { E_StatType.HP, E_StatType.Att, E_StatType.Dex, E_StatType.Hit, E_StatType.Avoid, E_StatType.Speed };
		for (int i = 0; i < 6; i++)
		{
			GameObject stat = World.Child(root, "BuffStat/" + i);
			Screens.Gauge(stat, "Gage");
			Screens.Add<UILabel>(stat, "Gage/Label", "Label");
			stat.AddComponent<PetBuffStatSlot>().buffType = stats[i];
		}
		Screens.Gauge(root, "Exp/Gage");
		Screens.Add<UILabel>(root, "Exp/Gage/Label", "Feed/GoodPoint0/Label", "Feed/GoodPoint1/Label", "Bottom/GoodPoint/Label");
		Screens.Add<UISprite>(root, "Bottom/GoodPoint/Icon");
		foreach (string path in new[] { "Bottom/EvolutionBtn/Button/Mask", "Feed/Max/Normal", "Feed/Max/Rare", "Exp/ExpEffect" })
			World.Child(root, path);
		World.Child(root, "Bottom/GoodPoint").AddComponent<GoodPointSlot>();
		return root.AddComponent<PetEvolutionSlot>();
	}

	[Fact]
	public void PetListFeedEvolveThenDissolve()
	{
		World.Boot();
		int pet = PetDataHelper.Instance.petDic.Keys.Min();
		PetDataHelper.Instance.LoadServerData(() => { });
		World.Sent(Protocol.GetPetList);
		ByteArray b = new ByteArray();
		b.WriteInt(901);
		b.WriteInt(pet);
		b.WriteInt(300);
		SFSArray pets = new SFSArray();
		pets.AddByteArray(b);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", pets);
		Assert.Null(World.Reply(Protocol.GetPetList, list));
		Pet mine = PetDataHelper.Instance.GetPet(901);
		Assert.Equal(pet, (int)mine.ID);

		// 20 normal feeds held; the max button sends only what the grade's exp cap still takes.
		SFSObject feeds = World.Item(ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, 1).ID, 20);
		World.Give("5", feeds);
		PetEvolutionSlot panel = Panel();
		panel.Invalidate(mine);
		panel.NormalFeedMaxButton();
		SFSObject fed = World.Sent(Protocol.UpgradePet);
		Assert.Equal(901, fed.GetInt("1"));
		// Grade 1's cap is 1000 exp and a normal feed gives 100: 7 feeds from 300.
		Assert.Equal(7, fed.GetInt("3"));

		// Evolving costs gold, within what a new account holds.
		int cost = mine.GetEvolutionCoin();
		Assert.InRange(cost, 1, 1000);
		SelectWindow refusal = Screens.ShopOffer();
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, cost - 1);
		panel.EvolutionButton();
		Assert.True(refusal.gameObject.activeSelf);
		refusal.NoButtonClick();
		Assert.DoesNotContain(Protocol.EvolutePet, World.Net.SentCommendList);
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, cost);
		panel.EvolutionButton();
		Assert.Equal(901, World.Sent(Protocol.EvolutePet).GetInt("1"));

		Screens.Town();
		Screens.Hero();
		Screens.DissolveResult();
		TownUIManager.Instance.townWindow.HeroButtonClick();
		HeroUIManager.Instance.window.PetTabButton();
		PetDataHelper.Instance.DissolvePet(new[] { 901 });
		Assert.Equal(new[] { 901 }, World.Sent(Protocol.DecomposePet).GetIntArray("1"));
		SFSObject result = new SFSObject();
		result.PutIntArray("8", new[] { 901 });
		result.PutSFSArray("5", World.List(World.Item(50006, 3)));
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(result));
		Assert.Null(World.Reply(Protocol.DecomposePet, reply));

		Assert.Null(PetDataHelper.Instance.GetPet(901));
		Assert.Equal(3, ItemDataHelper.Instance.GetItem(50006));
		Assert.True(PopupUIManager.Instance.dissolveResultWindow.gameObject.activeSelf);
		GameManager.Instance.BackUI();
		GameManager.Instance.BackUI();
	}
}
