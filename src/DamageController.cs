/*
 * Tracks a unit's hit points and turns incoming hits into HP loss, hit feedback and side effects.
 * Init must run first: it caches the IDamagable and BaseController siblings and sets current and
 * max HP. In local play, OnTriggerEnter filters a collider by layer and invincibility and plays
 * the hit reaction. It then either splits the hit across same-side units with activeSacrifice set,
 * or runs CalculateDamage itself, which rolls hit, debuff, curse, damage and crit before
 * ApplyDamage lowers HP. In a multi dungeon, projectile and rush hits are sent to MultiManager
 * instead, and received results come back through DamageProcessInMultiDungeon, which replays each
 * damage value in order.
 */
using Script.Data;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Script.Data.Enum;

public class DamageController : MonoBehaviour
{
    /// <summary>
    /// Sibling component that receives HP bar, motion, debuff and death calls; it is set by Init,
    /// so any method that touches it needs Init to have run.
    /// </summary>
    IDamagable cont;
    BaseController baseCont;

    CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat curHp = 0.0f;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat maxHp = 0.0f;
    /// <summary>
    /// Caches 1 / maxHp so ratios multiply instead of divide; e.g. maxHp 200 gives 0.005, and curHp
    /// 50 then yields a ratio of 0.25.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat invMaxHp = 0.0f;

    /// <summary>
    /// Reused buffer that SearchSacrificeList clears and refills on each local hit.
    /// </summary>
    List<BaseController> sacrificeList = new List<BaseController>();
    
    /// <summary>
    /// While true, CheckLayer rejects every collider, so no trigger hit is processed; ApplyDamage
    /// called directly is not blocked by it.
    /// </summary>
    private bool isInvincible = false;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MaxHp
    {
        get { return maxHp; }
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat CurHp
    {
        get { return curHp; }
    }

    /// <summary>
    /// Fraction of HP left, between 0 and 1 while curHp stays within 0 and maxHp; before Init,
    /// invMaxHp is 0, so the ratio reads 0.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat CurHpRatio
    {
        get { return curHp * invMaxHp; }
    }

    /// <summary>
    /// Must run before the other methods, since it fetches the sibling components they rely on;
    /// sets max and current HP to hp and precomputes the inverse used for ratios.
    /// </summary>
    public void Init(float hp)
    {
        cont = GetComponent<IDamagable>();
        baseCont = GetComponent<BaseController>();

        maxHp = curHp = hp;
        invMaxHp = 1 / maxHp;
    }

    #region Action

    /// <summary>
    /// Zeroes HP and redraws the bar without going through ApplyDamage, so no damage font, sound or
    /// death callback comes from here.
    /// </summary>
    public void Die()
    {
        curHp = 0;

        cont.InvalidateHPBar(CurHpRatio);

        if(Extensions.InGameType == E_InGameType.OpenWorld)
        {
            RenewInMultiDungeon();
        }
    }

    #endregion
    /// <summary>
    /// 히어로별 현재 HP 초기화
    /// <param name="hp">특정 헤로 현재 HP</param>
    /// </summary>
    public void SetCurrentHP(float hp)
    {
        // Sets HP with no clamp to maxHp and without redrawing the unit's own bar; only the
        // open-world hero slot is refreshed.
        curHp = hp;
        RenewInMultiDungeon();
    }

    /// <summary>
    /// 체력 회복
    /// <param name="amount">회복할 체력</param>
    /// </summary>
    public void Recover(float amount)
    {
        // Clamps at maxHp: with maxHp 100, curHp 90 and amount 25 the result is 100; no lower
        // bound is applied to the sum.
        curHp = Mathf.Min(curHp + amount, maxHp);

        cont.InvalidateHPBar(CurHpRatio);
        RenewInMultiDungeon();
        
    }

    /// <summary>
    /// 체력 꽉찬 상태로 회복
    /// </summary>
    public void FullRecover()
    {
        curHp = maxHp;

        cont.InvalidateHPBar(CurHpRatio);
        RenewInMultiDungeon();
    }

    /// <summary>
    /// Entry point for local hits. The layer test runs before the component lookup, and objects
    /// without a DamageCollider are dropped after it.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        if (!CheckLayer(c.gameObject.layer))
            return;

        DamageCollider dc = c.GetComponent<DamageCollider>();

        if (dc == null)
        {//공격콜라이더가 아닌경우
            return;
        }

        // Runs before any damage branch, so the collider is notified in both multi dungeon and
        // local play, even when no damage follows.
        dc.CollisionCallback();

        // In a multi dungeon nothing is computed here: only projectile and rush hits are reported,
        // and other attack kinds produce nothing in this method.
        if (Globals.IsMultiDungeon==true)
        {
            if(dc.AttackInfo.attackSkillType == AttackSkillType.Projectile || dc.AttackInfo.attackSkillType == AttackSkillType.Rush)
            {
                // In the open world, hits on a hero are reported by the client owning that hero,
                // and hits on anything else by the client owning the collider's source.
                if (Extensions.InGameType == E_InGameType.OpenWorld)
                {
                    if (baseCont.contType == ControllerType.Hero)
                    {
                        if (baseCont.IsNetworkMine == true)
                        {
                            //투척무기
                            NonCreateSingleton<MultiManager>.Instance.SendPostAttackDamage(dc.BaseCont, dc.AttackInfo, baseCont, dc.Position);
                        }
                    }
                    else
                    {
                        if (dc.BaseCont.IsNetworkMine == true)
                        {
                            NonCreateSingleton<MultiManager>.Instance.SendPostAttackDamage(dc.BaseCont, dc.AttackInfo, baseCont, dc.Position);
                        }
                    }
                } else
                {
                    // Both conditions must hold to skip, so only a controller that is a monster
                    // and also of tower type is left unreported.
                    if (dc.BaseCont.IsNetworkMine == true)
                    {
                        // 몬스터 타워는 제외
                        if (baseCont.contType != ControllerType.Monster || baseCont.monsterType != MonsterType.Tower)
                        {
                            NonCreateSingleton<MultiManager>.Instance.SendPostAttackDamage(dc.BaseCont, dc.AttackInfo, baseCont, dc.Position);
                        }
                    }
                }
                    
                    
            }
        }
        else
        {
            // The hit reaction plays first, even in town, where the following return skips all HP
            // changes.
            ActionDamage();

            if (Globals.isTown == true)
                return;


            // When any live same-side unit has activeSacrifice set, this controller does not call
            // its own CalculateDamage; each listed unit gets CalculateDamage with an even share,
            // e.g. two units get invDivide 0.5 each. The struck unit can be in the list itself if
            // its flag is set.
            SearchSacrificeList();

            if (sacrificeList.Count > 0)
            {
                float invDivide = 1f / sacrificeList.Count;

                for (int i = 0; i < sacrificeList.Count; i++)
                {
                    sacrificeList[i].CalculateDamage(dc, invDivide);
                }
            }
            else
            {
                CalculateDamage(dc);
            }

        }
    }

    /// <summary>
    /// Monster attacks reach only heroes and NPCs; player attacks reach units whose ally type is
    /// Enemy, plus monsters and coins; every other layer is rejected, and invincibility overrides
    /// all of these.
    /// </summary>
    private bool CheckLayer(int layer)
    {//공격당할 수 있는 레이어인지

        ControllerType type = baseCont.contType;

        if (isInvincible)
        {//무적
            return false;
        }



        if (layer == Globals.Layer.MONSTER_ATTACK)
        {
            if (type != ControllerType.Hero && type != ControllerType.NPC)
            {//몬스터의 공격 헤로이외는 맞아도 효과없음
                return false;
            }
        }
        else if (layer == Globals.Layer.PLAYER_ATTACK)
        {
            if (baseCont.GetAllyType() == AllyType.Enemy ||
                type == ControllerType.Monster ||
                type == ControllerType.Coin )
            {//몬스터와 적헤로만 맞음
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Visual hit reaction only: the damage motion when the unit can move and is not in town, and
    /// the flash in every case; no HP changes here.
    /// </summary>
    private void ActionDamage()
    {
        if (cont.IsMotionable() == true && Globals.isTown == false)//무브먼트
            cont.GetMotionCont().Start_Damage();

        cont.PlayDamageFlash();//반짝이

    }

    /// <summary>
    /// Turns one collider hit into a final number for ApplyDamage. Nothing happens during an elite
    /// cutscene or while the scene is not playing; invDivide scales the result for sacrifice
    /// splitting.
    /// </summary>
    public void CalculateDamage(DamageCollider dc, float invDivide = 1f)
    {//데미지 계산

        if (CameraManager.Instance.onEliteCutscene == true)
            return;

        if(SceneManager.Instance.isPlaying == false)
        {
            return;
        }

        Status attacker = dc.Stat;
        Status defender = cont.GetStatus();
        AttackSkillInfo curSkillInfo = dc.AttackInfo;

        // Hit roll: a random value between the hitter's truncated FinalHit times the two HitAtt
        // parameters, minus the defender's truncated FinalAvoid. E.g. FinalHit 100 with parameters
        // 0.8 and 1.2 and FinalAvoid 90 gives a result between -10 and 30. Pet attacks skip the
        // roll with 1.
        float hitResult = dc.AttackInfo.attackSkillType == AttackSkillType.Pet
            ? 1f
            : UnityEngine.Random.Range((int)attacker.FinalHit * CalcParamType.HitAttValue1.GetFloat(), (int)attacker.FinalHit * CalcParamType.HitAttValue2.GetFloat()) - (int)defender.FinalAvoid;

        // A result of 0 or less misses, unless the skill is NotAvoid, which lands regardless of
        // the roll.
        if (hitResult > 0 || curSkillInfo.skillType == SkillType.NotAvoid)
        {

            // Debuff and curse attempts happen on any landed hit and come before the damage
            // numbers.
            ApplyDebuff(curSkillInfo, attacker, defender, dc);
            ApplyCurse(curSkillInfo,defender);

            // Damage has three parts: a grade term of grade times level times a random factor, a
            // physical part, and a magical part of element power scaled by tone minus the
            // defender's element.
            float gradeDamage = attacker.GetGrade() * attacker.GetLevel() * UnityEngine.Random.Range(CalcParamType.HeroAttValue2.GetFloat(), CalcParamType.HeroAttValue2.GetFloat() * 2);
            float damage = UnityEngine.Random.Range((int)attacker.FinalAtt, (int)attacker.FinalAtt * CalcParamType.HeroAttValue1.GetFloat());

            float toneRatio = Globals.GetElementToneRatio(attacker.elementType, defender.elementType);

            // The physical and magical parts are floored at 0: a roll of 150 with tone ratio 1.2
            // and FinalDex 100 gives 150 * 1.2 - 100 = 80, while FinalDex 200 gives 0.
            float physicalDamage = Mathf.Max(0, (damage * toneRatio) - (int)defender.FinalDex);
            float magicalDamage = Mathf.Max(0, ((float)attacker.FinalElement * toneRatio) - (float)defender.FinalElement);
            float totalDamage = gradeDamage + physicalDamage + magicalDamage;

            // Skills multiply by curDamage and the hitter's FinalSkillAttack, normal attacks by
            // curDamage alone; the sacrifice share is applied after that.
            totalDamage *= (curSkillInfo.isSkill ? curSkillInfo.curDamage * attacker.FinalSkillAttack : curSkillInfo.curDamage);
            
            totalDamage *= invDivide;

            bool isCritical = false;

            // The hit result times a critical parameter acts as a percentage compared against a
            // uniform roll from 0 to 100; pet attacks never crit.
            if (dc.AttackInfo.attackSkillType != AttackSkillType.Pet && hitResult * CalcParamType.CriticalValue1.GetFloat() > UnityEngine.Random.Range(0f, 100f))
            {//치명타
                isCritical = true;
                totalDamage *= CalcParamType.CriticalDamageValue1.GetFloat();
            }

            // Lifesteal goes to the collider's source and uses the final number including crit,
            // before protection or sandbag reduce it in ApplyDamage.
            ApplyAbsorbHp(curSkillInfo.absorbHp, totalDamage, dc.BaseCont);

            if (Globals.isIngameTutorial == false)
            {//어그로
                ApplyAggro(dc.HeroIndex, totalDamage * curSkillInfo.aggroPoint);
            }


            if (!baseCont.IsFriend)
                SceneManager.Instance.AddDamageCheck(dc.BaseCont, baseCont, curSkillInfo, totalDamage);

            ApplyDamage(totalDamage, isCritical == true ? DamageType.Critical : DamageType.Nomal, true, dc.BaseCont);

        }
        else
        {
            // A miss still goes through ApplyDamage with 0, so the miss font, hit sound and effect
            // appear.
            ApplyDamage(0f, DamageType.Miss);
        }
    }

    /// <summary>
    /// Every gate must pass: damage not globally ignored, unit debuffable, not a coin or sandbag,
    /// and under anti-debuff only while AntiBuff is the current type. A new debuff starts only when
    /// none runs or AntiBuff is current, so it never replaces another debuff.
    /// </summary>
    private void ApplyDebuff(AttackSkillInfo asi, Status attacker, Status defender, DamageCollider dc)
    {//디버프 적용
        if (Globals.isIgnoreDamage)
            return;

        if (!cont.IsDebuffable())//디버프가능상태인지
            return;

        if (baseCont.contType == ControllerType.Coin)
            return;

        if (baseCont.activeSandbag)
            return;


        DebuffType curType = cont.GetCurrentDebuffType();

        if (baseCont.activeAntiDebuff == true)
        {
            //상태이상 면역상황시 면역버프가 아닌 디버프는 무시
            if (curType != DebuffType.AntiBuff)
            {
                return;
            }
        }

        if (asi.debuffIndex != 0)
        {//디버프 스킬 인지
            if (curType == DebuffType.None || curType == DebuffType.AntiBuff)
            {//현재 디버프를 받는중이거나 해제 버프 걸린상태가 아닌지

                Debuff d = DebuffDataHelper.Instance.GetDebuff(asi.debuffIndex);

                if (d == null)
                    return;

                // Integer Range excludes 100, giving 0 to 99, so a chance of 30 succeeds on 30 of
                // 100 values and a chance of 100 or more always succeeds.
                int get = UnityEngine.Random.Range(0, 100);
                if (get<d.chance)
                {//성공 적용
                    cont.StartDebuff(d, attacker, dc);
                }
            }
        }

    }
    /// <summary>
    /// Starts StartCurse on this unit when the skill carries a stat type and its element is none or
    /// matches the defender's; coins, sandbags and non-buffable units are skipped.
    /// </summary>
    private void ApplyCurse(AttackSkillInfo asi, Status defender)
    {//버프 적용

        if (!cont.IsBuffable())
            return;

        if (baseCont.contType == ControllerType.Coin)
            return;

        if (baseCont.activeSandbag)
            return;

        if (asi.buffType != E_StatType.None)
        {//버프 스킬 인지
            if (asi.buffElement == E_ElementType.None || asi.buffElement == defender.elementType)
            {//버프 속성이 없거나 속성이 맞으면
                cont.StartCurse(defender, asi);
            }

        }

    }

    /// <summary>
    /// Heals the damage source by damage times absorbValue, e.g. 0.1 of 500 heals 50; zero or
    /// negative values heal nothing.
    /// </summary>
    private void ApplyAbsorbHp(float absorbValue, float damage, BaseController bc)
    {
        if (absorbValue > 0)
        {
            bc.ApplyHeal(damage * absorbValue);
        }
    }

    /// <summary>
    /// Aggro only changes outside the open world: in battles for any unit, otherwise only for
    /// monsters and never in siege.
    /// </summary>
    private void ApplyAggro(int heroIndex, float point)
    {//어그로 증가
        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {//오픈월드에선 불필요
            return;
        }
        if (Globals.IsBattle())
        {//배틀은 몬스터 타겟팅 구조로 되있으니까 넘어간다.
            cont.AddAggroPoint(heroIndex, point);
        }
        else 
        {//점령전 이외에는 몬스터만
            if (Extensions.InGameType != E_InGameType.Siege)
            {
                if (baseCont.contType == ControllerType.Monster)
                {
                    cont.AddAggroPoint(heroIndex, point);
                }
            }
        }
    }

    /// <summary>
    /// Searches the struck unit's own side: ally heroes use the player list, other heroes the enemy
    /// list, and every non-hero the monster list. Null and dead entries are skipped.
    /// </summary>
    private void SearchSacrificeList()
    {//제물 찾기

        sacrificeList.Clear();

        if (baseCont.contType == ControllerType.Hero)
        {
            if (baseCont.GetAllyType() == AllyType.Ally)
            {
                for (int i = 0; i < HeroManager.Instance.playerList.Count; i++)
                {
                    PlayerController pc = HeroManager.Instance.playerList[i];

                    if (pc == null || pc.IsDie)
                        continue;

                    if (pc.activeSacrifice)
                    {
                        sacrificeList.Add(pc);
                    } 
                }
            }
            else
            {
                for (int i = 0; i < HeroManager.Instance.enemyList.Count; i++)
                {
                    PlayerController pc = HeroManager.Instance.enemyList[i];

                    if (pc == null || pc.IsDie)
                        continue;

                    if (pc.activeSacrifice)
                    {
                        sacrificeList.Add(pc);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < MonsterGenerator.Instance.monsterList.Count; i++)
            {
                MonsterController mc = MonsterGenerator.Instance.monsterList[i];

                if (mc == null || mc.IsDie)
                    continue;

                if (mc.activeSacrifice)
                {
                    sacrificeList.Add(mc);
                }
            }
        }
    }

    /// <summary>
    /// 데미지 처리
    /// </summary>
    /// <param name="_damage">입힌 데미지</param>
    /// <param name="_type">데미지 타입</param>
    public void ApplyDamage(float _damage, DamageType _type, bool _hitEffect = true,BaseController attacker = null)
    {//데미지 적용

        // Order matters: protection absorbs first, sandbag zeroes what is left, a positive
        // remainder wakes a sleeper, then HP and records update, and font, sound and effect come
        // last with the remaining amount. Dead units and a shown stage clear window stop it early.
        if (baseCont.IsDie)
            return;

        if(BattleUIManager.IsInatance && BattleUIManager.Instance.stageClearWindow.show)
        {
            return;
        }

        // Locally, protection is a shield pool: with 30 shield and 50 damage, backup is 20, the
        // pool drops to -20, protection stops and 20 passes; with 100 shield the pool keeps 50 and
        // nothing passes. In a multi dungeon any positive damage ends protection and passes in
        // full.
        if (baseCont.activeProtect)
        {
            if (Globals.IsMultiDungeon == true)
            {
                if (_damage > 0)
                {
                    baseCont.StopProtect();
                }
            }
            else
            {
                float backup = _damage - (float)baseCont.curProtectHp;

                baseCont.curProtectHp -= _damage;

                if (baseCont.curProtectHp <= 0)
                {
                    baseCont.StopProtect();
                    _damage = backup;
                }
                else
                {
                    _damage = 0;
                }
            }
        }

        if (Globals.IsMultiDungeon != true)
        {
            if (baseCont.activeSandbag)
            {
                _damage = 0f;
            }
        }


        if(_damage>0 && cont.GetCurrentDebuffType()==DebuffType.Sleep)
        {//1이라도 맞으면 수면풀림
            cont.StopDebuff();
        }

        // HP changes only when damage is not globally ignored and outside town; world boss damage
        // goes to a running total instead, so a world boss loses no HP here.
        if(!Globals.isIgnoreDamage && !Globals.isTown)
        {
            if (baseCont.contType == ControllerType.Monster && baseCont.monsterType == MonsterType.WorldBoss)
            {
                GameManager.Instance.totalWorldbossDamage += _damage;
            }
            else
            {
                // Records damage from allied, non-friend sources outside the open world. Bosses in
                // guild dungeon or world boss modes count in full; otherwise the record is capped
                // at remaining HP, e.g. 300 damage on 120 HP records 120.
                if (attacker != null)
                {
                    if (attacker.GetAllyType() == AllyType.Ally && !attacker.IsFriend)
                    {
                        if (Extensions.InGameType != E_InGameType.OpenWorld)
                        {
                            if (baseCont.IsBoss()
                                && (Extensions.InGameType == E_InGameType.GuildDungeon
                                    || Extensions.InGameType == E_InGameType.WorldBoss))
                            {
                                SceneManager.Instance.damageRecord.AddDamage(new SceneManager.DamageCheckDesc(
                                    (byte)attacker.DamageCheckId, 0, (int)_damage));
                            }
                            else
                            {
                                SceneManager.Instance.damageRecord.AddDamage(new SceneManager.DamageCheckDesc(
                                    (byte)attacker.DamageCheckId, 0, (int)Mathf.Min(curHp, _damage)));
                            }
                        }
                    }
                }

                //길드 지하 던전 마지막 웨이브의 보스는 체력이 줄지 않음
                if(!(Extensions.InGameType == E_InGameType.GuildDungeon 
                    && baseCont.IsBoss()
                    && SceneManager.Instance.isLastWave))
                {
                    // HP is floored at 0; Die is triggered from here only outside multi dungeons.
                    curHp = Mathf.Max(0, curHp - _damage);
                    cont.InvalidateHPBar(curHp * invMaxHp);

                    if (Globals.IsMultiDungeon == false)
                    {
                        if (curHp <= 0)
                        {
                            cont.Die(attacker);
                        }
                    }
                }

            }
        }


        //HUD
        ControllerType contType = cont.GetControllerType();
        AllyType allyType = baseCont.GetAllyType();
        // Monsters, siege units and enemy heroes show an outgoing attack font; other heroes and
        // NPCs show a received damage font; other types show none.
        if (contType == ControllerType.Monster || contType == ControllerType.Siege || (contType == ControllerType.Hero && allyType == AllyType.Enemy))
        {
            HUDManager.instance.InstantiateDamageFont(_damage, cont.GetHUDTran(), DamageFontType.Attack, _type);
        }
        else if (contType == ControllerType.Hero || contType == ControllerType.NPC)
        {
            HUDManager.instance.InstantiateDamageFont(_damage, cont.GetHUDTran(), DamageFontType.Damage, _type);
        }


        // The sound plays on every hit effect; the particle effect only for monsters outside the
        // open world.
        if (_hitEffect)
        {//타격이펙트
            SoundManager.Instance.PlayEffect("40100", 0.5f, false, false, false);

            if (baseCont.contType == ControllerType.Monster && Extensions.InGameType != E_InGameType.OpenWorld)
            {
                PoolObjectBase effectObj = EffectManager.Instance.PlayEffect(Globals.Word.HIT_EFFECT_NAME, 2, true);
                effectObj.PlayEffect(baseCont.cachedTran.position + Globals.HIT_EFFECT_OFFSET);
            }
        }

        // In the open world the party HP slot is refreshed on every call that gets this far, even
        // when HP did not change.
        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            RenewInMultiDungeon();
        }
    }

    /// <summary>
    /// 데미지 폰트만 출력
    /// </summary>
    /// <param name="_damage">입힌 데미지</param>
    /// <param name="_type">데미지 타입</param>
    public void ApplyDamage(float _damage, DamageType _type,DamageFontType fontType)
    {//데미지 처리
        // Shows a number only; HP, protection and records are untouched.
        HUDManager.instance.InstantiateDamageFont(_damage, cont.GetHUDTran(), fontType, _type);
    }

    public void SetInvincible(bool active)
    {//무적
        isInvincible = active;
    }

    /// <summary>
    /// The coroutine sets the flag and clears it one second later, whatever else set the flag in
    /// between.
    /// </summary>
    public void InvincibilityAtStart()
    {//스타트시 무적
        StartCoroutine(C_InvincibilityAtStart());
    }

    IEnumerator C_InvincibilityAtStart()
    {
        isInvincible = true;
        yield return new WaitForSeconds(1);
        isInvincible = false;

    }

    /// <summary>
    /// Pushes HP to the open-world slots: the local user's own hero slot, or a party member's slot
    /// found by master uid. Heroes outside the party and all non-heroes are skipped.
    /// </summary>
    void RenewInMultiDungeon()
    {//HP갱신
        if (baseCont.contType == ControllerType.Hero)
        {
            
            int uid = (baseCont as PlayerController).hero.uidOfMaster;

            if (uid == GameDataManager.Instance.userInfo.ID)
            {
                BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.myHero.Invalidate_Hp(curHp, maxHp, CurHpRatio);
            }
            else
            {
                if (NonCreateSingleton<MultiManager>.Instance.ContainUidInParty(uid) == true)
                {
                    BattleOpenWorldHeroHelper helper = BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.GetPartyMemberWithUid(uid);

                    if (helper != null)
                    {
                        helper.Invalidate_Hp(curHp, maxHp, CurHpRatio);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 공격메세지 진행
    /// </summary>
    /// <param name="si">어떤스킬인지</param>
    /// <param name="damage">데미지</param>
    public void DamageProcessInMultiDungeon(SkillInfo si, byte[]type, int[] damage, int ownerIndex, bool isMine)
    {//공격메세지 진행
        // Null or empty damage arrays and dead units are ignored; otherwise the values are
        // replayed over time by the coroutine.
        if (baseCont.IsDie || damage == null || damage.Length == 0)
            return;

        StartCoroutine(C_DamageProcessInMultiDungeon(si, type, damage, ownerIndex, isMine));
    }

    /// <summary>
    /// Applies one received value without local rolls: hit reaction, aggro, curse, then ApplyDamage
    /// with no source, so no damage record entry is made.
    /// </summary>
    public void ApplyDamageInMultiDungeon(AttackSkillInfo asi ,float damage, DamageType type, int ownerIndex, bool isMine)
    {
        ActionDamage();//데미지 액션
        ApplyAggro(ownerIndex, damage * asi.aggroPoint);//어그로
        ApplyCurse(asi, baseCont.GetStatus());//버프
        ApplyDamage(damage, type, false); // 멀티접속시 몬스터 위치에서 타격 이펙트는 생략
        
        // Combo hits in the open world add a combo hit effect, plus a UI hit animation when the
        // hit is the local player's.
        if(asi.skillType == SkillType.Combo && Extensions.InGameType == E_InGameType.OpenWorld)
        {
            if(isMine == true)
            {
                BattleUIManager.Instance.battleWindow.openWorldSlot.PlayHitAnimation();
            }
            
            PoolObjectBase effectObj = EffectManager.Instance.PlayEffect(Globals.Word.COMBO_HIT_EFFECT_NAME, 2, true);
            effectObj.PlayEffect(baseCont.cachedTran.position + Globals.HIT_EFFECT_OFFSET);
        }
        
    }

    /// <summary>
    /// 데미지(공격메세지 패킷에 의한) 진행
    /// </summary>
    /// <param name="si">어떤스킬인지</param>
    /// <param name="damage">데미지</param>
    IEnumerator C_DamageProcessInMultiDungeon(SkillInfo si,byte[]type,int[] damage, int ownerIndex, bool isMine)
    {////공격메세지 진행
        // Applies the first value at once; repeat skills then treat repeatInterval as cumulative
        // times, so [0.3, 0.5, 0.9] waits 0.3, 0.2 and 0.4 seconds before applying damage[1], [2]
        // and [3].
        AttackSkillInfo asi = si as AttackSkillInfo;

        float timer = Time.time + asi.duration;

        //첫데미지 출력 
        ApplyDamageInMultiDungeon(asi, damage[0], Constant.ToEnum<DamageType>(type[0]), ownerIndex, isMine);


        if(asi.repeatType == RepeatType.Repeat)
        {
            for (int i = 0; i < asi.repeatInterval.Length; i++)
            {
                if (i == 0)
                {
                    yield return new WaitForSeconds(asi.repeatInterval[0]);
                }
                else
                {
                    yield return new WaitForSeconds(asi.repeatInterval[i] - asi.repeatInterval[i-1]);
                }

                // Stops when the skill's duration has passed since the first hit, the unit is
                // dead, or type has no entry for the next hit; e.g. with three type entries at
                // most two repeats follow the first.
                if (Time.time > timer || baseCont.IsDie || type.Length < i + 2)
                {//오류로 바로 죽는경우 관리
                    yield break;
                }
                //2, 3, 4 번째 출력 
                ApplyDamageInMultiDungeon(asi, damage[i + 1], Constant.ToEnum<DamageType>(type[i + 1]), ownerIndex, isMine);
                
            }
        }
    }
}
