using UnityEngine;
using Xunit;

// Job 1: boot and the game tables. World.Boot has run GameInit (local CSV tables), logged in and
// downloaded every shipped table once; a second login finds them cached, verifies them by hash and
// loads them into the table helpers before it asks for the user's data.
public class BootTests
{
	[Fact]
	public void SecondLoginLoadsCachedTablesThenAsksForUserInfo()
	{
		World.Boot();
		Assert.Equal("Notice", LocalizationData.Instance.GetInWord(1));

		World.Net.GameServerConnector.DataDownLoad();
		Sfs2X.Entities.Data.SFSObject asked = World.ResourceVersion();

		Assert.Equal(TableStore.ResourceVersion, asked.GetShort("1"));
		Assert.Empty(World.Net.resDownloadQueue);
		World.Sent(Protocol.GetLoginUserInfo);
		Assert.Equal(TableStore.ResourceIV, World.Net.GameServerConnector.AES_IV);
		Assert.NotEmpty(HeroDataHelper.Instance.heroDic);
		Assert.NotEmpty(ItemDataHelper.Instance.ItemDic);
		Assert.Null(World.BootError);
	}

	// A hit in a dungeon adds a point to the combo gauge, whose maximum is a constant of the
	// shipped tables.
	[Fact]
	public void HitInADungeonFillsTheComboGauge()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		Script.Data.Enum.E_GameType type = game.GameType;
		DungeonInfo dungeon = game.dungeonInfo;
		game.GameType = Script.Data.Enum.E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.dungeonInfiniteDic[1];
		UserInfo user = GameDataManager.Instance.userInfo;
		user.InitCombo();
		int before = user.comboPoint;
		user.AddCombo();
		int after = user.comboPoint;
		user.RollbackCombo();
		game.GameType = type;
		game.dungeonInfo = dungeon;
		Assert.Equal(before + 1, after);
	}
}
