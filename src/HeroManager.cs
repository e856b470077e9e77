using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class HeroManager : NonCreateSingleton<HeroManager>
{
    private Vector3[] point;
    private Transform tempPoint;
    private Transform[] tempStartPoint;
    private Transform[] tempSupportPoint;

    private Coroutine coHeroMove;
    private Coroutine coEnemyMove;

    private bool useFriend;
    private PlayerController friendCont;

    public List<PlayerController> playerList = new List<PlayerController>();
    public List<PlayerController> enemyList = new List<PlayerController>();

    private Dictionary<int, GameObject> heroEnemyPoolDic = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> heroPoolDic = new Dictionary<int, GameObject>();

    private readonly Vector3 Y_OFFSET = new Vector3(0f, 1f, 0f);

    public PlayerController[] heroPoint = new PlayerController[3];

    public List<PlayerController> supportHero = new List<PlayerController>();

    public Transform cachedTran
    {
        get; set;
    }

	private void Awake()
    {
        cachedTran = transform;
    }

    private void Update()
    {
        Vector3 p = Vector3.zero;
        int cnt = 0;

        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null || playerList[i].IsDie)
                continue;

            p += playerList[i].cachedTran.position;
            ++cnt;
        }

        if (cnt != 0)
            cachedTran.position = p / cnt;
    }

    public void RemoveHero(PlayerController pc)
    {
        playerList.Remove(pc);
    }

    public void ResetStat()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].hero.InitDelta();
            playerList[i].hero.RenewFinalStat(HeroSettingType.None);
        }
    }

    public void SkillPool()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            for(int j = 0; j < 3; j++)
            {
                SkillInfo si = playerList[i].GetAttack(j);
                if (si != null)
                {
                    if (si.attackSkillType == AttackSkillType.Projectile || si.attackSkillType == AttackSkillType.Target || si.attackSkillType == AttackSkillType.Spawn)
                    {
                        SceneManager.Instance.SkillCreatPool(si.prefabName, 1);
                    }
                }
            }
            SkillInfo SKF = SkillDataManager.Instance.GetSkill((int)playerList[i].hero.Data.firstSkill, 1);
            if (SKF != null)
            {
                if (SKF.attackSkillType == AttackSkillType.Projectile || SKF.attackSkillType == AttackSkillType.Target || SKF.attackSkillType == AttackSkillType.Spawn)
                {
                    SceneManager.Instance.SkillCreatPool(SKF.prefabName, 1);
                }
            }
            SkillInfo SKS = SkillDataManager.Instance.GetSkill((int)playerList[i].hero.Data.secondSkill, 1);
            if (SKS != null)
            {
                if (SKS.attackSkillType == AttackSkillType.Projectile || SKS.attackSkillType == AttackSkillType.Target || SKS.attackSkillType == AttackSkillType.Spawn)
                {
                    SceneManager.Instance.SkillCreatPool(SKS.prefabName, 1);
                }
            }
        }
    }

    public void HeroEnemyPool()
    {
        int heroCount = Extensions.GetHeroCount();

        for (int i = 0; i < heroCount; ++i)
        {
            var hero = Extensions.GetIngameEnemy(i);
            if (hero == null)
                continue;

            GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
            if (!heroEnemyPoolDic.ContainsKey((int)hero.ID))
            {
                heroEnemyPoolDic.Add((int)hero.ID, obj);
                var objPool = obj.CreatePool(1);
            }
        }
    }

    public void CreateEnemy(Transform _point, int[] enemyArr)
    {
        enemyList.Clear();

        int heroCount = Extensions.GetHeroCount();

        for (int i = 0; i < heroCount; ++i)
        {
            var hero = Extensions.GetIngameEnemy(i);
            if (hero == null)
                continue;

            GameObject go = heroEnemyPoolDic[(int)hero.ID].Spawn(GetAnotherPlayerPoint(_point, i), _point.rotation);
            go.layer = Globals.Layer.MONSTER;

            PlayerController pc = go.GetComponent<PlayerController>();
            pc.navAgent.enabled = true;
            pc.SetAllyType(AllyType.Enemy);
            pc.SetPlayerIndex(i);
            pc.InitHero(hero);

            if (Globals.IsMultiDungeon)
                MultiManager.Instance.AddDungeonHero(pc);

            enemyList.Add(pc);
        }

        if (enemyList.Count > 0)
            enemyList[0].isMainHero = true;
    }

    public void HeroPool()
    {
        if (Globals.isIngameTutorial)
        {
            for (int i = 0; i < 3; ++i)
            {
                var hero = HeroDataHelper.Instance.heroDic[Globals.tutorialData.HERO_INDEX[i]].tempHero();
                GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
                if (!heroPoolDic.ContainsKey((int)hero.ID))
                {
                    heroPoolDic.Add((int)hero.ID, obj);
                    var objPool = obj.CreatePool(1);
                }
            }
        }
        else
        {
            int heroCount = Extensions.GetHeroCount();

            for (int i = 0; i < heroCount; ++i)
            {
                var hero = Extensions.GetIngameHero(i);
                if (hero == null)
                    continue;

                GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
                if (!heroPoolDic.ContainsKey((int)hero.ID) && !heroPoolDic.ContainsKey((int)hero.ID))
                {
                    heroPoolDic.Add((int)hero.ID, obj);
                    var objPool = obj.CreatePool(1);
                }
            }
        }
    }
    public void AddHeroPoolDic(Hero hero)
    {
        GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
        if (!heroPoolDic.ContainsKey((int)hero.ID) && !heroPoolDic.ContainsKey((int)hero.ID))
        {
            heroPoolDic.Add((int)hero.ID, obj);
            var objPool = obj.CreatePool(1);
        }
    }

    public void CreateHero(Transform point, bool isTown = true)
    {
        tempPoint = point;

        RemoveHero();
        int heroCount = Extensions.GetHeroCount();

        bool isMainHeroSetted = false;

        for (int i = 0; i < heroCount; ++i)
        {
            var hero = Extensions.GetIngameHero(i);
            if (hero == null)
                continue;

            hero.IngameInit();

            GameObject go = heroPoolDic[(int)hero.ID].Spawn(Extensions.UseLastSendPosWhenHeroCreate ? hero.lastSendPos + Y_OFFSET : GetAnotherPlayerPoint(point, i), point.rotation);
            PlayerController pc = go.GetComponent<PlayerController>();

            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                if (hero.isNetworkMine)
                    pc.SetPlayerIndex(0);
                else
                    pc.SetPlayerIndex(1);
            }
            else
                pc.SetPlayerIndex(i);

            pc.SetAllyType(AllyType.Ally);
            pc.InitHero(hero);
            pc.navAgent.enabled = false;
            pc.transform.position = Extensions.UseLastSendPosWhenHeroCreate ? hero.lastSendPos : GetAnotherPlayerPoint(point, i);
            pc.navAgent.enabled = true;

            if (Extensions.UseLastSendHpWhenHeroCreate)
                pc.damageCont.SetCurrentHP(hero.lastSendHp);

            pc.ChangeOutlineWidth(0.015f);
            
            if (Globals.IsMultiDungeon)
            {
                pc.SetActiveEffectObj(OptionManager.Instance.ShowEffect);
                MultiManager.Instance.AddDungeonHero(pc);
            }

            if (!isMainHeroSetted)
            {
                if (Extensions.IsOneHeroSetting)
                {
                    if (hero.isNetworkMine)
                    {
                        isMainHeroSetted = true;
                        pc.isMainHero = true;
                        CameraManager.Instance.SetTarget(pc.transform);
                    }
                }
                else
                {
                    isMainHeroSetted = true;
                    pc.isMainHero = true;
                    CameraManager.Instance.SetTarget(pc.transform);
                }
            }

            playerList.Add(pc);
        }

        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.Invalidate();
            BattleUIManager.Instance.battleWindow.heroSlot.OpenWorldReset();
        }

        if (isTown)
            AllPlayerAI(true);
    }

    public void ResetRendererAllHero()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null)
                continue;

            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.ResetRenderer();
        }
    }

    private void RemoveHero()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] != null)
                Destroy(playerList[i].gameObject);
        }

        playerList.Clear();
    }

    public void ChangeHero()
    {
    }

    public Vector3 GetAnotherPlayerPoint(Transform mainPoint, int playerNum)
    {
        if (playerNum == 0)
        {
            return mainPoint.position;
        }
        else if (playerNum == 1)
        {
            return mainPoint.TransformPoint(Globals.IsBattle() ? Globals.SECOND_HERO_POINT_OFFSET_IN_BATTLE : Globals.SECOND_HERO_POINT_OFFSET);
        }
		else if (playerNum == 2)
		{
			return mainPoint.TransformPoint(Globals.IsBattle() ? Globals.THIRD_HERO_POINT_OFFSET_IN_BATTLE : Globals.THIRD_HERO_POINT_OFFSET);
		}
		else if (playerNum == 3)
		{
			return mainPoint.TransformPoint(Globals.FORTH_HERO_POINT_OFFSET);
		}
		else if (playerNum == 4)
		{
			return mainPoint.TransformPoint(Globals.FIVE_HERO_POINT_OFFSET);
		}
		else if (playerNum == 5)
        {
            return mainPoint.position;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public Vector3 GetAnotherEnemyPoint(Transform mainPoint, int enemyNum)
    {
        if (enemyNum == 0)
        {
            return mainPoint.position;
        }
        else if (enemyNum == 1)
        {
            return mainPoint.TransformPoint(Globals.SECOND_ENEMY_POINT_OFFSET_IN_BATTLE);
        }
        else if (enemyNum == 2)
        {
            return mainPoint.TransformPoint(Globals.THIRD_ENEMY_POINT_OFFSET_IN_BATTLE);
        }
        else
        {
            return Vector3.zero;
        }
    }

    public Vector3 GetAnotherPlayerPointTown(Vector3 mainPoint, int playerNum)
    {
        if (playerNum == 0)
        {
            return mainPoint;
        }
        else if (playerNum == 1)
        {
            return mainPoint - Globals.SECOND_HERO_POINT_OFFSET;
        }
        else if (playerNum == 2)
        {
            return mainPoint - Globals.THIRD_HERO_POINT_OFFSET;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public void TownMove(Vector3 Point)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].MoveDestination(GetAnotherPlayerPointTown(Point, i));
        }
    }

    public PlayerController GetFirstHeroCont()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];
            if (pc == null || pc.IsDie)
                continue;

            return pc;
        }

        return null;
    }

    public Transform GetMainHeroTran(bool isCenter = true, bool returnManager = true)
    {
        if (!Extensions.IsOneHeroSetting && isCenter)
        {
            return cachedTran;
        }

        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;
            
            if (pc.isMainHero)
                return pc.cachedTran;
        }

        return returnManager ? cachedTran : null;
    }

    public PlayerController GetMainEnemyCont()
    {
        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (enemyList[i].isMainHero)
                return enemyList[i];
        }

        return null;
    }

    public PlayerController GetMainHeroCont()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null)
                continue;

            if (playerList[i].isMainHero)
                return playerList[i];
        }

        return null;
    }

    public void StageStart()
    {
        StartCoroutine(C_StageStage());
    }

    private IEnumerator C_StageStage()
    {
        yield return null;
        yield return null;
        
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i].isMainHero)
            {
                ChangeMainHero(i);
            }
        }

        if (Globals.useAuto)
            SetAuto(true);

        SetPetAuto(Globals.useAuto);
    }

    public void ChangeMainHero(int mainHeroIndex)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].isMainHero = false;
            playerList[i].SetActiveSelectCircle(false);
        }

        PlayerController pc = playerList[mainHeroIndex];
        pc.isMainHero = true;
        pc.SetActiveSelectCircle(true);

        var battleWnd = BattleUIManager.Instance.battleWindow;

        battleWnd.InvalidateMainMark(mainHeroIndex);
    }

    public void ChangeDieMainHero(AllyType at)
    {
        if (at == AllyType.Ally)
        {
            for (int i = 0; i < playerList.Count; ++i)
            {
                if (!playerList[i].IsDie)
                {
                    playerList[i].isMainHero = true;
                    playerList[i].SetActiveSelectCircle(true);
                    BattleUIManager.Instance.battleWindow.InvalidateMainMark(i);
                    return;
                }
            }
        }
        else if (at == AllyType.Enemy)
        {
            for (int i = 0; i < enemyList.Count; ++i)
            {
                if (!enemyList[i].IsDie)
                {
                    enemyList[i].isMainHero = true;
                    BattleUIManager.Instance.battleWindow.InvalidateMainMark(i);
                    return;
                }
            }
        }
    }

    public void SetAuto(bool b)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].playerAi.onAuto = b;
        }
    }

    public void SetPetAuto(bool active)
    {
        if (PetManager.Instance.petCont != null)
            PetManager.Instance.petCont.petAi.onAuto = active;
    }

    public void AllPlayerAI(bool state)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null)
                continue;

            if (playerList[i].IsDie)
                continue;

            if (state)
                playerList[i].StartFSM();
            else
                playerList[i].StopFSM();
        }
    }

    public void AllEnemyAI(bool _active)
    {
        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (_active)
            {
                enemyList[i].StartFSM();
                enemyList[i].playerAi.onAuto = true;
            }
            else
            {
                enemyList[i].StopFSM();
                enemyList[i].playerAi.onAuto = false;
            }
        }
    }

    public void StopDebuff()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].StopDebuff();
        }
    }

    public void StopUnmovableBuff()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].StopSandbag();
        }
    }

    public void HeroMoveStart()
    {
        if (coHeroMove != null)
            StopCoroutine(coHeroMove);

        coHeroMove = StartCoroutine(HeroMove());

        if (!Globals.IsMultiDungeon)
        {
            for (int i = 0; i < playerList.Count; ++i)
            {
                if (playerList[i] != null && !playerList[i].IsDie)
                    playerList[i].SetMoveSpeed();
            }
        }
    }

    public void HeroMoveStop()
    {
        if (coHeroMove != null)
            StopCoroutine(coHeroMove);

        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] != null && !playerList[i].IsDie)
            {
                playerList[i].hudCont.HideMent();
                playerList[i].motionCont.Stop_Move();
                playerList[i].SetMoveSpeed();
            }
        }
    }

    public void ResetMotionAllHero()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.motionCont.Stop_Attack();
            pc.motionCont.Stop_Move();
            pc.motionCont.Stop_Skill();
        }
    }

    public void EnemyMoveStart()
    {
        if (coEnemyMove != null)
            StopCoroutine(coEnemyMove);

        coEnemyMove = StartCoroutine(EnemyMove());

        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (enemyList[i] == null || enemyList[i].IsDie)
                continue;

            enemyList[i].SetMoveSpeed();
        }
    }

    public void EnemyMoveStop()
    {
        if (coEnemyMove != null)
            StopCoroutine(coEnemyMove);

        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (enemyList[i] == null || enemyList[i].IsDie)
                continue;

            enemyList[i].motionCont.Stop_Move();
            enemyList[i].SetMoveSpeed();
        }
    }

    private IEnumerator HeroMove()
    {
        float[] dist = new float[5];
        point = new Vector3[5];
        #region while
        while (true)
        {
            yield return null;

            Transform nextPoint = StageEventManager.Instance.GetStageEvent(SceneManager.Instance.curPointIndex);
            HeroMove(point, dist, nextPoint);
        }
        #endregion
    }

    private IEnumerator EnemyMove()
    {
        float[] dist = new float[5];
        Vector3[] point = new Vector3[5];

        #region while
        while (true)
        {
            yield return null;

            Transform nextPoint = StageEventManager.Instance.GetStageEvent(SceneManager.Instance.curPointIndex);
            EnemyMove(point, dist, nextPoint);
        }
        #endregion
    }

    //오직 외부에서 hero의 모션을 관리하고 싶을 때 쓰는 메서드
    public void SetHeroAndMonsterMovement(bool b)
    {
        if (b)
            HeroMoveStart();
        else
            HeroMoveStop();

        AllPlayerMovement(b);
    }

    public void AllPlayerMovement(bool state)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (!state)
                playerList[i].motionCont.Stop_Move();
        }
    }

    public void CancelAllReservation()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i].IsDie)
                continue;

            playerList[i].StopFSM();
            playerList[i].motionCont.Stop_Move();
            playerList[i].motionCont.Stop_Attack();
            playerList[i].motionCont.Stop_Skill();
        }
    }

    public void HeroMove(Vector3[] point, float[] dist, Transform nextPoint)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            if (Globals.IsMultiDungeon && !pc.IsNetworkMine)
                continue;

            point[i] = GetAnotherPlayerPoint(nextPoint, i);
            dist[i] = (point[i] - pc.cachedTran.position).sqrMagnitude;

            if (dist[i] < 0.5f)
            {
                pc.motionCont.Stop_Move();
            }
            else
            {
                pc.motionCont.Start_Move(point[i], true);
            }
        }
    }

    public void EnemyMove(Vector3[] point, float[] dist, Transform nextPoint)
    {
        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (enemyList[i] == null || enemyList[i].IsDie)
                continue;

            point[i] = GetAnotherEnemyPoint(nextPoint, i);
            dist[i] = (point[i] - enemyList[i].cachedTran.position).sqrMagnitude;

            if (dist[i] < 0.5f)
            {
                enemyList[i].motionCont.Stop_Move();
            }
            else
            {
                enemyList[i].motionCont.Start_Move(point[i], true);
            }
        }
    }

    public void SetPlayerNavigationAgent(bool b)
    {
        for(int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] != null && !playerList[i].IsDie)
                playerList[i].SetActiveNavAgent(b);
        }
    }

    public void AllPlayerLook(Transform nextPoint)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].motionCont.LookAt(nextPoint.position, true);
        }
    }

    private void OnDrawGizmos()
    {
    }

    public void PlayClearAnimation()
    {
        StartCoroutine(C_PlayClearAnimation());
    }

    private IEnumerator C_PlayClearAnimation()
    {
        Vector3[] dest = new Vector3[5];
        Vector3[] start = new Vector3[5];
        Vector3 offset = CameraManager.Instance.cachedTran.TransformDirection(2f, 0f, 0f);

        dest[0] = GetMainHeroTran(false).position;

        for (int i = 1; i < 5; ++i)
        {
            dest[i] = dest[0] + (offset * i);
        }

        int cnt = 0;

        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            dest[i] = dest[0] + (offset * cnt);
            start[i] = pc.cachedTran.position;
            pc.animCont.PlayAnimation_Run();
            pc.motionCont.LookAt(dest[i], false);
            ++cnt;
        }

        float timer = 0f;
        float duration = 1f;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerController pc = playerList[i];

                if (pc == null || pc.IsDie)
                    continue;

                pc.cachedTran.position = Vector3.Lerp(start[i], dest[i], timer);
            }

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.animCont.PlayAnimation_Idle(false);
            pc.motionCont.LookAt(CameraManager.Instance.cachedTran.position, false);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.animCont.PlayAnimation_Clear(true, true);
        }
    }

    public void CheckStageFail()
    {
        bool b = true;
        
        int heroCount = Extensions.GetHeroCount();

        for (int i = 0; i < heroCount; i++)
        {
            if (i >= playerList.Count)
                break;

            PlayerController pc = playerList[i];

            if (pc == null || pc.IsFriend)
                continue;

            if (!playerList[i].IsDie)
                b = false;
        }

        if (b)
        {
            MonsterGenerator.Instance.SetActiveAllMonsterAI(false);

            if (Extensions.InGameType == E_InGameType.Siege)
            {
            }

            if (Extensions.InGameType == E_InGameType.WorldBoss)
            {
                Globals.worldSave = true;
                Globals.worldBossHp = (float)GameManager.Instance.raidDamageCont.CurHp;
                Globals.worldBossHpRatio = (float)GameManager.Instance.raidDamageCont.CurHpRatio;
            }

            BattleUIManager.Instance.stageClearWindow.SendGameResult(false);
        }
    }

    public void RemoveSkillForClear()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].motionCont.RemoveSkillForClear();
        }
    }

    public void SetActiveHUDLock(bool active)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] != null && !playerList[i].IsDie)
            {
                if (active)
                    playerList[i].hudCont.ShowHUD();
                else
                    playerList[i].hudCont.HideHUD();
            }
        }

        for (int i = 0; i < enemyList.Count; ++i)
        {
            PlayerController pc = enemyList[i];

            if (pc == null || pc.IsDie)
                continue;

            if (active)
                pc.hudCont.ShowHUD();
            else
                pc.hudCont.HideHUD();
        }
    }

    private void ClearMotion(AllyType _at)
    {
        List<PlayerController> tempList = null;

        if (_at == AllyType.Ally)
        {
            tempList = playerList;
        }
        else if (_at == AllyType.Enemy)
        {
            tempList = enemyList;
        }

        for (int i = 0; i < tempList.Count; ++i)
        {
            if (!tempList[i].IsDie)
                tempList[i].animCont.PlayAnimation_Clear(true, false);
        }
    }

    public void SetActiveAllPlayerAI(bool _active)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null || playerList[i].IsDie)
                continue;

            playerList[i].SetActiveAI(_active);
        }
        
        if (!_active)
            HeroMoveStop();
    }

    public void SetActivePlayerInMultiDungeon(bool active)
    {
        for(int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            if (pc.hero.isNetworkMine)
                pc.SetActiveAI(active);
        }
    }

    public void SetActiveAllPlayer(bool active)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null || playerList[i].IsDie)
                continue;

            playerList[i].cachedObj.SetActive(active);
        }
    }

    public void InactiveAllPlayerEffect()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null || playerList[i].IsDie)
                continue;

            playerList[i].InactiveAllEffect();
        }
    }

    public void InactiveAllPlayerScreenEffect()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i] == null || playerList[i].IsDie)
                continue;

            playerList[i].motionCont.StopScreenEvent();
        }
    }

    public void MotionClearAllPlayer()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].motionCont.Clear();
        }
    }

    public void HeroLook(int index, float time)
    {
        StartCoroutine(C_HeroLook(index, time));
    }

    private IEnumerator C_HeroLook(int index, float time)
    {
        CameraManager.Instance.SetTarget(playerList[index].transform);
        yield return new WaitForSeconds(time);
        CameraManager.Instance.SetTarget(cachedTran);
    }

    public PlayerController SearchBestBuffTarget(BaseController assisterCont, float sqrLimitDist)
    {
        List<PlayerController> list = GetHeroList(assisterCont.GetAllyType(), assisterCont.cachedTran, sqrLimitDist);

        return list[0];
    }

    public PlayerController SearchBestHealTarget(BaseController assisterCont, float sqrLimitDist)
    {
        List<PlayerController> list = GetHeroList(assisterCont.GetAllyType(), assisterCont.cachedTran, sqrLimitDist);

        int minIndex = -1;
        float minHpRatio = float.PositiveInfinity;

        for (int i = 0; i < list.Count; ++i)
        {
            PlayerController pc = list[i];

            if (pc == null || pc.IsDie)
                continue;

            if (pc.GetHpRatio() < minHpRatio)
            {
                minIndex = i;
                minHpRatio = pc.GetHpRatio();
            }
        }

        return list[minIndex];
    }

    public PlayerController SearchBestCureTarget(BaseController assisterCont, float sqrLimitDist)
    {
        List<PlayerController> list = GetHeroList(assisterCont.GetAllyType(), assisterCont.cachedTran, sqrLimitDist);

        for (int i = 0; i < list.Count; ++i)
        {
            PlayerController pc = list[i];

            if (pc == null || pc.IsDie)
                continue;

            if (!pc.debuffCont.IsCurable())
                continue;

            return pc;
        }

        return null;
    }

    public bool CheckHealUse(SkillInfo si, int selfIndex, AllyType at, Transform assisterTran)
    {
        List<PlayerController> list = GetHeroList(at, assisterTran, si.range * si.range);
        
        for (int i = 0; i < list.Count; ++i)
        {
            PlayerController pc = list[i];

            if (pc == null || pc.IsDie)
                continue;

            if (si.assistTargetType == AssistTargetType.Self)
            {
                if (pc.GetPlayerIndex() == selfIndex)
                    return pc.GetHpRatio() < Globals.HEAL_USE_HP_RATIO;
            }
            else
            {
                if (pc.GetHpRatio() < Globals.HEAL_USE_HP_RATIO)
                    return true;
            }
        }

        return false;
    }

    public bool CheckCureUse(SkillInfo si, int selfIndex, AllyType at, Transform assisterTran)
    {
        List<PlayerController> list = GetHeroList(at, assisterTran, si.range * si.range);

        for (int i = 0; i < list.Count; ++i)
        {
            PlayerController pc = list[i];

            if (pc == null || pc.IsDie)
                continue;

            if (si.assistTargetType == AssistTargetType.Self)
            {
                if (pc.GetPlayerIndex() == selfIndex)
                    return pc.debuffCont.IsCurable();
            }
            else
            {
                if (pc.debuffCont.IsCurable())
                    return true;
            }
        }
        return false;
    }

    private List<PlayerController> searchHeroList = new List<PlayerController>();
    public List<PlayerController> GetHeroList(AllyType at, Transform assisterTran, float sqrLimitDist)
    {
        List<PlayerController> targetHeroList = at == AllyType.Ally ? playerList : enemyList;


        searchHeroList.Clear();

        for (int i = 0; i < targetHeroList.Count; ++i)
        {
            PlayerController pc = targetHeroList[i];

            if (pc == null || pc.IsDie)
                continue;

            float dist = (pc.cachedTran.position - assisterTran.position).sqrMagnitude;

            if (dist <= sqrLimitDist)
                searchHeroList.Add(pc);
        }

        return searchHeroList;
    }
    
    public List<BaseController> GetAssistTargetListForAllType(BaseController assisterCont, AssistSkillInfo asi)
    {
        List<PlayerController> heroList = assisterCont.GetAllyType() == AllyType.Ally ? playerList : enemyList;

        List<BaseController> list = new List<BaseController>();

        float sqrLimitDist = asi.range * asi.range;

        for (int i = 0; i < heroList.Count; ++i)
        {
            PlayerController pc = heroList[i];

            if (pc == null || pc.IsDie)
                continue;

            float dist = (pc.cachedTran.position - assisterCont.cachedTran.position).sqrMagnitude;

            if (dist <= sqrLimitDist)
                list.Add(pc);
        }

        return list;
    }

    public void InitFriend()
    {
        useFriend = false;
    }

    public void CreateFriend(Transform _point, float duration, int index = 3, bool equipEffect = false)
    {
        if(!Globals.isUITutorial && SceneManager.Instance.stageState != StageState.Battle)
        {
            return;
        }

        if (index == 3 && useFriend)
            return;
        
        useFriend = true;

        var hero = HeroDataHelper.Instance.GetHero(GameManager.Instance.friendData, GameManager.Instance.friendEquipData);
        GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
        GameObject tempGo = Instantiate(obj, _point.position, _point.rotation);
        tempGo.layer = Globals.Layer.PLAYER;

        friendCont = tempGo.GetComponent<PlayerController>();

        friendCont.navAgent.enabled = false;
        friendCont.transform.position = _point.position;
        friendCont.navAgent.enabled = true;

        friendCont.SetAllyType(AllyType.Ally);
        friendCont.SetPlayerIndex(3);
        friendCont.SetFriend();
        friendCont.SetPlayerType(PlayerType.Friend);
        friendCont.InitHero(hero);
        friendCont.StartFSM();

        if (!Globals.isUITutorial)
        {
            friendCont.playerAi.onAuto = true;
        }

        friendCont.navAgent.enabled = true;

        if (equipEffect)
            friendCont.RenewEquipEffect(5);

        playerList.Add(friendCont);

        StartCoroutine(StartFriend(duration));
    }

    private IEnumerator StartFriend(float duration)
    {
        yield return new WaitForSeconds(duration);
        RemoveFriend();
    }

    public void RemoveFriend()
    {
        if (friendCont != null)
        {
            friendCont.Die(null, false);
            playerList.Remove(friendCont);
            Destroy(friendCont.gameObject);
        }
    }

    public void CheckBattleWin()
    {
        bool isBattleComplete = true;

        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (!enemyList[i].IsDie)
            {
                isBattleComplete = false;
                break;
            }
        }

        if (isBattleComplete)
        {
            PetManager.Instance.SetActivePetAI(false);
            PetManager.Instance.SetActiveEnemyPetAI(false);
            PetManager.Instance.SetActiveEnemyPet(false);

            AllPlayerAI(false);
            ClearMotion(AllyType.Ally);
            BattleUIManager.Instance.stageClearWindow.SendGameResult(isBattleComplete);
        }
    }

    public void CheckBattleLose()
    {
        bool isBattleComplete = true;

        for (int i = 0; i < playerList.Count; ++i)
        {
            if (!playerList[i].IsDie)
            {
                isBattleComplete = false;
                break;
            }
        }

        if (isBattleComplete)
        {
            PetManager.Instance.SetActivePetAI(false);
            PetManager.Instance.SetActiveEnemyPetAI(false);
            PetManager.Instance.SetActivePet(false);

            AllEnemyAI(false);
            ClearMotion(AllyType.Enemy);
            BattleUIManager.Instance.stageClearWindow.SendGameResult(!isBattleComplete);
        }
    }

    public bool CheckEnemyPetSkill()
    {
        for (int i = 0; i < enemyList.Count; ++i)
        {
            PlayerController pc = enemyList[i];

            if (pc.motionCont.EnableSkill())
                return false;
        }
        
        return true;
    }

    public void CheckOccupationWin()
    {
        bool isOccupationComplete = true;

        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (!enemyList[i].IsDie)
            {
                isOccupationComplete = false;
                break;
            }
        }

        if (isOccupationComplete)
        {
            PetManager.Instance.SetActivePetAI(false);
            PetManager.Instance.SetActiveEnemyPetAI(false);
            PetManager.Instance.SetActiveEnemyPet(false);

            AllPlayerAI(false);
            ClearMotion(AllyType.Ally);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85073);
            BattleUIManager.Instance.stageClearWindow.SendGameResult(isOccupationComplete);
        }
    }

    public void CheckOccupationLose()
    {
        bool isOccupationComplete = true;

        for (int i = 0; i < playerList.Count; ++i)
        {
            if (!playerList[i].IsDie)
            {
                isOccupationComplete = false;
                break;
            }
        }

        if (isOccupationComplete)
        {
            PetManager.Instance.SetActivePetAI(false);
            PetManager.Instance.SetActiveEnemyPetAI(false);
            PetManager.Instance.SetActivePet(false);

            AllEnemyAI(false);
            ClearMotion(AllyType.Enemy);
            BattleUIManager.Instance.stageClearWindow.SendGameResult(!isOccupationComplete);
        }
    }

    public void SendEndOccupation(bool isWin)
    {
        OccupationUserInfo occupationUserInfo = HeroOccupationDataHelper.Instance.occupationUserData;

        SFSObject _objs = SFSObject.NewInstance();
        _objs.PutByte("1", occupationUserInfo.balanceType.ToByte());
        _objs.PutByte("2", occupationUserInfo.chapterNum);
        _objs.PutIntArray("3", HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().heros);
        _objs.PutInt("4", HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().pet);
        _objs.PutInt("5", occupationUserInfo.id);
        _objs.PutByte("6", isWin ? (byte)1 : (byte)0);
        _objs.PutInt("r", RandomTableDataHelper.Instance.randomArr[GameManager.Instance.randomIndex]);

        Protocol.EndChapterOccupation.Send(_objs, (isSuccess, sfsObject, code, result) =>
         {
             if (isSuccess)
             {
                 if (isWin)
                 {
                    StartCoroutine(C_OccupationWin(sfsObject));

                    //npc hero adventureType set
                    var heroKeys = HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().heros;
                    for (int i = 0; i < heroKeys.Length; ++i)
                    {
                        if (HeroDataHelper.Instance.IsContainsKey(heroKeys[i]))
                            HeroDataHelper.Instance.GetHero(heroKeys[i]).adventureType = AdventureType.Occupation;
                    }
                }
                else
                     StartCoroutine(C_OccupationLose());
             }
         });
    }

    private IEnumerator C_OccupationWin(SFSObject sfsObject)
    {
        yield return new WaitForSeconds(1.5f);

        if (sfsObject.ContainsKey("1"))
        {
            GameUpdateData gud = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
            gud.Renew(false);
            gud.ShowRewardPopup(false, -1);
        }

        yield return new WaitForSeconds(1.5f);

        HeroOccupationDataHelper.Instance.lastOccupationDate = null;
        HeroOccupationDataHelper.Instance.occupationResultMsg = string.Format(LocalizationData.Instance.GetWord(85080), GameDataManager.Instance.userInfo.NicName);
        BattleUIManager.Instance.goTown(OnUIType.WorldMap);
    }

    private IEnumerator C_OccupationLose()
    {
        yield return new WaitForSeconds(1.5f);
        HeroOccupationDataHelper.Instance.occupationResultMsg = LocalizationData.Instance.GetWord(85128);
        BattleUIManager.Instance.goTown(OnUIType.WorldMap);
    }

    public void ApplyAggro(int heroIndex, float point, AllyType at)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld)
            return;

        List<PlayerController> targetList = (at == AllyType.Ally) ? enemyList : playerList;

        for (int i = 0; i < targetList.Count; ++i)
        {
            targetList[i].SetAggroPoint(heroIndex, point);
        }
    }

    private void InitHeroAggroInCombat6(int heroIndex, AllyType at)
    {
        List<PlayerController> targetList = (at == AllyType.Ally) ? enemyList : playerList;

        for (int i = 0; i < targetList.Count; ++i)
        {
            targetList[i].InitHeroAggro(heroIndex);
        }
    }

    public void ExitHeroInMultiDungeon(short heroNetworkId)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null)
                return;

            if (pc.hero.userHeroDungeonIndex == heroNetworkId)
                pc.ExitHeroInMultiDungeon();
        }
    }

    public void CreateHeroInOpenWorld(Hero hero)
    {
        GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab(false));
        GameObject tempGo = UnityEngine.Object.Instantiate(obj, hero.lastSendPos, Quaternion.identity);
        PlayerController pc = tempGo.GetComponent<PlayerController>();
        
        pc.navAgent.enabled = false;
        pc.transform.position = hero.lastSendPos;
        pc.navAgent.enabled = true;

        pc.IsNetworkMine = hero.isNetworkMine;

        pc.SetPlayerIndex(pc.IsNetworkMine ? 0 : 1);
        pc.ChangeOutlineWidth(0.015f);

        pc.SetAllyType(AllyType.Ally);
        pc.InitHero(hero);

        if (Globals.IsMultiDungeon)
        {
            pc.SetActiveEffectObj(OptionManager.Instance.ShowEffect);
            MultiManager.Instance.AddDungeonHero(pc);

            if (Extensions.InGameType == E_InGameType.OpenWorld && pc.hero.isNetworkMine)
            {
                pc.isMainHero = true;
            }
        }

        playerList.Add(pc);
    }

    public Hero GetHero(int _index)
    {
        int heroCount = playerList.Count;

        if (_index >= heroCount)
            return null;

        PlayerController pc = playerList[_index];
        return pc.hero;
    }

    public void PlayAggroAnim()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.hudCont.PlayAggroAnimation();
        }
    }

    public void StartSkillCoolTimeAll()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.motionCont.StartSkillCoolTimeAll();
        }

        for (int i = 0; i < enemyList.Count; ++i)
        {
            PlayerController pc = enemyList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.motionCont.StartSkillCoolTimeAll();
        }
    }

    public void RenewInstant(int _step, float _value)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerController pc = playerList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.hero.deltaDex -= (int)(_step * _value);
            pc.hero.RenewFinalStat(HeroSettingType.None);
        }

        for (int i = 0; i < enemyList.Count; ++i)
        {
            PlayerController pc = enemyList[i];

            if (pc == null || pc.IsDie)
                continue;

            pc.hero.deltaDex -= (int)(_step * _value);
            pc.hero.RenewFinalStat(HeroSettingType.None);
        }
    }
}
