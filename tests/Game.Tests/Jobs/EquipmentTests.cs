using System.Linq;
using System.Reflection;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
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

	// A gear piece not worn, handed over as the server's update block; returns it.
	static Equipment Gear(int netId, int grade, int strength)
	{
		SFSObject gear = new SFSObject();
		gear.PutInt("1", netId);
		gear.PutInt("2", EquipmentDataHelper.Instance.equipmentDic.Keys.Min());
		gear.PutByte("3", (byte)grade);
		gear.PutByte("4", (byte)strength);
		gear.PutIntArray("5", new int[3]);
		gear.PutIntArray("6", new int[3]);
		gear.PutInt("7", 0);
		gear.PutInt("8", 0);
		World.Give("3", gear);
		return EquipmentDataHelper.Instance.GetEquipment(netId);
	}

	// The hero selection screen open on a hero, as the gear rows compare against its worn gear;
	// returns its slot, to be emptied when the test is done.
	static FieldInfo HeroSelection(int netId)
	{
		World.Give("2", World.Hero(netId, World.HeroId(0)));
		return Screens.HeroSelection(HeroDataHelper.Instance.GetHero(netId));
	}

	// A row of the gear list: its icon, name, three stats, buttons and new mark.
	static GameObject Row(GameObject parent)
	{
		GameObject row = World.Child(parent, "EquipItem");
		GameObject slot = World.Child(row, "Slot");
		Screens.Add<UITexture>(slot, "Icon");
		Screens.Add<UISprite>(slot, "Back", "Grid/0", "Grid/1", "Grid/2", "Grid/3", "Grid/4", "Grid/5");
		Screens.Add<UILabel>(slot, "Strength");
		Screens.Add<UIGrid>(slot, "Grid");
		slot.AddComponent<UI.Helper.ItemIconHelper>();
		Screens.Add<UILabel>(row, "Info/name", "Info/Stat/Stat 0", "Info/Stat/Stat 1", "Info/Stat/Stat 2", "ConsolidationButton/Label");
		World.Child(row, "SetButton");
		World.Child(row, "New");
		Screens.Words(row);
		row.AddComponent<EquipItem>();
		return row;
	}

	// The button of a full-strength gear row reads as synthesis and opens the gear synthesis popup.
	[Fact]
	public void FullStrengthGearRowOpensTheSynthesisPopup()
	{
		World.Boot();
		Equipment gear = Gear(8101, 1, 5);
		FieldInfo open = HeroSelection(811);
		EquipItem row = Row(new GameObject("ItemList")).GetComponent<EquipItem>();
		row.SetEquipment(gear, true);
		Screens.RewardPopup();
		PopupUIManager host = PopupUIManager.Instance;
		if (host.equipSynthesisWindow == null)
		{
			GameObject window = World.Child(host.gameObject, "EquipSynthesisWindow");
			window.SetActive(false);
			GameObject icon = World.Child(window, "Icon");
			icon.AddComponent<UITexture>();
			Screens.Add<UISprite>(icon, "Back", "GradeGrid/0", "GradeGrid/1", "GradeGrid/2", "GradeGrid/3", "GradeGrid/4", "GradeGrid/5");
			Screens.Add<UILabel>(icon, "Strength");
			Screens.Add<UIGrid>(icon, "GradeGrid");
			icon.AddComponent<UI.Helper.EquipmentIconHelper>();
			Screens.Add<UILabel>(window, "Name", "Stat/0", "Stat/1", "Stat/2", "Inner2/Count");
			Screens.Add<UIGrid>(window, "Stat");
			World.Child(window, "EvolutionBtn/Button/Mask");
			Screens.Words(window);
			host.equipSynthesisWindow = window.AddComponent<EquipSynthesisWindow>();
		}

		row.ConsolidationButton();
		open.SetValue(null, null);
		bool shown = host.equipSynthesisWindow.gameObject.activeSelf;
		if (shown)
			host.equipSynthesisWindow.HidePopup();
		Assert.True(shown);
		Assert.Contains(LocalizationData.Instance.GetWord(gear.Data.nameCode), host.equipSynthesisWindow.transform.Find("Name").GetComponent<UILabel>().text);
	}

	// The gear list's grade sort button turns its grade order around.
	[Fact]
	public void GradeSortButtonTurnsTheGearListAround()
	{
		World.Boot();
		Equipment low = Gear(8201, 1, 0), high = Gear(8202, 3, 0);
		FieldInfo open = HeroSelection(821);
		// The gear fetched when the hero screen opened.
		EquipmentDataHelper.Instance.isReceiveData = true;
		GameObject root = new GameObject("ItemList");
		Screens.Add<UISprite>(root, "SortGrade/Sprite");
		GameObject template = new GameObject("Template");
		template.SetActive(false);
		ItemList list = root.AddComponent<ItemList>();
		list.EquipmentList = World.Child(root, "List").AddComponent<CUIListView>();
		list.EquipmentList.m_Item = Row(template);
		System.Func<Equipment[]> rows = () => list.EquipmentList.GetComponentsInChildren<EquipItem>().Select(r => r.equipment).ToArray();

		list.ItemInit(E_EquipmentParts.All);
		Assert.True(System.Array.IndexOf(rows(), high) < System.Array.IndexOf(rows(), low));
		list.GradeSortButton();
		// A frame passes, so the rows the list let go are gone.
		World.Frames(() => false, 0.05f);
		Equipment[] sorted = rows();
		open.SetValue(null, null);
		Assert.True(System.Array.IndexOf(sorted, low) < System.Array.IndexOf(sorted, high));
	}
}
