using Script.Data;
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Job 13: a story stage from the shipped stage table: entering it, clearing it (stars and the
// rewards the server pays), then failing it (no stars).
public class StageTests
{
	[Fact]
	public void EnterClearWithStarsThenFail()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		Stage stage = StageDataHelper.Instance.GetStageByID(1101);
		GameDataManager.Instance.userInfo.CurrentMaxStage = 1101;
		game.GameType = E_GameType.Stage;
		game.stage = stage;

		game.SendEnterDungeon(E_InGameType.Stage, 1101);
		SFSObject enter = World.Sent(Protocol.EnterDungeon);
		Assert.Equal((byte)E_InGameType.Stage, enter.GetByte("1"));
		Assert.Equal(1101, enter.GetInt("2"));
		SFSObject entered = World.Ok();
		entered.PutInt("c", 2);
		World.Reply(Protocol.EnterDungeon, entered);

		game.SendEndDungeon(true);
		SFSObject end = World.Sent(Protocol.ExitDungeon);
		Assert.Equal(3, end.GetInt("3"));
		Assert.Equal(RandomTableDataHelper.Instance.randomArr[2], end.GetInt("r"));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 20000);
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Segel, 0, 100)));
		update.PutSFSObject("9", goods);
		SFSObject cleared = World.Ok();
		cleared.PutSFSObject("1", update);
		World.Reply(Protocol.ExitDungeon, cleared);
		Assert.Equal(3, stage.Rank);
		Assert.Equal(20000, GameDataManager.Instance.userInfo.Shekel);

		game.SendEndDungeon(false);
		Assert.Equal(0, World.Sent(Protocol.ExitDungeon).GetInt("3"));
		World.Reply(Protocol.ExitDungeon, World.Ok());
		Assert.Equal(3, stage.Rank);
	}

	// A cooltime assist skill reaching a monster (monsters cast assist skills on each other) makes
	// its skills ready again, as the monster AI reads them.
	[Fact]
	public void CooltimeAssistReadiesMonsterSkills()
	{
		World.Boot();
		SkillData data = new SkillData();
		data.skill_type = (byte)SkillType.Assist;
		data.assist_skill_type = (byte)AssistSkillType.Cooltime;
		AssistSkillInfo cooltime = (AssistSkillInfo)SkillInfo.Create(data);
		GameObject go = new GameObject("Monster");
		go.SetActive(false);
		new GameObject("Anchors").transform.parent = go.transform;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<MotionController>();
		MonsterController monster = go.AddComponent<MonsterController>();
		go.SetActive(true);
		monster.motionCont.SetSkillCooltime(1, 13f);

		monster.ApplyAssistSkill(null, cooltime);
		Assert.True(monster.GetSkillCooltime(1) <= Time.time);
		Object.DestroyImmediate(go);
	}
}
