using UnityEngine;
/// <summary>
/// Numbers are explicit, so keep them fixed. None is 0, which is what an unset field holds.
/// </summary>
public enum DungeonQuestType
{
    /// <summary>퀘스트 타입 : 없음</summary>
	None = 0,
	/// <summary>
	/// 퀘스트 타입 : 몹 몇마리 사냥
	/// 범용 퀘스트
	/// </summary>
	SomeMonsterKill = 1,
    /// <summary>
    /// 퀘스트 타입 : 특정 종류 몹 몇마리 사냥
    /// FK_Obj_id : FK_Obj_Way 소속 OWN_Way-id
    /// QuestData_{dunSeasonCode}.csv의 quest_value col 추가 필요
    /// db_fklink_obj_way_quest_data
    /// </summary>
    SomeTypeMonsterKill = 2,
}
