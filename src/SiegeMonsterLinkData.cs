/// <summary>
/// Pairs one creatureIndex with one dungeonMonsterIndex.
/// </summary>
public class SiegeMonsterLinkData
{
    public short creatureIndex;
    public int dungeonMonsterIndex;
}
