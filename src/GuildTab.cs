using UnityEngine;

/// <summary>
/// Values are implicit: Member is 0 through Battle at 5.
/// </summary>
public enum GuildTab
{
    /// <summary>
	/// 길드 멤버
	/// </summary>
	Member,
	/// <summary>
	/// 길드 던전
	/// </summary>
	Dungeon,
	/// <summary>
	/// 길드 랭크
	/// </summary>
	Rank,
	/// <summary>
	/// 길드 기여도
	/// </summary>
	Contribute,
	/// <summary>
	/// 길드 게시판
	/// </summary>
	Board,
	/// <summary>
	/// 길드 레이드
	/// </summary>
	Battle,
}
