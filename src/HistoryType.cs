using UnityEngine;

/// <summary>
/// Explicit values run 1 to 8 without gaps. Zero matches no entry, so an unset field is none of
/// these.
/// </summary>
public enum HistoryType
{
    /// <summary>
	/// 생성
	/// </summary>
	GUILD_CREATE = 1,
	/// <summary>
	/// 가입
	/// </summary>
	GUILD_JOIN = 2,
	/// <summary>
	/// 탈퇴
	/// </summary>
	GUILD_EXIT = 3,
	/// <summary>
	/// 길드 레벨업
	/// {0} : 레벨
	/// </summary>
	GUILD_LEVEL_UP = 4,
	/// <summary>
	/// 길드레이드 승리
	/// </summary>
	GUILD_WIN = 5,
	/// <summary>
	/// 길드레이드 패배
	/// </summary>
	GUILD_LOSE = 6,
	/// <summary>
	/// 길드 던전 클리어
	/// </summary>
	GUILD_DUNGEON_CLEAR = 7,
	/// <summary>
	/// 길드 기여도
	/// </summary>
	GUILD_CONTRIBUTE = 8,
}
