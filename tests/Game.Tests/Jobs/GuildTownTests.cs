using UnityEngine;
using Xunit;

// Job 23: the guild hall. Outside the lobby town the player's moves go to the guild room, packed in
// centimetres, and an attack on the training rabbit names its skill and attack number.
public class GuildTownTests
{
	[Fact]
	public void MovesAndRabbitAttacksGoToTheGuildRoom()
	{
		World.Boot();
		MultiManager multi = MultiManager.Instance;
		multi.SendMoveData(new Vector3(1.5f, 0f, -2.25f));
		Sfs2X.Entities.Data.SFSObject move = World.Sent(Protocol.MoveGuildRoomUser);
		Assert.Equal(SampleAccount.UserId, move.GetInt("1"));
		Assert.Equal(new short[] { 150, 0, -225 }, move.GetShortArray("2"));

		multi.attackIndex = 2;
		multi.GuildTownAttack(3001);
		Sfs2X.Entities.Data.SFSObject attack = World.Sent(Protocol.AttackTrainingRabbit);
		Assert.Equal(3001, attack.GetInt("1"));
		Assert.Equal(2, attack.GetByte("2"));
	}
}
