using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 10: summon: the summon-stone packages from the shipped gasha table, and the weekly hero of
// the summon gate, asked once and kept until its week ends. The summon gate window shows the three
// grades of summon stone held; a stone added by holding its button is injected into the gauge.
public class SummonTests
{
	static SummonGateWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!SummonGateUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("SummonGate UI");
			GameObject window = World.Child(ui, "Window");
			for (int i = 0; i < 3; i++)
				Screens.Add<UILabel>(window, "SummonTab/Right/Center/" + i + "/Count");
			Screens.Add<UITexture>(window, "SummonTab/Center/GageVirtual", "SummonTab/Center/GageReal");
			foreach (string path in new[] { "SummonTab/Right/Bottom/InjectionButton/Mask", "SummonTab/Center/SummonButton/Mask", "SummonTab/Center/SummonButton/Effect",
				"SummonTab/Center/GageReal/FullEffect" })
				World.Child(window, path);
			Screens.Add<UILabel>(window, "SummonTab/Center/GageLab");
			for (int i = 0; i < 5; i++)
			{
				Screens.Add<TweenAlpha>(window, "SummonTab/Center/Gage/" + i + "/line");
				World.Child(window, "SummonTab/Center/Gage/" + i + "/Star/Effect");
			}
			Screens.Words(window);
			window.AddComponent<SummonGateWindow>();
			ui.AddComponent<SummonGateUIManager>();
		}
		return SummonGateUIManager.Instance.Window;
	}

	[Fact]
	public void HeldStoneIsInjectedIntoTheGauge()
	{
		SummonGateWindow window = Open();
		SFSObject stones = new SFSObject();
		stones.PutInt("1", ItemDataHelper.Instance.GetId(eItemType.SummonStone, 2));
		stones.PutInt("2", 2);
		World.Give("5", stones);
		GameDataManager.Instance.summon_gate_01_gauge = 0;
		window.ShowWindow();
		UILabel held = window.transform.Find("SummonTab/Right/Center/1/Count").GetComponent<UILabel>();
		Assert.Equal("2", held.text);

		window.AddStoneButton("1");
		World.Frames(() => false, 0.1f);
		window.ReleseButton();
		Assert.Equal("2[FF0000](-1)[-]", held.text);
		window.InjectionButton();
		SFSObject sent = World.Sent(Protocol.ChargeGashaGague).GetSFSArray("1").GetSFSObject(0) as SFSObject;
		Assert.Equal(stones.GetInt("1"), sent.GetInt("1"));
		Assert.Equal(1, sent.GetInt("2"));
		stones.PutInt("2", 1);
		SFSObject update = new SFSObject();
		update.PutSFSArray("5", World.List(stones));
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		reply.PutInt("2", 50);
		Assert.Null(World.Reply(Protocol.ChargeGashaGague, reply));
		World.Frames(() => GameDataManager.Instance.summon_gate_01_gauge == 50, 3);
		Assert.Equal(50, GameDataManager.Instance.summon_gate_01_gauge);
		Assert.Equal("1", held.text);
	}

	[Fact]
	public void PackagesFromTableAndWeeklyHeroCached()
	{
		World.Boot();
		GashaSummonStone stone = GashaSummonStoneDataHelper.Instance.GetGashaSummonList()[0];
		Assert.Equal(RewardDataType.Ruby, stone.needReward.type);
		Assert.Equal(300, stone.needReward.count);

		int calls = 0;
		GameDataManager.Instance.GetWeekHeroData(() => calls++);
		World.Sent(Protocol.GetGashaSummonGateInfo);
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		SFSObject week = new SFSObject();
		week.PutInt("1", 10003);
		week.PutByte("2", 1);
		week.PutLong("3", now - 86400000L);
		week.PutLong("4", now + 6 * 86400000L);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(week));
		Assert.Null(World.Reply(Protocol.GetGashaSummonGateInfo, reply));
		GameDataManager.Instance.GetWeekHeroData(() => calls++);

		Assert.Equal(2, calls);
		Assert.Equal(10003, GameDataManager.Instance.weekHeroIds[0]);
		Assert.False(World.Net.eventDic.ContainsKey(Protocol.GetGashaSummonGateInfo));
	}
}
