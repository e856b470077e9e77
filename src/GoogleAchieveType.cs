/*
 * Defines a fixed set of achievement descriptors on top of EnhancedEnum.EnumBaseType. Each
 * descriptor pairs an E_AchieveNo key with a list of achievement ID strings, a progress flag and a
 * step count. Static instances exist only for CharacterLevel10 to 100, Chapter01 to 07 AllClear
 * and InfinityClear10, 50 and 100. GetByKey hands the key to the base class lookup.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoogleAchieveType : EnhancedEnum.EnumBaseType<GoogleAchieveType, GoogleAchieveType.E_AchieveNo, List<string>>
{
	public static GoogleAchieveType CharacterLevel10     = new GoogleAchieveType(E_AchieveNo.CharacterLevel10,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_10"}, false);
	public static GoogleAchieveType CharacterLevel20     = new GoogleAchieveType(E_AchieveNo.CharacterLevel20,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_20"}, false);
	public static GoogleAchieveType CharacterLevel30     = new GoogleAchieveType(E_AchieveNo.CharacterLevel30,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_30"}, false);
	public static GoogleAchieveType CharacterLevel40     = new GoogleAchieveType(E_AchieveNo.CharacterLevel40,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_40"}, false);
	public static GoogleAchieveType CharacterLevel50     = new GoogleAchieveType(E_AchieveNo.CharacterLevel50,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_50"}, false);
	public static GoogleAchieveType CharacterLevel60     = new GoogleAchieveType(E_AchieveNo.CharacterLevel60,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_60"}, false);
	public static GoogleAchieveType CharacterLevel70     = new GoogleAchieveType(E_AchieveNo.CharacterLevel70,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_70"}, false);
	public static GoogleAchieveType CharacterLevel80     = new GoogleAchieveType(E_AchieveNo.CharacterLevel80,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_80"}, false);
	public static GoogleAchieveType CharacterLevel90     = new GoogleAchieveType(E_AchieveNo.CharacterLevel90,   new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_90"}, false);
	public static GoogleAchieveType CharacterLevel100    = new GoogleAchieveType(E_AchieveNo.CharacterLevel100,  new List<string>(){"ACHIEVEMENT_ID_CHARACTER_LEVEL_100"}, false);

	public static GoogleAchieveType Chapter01AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter01AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_01_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter02AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter02AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_02_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter03AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter03AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_03_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter04AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter04AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_04_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter05AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter05AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_05_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter06AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter06AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_06_ALL_CLEAR"}, false);
	public static GoogleAchieveType Chapter07AllClear    = new GoogleAchieveType(E_AchieveNo.Chapter07AllClear,   new List<string>(){"ACHIEVEMENT_ID_CHAPTER_07_ALL_CLEAR"}, false);

	/// <summary>
	/// The Infinity entries are the only ones created with isProgress true. Their step counts (10,
	/// 50, 100) match the number in each name. The level and chapter entries pass false and get the
	/// default of 0 steps.
	/// </summary>
	public static GoogleAchieveType InfinityClear10   = new GoogleAchieveType(E_AchieveNo.InfinityClear10,   new List<string>(){"ACHIEVEMENT_ID_INFINITY_CLEAR_10"}, true, 10);
	public static GoogleAchieveType InfinityClear50   = new GoogleAchieveType(E_AchieveNo.InfinityClear50,   new List<string>(){"ACHIEVEMENT_ID_INFINITY_CLEAR_50"}, true, 50);
	public static GoogleAchieveType InfinityClear100  = new GoogleAchieveType(E_AchieveNo.InfinityClear100,   new List<string>(){"ACHIEVEMENT_ID_INFINITY_CLEAR_100"}, true, 100);



	/// <summary>
	/// Both fields are readonly and set only in the constructor, so a descriptor's progress
	/// settings cannot change after it is created.
	/// </summary>
	public readonly bool IsProgress;
	public readonly int CompletedSteps;

	/// <summary>
	/// Key and value go to the base constructor. completedSteps defaults to 0 when left out.
	/// </summary>
	public GoogleAchieveType(E_AchieveNo key, List<string> value, bool isProgress, int completedSteps = 0) : base(key, value)
	{
		IsProgress = isProgress;
		CompletedSteps = completedSteps;
	}

    /// <summary>
    /// Many E_AchieveNo values, such as ItemUpgrade10, have no static instance declared in this
    /// class.
    /// </summary>
    public static GoogleAchieveType GetByKey(E_AchieveNo key)
    {
		return GetBaseByKey(key);
    }

	public void UpdateAchieve(int count = 1)
	{
	}

	/// <summary>
	/// Numbering starts at 1 and each later member adds one. So CharacterLevel20 is 2,
	/// ItemUpgrade10 is 11, Chapter01AllClear is 28 and InfinityClear10 is 56. Inserting a member
	/// in the middle shifts every value after it.
	/// </summary>
	public enum E_AchieveNo
	{
		CharacterLevel10 = 1,
		CharacterLevel20,
		CharacterLevel30,
		CharacterLevel40,
		CharacterLevel50,
		CharacterLevel60,
		CharacterLevel70,
		CharacterLevel80,
		CharacterLevel90,
		CharacterLevel100,

		ItemUpgrade10,
		ItemUpgrade50,
		ItemUpgrade100,

		LeagueWin10,
		LeagueWin50,
		LeagueWin100,

		TagMatchWin10,
		TagMatchWin50,
		TagMatchWin100,

		MonsterKill50,
		MonsterKill100,
		MonsterKill500,
		MonsterKill1000,

		FriendAccompany05,
		FriendAccompany10,
		FriendAccompany50,
		FriendAccompany100,

		Chapter01AllClear,
		Chapter02AllClear,
		Chapter03AllClear,
		Chapter04AllClear,
		Chapter05AllClear,
		Chapter06AllClear,
		Chapter07AllClear,
		Chapter08AllClear,
		Chapter09AllClear,
		Chapter10AllClear,
		MultiCh01AllClear,
		MultiCh02AllClear,
		MultiCh03AllClear,
		MultiCh04AllClear,
		MultiCh05AllClear,
		MultiCh06AllClear,
		MultiCh07AllClear,
		MultiCh08AllClear,
		MultiCh09AllClear,
		MultiCh10AllClear,

		RaidClear05,
		RaidClear10,
		RaidClear50,
		RaidClear100,

		DailyClear05,
		DailyClear10,
		DailyClear50,
		DailyClear100,

		InfinityClear10,
		InfinityClear50,
		InfinityClear100,
	}

	public enum E_AchieveType
	{
		None = -1,
		Quaronia = 0,
	}
}
