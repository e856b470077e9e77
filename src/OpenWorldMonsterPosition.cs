/*
 * Pairs a monster id with a position and copies that monster's type from MonsterDataHelper's table
 * once, at construction.
 */
using UnityEngine;

public class OpenWorldMonsterPosition
{
	public int monsterId;

	public Vector3 position;

	public MonsterType type;

	public OpenWorldMonsterPosition(int id, Vector3 pos)
	{
		this.monsterId = id;
		this.position = pos;
		Monster monster = MonsterDataHelper.Instance.monsterDic[this.monsterId];
		this.type = monster.type;
	}
}
