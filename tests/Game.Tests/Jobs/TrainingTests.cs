using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 34: training, through the training window: a hero is chosen (his details fetched), a normal
// training spends a scroll, and the trained passive skill, one of the table's trainable skills, is
// taken on by a hero that has none and shown in the window. A training finished while away is
// named in the dispatch progress and taken on the way to training.
public class TrainingTests
{
	/// <summary>
	/// Builds the training prefab the first time only; later calls reuse the manager's window.
	/// </summary>
	static TrainingWindow Open()
	{
		World.Boot();
		Screens.Town();
		// Skipped once the manager exists, so the prefab is made once per run.
		if (!TrainingUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("Training UI");
			GameObject window = World.Child(ui, "TrainingWindow");
			DispatchTests.HeroCard(window, "Main/Hero");
			Screens.Add<UITexture>(window, "Main/Skill/Icon");
			Screens.Add<UILabel>(window, "Main/Skill/Name", "Main/Skill/Desc");
			foreach (string cost in new[] { "Cost/Normal", "Cost/Advanced" })
			{
				Screens.Add<UILabel>(window, cost + "/Icon/Ratio", cost + "/Count/Label", cost + "/Cost/Label");
				World.Child(window, cost + "/StartBtn/Mask");
				Screens.RewardIcon(window, cost + "/Icon/Icon");
			}
			foreach (string path in new[] { "HeroList/StrengthSortBtn/Button/On", "HeroList/GradeSortBtn/Button/On", "Main/Skill/Effect" })
				World.Child(window, path);
			Screens.Add<UISprite>(window, "HeroList/GoDispatchBtn/Button/New");
			Screens.Words(window);
			TrainingWindow prefab = window.AddComponent<TrainingWindow>();
			prefab.heroListView = World.Child(window, "HeroList/List").AddComponent<CUIListView>();
			prefab.heroListView.m_Item = DispatchTests.HeroCard(window, "HeroList/Slot");
			GameObject list = World.Child(ui, "SkillListPopup");
			Screens.Words(list);
			list.AddComponent<TrainingSkillListPopup>().skillListView = World.Child(list, "List").AddComponent<CUIListView>();
			GameObject result = World.Child(ui, "ResultPopup");
			foreach (string side in new[] { "Before", "After" })
			{
				Screens.Add<UITexture>(result, "Window/" + side + "/Skill/Icon");
				Screens.Add<UILabel>(result, "Window/" + side + "/Skill/Name", "Window/" + side + "/Skill/Desc");
			}
			Screens.Words(result);
			result.AddComponent<TrainingResultPopup>();
			ui.AddComponent<TrainingUIManager>();
		}
		return TrainingUIManager.Instance.trainingWindow;
	}

	// The server's answer to GetHeroInfo: a level 5 hero with no learned skill.
	static void Detail(int netId, int heroId)
	{
		// The window must have asked for this hero's details before the answer is given.
		Assert.Equal(netId, World.Sent(Protocol.GetHeroInfo).GetInt("1"));
		ByteArray b = new ByteArray();
		b.WriteInt(netId);
		b.WriteInt(heroId);
		b.WriteShort(5);
		for (int i = 0; i < 5; i++)
			b.WriteByte(0);
		World.HeroDetail(b);
	}

	[Fact]
	public void NormalTrainingTeachesATrainablePassiveSkill()
	{
		TrainingWindow window = Open();
		World.Give("2", World.Hero(3402, 10005));
		World.Give("5", World.Item(49090, 1));
		// Goods for the training's cost, so the start is not held back for want of them.
		GameDataManager.Instance.SetGoodsPoint(Script.Data.Enum.GoodsPointType.Shekel, 5000);
		// No earlier training waiting to be taken on, so the window opens on the chosen hero.
		GameDataManager.Instance.haveBeforeTraining = false;
		// Tutorial marked as seen, so opening the window starts no tutorial part.
		PlayerPrefs.SetInt("TUTORIAL_TRAINING", 1);
		window.ShowWindow();
		window.SelectHero(3402);
		Detail(3402, 10005);

		window.NormalTrainingStartButtonClick();
		SFSObject training = World.Sent(Protocol.GetPassiveSkill);
		Assert.Equal(3402, training.GetInt("1"));
		// The normal start sends 1 as its kind.
		Assert.Equal(1, training.GetByte("2"));
		// The first trainable skill of the table stands for the one the server gives.
		SkillInfo trained = SkillDataManager.Instance.GetSkillListForTraining()[0];
		Assert.IsType<PassiveSkillInfo>(trained);
		SFSObject spent = new SFSObject();
		// The scroll's new count, 0: the one scroll was spent.
		spent.PutSFSArray("5", World.List(World.Item(49090, 0)));
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", spent);
		// The trained skill's index; the hero has none, so the window goes on to take it on.
		reply.PutInt("2", trained.index);
		Assert.Null(World.Reply(Protocol.GetPassiveSkill, reply));
		Assert.Equal(0, ItemDataHelper.Instance.GetItem(49090));

		// Sent with no further click: a hero without a passive skill takes the trained one on at
		// once.
		SFSObject choice = World.Sent(Protocol.SelectTraniningPassiveSkill);
		Assert.Equal(3402, choice.GetInt("1"));
		Assert.Equal(trained.index, choice.GetInt("2"));
		SFSObject taken = World.Ok();
		taken.PutInt("1", trained.index);
		Assert.Null(World.Reply(Protocol.SelectTraniningPassiveSkill, taken));
		Assert.Equal(LocalizationData.Instance.GetSkillWord(trained.skillDescIndex).Title, window.transform.Find("Main/Skill/Name").GetComponent<UILabel>().text);
		// No UI lock is left once the last reply is handled.
		Assert.False(GameManager.Instance.uiMoveLock);
	}

	[Fact]
	public void FinishedTrainingSkillIsTakenOn()
	{
		World.Boot();
		World.Give("2", World.Hero(3401, 10005));
		GameDataManager data = GameDataManager.Instance;
		// Asks for the dispatch progress, which also names a training finished while away.
		data.InitDispatchData();
		World.Sent(Protocol.GetAdventureProgressInfo);
		SFSObject trained = new SFSObject();
		trained.PutInt("1", 3401);
		// 35002: the skill of the finished training; it must come back unchanged in the take-on
		// request.
		trained.PutInt("2", 35002);
		SFSObject progress = World.Ok();
		// No dispatches in progress, only the finished training.
		progress.PutSFSArray("1", new SFSArray());
		progress.PutSFSObject("2", trained);
		Assert.Null(World.Reply(Protocol.GetAdventureProgressInfo, progress));

		// Fetches the hero's details first, then takes the skill on; the flag is cleared after.
		data.CheckBeforeTraining();
		Detail(3401, 10005);
		SFSObject choice = World.Sent(Protocol.SelectTraniningPassiveSkill);
		Assert.Equal(3401, choice.GetInt("1"));
		Assert.Equal(35002, choice.GetInt("2"));
		Assert.Null(World.Reply(Protocol.SelectTraniningPassiveSkill, World.Ok()));

		Assert.Equal(35002, (int)HeroDataHelper.Instance.GetHero(3401).addPassiveSkill);
		Assert.False(data.haveBeforeTraining);
		Assert.False(GameManager.Instance.uiMoveLock);
	}

	// The training info popup reads the time left as hours and minutes: half an hour of a
	// training shows 00:30, where a 12-hour clock shows 12:30.
	[Fact]
	public void TrainingInfoShowsHalfAnHourLeftAsZeroHours()
	{
		World.Boot();
		Screens.RewardPopup();
		PopupUIManager host = PopupUIManager.Instance;
		// Built once and kept on the host, so a later test reuses it.
		if (host.trainingInfoWindow == null)
		{
			GameObject made = World.Child(host.gameObject, "TrainingInfoWindow");
			Screens.UnitIcon(made, "Hero");
			Screens.Add<UITexture>(made, "Skill", "Button/DirectButton/GoodPoint/Icon");
			Screens.Add<UILabel>(made, "Skill/Name", "Skill/Info", "Time", "Button/DirectButton/GoodPoint/Label");
			Screens.Add<SkillInfoSlot>(made, "Skill");
			Screens.Add<GoodPointSlot>(made, "Button/DirectButton/GoodPoint");
			World.Child(made, "ConfirmButton");
			Screens.Words(made);
			host.trainingInfoWindow = made.AddComponent<TrainingInfoWindow>();
		}
		World.Give("2", World.Hero(3403, 10005));
		host.trainingInfoWindow.ShowWindow();
		SFSObject hero = new SFSObject();
		hero.PutInt("1", 3403);
		SFSObject reply = World.Ok();
		// Half an hour in milliseconds: 30 * 60 * 1000 = 1,800,000.
		reply.PutLong("1", 30 * 60 * 1000L);
		reply.PutSFSArray("3", World.List(hero));
		Assert.Null(World.Reply(Protocol.GetPassiveSkill, reply));
		Detail(3403, 10005);
		// Only the hours and minutes are checked: 00 hours, not 12; what follows the bracket is
		// not.
		Assert.StartsWith("00:30(", host.trainingInfoWindow.transform.Find("Time").GetComponent<UILabel>().text);
	}
}
