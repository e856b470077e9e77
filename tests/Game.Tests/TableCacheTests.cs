using System.Text;
using Xunit;

// Job 1 (boot and table download): NetworkManager keeps the MD5 of each downloaded table,
// and GameConnector loads a cached table only while its bytes still match that hash.
public class TableCacheTests
{
	[Fact]
	public void CachedTableMatchesOnlyItsOwnHash()
	{
		byte[] table = Encoding.UTF8.GetBytes("CREATE TABLE T_Hero(id INTEGER)");
		string hash = MD5HAshCompare.GetHash(table);

		Assert.True(MD5HAshCompare.EqulHash(table, hash));
		Assert.False(MD5HAshCompare.EqulHash(Encoding.UTF8.GetBytes("CREATE TABLE T_Hero(id TEXT)"), hash));
	}
}
