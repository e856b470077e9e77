using UnityEngine;




/// <summary>
/// Numbers differ from E_InGameType for the same modes: Siege is 6 here and 2 there, and WorldBoss
/// is 7 here and 5 there.
/// </summary>
public enum DungeonStyle
{
	/// <summary>던전 : 없음</summary>
	None = 0,
	/// <summary>던전 : 스토리 스테이지</summary>
	Stage = 1,
	/// <summary>던전 : 일일 주간 던전</summary>
	Week = 2,
	/// <summary>던전 : 무한의 탑</summary>
	Tower = 3,
	/// <summary>던전 : 3대3 대전</summary>
	Battle3=4,
	/// <summary>던전 : 5대5 대전</summary>
	Battle6=5,
	/// <summary>던전 : 영지 공방전</summary>
	Siege = 6,
	/// <summary>던전 : 월드보스</summary>
	WorldBoss = 7,
	/// <summary>던전 : 길드 레이드</summary>
	GuildBattle = 8,
	/// <summary>던전 : 길드 던전</summary>
	GuildDungeon = 9,
    /// <summary>던전 : 일일 던전</summary>
    Daily = 10,
    /// <summary>던전 : 친선전</summary>
    FriendBattle = 11,
    /// <summary>던전 : 점령전</summary>
    Occupation = 12,
}
