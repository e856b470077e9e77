using System.Collections;
using UnityEngine;

// Follow-up skill spawned where its parent skill hit. Outside multi dungeons it deals its own
// damage; there the server sends the hits.
public class NextSkillHelper : MonoBehaviour
{
    public void PlayNextSkill(BaseController attacker, AttackSkillInfo skill)
    {
        if (!Globals.IsMultiDungeon)
        {
            DamageCollider damageCol = GetComponentInChildren<DamageCollider>();
            damageCol.InitDamageInfo(attacker, skill);
            damageCol.PlayDamageCollider();
        }
        StartCoroutine(C_Remove(skill.duration));
    }

    IEnumerator C_Remove(float duration)
    {
        yield return new WaitForSeconds(duration);
        gameObject.Recycle();
    }
}
