// A guild offered in the recommend or search list.
public class RecommendGuildInfo
{
	public int id;
	public int emblemId;
	public string name;
	public string masterName;
	public int level;
	public int member;
	public bool isFreeJoin;
	public int rank;
	public int index;
}
