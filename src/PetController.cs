using Script.Data;
using UnityEngine;

// A pet in battle: it cannot be hit, follows its side's main hero and casts its one active skill
// at that hero's target.
[RequireComponent(typeof(PetAI))]
public class PetController : BaseController, IMotionable
{
    public Pet pet { get; private set; }
    public MotionController motionCont { get; private set; }
    public PetAI petAi { get; private set; }

    private SkillInfo activeSkill;

    void Awake()
    {
        // Base setup runs before the pet's own components are looked up.
        BaseAwake();
        motionCont = GetComponent<MotionController>();
        petAi = GetComponent<PetAI>();
    }

    public void InitPet(Pet _pet)
    {
        pet = _pet;
        contType = ControllerType.Pet;
        BaseInit();
        // The active skill is always taken at level 1.
        activeSkill = SkillDataManager.Instance.GetSkill((int)pet.Data.activeSkill, 1);
    }

    public void SetActiveAI(bool active)
    {
        petAi.enabled = active;
    }

    public override BaseController GetCurrentTarget()
    {
        // Null when this side has no main hero or it has no target.
        return petAi.mainHeroCont == null ? null : petAi.mainHeroCont.playerAi.target;
    }

    public override Status GetStatus() { return pet; }
    public override int GetIndex() { return pet.Data.index; }
    /// <summary>
    /// The network index comes from the pet, not from a hero.
    /// </summary>
    public override short GetNetworkIndex() { return pet.userHeroDungeonIndex; }
    public override MotionController GetMotionCont() { return motionCont; }

    // Only the active skill, in slot 0; a pet has no basic attacks.
    public SkillInfo GetSkill(int _number) { return _number == 0 ? activeSkill : null; }
    /// <summary>
    /// No basic attack in any slot.
    /// </summary>
    public SkillInfo GetAttack(int _number) { return null; }

    public Transform GetTargetTran()
    {
        BaseController target = GetCurrentTarget();
        // Null when there is no current target.
        return target == null ? null : target.cachedTran;
    }

    public BaseController GetTargetBaseCont() { return GetCurrentTarget(); }

    public override void ApplyCooltimeRemove()
    {
        // Clears both the battle button at PET_INGAME_INDEX and the motion cooldown, so they stay
        // in step.
        BattleUIManager.Instance.battleWindow.SkillCooltimeRemove(Globals.PET_INGAME_INDEX);
        motionCont.SkillCooltimeRemove();
    }

    public void SetActiveColliderAndNavigation(bool _active)
    {
        // Collider and agent always switch together.
        cachedCol.enabled = _active;
        navAgent.enabled = _active;
    }

    // Nothing reaches a pet: it takes no damage, heal, buff, debuff or cure, has no HUD or
    // animation controller, and does not die.
    public override void ApplyDamage(float damage, DamageType dt, bool createEffect) { }
    public override void CalculateDamage(DamageCollider dc, float invDivide) { }
    public override void ApplyHeal(float _amount, bool playEffect) { }
    public override void ApplyBuff(Status _status, AssistSkillInfo _skill) { }
    public override void ApplyCure() { }
    public override void SetActiveAssistSkill(AssistSkillType ast, bool active) { }
    public override void Die(BaseController attacker = null, bool openWorldInit = false) { }
    /// <summary>
    /// Debuffs never apply, matching GetCurrentDebuffType returning None.
    /// </summary>
    public override bool IsDebuffable() { return false; }
    public DebuffType GetCurrentDebuffType() { return DebuffType.None; }
    /// <summary>
    /// Callers must handle null here: a pet has none of these controllers.
    /// </summary>
    public override AnimationController GetAnimationCont() { return null; }
    public override DamageController GetDamageCont() { return null; }
    public override HUDController GetHUDCont() { return null; }
    public override BuffController GetBuffCont() { return null; }
    public override DebuffController GetDebuffCont() { return null; }
    /// <summary>
    /// No animation, so callers skip clips for a pet.
    /// </summary>
    public bool IsAnimatable() { return false; }
    public AnimationController GetAnim() { return null; }
    public bool IsCameraEffect() { return false; }
    public SpecialAttackInfo GetSpecialAttack(int number) { return null; }
    public void ShowSkillMent(int _number) { }
    public void PlayMent(int index) { }
}
