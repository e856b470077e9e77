using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 37: collection buffs from the shipped table, through the collection window's gear tab. It
// lists the gear sets (a set's unused slots hidden) and the player's gear; each piece of a set is
// registered with the server from its row, and the completed set raises every allied hero's attack,
// an unfinished one gives nothing.
public class GuideBookTests
{
	// A gear piece of set 1 as the server lists it (strength 9 tells the test's pieces apart).
	static ByteArray Piece(int netId, int equipId)
	{
		// The same record layout as the equipment list: ids, two bytes, three byte-and-short
		// pairs, two ints.
		ByteArray b = new ByteArray();
		b.WriteInt(netId);
		b.WriteInt(equipId);
		b.WriteByte(1);
		// Strength 9 shows as "+9", which Row matches on.
		b.WriteByte(9);
		for (int i = 0; i < 3; i++)
		{
			b.WriteByte(0);
			b.WriteShort(0);
		}
		b.WriteInt(0);
		b.WriteInt(0);
		return b;
	}

	// The row of the gear list that shows the given piece.
	static EquipCombinationSlot Row(CombiList gear, int equipId)
	{
		// Only active rows count. Returns null when no row shows the piece, which the test uses to
		// see a registered piece leave the list.
		foreach (Transform row in gear.ItemList.transform)
			if (row.gameObject.activeSelf && row.Find("Slot/Strength").GetComponent<UILabel>().text == "+9"
				&& row.Find("Info/name").GetComponent<UILabel>().text == LocalizationData.Instance.GetWord(equipId))
				return row.GetComponent<EquipCombinationSlot>();
		return null;
	}

	[Fact]
	public void CompletedSetRaisesHeroAttack()
	{
		World.Boot();
		Screens.Town();
		// Built only when no CombiUIManager exists yet; a later test in the same run reuses the
		// window built here.
		if (!CombiUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("Combi UI"), "CombiWindow");
			for (int i = 0; i < 3; i++)
			{
				World.Child(window, "TabButton/" + i + "/On");
				World.Child(window, "TabButton/" + i + "/Off");
				World.Child(window, "Background/" + i);
			}
			Screens.Add<UILabel>(window, "CombiList/Count/Label", "Seat/CollectionListPet/Info/Count");
			for (int i = 0; i < 6; i++)
				Screens.Add<UILabel>(window, "Seat/CollectionListPet/Info/buff/" + i + "/val");
			GameObject set = World.Child(window, "Sets/Set");
			set.SetActive(false);
			Screens.Add<UILabel>(set, "CollectionOff/Title", "CollectionOff/Buff", "CollectionOn/Title", "CollectionOn/Buff", "Rock/Label");
			// Five slots per set. A set with fewer pieces hides the rest.
			for (int i = 0; i < 5; i++)
			{
				GameObject slot = World.Child(set, "Grid/" + i);
				Screens.Add<UITexture>(slot, "Icon");
				Screens.Add<UILabel>(slot, "Name");
				Screens.Add<UISprite>(slot, "Mask");
				foreach (string name in new[] { "Delete", "EquipButton", "Help" })
					World.Child(slot, name);
				slot.AddComponent<CollectionIconHelper>();
			}
			set.AddComponent<EquipCombinationHelper>();
			GameObject piece = World.Child(window, "CombiList/Slot");
			piece.SetActive(false);
			Screens.Add<UITexture>(piece, "Slot/Icon");
			Screens.Add<UISprite>(piece, "Slot/Back", "Slot/Grid/0", "Slot/Grid/1", "Slot/Grid/2", "Slot/Grid/3", "Slot/Grid/4", "Slot/Grid/5", "Rock");
			Screens.Add<UILabel>(piece, "Slot/Strength", "Info/name", "Info/Stat/Stat 0", "Info/Stat/Stat 1", "Info/Stat/Stat 2");
			Screens.Add<UIGrid>(piece, "Slot/Grid");
			Screens.Add<UI.Helper.ItemIconHelper>(piece, "Slot");
			World.Child(piece, "EquipButton/Mask");
			Screens.Words(piece);
			piece.AddComponent<EquipCombinationSlot>();
			foreach (string sort in new[] { "SortGrade", "SortLevel" })
			{
				Screens.Add<UISprite>(window, "CombiList/" + sort + "/Button/On");
				Screens.Add<UILabel>(window, "CombiList/" + sort + "/Button/Label");
				Screens.Add<UI.Helper.ToggleButtonHelper>(window, "CombiList/" + sort + "/Button");
			}
			Screens.Add<UILabel>(window, "CombiList/Label");
			Screens.Words(World.Child(window, "CombiList"));
			CombiList gear = World.Child(window, "CombiList").AddComponent<CombiList>();
			// Only the middle entry is filled, since the gear tab is the only one this test opens.
			gear.items = new[] { null, piece, null };
			gear.ItemList = World.Child(window, "CombiList/List").AddComponent<CUIListView>();
			Screens.Words(window);
			CombiWindow prefab = window.AddComponent<CombiWindow>();
			// Same layout as gear.items: only the gear tab's set row is supplied.
			prefab.items = new[] { null, set, null };
			prefab.listObj = new[] { World.Child(window, "Sets"), World.Child(window, "Pets") };
			prefab.viewObj = new[] { World.Child(window, "Sets/View"), World.Child(window, "Pets/View") };
			prefab.ItemList = World.Child(window, "Sets/List").AddComponent<CUIListView>();
			prefab.combiList = gear;
			window.transform.parent.gameObject.AddComponent<CombiUIManager>();
		}
		World.Give("2", World.Hero(3701, 10005));
		// Set 1 is emptied and the heroes' buffs rechecked, so the set starts with no pieces
		// registered.
		CombinationBuff ironGuard = CombinationBuffDataHelper.Instance.combinationBuff[1];
		ironGuard.EquipId.Clear();
		CombinationBuffDataHelper.Instance.CheckHeroCollection();
		PlayerPrefs.SetInt("TUTORIAL_COLLECTION", 1);
		// Cleared so opening the gear tab asks the server for the list, as checked next.
		EquipmentDataHelper.Instance.isReceiveData = false;

		CombiWindow combi = CombiUIManager.Instance.combiWindow;
		combi.ShowWindow(CombinationType.Equip);
		World.Sent(Protocol.GetEquipmentsList);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", new SFSArray());
		list.GetSFSArray("1").AddByteArray(Piece(6101, 60001));
		list.GetSFSArray("1").AddByteArray(Piece(6102, 60002));
		Assert.Null(World.Reply(Protocol.GetEquipmentsList, list));
		// Set 1's row is the last one. Its second slot shows and its third is hidden, so the set
		// has two pieces.
		Transform setRow = combi.ItemList.transform.GetChild(combi.ItemList.transform.childCount - 1);
		Assert.True(setRow.Find("Grid/1").gameObject.activeSelf);
		Assert.False(setRow.Find("Grid/2").gameObject.activeSelf);

		foreach (int[] piece in new[] { new[] { 6101, 60001 }, new[] { 6102, 60002 } })
		{
			// Attack stays 0 before each registration: a set with none or one of its two pieces
			// gives nothing.
			Assert.Equal(0f, (float)HeroDataHelper.Instance.GetHero(3701).GetCollectionBuff().att);
			Row(combi.combiList, piece[1]).EquipButtonClick();
			SFSObject register = World.Sent(Protocol.SetCombinationBuff);
			Assert.Equal(piece[0], register.GetInt("1"));
			// "1" is the piece's network id and "2" the set, 1.
			Assert.Equal(1, register.GetInt("2"));
			Assert.Null(World.Reply(Protocol.SetCombinationBuff, World.Ok()));
		}

		Assert.True(ironGuard.isCompleted);
		// A registered piece no longer appears in the gear list.
		Assert.Null(Row(combi.combiList, 60001));
		// Both pieces are in, so the hero's attack equals the set's buffValue.
		Assert.Equal((float)ironGuard.buffValue, (float)HeroDataHelper.Instance.GetHero(3701).GetCollectionBuff().att);
		// Undone so set 1 starts empty in any later test.
		ironGuard.EquipId.Clear();
		CombinationBuffDataHelper.Instance.CheckHeroCollection();
	}
}
