/*
 * Carries the inputs for one skill activation, which SkillHelper.PlaySkill reads: owner
 * controller, source transform, skill index, attack speed and flags for line direction. Attack
 * speed defaults to 1.
 */
using UnityEngine;

public class SkillDataHelper {

	public BaseController cont { get; set; }
	public Transform sourceTran { get; set; }
	public Transform targetTran { get; set; }
	public int skillIndex { get; set; }
	public bool isSkill {get; set; }
	public float attackSpeed {get; set; }
    public bool isBossLine { get; set; }
    public Vector3 bossLineDir { get; set; }
	public bool isSiege {get; set; }
	public float siegeHieght {get; set; }

	public SkillDataHelper() {
		attackSpeed = 1;
	}
}
