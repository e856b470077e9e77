/*
 * Declares member-only contracts with no bodies or shared state, so every implementer supplies all
 * behavior. Several members recur across the combat interfaces: GetControllerType, GetStatus,
 * GetAnim, GetAnchor, IsBoss, IsDebuffable, GetCurrentDebuffType and IsDie each appear in two or
 * more. Because of that overlap, a class implementing several of these interfaces can satisfy each
 * repeated signature with a single public member.
 */
using Script.Data;
public interface IBaseUI
{
    void Init();
    void DestroyForNextScene();
}

public interface IBattleSkill
{
    bool isReserved { get; }
    void InvalidateCooltime(SkillCooltimeInfo sci);
    void SetActiveCooltime(bool active);
    void CooltimeRemove();
    void SetActiveDebuff(DebuffType dt);
    void SetActiveReserve(bool active);
    void InvalidateReserve(int num);
}

/// <summary>
/// Declared internal, so only code in the same assembly can name or implement it.
/// </summary>
internal interface IBoard
{
    void SetText(string str);
    string GetText();
}

public interface IBuffable
{
    void SetMoveSpeed();
    Status GetStatus();
}

public interface IDamagable
{
    Status GetStatus();
    ControllerType GetControllerType();
    DebuffType GetCurrentDebuffType();
    bool IsDebuffable();
    void StartDebuff(Debuff _debuff, Status attacker, DamageCollider _dc);
    void StopDebuff();
    bool IsBuffable();
    void StartCurse(Status _status, AttackSkillInfo _skill);
    void PlayDamageFlash();
    void InvalidateHPBar(float _ratio);
    /// <summary>
    /// Both parameters are optional, so a call through this interface with no arguments passes a
    /// null attacker and false. C# takes the default values from the type used at the call site,
    /// not from the implementing class.
    /// </summary>
    void Die(BaseController attacker = null, bool openWorldInit = false);
    UnityEngine.Transform GetHUDTran();
    void AddAggroPoint(int _playerIndex, float _point);
    bool IsMotionable();
    MotionController GetMotionCont();
}

public interface IDebuffable
{
    ControllerType GetControllerType();
    AnimationController GetAnim();
    UnityEngine.Transform GetAnchor(AnchorPivot _anchor);
    void StartFSM();
    void StopFSM();
    void SetNavigationPriority(int _priority);
    bool IsBoss();
    bool IsDie { get; }
    void ApplyDamage(float _damage, DamageType _damageType, bool hitEffect = true);
    void RemoveSkill();
    void StopMove();
}

public interface IDrawMinimap
{
    DrawMinimapType DrawMinimapType { get; }
    UnityEngine.Vector3 DrawMinimapPos { get; }
    bool DrawMinimapSameScene { get; }
}

public interface IGLinkNaverId
{
    void init(string clientId, string clientSecret);
    void login();
    void logout();
    bool isLogin();
    void getProfile();
}

public interface IGLinkRecord
{
    void startRecord();
    void stopRecord();
}

public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);
    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}

public interface IHUD
{
    UnityEngine.Transform GetAnchor(AnchorPivot _pivot);
    ControllerType GetControllerType();
    bool IsBoss();
}

public interface IIngameBuff
{
    string name { get; }
    string desc { get; }
    /// <summary>
    /// Each implementer decides how endTime relates to onBuff, since both are separate read-only
    /// properties.
    /// </summary>
    System.DateTime endTime { get; }
    string iconSpriteName { get; }
    bool onBuff { get; }
}

public interface IMotionable
{
    SkillInfo GetSkill(int _number);
    SkillInfo GetAttack(int _number);
    void ShowSkillMent(int _number);
    bool IsCameraEffect();
    UnityEngine.Transform GetTargetTran();
    BaseController GetTargetBaseCont();
    bool IsAnimatable();
    AnimationController GetAnim();
    bool IsDebuffable();
    DebuffType GetCurrentDebuffType();
    Status GetStatus();
    ControllerType GetControllerType();
    SpecialAttackInfo GetSpecialAttack(int number);
    bool IsDie { get; }
    void SetActiveColliderAndNavigation(bool _active);
    void PlayMent(int index);
}

public interface INewRenewableUI
{
    void RenewNew();
}

public interface IReward
{
    RewardSimpleData RewardSimple { get; }
    string[] GetPoint { get; }
    string Name { get; }
}

public interface ISecretShopItem
{
    int Id { get; }
    int Grade { get; }
    Script.Data.Enum.E_ElementType ElementType { get; }
    E_Class ClassType { get; }
    int MaxPieceCount { get; }
    int CurPieceCount { get; }
    int SortValue { get; }
}
