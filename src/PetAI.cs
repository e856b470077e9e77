using System.Collections;
using UnityEngine;

// Keeps the pet at its point behind its side's main hero. On auto it casts the active skill
// whenever it is ready and the hero has a target.
public class PetAI : MonoBehaviour
{
    public bool onAuto { get; set; }
    public PlayerController mainHeroCont { get; private set; }

    private PetController petCont;
    private bool isAttackMoving;

    void Awake()
    {
        petCont = GetComponent<PetController>();
        onAuto = Globals.usePetAuto;
    }

    void Update()
    {
        mainHeroCont = petCont.GetAllyType() == AllyType.Ally ? HeroManager.Instance.GetMainHeroCont() : HeroManager.Instance.GetMainEnemyCont();
        if (mainHeroCont == null || isAttackMoving)
            return;

        Vector3 point = mainHeroCont.cachedTran.TransformPoint(Globals.PET_POINT_OFFSET);
        if ((point - petCont.cachedTran.position).sqrMagnitude > 1f)
            petCont.motionCont.Start_Move(point);

        if (onAuto && mainHeroCont.playerAi.target != null && Time.time > petCont.motionCont.GetSkillCooltime(0))
        {
            petCont.motionCont.Start_Skill(0);
            PlaySkill();
        }
    }

    // The pet flies at the main hero's target and back, PET_ATTACK_MOVE_DURATION each way.
    public void PlaySkill()
    {
        if (mainHeroCont == null || mainHeroCont.playerAi.target == null)
            return;
        StartCoroutine(C_AttackMove(mainHeroCont.playerAi.target.cachedTran.position));
    }

    IEnumerator C_AttackMove(Vector3 dest)
    {
        isAttackMoving = true;
        petCont.navAgent.enabled = false;
        Vector3 start = petCont.cachedTran.position;
        petCont.motionCont.LookAt(dest);
        for (float t = 0f; t < 2f; t += Time.deltaTime / Globals.PET_ATTACK_MOVE_DURATION)
        {
            petCont.cachedTran.position = Vector3.Lerp(start, dest, t < 1f ? t : 2f - t);
            yield return null;
        }
        petCont.cachedTran.position = start;
        petCont.navAgent.enabled = true;
        isAttackMoving = false;
    }
}
