using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 9: pets: the owned pets (packed records, data from the shipped pet table) and dissolving one,
// answered with the pet removed and its reward items.
public class PetTests
{
	[Fact]
	public void PetListThenDissolve()
	{
		World.Boot();
		int pet = PetDataHelper.Instance.petDic.Keys.Min();
		PetDataHelper.Instance.LoadServerData(() => { });
		World.Sent(Protocol.GetPetList);
		ByteArray b = new ByteArray();
		b.WriteInt(901);
		b.WriteInt(pet);
		b.WriteInt(0);
		SFSArray pets = new SFSArray();
		pets.AddByteArray(b);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", pets);
		World.Reply(Protocol.GetPetList, list);
		Assert.Equal(pet, (int)PetDataHelper.Instance.GetPet(901).ID);

		PetDataHelper.Instance.DissolvePet(new[] { 901 });
		Assert.Equal(new[] { 901 }, World.Sent(Protocol.DecomposePet).GetIntArray("1"));
		SFSObject result = new SFSObject();
		result.PutIntArray("8", new[] { 901 });
		SFSObject item = new SFSObject();
		item.PutInt("1", 50006);
		item.PutInt("2", 3);
		result.PutSFSArray("5", World.List(item));
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(result));
		World.Reply(Protocol.DecomposePet, reply);

		Assert.Null(PetDataHelper.Instance.GetPet(901));
		Assert.Equal(3, ItemDataHelper.Instance.GetItem(50006));
	}
}
