/*
 * Drives a world boss through a timed attack loop. Awake caches components, turns the boss around,
 * reads animation clip lengths, builds three meteor slots and delays the first attack by nine
 * seconds. While SetActiveAI has enabled it, Update steps through Idle, Start, Charge, Finish and
 * back to Idle. Idle waits on stateTimer, and the other states wait on attackTimer, which each
 * step sets from a clip length or CHARGE_DURATION. Start shows warnings for meteors or magma.
 * Finish sets up skill data on first use and runs a coroutine that switches damage colliders on
 * for brief pulses.
 */
using UnityEngine;
using System.Collections;

public class WorldBossAI : MonoBehaviour 
{
    private enum State
    {
        Start, Charge, Finish, Idle
    }

    private enum AttackType
    {
        Attack1, Attack2, Attack3, Attack4, Attack5, Null
    }

    private class Meteo
    {
        public Transform meteoTran;
        public GameObject effectObj;
        public GameObject alertObj;
        public DamageCollider damageCol;

        public void Awake(Transform t)
        {
            meteoTran = t;
            effectObj = t.Find("EffectObj").gameObject;
            alertObj = t.Find("AlertObj").gameObject;
            damageCol = t.Find("DamageCol").GetComponent<DamageCollider>();
        }

        public void Init(MonsterController mc, SkillInfo si)
        {
            damageCol.InitDamageInfo(mc, si as AttackSkillInfo, null);
        }
    }
    
    // Inner Variable
    private Transform cachedTran = null;
    private Animation cachedAnim = null;
    private MonsterController monsterCont = null;

    private bool onAI = false;

    /// <summary>
    /// The Start, Charge and Finish values index the columns of the animation tables, so their
    /// order must stay Start, Charge, Finish.
    /// </summary>
    private State curState = State.Idle;
    /// <summary>
    /// Starting at Attack4 excludes Attack4 from the first random pick, leaving Attack1 to Attack3.
    /// </summary>
    AttackType lastAttackType = AttackType.Attack4;

    private float stateTimer = 0f;
    private float attackTimer = 0f;

    private readonly float IDLE_DURATION = 2f;
    /// <summary>
    /// Charge lasts a fixed time per attack type, indexed by the attack's enum value, instead of
    /// the length of its clip.
    /// </summary>
    private readonly float[] CHARGE_DURATION = new float[]
    {
        1.98f, 1.98f, 2.97f, 2.64f, 1f
    };

    /// <summary>
    /// Counts random picks since the last magma attack.
    /// </summary>
    private int attackCount = 0;
    private readonly int[] SKILL_INDEX = new int[]
    {
        38001, 38002, 38003, 38004, 38005,        
    };

    private Transform magmaTran = null;

    private bool init = false;
    /// <summary>
    /// Seconds after Finish starts before each attack type's collider first turns on, indexed by
    /// attack type.
    /// </summary>
    private readonly float[] ATTACK_COLLIDER_DELAY = new float[]
    {
        0.198f, 0.726f, 0.429f, 1.947f, 0f, 
    };
    /// <summary>
    /// Attack4 pulses its collider four times, waiting half a second after each pulse.
    /// </summary>
    private readonly int BREATH_COUNT = 4;
    private readonly float BREATH_INTERVAL = 0.5f;

    private int meteoCnt = 0;
    /// <summary>
    /// After nine random attacks the next pick is Attack5, so magma is every tenth attack.
    /// </summary>
    private readonly int MAGMA_ATTACK_COUNT = 9;

    public void SetActiveAI(bool active) 
    {
        onAI = active;

        // Zeroed timers make the Idle branch of Update fire on the first frame after reactivation,
        // since Time.time is already greater than zero.
        if (!active)
        {
            attackTimer = 0f;
            stateTimer = 0f;
            PlayAnimation(State.Idle);
        }
    }

    void Awake()
    {
        cachedTran = transform;
        cachedAnim = GetComponent<Animation>();
        monsterCont = GetComponent<MonsterController>();
        
        // Faces the boss 180 degrees around the Y axis.
        cachedTran.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        Awake_Animation();

        Awake_Attack();

        // The first attack comes no earlier than nine seconds after Awake, and only once the AI is
        // enabled.
        stateTimer = Time.time + 9f;
    }

    void Update() 
    {
        if (!onAI)
            return;

        // Idle checks stateTimer, while every other state checks attackTimer set by the previous
        // step, so each phase ends when its own timer passes.
        if (curState.Equals(State.Idle) && Time.time > stateTimer)
        {
            ChoiceAttackType();
            PlayStart();
        }
        else if (!curState.Equals(State.Idle) && Time.time > attackTimer)
        {
            if (curState.Equals(State.Start))
                PlayCharge();
            else if (curState.Equals(State.Charge))
                PlayFinish();
            else if (curState.Equals(State.Finish))
                PlayIdle();
        }
    }

    #region Public
    public void Die()
    {
        cachedAnim.Play("Die");
    }
    #endregion // Public

    #region PrivateMethod
    private void ChoiceAttackType()
    {
        // For example, with attackCount at 9 this call chooses Attack5 and resets the count. The
        // next nine calls each add one and pick randomly.
        if (attackCount.Equals(MAGMA_ATTACK_COUNT))
        {
            attackCount = 0;
            lastAttackType = AttackType.Attack5;
        }
        else
        {
            ++attackCount;

            // Picks 0 to 2 and shifts values at or above the last type up by one, so the last
            // attack never repeats. With last Attack2 (1), a 1 becomes 2 and a 2 becomes 3. After
            // Attack5 (4) nothing is shifted, so Attack4 is never chosen right after magma.
            int random = Random.Range(0, 3);
            int lastType = (int)lastAttackType;
            if (random >= lastType) ++random;

            lastAttackType = (AttackType)random;
        }
    }

    private void PlayStart()
    {
        // The Start phase lasts exactly as long as that attack's Start clip.
        attackTimer = Time.time + GetAttackAnimationTime(lastAttackType, State.Start);
        PlayAnimation(State.Start, lastAttackType);
        PlayAttackStart(lastAttackType);
    }

    private void PlayCharge()
    {
        // During Charge the attack's looping Idle clip plays for CHARGE_DURATION, for example 2.97
        // seconds for Attack3.
        attackTimer = Time.time + CHARGE_DURATION[(int)lastAttackType];
        PlayAnimation(State.Charge, lastAttackType);
    }

    private void PlayFinish()
    {
        attackTimer = Time.time + GetAttackAnimationTime(lastAttackType, State.Finish);
        PlayAnimation(State.Finish, lastAttackType);
        PlayAttack(lastAttackType);
    }

    private void PlayIdle()
    {
        stateTimer = Time.time + IDLE_DURATION;
        PlayAnimation(State.Idle);
    }
    #endregion // PrivateMethod

    #region Animation
    private readonly string IDLE_ANIMATION_NAME = "Idle";
    private readonly string[,] ATTACK_ANIMATION_NAME = new string[,]
    {
        {"Attack1_Start", "Attack1_Idle", "Attack1_Finish"},
        {"Attack2_Start", "Attack2_Idle", "Attack2_Finish"},
        {"Attack3_Start", "Attack3_Idle", "Attack3_Finish"},
        {"Attack4_Start", "Attack4_Idle", "Attack4_Finish"},
        {"Attack5_Start", "Attack5_Idle", "Attack5_Finish"},
    };

    /// <summary>
    /// Holds the clip length in seconds for each attack type and each of the Start, Charge and
    /// Finish phases, filled once in Awake_Animation.
    /// </summary>
    private float[,] attackAnimTime = new float[5, 3];

    private void Awake_Animation()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 3; j++)
                attackAnimTime[i, j] = cachedAnim[GetAttackAnimationName(i, j)].clip.length;
        }
    }

    private void PlayAnimation(State _s, AttackType _at = AttackType.Null)
    {
        curState = _s;

        // Idle blends in over 0.5 seconds, Finish over 0.1 seconds, and Start and Charge switch at
        // once.
        if (_s.Equals(State.Idle))
            cachedAnim.CrossFade(IDLE_ANIMATION_NAME, 0.5f);
        else
        {
            string name = GetAttackAnimationName(_at, _s);
            cachedAnim.CrossFade(name, _s.Equals(State.Finish) ? 0.1f : 0f);
        }
    }

    private string GetAttackAnimationName(AttackType _at, State _s)
    {
        // The index only works for a real attack type and a non-Idle state, because Null is 5 and
        // Idle is 3, both past the table's bounds.
        return ATTACK_ANIMATION_NAME[(int)_at, (int)_s];
    }

    private string GetAttackAnimationName(int _at, int _s)
    {
        return ATTACK_ANIMATION_NAME[_at, _s];
    }

    private float GetAttackAnimationTime(AttackType _at, State _s)
    {
        return attackAnimTime[(int)_at, (int)_s];
    }
    #endregion // Animation

    #region Attack
    /// <summary>
    /// These arrays are indexed by attack type. damageCol[2] stays empty because Attack3 hits
    /// through the meteor colliders.
    /// </summary>
    private SkillInfo[] skillInfo = new SkillInfo[5];
    private DamageCollider[] damageCol = new DamageCollider[5];
    private Meteo[] meteo = new Meteo[3];

    private void Awake_Attack()
    {
        magmaTran = cachedTran.Find("Magma");

        for (int i = 0; i < 3; i++)
        {
            meteo[i] = new Meteo();
            meteo[i].Awake(cachedTran.Find(string.Format("Meteo/{0}", i)));
        }
    }

    /// <summary>
    /// Runs once, on the first Finish, loading each skill at level 1 and binding it to its
    /// collider.
    /// </summary>
    private void Init_Attack()
    {
        if (!init)
        {
            init = true;

            for (int i = 0; i < 5; i++)
            {
                skillInfo[i] = SkillDataManager.Instance.GetSkill(SKILL_INDEX[i], 1);

                // Attack3's skill is bound to all three meteor colliders below instead of a
                // Collider/Attack child.
                if (i.Equals(2)) continue;

                damageCol[i] = cachedTran.Find(string.Format("Collider/Attack{0}", i)).GetComponent<DamageCollider>();
                damageCol[i].InitDamageInfo(monsterCont, skillInfo[i] as AttackSkillInfo, null);
            }

            for (int i = 0; i < 3; i++)
            {
                meteo[i].Init(monsterCont, skillInfo[2]);
            }
        }
    }

    private void PlayAttackStart(AttackType at)
    {
        int type = (int)at;

        // Magma is shown at the start of Attack5 and hidden one second after its hit.
        if (type.Equals(4))
            magmaTran.gameObject.SetActive(true);
        else if (type.Equals(2))
        {
            // Each living player gets the next meteor slot at their position with its alert shown,
            // and meteoCnt records how many slots Attack3 will fire.
            meteoCnt = 0;
            for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; i++)
            {
                PlayerController pc = NonCreateSingleton<HeroManager>.Instance.playerList[i];
                if (pc == null || pc.IsDie) continue;

                meteo[meteoCnt].meteoTran.position = pc.cachedTran.position;
                meteo[meteoCnt].alertObj.SetActive(true);

                meteoCnt++;
            }
        }
    }

    private void PlayAttack(AttackType at)
    {
        Init_Attack();

        switch (at)
        {
            case AttackType.Attack1:
                StartCoroutine(Attack1());
                break;
            case AttackType.Attack2:
                StartCoroutine(Attack2());
                break;
            case AttackType.Attack3:
                StartCoroutine(Attack3());
                // Attack3 plays its camera effect here because its hits do not go through
                // SetActiveDamageCollider.
                CameraManager.Instance.StartCameraEffect(CameraEffectData.Instance.GetCameraEffect(skillInfo[2].cameraEffect), null);
                break;
            case AttackType.Attack4:
                StartCoroutine(Attack4());
                break;
            case AttackType.Attack5:
                StartCoroutine(Attack5());
                break;
        }
    }

    /// <summary>
    /// The camera effect plays only when the collider is switched on, so each pulse triggers it
    /// once.
    /// </summary>
    private void SetActiveDamageCollider(int attackNum, bool active)
    {
        damageCol[attackNum].SetActiveCollider(active);

        if (active)
            CameraManager.Instance.StartCameraEffect(CameraEffectData.Instance.GetCameraEffect(skillInfo[attackNum].cameraEffect), null);
    }

    /// <summary>
    /// Attack1 and Attack2 wait their delay, then keep the collider on for 0.04 seconds.
    /// </summary>
    private IEnumerator Attack1()
    {
        yield return new WaitForSeconds(ATTACK_COLLIDER_DELAY[0]);

        SetActiveDamageCollider(0, true);

        yield return new WaitForSeconds(0.04f);

        SetActiveDamageCollider(0, false);
    }

    private IEnumerator Attack2()
    {
        yield return new WaitForSeconds(ATTACK_COLLIDER_DELAY[1]);

        SetActiveDamageCollider(1, true);

        yield return new WaitForSeconds(0.04f);

        SetActiveDamageCollider(1, false);   
    }

    private IEnumerator Attack3()
    {
        // Meteor effects appear at once. After 0.429 seconds the alerts are hidden and the
        // colliders pulse, and the effects are removed three seconds later.
        for (int i = 0; i < meteoCnt; i++)
            meteo[i].effectObj.SetActive(true);

        yield return new WaitForSeconds(ATTACK_COLLIDER_DELAY[2]);
        
        for (int i = 0; i < meteoCnt; i++)
        {
            meteo[i].alertObj.SetActive(false);
            meteo[i].damageCol.SetActiveCollider(true);
        }

        yield return new WaitForSeconds(0.04f);

        for (int i = 0; i < meteoCnt; i++)
            meteo[i].damageCol.SetActiveCollider(false);

        yield return new WaitForSeconds(3f);

        for (int i = 0; i < meteoCnt; i++)
            meteo[i].effectObj.SetActive(false);
    }

    /// <summary>
    /// The breath hits at 1.947 seconds, and its four pulses of 0.04 plus 0.5 seconds each add 2.16
    /// seconds, about 4.1 seconds in all.
    /// </summary>
    private IEnumerator Attack4()
    {
        yield return new WaitForSeconds(ATTACK_COLLIDER_DELAY[3]);

        int cnt = 0;

        while (cnt < BREATH_COUNT)
        {   
            SetActiveDamageCollider(3, true);

            yield return new WaitForSeconds(0.04f);

            SetActiveDamageCollider(3, false);

            yield return new WaitForSeconds(BREATH_INTERVAL);

            cnt++;
        }
    }

    /// <summary>
    /// With a zero delay, magma damage lands as soon as Finish begins.
    /// </summary>
    private IEnumerator Attack5()
    {
        yield return new WaitForSeconds(ATTACK_COLLIDER_DELAY[4]);

        SetActiveDamageCollider(4, true);

        yield return new WaitForSeconds(0.04f);

        SetActiveDamageCollider(4, false);


        yield return new WaitForSeconds(1f);

        // Hiding the magma object here clears what PlayAttackStart showed for this attack.
        magmaTran.gameObject.SetActive(false);
    }
    #endregion // Attack
}
