/*
 * Holds the last reported state of one open-world monster, filled through two Init overloads: one
 * for a monster that is present, with position and hp, and one for a regen wait with its duration.
 */
using UnityEngine;

public class OpenWorldMonsterAI
{
	public short creatureIndex { get; private set; }

	public MonsterAIState state { get; private set; }

	public Vector3 pos { get; private set; }

	public int regenDuration { get; private set; }

	public bool isLoadingData { get; private set; }

	public int curHp { get; private set; }

	public void Init(short creatureIndex, MonsterAIState state, Vector3 pos, bool isLoadingData, int curHp = 0)
	{
		this.creatureIndex = creatureIndex;
		this.state = state;
		this.pos = pos;
		this.isLoadingData = isLoadingData;
		this.curHp = curHp;
	}

	/// <summary>
	/// Fields this overload does not set (pos and curHp here, regenDuration in the other) keep
	/// whatever an earlier Init left in them.
	/// </summary>
	public void Init(short creatureIndex, MonsterAIState state, int regenDuration, bool isLoadingData = false)
	{
		this.creatureIndex = creatureIndex;
		this.state = state;
		this.regenDuration = regenDuration;
		this.isLoadingData = isLoadingData;
	}
}
