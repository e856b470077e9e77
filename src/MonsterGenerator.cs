/*
 * Builds and tracks the monsters of a stage, for wave stages, siege or multi dungeons and the open
 * world. Init treats each child transform as a wave: it collects that wave's "Event" BoxCollider
 * disabled, numbers and generates its MonsterGroup components, and stores them by wave index. It
 * then loads a pooled prefab per MonsterCategory name into monsterDic. Spawned monsters are
 * appended to monsterList, and the death checks read SceneManager's current wave and group indices
 * to move to the next group or wave or to clear the stage. InitSiege must run before GetWaveTran,
 * DisableSiegeObstacle or CreateMonsterInMultiDungeon, since it builds the zone point and obstacle
 * lists they read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterGenerator : NonCreateSingleton<MonsterGenerator>
{
	/// <summary>
	/// Init resets this to 0; CheckMonsterGroupAllDie uses it as the kill target for TimeAttack
	/// dungeons outside Normal mode.
	/// </summary>
	public int curMonsterKillCount;
	/// <summary>
	/// Counter handed out as monsterIndex by every creation method shown here and post-incremented,
	/// so indices keep rising until Init resets them to 0; RemoveMonster looks monsters up by this
	/// value.
	/// </summary>
	public int nextMonsterIndex;
	/// <summary>
	/// Parent transform for spawned monsters; the multi dungeon and open world creators make a new
	/// "MonsterHierarchy" object when this is null.
	/// </summary>
	public GameObject MonsterHierarchy;
	
	/// <summary>
	/// Monsters currently tracked, in the order they were added; the first-match searches below
	/// depend on this order, and many loops skip null entries.
	/// </summary>
	public List<MonsterController> monsterList = new List<MonsterController>();
	/// <summary>
	/// Key is the wave index (child order under this transform, from 0); value is that wave's
	/// groups, whose array position equals their MonsterGroupIndex.
	/// </summary>
	private Dictionary<int, MonsterGroup[]> monsterWaveDic = new Dictionary<int, MonsterGroup[]>();
	/// <summary>
	/// Indexed by wave index, in step with monsterWaveDic. Init adds to this list and to
	/// monsterWaveDic without clearing either, so Init must run only once per instance: a second
	/// run throws from monsterWaveDic.Add on key 0.
	/// </summary>
	private List<BoxCollider> BattleEvent = new List<BoxCollider>();
	private Dictionary<string, GameObject> monsterPrefabDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Prefab name to pooled template; calling Create on a template returns a placed instance.
	/// Init, CreateMonsterForSpecialAttack, GetMonsterContInOpenWorld and InitSiege fill it.
	/// </summary>
	public Dictionary<string, MonsterController> monsterDic = new Dictionary<string, MonsterController>();
	/// <summary>
	/// Monster name to count, used by Init to size that monster's pool: a count of 2 pre-creates 2,
	/// while any count of 4 or more pre-creates 10.
	/// </summary>
	public Dictionary<string, int> MonsterCategory = new Dictionary<string, int>();

	#region Monster Generate 관련~

	/// <summary>
	/// Throws if SceneManager's wave or group index lies outside what Init built.
	/// </summary>
	public MonsterGroup CurrentMonsterGroup{
		get{
			return this.monsterWaveDic[SceneManager.Instance.curMonsterWaveIndex][SceneManager.Instance.curMonsterGroupIndex];
		}
	}
	
	/// <summary>
	/// Equals the number of child transforms seen by Init.
	/// </summary>
	public int WaveCount{
		get{
			return this.monsterWaveDic.Count;
		}
	}
	
	/// <summary>
	/// ㄴ몬스터 생성, 생성해둔 몬스터의 초기화를 시켜둔다.
	/// 각 몬스터 그룹의 IndexWave 그리고 IndexGroup 은 Init에서 설정.
	/// </summary>
	public void Init(){
		
		Transform t = this.transform; //WaveStageManager 의 트랜스폼 정보!!
		this.monsterList.Clear();//몬스터 리스트를 초기화 해줌.
		this.nextMonsterIndex = 0;//몬스터 리스트의 Index Num 을 0부터 다시 정해줌. 
		
		//하위 WaveBottomManager 전체 Count 를 확인하고 Wave의 차례를 진행하기 위해서 Index 별 순서변수를 선언해둠.
		curMonsterKillCount = 0;
		// Every child must have a child named "Event" with a BoxCollider, or the Find/GetComponent
		// chain below throws.
		int waveCount = t.childCount;//하위에 존재하는 WaveBottomManger 의 Count~
		int groupCount = 0;
		for(int i = 0; i < waveCount; i++){
			Transform wt = t.GetChild(i);
			
			BoxCollider waveEvent = wt.Find("Event").GetComponent<BoxCollider>();//WaveBottomManager에 존재하는 자식 중 Event 의 BoxCollider 를 가져옴.
			// Stays off until EnableCurrentTrigger or EnableMonster turns it on for this wave.
			waveEvent.enabled = false;
			BattleEvent.Add(waveEvent);//가져온 BoxCollider 를 BattleEvent라는 List<>형식에 Add 시켜준다.
			
			MonsterGroup[] mg = wt.GetComponentsInChildren<MonsterGroup>();//wt의 자식 컴포넌트 MonsterGroup 을 Array 형식으로 저장해 둠.
			// Reassigned per wave, so it only describes the wave being processed.
			groupCount = mg.Length;// 그룹의 총 개수.
			for(int j = 0; j < groupCount ; j++){
				
				mg[j].MonsterWaveIndex = i;//그룹이 속한 Wave 의 Index
				
				mg[j].MonsterGroupIndex = j; // Wave 내에서 그룹의 Index 를 넣어줌.
				mg[j].GenerateMonsterGroup();  // 실제 몬스터를 GENERATE !!!!!
				
				// With 3 groups, only j = 2 matches (2 + 1 == 3); a wave with one group flags that
				// group.
				if(groupCount == (mg[j].MonsterGroupIndex + 1)){ //Wave 의 마지막 그룹이라면
					
					mg[j].isNextGroupTime = false; //다음 그룹으로 넘어가지 않도록 플래그 ㄱㄱ,
				}
			}
			
			this.monsterWaveDic.Add(i, mg); //Wave Index 별로 그룹 Array 를 Dictionary 에 넣어줌.
		}
		
		// Names already present in monsterDic are skipped, so a pool is created once per name.
		foreach(KeyValuePair<string, int> item in this.MonsterCategory){
			if(!this.monsterDic.ContainsKey(item.Key))
			{
				// Any failure for one name, such as a missing bundle or component, is swallowed;
				// that name just stays out of monsterDic and the loop goes on.
				try{
					int index = MonsterDataHelper.Instance.GetBundleID(item.Key);//item.Key 라는 몬스터 이름으로 bundleNo 를 가져옴.
					
					//ㄴ몬스터 값에 따라 몬스터 풀의 개수를 다르게 관리함 !!!!
					MonsterController mc = AssetBundleManager.Instance.LoadAsset<GameObject>( string.Format("monster{0}.unity3d", index) , item.Key).GetComponent<MonsterController>();

					if(item.Value >= 4)
					{
						mc.CreatePool(10);//풀링 개수 10개로 사전생성.
					}
					else
					{
						mc.CreatePool(item.Value);//넣어준 값 만큼만 생성하도록 함.
					}
					monsterDic.Add(item.Key, mc);
				}
				catch{}
			}
		}
	}
	#endregion

	#region 몬스터를 EnableMonster ~
	public void AddMonster(MonsterController t){
		this.monsterList.Add(t);
	}
	
	/// <summary>
	/// Removes only the first entry whose monsterIndex matches; an unknown index leaves the list
	/// unchanged.
	/// </summary>
	public void RemoveMonster(int index){
		for(int i = 0; i < monsterList.Count; i++){
			if(monsterList[i].monsterIndex == index){
				monsterList.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Enables the trigger for SceneManager's current wave only.
	/// </summary>
	public void EnableCurrentTrigger(){
		
		this.BattleEvent[SceneManager.Instance.curMonsterWaveIndex].enabled = true;
	}
	
	/// <summary>
	/// 현재 Wave 의 현재 그룹 몬스터와 HUD 를 생성.
	/// </summary>
	public void CreateCurrentMonsterGroup(int waveIndex = -1){
		// -1 means "use SceneManager's current wave"; the group index always comes from
		// SceneManager.
		int wi = (waveIndex != -1) ? waveIndex : SceneManager.Instance.curMonsterWaveIndex;
		int gi = SceneManager.Instance.curMonsterGroupIndex;
		monsterWaveDic[wi][gi].CreateGroupMonster();
		monsterWaveDic[wi][gi].CreateHUD();
	}

	/// <summary>
	/// Unlike CreateCurrentMonsterGroup, takes both indices explicitly and also enables that wave's
	/// battle trigger.
	/// </summary>
	public void EnableMonster(int waveIndex, int groupIndex){
		
		monsterWaveDic[waveIndex][groupIndex].CreateGroupMonster();
		monsterWaveDic[waveIndex][groupIndex].CreateHUD();
		BattleEvent[waveIndex].enabled = true;
	}
	
	/// <summary>
	/// Siege mode ignores the call. A group index past the end of the wave is ignored, but the wave
	/// index must exist as a key or the lookup throws.
	/// </summary>
	public void EnableMonsterAI(int waveIndex, int groupIndex, bool startBattle = false){
		if(Extensions.InGameType == E_InGameType.Siege){
			return;
		}
		
		if(monsterWaveDic[waveIndex].Length <= groupIndex){
			return;
		}
		monsterWaveDic[waveIndex][groupIndex].SetActiveAI(true, startBattle);
	}
	
	
	/// <summary>
	/// Returns false for every input.
	/// </summary>
	public bool IsLastWaveGroup(int waveIndex, int groupIndex){
		return false;
	}
	
	/// <summary>
	/// Runs when a monster of the given group dies. If the group is all dead and more groups follow
	/// SceneManager's current group, it advances the group; with 3 groups and current group 1, 3
	/// &gt; 2 goes to NextGroup, while current group 2 fails 3 &gt; 3 and falls to the wave-end
	/// path. Note the group count is compared against SceneManager's index, not the groupIndex
	/// argument.
	/// </summary>
	public void CheckMonsterGroupAllDie(int waveIndex, int groupIndex, BaseController attacker = null){
		
		if(Globals.isIngameTutorial){
			return;
		}
		
		if(SceneManager.Instance.processInGameEnd)
		{
			return;
		}

		if(Extensions.InGameType != E_InGameType.Normal){
			if(NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.TimeAttack){
				// In non-normal modes a TimeAttack dungeon clears once kills reach
				// curMonsterKillCount, and the group checks below are then skipped.
				if(BattleUIManager.Instance.battleWindow.MonsterKill >= curMonsterKillCount){
					SceneManager.Instance.StageClear(true, attacker);
					return;
				}
			}
		}
		
		
		if(monsterWaveDic[waveIndex][groupIndex].CheckAllDie()){
			if(monsterWaveDic[waveIndex].Length > SceneManager.Instance.curMonsterGroupIndex + 1){
				SceneManager.Instance.NextGroup();
			}
			else{
				// The wave ends only once monsterList is empty, so any monster still listed,
				// including special-attack spawns or monsters of other groups, holds the wave.
				if(monsterList.Count == 0){
					
					int nextWaveIndex = waveIndex + 1;
					// No next key means this was the last wave, so the stage is cleared instead.
					if(monsterWaveDic.ContainsKey(nextWaveIndex))
					{
						SceneManager.Instance.NextWave();
					}
					else
					{
						SceneManager.Instance.StageClear(true, attacker);
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// True when no non-null, living monster in the list belongs to SceneManager's current wave; an
	/// empty list gives true.
	/// </summary>
	public bool CheckWaveAllDie()
	{
		bool result = true;
		int monsterCount = monsterList.Count;
		int waveIndex = SceneManager.Instance.curMonsterWaveIndex;
		int monsterWaveIndex = 0;
		for(int i = 0; i < monsterCount; i++)
		{
			if(monsterList[i] == null){
				continue;
			}
			monsterWaveIndex = monsterList[i].monsterWaveIndex;
			if(monsterWaveIndex != waveIndex){
				continue;
			}
			
			if(monsterList[i].IsDie){
				continue;
			}
			
			result = false;
		}
		return result;
	}

	/// <summary>
	/// 각 몬스터에게 어그로를 적용해줌.
	/// </summary>
	public void ApplyAggro(int playerIndex, float point)
	{
		// Open world monsters get no aggro from this call.
		if(Extensions.InGameType == E_InGameType.OpenWorld){
			return;
		}
		int monsterCount = monsterList.Count;
		for(int i  = 0; i < monsterCount; i++)
		{
			monsterList[i].SetAggroPoint(playerIndex, point);
		}
	}
	
	/// <summary>
	/// 플레이어 가 가진 PZ,폭탄 아이템을 사용 했을 때, <플레이어 화면에 남아 있는 몬스터>를 즉시 죽여 주기 위함.
	/// </summary>
	public void MonsterAllDie(){
		//리스트를 직접 순회해서 Die를 호출하면, Die 내부에서 RemoveMonster가 진행되어 리스트가 변경된다.
		//몬스터의 수 만큼 몬스터를 RemoveList.Add, 담아 놨다가 삭제를 진행.
		
		List<MonsterController> removeList = new List<MonsterController>();
		for(int i = 0; i < monsterList.Count; i++){
			removeList.Add(monsterList[i]);	
		}
		
		for(int i = 0; i < removeList.Count; i++){
			removeList[i].Die();	
		}
		
		removeList.Clear();	
	}

	public void SetActiveAllMonsterAI(bool _active){
		for(int i = 0; i < monsterList.Count; i++){
			monsterList[i].SetAciveAI(_active);
		}
	}
	public void SetActiveAllMonsterHUD(bool active){
		for(int i = 0; i < monsterList.Count; i++){
			if(active){
				monsterList[i].hudCont.ShowHUD();	
			}
			else{
				monsterList[i].hudCont.HideHUD();	
			}
		}
	}

	public void SetActiveAllMonster(bool b){
		for(int i = 0; i < monsterList.Count; i++){
			monsterList[i].SetActive(b);
		}
	}
	
	public void MotionClearAllMonster(){
		for(int i = 0; i < monsterList.Count; i++){
			monsterList[i].motionCont.Clear();
		}
	}

	//현재 스테이지에서 엘리트 몬스터 존재여부 체크 찾아내면 해당 몬스터를 리턴,,,,
	public MonsterController GetEliteMonster(){
		// Returns the first living match in list order, so list position, not type, decides
		// between several bosses. StageBoss and EliteBoss always match; ChapterBoss matches only
		// on Hell balance.
		for(int i = 0; i < monsterList.Count; i++)
		{
			MonsterController mc = monsterList[i];
			if(mc == null){
				continue;
			}
			if(mc.IsDie){
				continue;
			}
			
			if(mc.monsterType == MonsterType.StageBoss){
				return mc;
			}
			else if(NonCreateSingleton<GameManager>.Instance.stage.balance == BalanceType.Hell && mc.monsterType == MonsterType.ChapterBoss){
				return mc;
			}
			else if(mc.monsterType == MonsterType.EliteBoss){
				return mc;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds (int)(_step * _value) to the attack bonus of bosses and towers, then recomputes their
	/// stats; step 3 and value 1.5 add 4 (4.5 truncated). Each call adds again, so the bonus
	/// accumulates.
	/// </summary>
	public void RenewInstant(int _step, float _value)
	{
		for(int i = 0; i < this.monsterList.Count; i++)
		{
			if(monsterList[i].IsBoss() || monsterList[i].monsterType == MonsterType.Tower){
				monsterList[i].monster.deltaAtt += (int)(_step * _value);
				monsterList[i].monster.RenewFinalStat(HeroSettingType.None);
			}
		}
	}
	
	#endregion Monster Generate 관련~
	#region 특수 공격
	
	/// <summary>
	/// On first use of a name, loads its prefab and pools 10. The spawn copies the wave and group
	/// indices of monsterCont, so it counts toward that wave in CheckWaveAllDie and holds
	/// monsterList open for CheckMonsterGroupAllDie.
	/// </summary>
	public void CreateMonsterForSpecialAttack(string monsterName, Vector3 position, MonsterController monsterCont){
		
		if(!this.monsterDic.ContainsKey(monsterName)){
			int index = MonsterDataHelper.Instance.GetBundleID(monsterName);
			MonsterController mc = AssetBundleManager.Instance.LoadAsset<GameObject>( string.Format("monster{0}.unity3d", index) , monsterName).GetComponent<MonsterController>(); 
			mc.CreatePool(10);
			monsterDic.Add(monsterName, mc);
		}

		MonsterController newMCCs = monsterDic[monsterName].Create(NonCreateSingleton<MonsterGenerator>.Instance.MonsterHierarchy.transform, position, Quaternion.identity) ;
		//풀에 있는 MonsterController 를 MonsterHierarchy 아래 position 위치에 생성함.
		
		newMCCs.ChangeOutlineColorOfMonster();
		newMCCs.ChangeOutlineDistance(30);// 아웃라인의 거리를 30으로 셋팅
		newMCCs.ChangeOutlineWidth(0.02f);// 외곽선 0.02 로 셋팅,
		
		SceneManager ssts = SceneManager.Instance;
		// Applies the same bonus formula as RenewInstant, so a spawn made during the instant state
		// matches the already boosted bosses.
		if(ssts.isInstant)
		{
			newMCCs.monster.deltaAtt += (int)(ssts.instantStep * ssts.angerValue);
			newMCCs.monster.RenewFinalStat(HeroSettingType.None);
		}
		
		newMCCs.monsterIndex = this.nextMonsterIndex++; //몬스터 Index 를 부여하고 다음 Index 를 +1 로 증가시켜준다.
		newMCCs.monsterWaveIndex = monsterCont.monsterWaveIndex; //어디 Wave 에서 나왔는지 Wave 번호
		newMCCs.monsterGroupIndex = monsterCont.monsterGroupIndex; //어디 Group에서 나온 몬스터인지 Group 번호
		
		this.monsterList.Add(newMCCs);//생성된 몬스터를 List 에 추가
		newMCCs.SetAciveAI(true); //생성된 몬스터의 AI 를 켜주고
		newMCCs.CreateHUD(); //HUD 를 생성시킨다.
	}
	
	/// <summary>
	/// Only living monsters of the given group are considered. For Self skills the answer comes
	/// from the caster's own HP ratio; if the caster is not found, the result is false. Otherwise
	/// any group member below Globals.HEAL_USE_HP_RATIO makes it true.
	/// </summary>
	public bool CheckHealUse(SkillInfo si, int selfIndex, int groupIndex){
		for(int i = 0; i < monsterList.Count; i++){
			MonsterController monCont = monsterList[i];
			if(monCont == null){
				continue;
			}
			if(monCont.IsDie){
				continue;
			}
			if(monCont.monsterGroupIndex != groupIndex){
				continue;
			}
			if(si.assistTargetType == AssistTargetType.Self)
			{
				if(monCont.monsterIndex == selfIndex)
				{
					return monCont.GetHpRatio() < Globals.HEAL_USE_HP_RATIO;
				}
			}
			else
			{
				if(monCont.GetHpRatio() < Globals.HEAL_USE_HP_RATIO){
					return true;
				}
			}
		}
		return false;
	}



	/// <summary>
	/// Same search as CheckHealUse, but it tests whether debuffs can be cured instead of the HP
	/// ratio.
	/// </summary>
	public bool CheckCureUse(SkillInfo si, int selfIndex, int groupIndex){
		for(int i = 0; i < monsterList.Count; i++){
			MonsterController monCont = monsterList[i];
			if(monCont == null){
				continue;
			}
			if(monCont.IsDie){
				continue;
			}
			if(monCont.monsterGroupIndex != groupIndex){
				continue;
			}
			if(si.assistTargetType == AssistTargetType.Self)
			{
				if(monCont.monsterIndex == selfIndex)
				{
					return monCont.debuffCont.IsCurable();
				}
			}
			else
			{
				if(monCont.debuffCont.IsCurable()){
					return true;
				}
			}
		}
		return false;
	}

	//----------------------------------------------------------------지원 타겟형 체크----------------------------------------
	public List<BaseController> GetAssistTargetListForAllType(BaseController assisterCont, AssistSkillInfo asi){
		List<BaseController> result = new List<BaseController>();
		float sqrRange = asi.range * asi.range;
		
		for(int i = 0; i < this.monsterList.Count; i++){
			MonsterController target = this.monsterList[i];
			if(target == null || target.IsDie){
				continue;
			}
			
			float sqrDistBetweenMonster = (target.cachedTran.position - assisterCont.cachedTran.position).sqrMagnitude;
			
			if(sqrDistBetweenMonster <= sqrRange){
				result.Add(target);
			}
		}
		
		return result;
	}

	/// <summary>
	/// Returns the first living monster within range in list order; sqrLimitDist must already be
	/// squared by the caller.
	/// </summary>
	public MonsterController SearchBestBuffTarget(BaseController assisterCont, float sqrLimitDist){
		for(int i = 0; i < this.monsterList.Count; i++){
			MonsterController target = this.monsterList[i];
			if(target == null || target.IsDie){
				continue;
			}
			float sqrDistBetweenMonster = (target.cachedTran.position - assisterCont.cachedTran.position).sqrMagnitude;
			
			if(sqrDistBetweenMonster > sqrLimitDist){
				continue;
			}
			
			return target;
		}
		return null;
	}

	/// <summary>
	/// Picks the in-range living monster with the lowest HP ratio; on a tie the earlier list entry
	/// is kept, and -1 means none qualified.
	/// </summary>
	public MonsterController SearchBestHealTarget(BaseController assisterCont, float sqrLimitDist){
		int result = -1;
		float minHpRatio = float.PositiveInfinity;
		
		//Searching heal Target
		for(int i = 0; i < this.monsterList.Count; i++){
			MonsterController target = this.monsterList[i];
			if(target == null || target.IsDie){
				continue;
			}
			float sqrDistBetweenMonster = (target.cachedTran.position - assisterCont.cachedTran.position).sqrMagnitude;
			
			if(sqrDistBetweenMonster > sqrLimitDist){
				continue;
			}
			float hpRatio = target.GetHpRatio();
			if(hpRatio < minHpRatio){
				result = i;
				minHpRatio = hpRatio;	
			}
		}
		
		return result != -1 ? this.monsterList[result] : null;
	}

	/// <summary>
	/// Returns the first in-range living monster with a curable debuff, or null.
	/// </summary>
	public MonsterController SearchBestCureTarget(BaseController assisterCont, float sqrLimitDist){
		for(int i = 0; i < this.monsterList.Count; i++){
			MonsterController target = this.monsterList[i];
			if(target == null || target.IsDie){
				continue;
			}
			float sqrDistBetweenMonster = (target.cachedTran.position - assisterCont.cachedTran.position).sqrMagnitude;
			
			if(sqrDistBetweenMonster > sqrLimitDist){
				continue;
			}
			
			if(target.debuffCont.IsCurable()){
				return target;
			}
		}
		return null;
	}

	/// <summary>
	/// zoneId counts from 1: zoneId 2 reads zoneTranList[1], built from child Zone2. Returns null
	/// when the zone is past the list or posId is not one of its points. Needs InitSiege first.
	/// </summary>
	public Transform GetWaveTran(int zoneId, int posId)
	{
		if(zoneId-1 < zoneTranList.Count && zoneTranList[zoneId-1].ContainsKey(posId)){
			return zoneTranList[zoneId-1][posId];
		}
		return null;
	}
	

	#endregion
	#region InOpenWorld
	/// <summary>
	/// Index 0 is Zone1's obstacle; an index past the list is ignored.
	/// </summary>
	public void DisableSiegeObstacle(int index)
	{
		if(index < siegeObstaclsList.Count){
			siegeObstaclsList[index].SetActive(false);
		}
	}
	
	public void InitOpenWorld()
	{
	}
	
	/// <summary>
	/// On first request, loads the prefab and pools 1. It returns null, and caches nothing, when
	/// the loaded object has no MonsterController.
	/// </summary>
	public MonsterController GetMonsterContInOpenWorld(string prefabName)
	{
		if(!this.monsterDic.ContainsKey(prefabName))
		{
			int index = MonsterDataHelper.Instance.GetBundleID(prefabName);
			MonsterController mc = AssetBundleManager.Instance.LoadAsset<GameObject>( string.Format("monster{0}.unity3d", index) , prefabName).GetComponent<MonsterController>(); 
			if(mc == null){
				return null;
			}
			mc.CreatePool(1);
			monsterDic.Add(prefabName, mc);
		}
		return monsterDic[prefabName];
	}
	#endregion
	#region 시즈전
	
	/// <summary>
	/// One entry per zone, mapping each point's integer name to its transform.
	/// </summary>
	private List<Dictionary<int, Transform>> zoneTranList;
	private List<GameObject> siegeObstaclsList;
	/// <summary>
	/// Expects children named Zone1 to ZoneN, each with Point and Obstacle. Point children must
	/// have integer, unique names, because int.Parse and Dictionary.Add throw otherwise. It then
	/// pools 4 of every dungeon monster listed for the current dungeon ID.
	/// </summary>
	public void InitSiege()
	{
		Transform t = this.transform; //WaveStageManager 의 트랜스폼 정보!!
		zoneTranList = new List<Dictionary<int, Transform>>();
		siegeObstaclsList = new List<GameObject>();
		zoneTranList.Clear();
		int waveCount = t.childCount;//하위에 존재하는 Zone 의 Count~
		for(int i = 0; i < waveCount; i++)
		{
			Transform pointRoot = t.Find(string.Format("Zone{0}/Point/", i+1));
			Dictionary<int, Transform> pointDic = new Dictionary<int, Transform>();
			pointDic.Clear();
			
			int pointCount = pointRoot.childCount;
			for(int j = 0; j < pointCount; j++)
			{
				Transform pointGo = pointRoot.GetChild(j);
				pointDic.Add(int.Parse(pointGo.gameObject.name), pointGo);
			}
			zoneTranList.Add(pointDic);
			
			GameObject obstacleGo = t.Find(string.Format("Zone{0}/Obstacle", i+1)).gameObject;
			siegeObstaclsList.Add(obstacleGo);
		}
		
		foreach(KeyValuePair<int, DungeonMonsterInfoData> item in	DungeonMonsterDataHelper.Instance.dungeonMonsterDic)
		{
			DungeonMonsterInfoData dmInfo = item.Value;
			if(dmInfo.dungeonIndex == NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID)
			{
				string prefabName = MonsterDataHelper.Instance.monsterDic[dmInfo.monsterIndex].prefabName;
				int index = MonsterDataHelper.Instance.GetBundleID(prefabName);
				MonsterController mc = AssetBundleManager.Instance.LoadAsset<GameObject>( string.Format("monster{0}.unity3d", index) , prefabName).GetComponent<MonsterController>(); 
				if(mc != null)
				{
					mc.CreatePool(4);
					if(!monsterDic.ContainsKey(prefabName))
						monsterDic.Add(prefabName, mc);
				}
			}
		}
	}
	
	#endregion
	
	#region 멀티던전
	
	/// <summary>
	/// Creature indices this client has taken over; C_GenerateSiegeMonster also reads it, so
	/// monsters spawned later are owned too.
	/// </summary>
	private short[] takeCreatureIndexArr;
	
	private bool ContainTakeCreatureIndexArr(short index){
		if(takeCreatureIndexArr == null){
			return false;	
		}
		for(int i = 0; i < takeCreatureIndexArr.Length; ++i){
			if(takeCreatureIndexArr[i] == index){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Replaces any earlier array rather than merging, then hands over the living monsters that are
	/// already spawned and listed.
	/// </summary>
	public void TakeMonsterInMultiDungeon(short[] creatureArr)
	{
		takeCreatureIndexArr = creatureArr;
		for(int i = 0; i < monsterList.Count; i++)
		{
			MonsterController mc = monsterList[i];
			if(mc == null)
			{
				continue;	
			}
			
			if(mc.IsDie)
			{
				continue;	
			}
			
			if(ContainTakeCreatureIndexArr(mc.monster.creatureIndex))
			{
				mc.TakeMonsterInMultiDungeon();
			}
		}
	}
	
	/// <summary>
	/// Schedules one delayed spawn per link entry whose wave matches GameManager's current multi
	/// wave.
	/// </summary>
	public void GenerateSiegeMonster()
	{
		SiegeMonsterLinkData[] generateDataArr = NonCreateSingleton<GameManager>.Instance.multiMonsterLinkArr;
		for(int i = 0; i < generateDataArr.Length; ++i)//현재 Wave 에 해당하는 몬스터 생성 함수 호출. 
		{
			DungeonMonsterInfoData dmInfo = DungeonMonsterDataHelper.Instance.dungeonMonsterDic[generateDataArr[i].dungeonMonsterIndex];
			Monster monster = MonsterDataHelper.Instance.monsterDic[dmInfo.monsterIndex];	
			if(CheckCreateSiegeMonster(dmInfo.waveId, monster.type))
			{
				StartCoroutine(C_GenerateSiegeMonster(generateDataArr[i], dmInfo.spawnDelay));
			}
		}
	}
	
	/// <summary>
	/// After the delay, it skips the spawn if the game has ended or that creature is already
	/// recorded as dead. Ownership goes to the client whose myMultiOrder equals creatureIndex %
	/// multiUserCount; with 3 users, creature 7 gives 1. Otherwise the client owns it only if the
	/// creature was taken over. AI starts only when the stage is already in Battle.
	/// </summary>
	private IEnumerator C_GenerateSiegeMonster(SiegeMonsterLinkData data, float delay)
	{
		yield return new WaitForSeconds(delay);	
		if(NonCreateSingleton<MultiManager>.Instance.gameCompleted)
		{
			yield break;	
		}
		if(NonCreateSingleton<MultiManager>.Instance.ContainDieMonsterIndex(data.creatureIndex))
		{
			yield break;	
		}
		
		MonsterController mc = CreateMonsterInMultiDungeon(data);
		if((data.creatureIndex % NonCreateSingleton<GameManager>.Instance.multiUserCount) == NonCreateSingleton<GameManager>.Instance.myMultiOrder){
			mc.IsNetworkMine = true;	
		}
		else if(takeCreatureIndexArr != null && ContainTakeCreatureIndexArr(data.creatureIndex)){
			mc.IsNetworkMine = true;	
		}
		if(SceneManager.Instance.stageState == StageState.Battle)
		{
			mc.monsterAi.StartFSM();
		}
	}
	#region 멀티던전
	/// <summary>
	/// The prefab must already be in monsterDic, as InitSiege loads it, and the zone and position
	/// must exist in GetWaveTran, or this throws. The monster spawns at that point's position and
	/// rotation and is registered in both monsterList and MultiManager.
	/// </summary>
	public MonsterController CreateMonsterInMultiDungeon(SiegeMonsterLinkData data){
		if(MonsterHierarchy == null){
			MonsterHierarchy = new GameObject("MonsterHierarchy");	
		}
		
		DungeonMonsterInfoData dmInfo = DungeonMonsterDataHelper.Instance.dungeonMonsterDic[data.dungeonMonsterIndex];
		Monster monster = MonsterDataHelper.Instance.monsterDic[dmInfo.monsterIndex];
		monster.creatureIndex = data.creatureIndex;
		MonsterController newMC = monsterDic[monster.prefabName].Create(MonsterHierarchy.transform, GetWaveTran(dmInfo.zoneId, dmInfo.posId).position,GetWaveTran(dmInfo.zoneId, dmInfo.posId).rotation);
		
		newMC.ChangeOutlineColorOfMonster();
		newMC.ChangeOutlineDistance(30);
		newMC.ChangeOutlineWidth(0.02f);
		newMC.monsterIndex = this.nextMonsterIndex++;
		newMC.SetActiveColliderAndNavigation(true);
		AddMonster(newMC);
		
		newMC.SetActiveEffectObj(NonCreateSingleton<OptionManager>.Instance.ShowEffect);
	
		NonCreateSingleton<MultiManager>.Instance.AddDungeonMonster(newMC);
		
		newMC.CreateHUD();
		
		return newMC;
	}
	
	/// <summary>
	/// Spawns from the open world pool with the given Monster data, then drops it onto the ground
	/// below the spawn point before open world init.
	/// </summary>
	public MonsterController CreateMonsterInOpenWorld(Monster m, DungeonMonsterInfoData info, Vector3 pos, short creatureIndex, short zoneIndex, int sceneNo)
	{
		if(MonsterHierarchy == null){
			MonsterHierarchy = new GameObject("MonsterHierarchy");	
		}
		
		MonsterController mc = GetMonsterContInOpenWorld(m.prefabName);
		MonsterController newMC = mc.Create(MonsterHierarchy.transform, pos, Quaternion.identity, m);

		newMC.ChangeRendererLayer(18);
		
		newMC.ChangeOutlineColorOfMonster();
		newMC.ChangeOutlineDistance(30);
		newMC.ChangeOutlineWidth(0.02f);
		newMC.monsterIndex = this.nextMonsterIndex++;
		newMC.SetActiveColliderAndNavigation(true);
		newMC.monster.creatureIndex = creatureIndex;
		newMC.monster.zoneIndex = zoneIndex;
		AddMonster(newMC);
		
		newMC.SetActiveEffectObj(NonCreateSingleton<OptionManager>.Instance.ShowEffect);
		
		NonCreateSingleton<MultiManager>.Instance.AddDungeonMonster(newMC);
		
		newMC.CreateHUD();
		
		// The agent is disabled so that the direct position write below is not driven by the
		// agent.
		newMC.navAgent.enabled = false;
		RaycastHit hit;
		Vector3 hitPos = newMC.cachedTran.position;
		// Casts straight down from the spawn point and places the monster 0.5 above the hit. With
		// no hit, the position is kept and the original position is passed to
		// InitMonsterInOpenWorld.
		if(Physics.Raycast(newMC.cachedTran.position, Vector3.down, out hit))
		{
			hitPos.y = hit.point.y + 0.5f;
			newMC.cachedTran.position = hitPos;
		}
		newMC.navAgent.enabled = true;
		
		newMC.InitMonsterInOpenWorld(info,hitPos);
		
		newMC.RenewBattleZoneIndex();
		
		newMC.sceneNo = sceneNo;
		return newMC;
	}
	
	#region 시즈전 몬스터 생성
	/// <summary>
	/// Towers and gates are ignored. Once every other listed monster is dead, the multi wave index
	/// advances and the next wave's spawns are scheduled.
	/// </summary>
	public void CheckSiegeMonsterWaveComplete()
	{
		bool allDie = true;
		int cnt = monsterList.Count;
		for(int i = 0; i < cnt; i++)
		{
			MonsterController mc = monsterList[i];
			if(mc.monsterType == MonsterType.Tower || mc.monsterType == MonsterType.Gate){
				continue;	
			}
			if(mc != null && mc.IsDie == false)
			{
				allDie = false;
			}
		}
		if(allDie)
		{
			
			NonCreateSingleton<GameManager>.Instance.PlusMultiWaveIndex();
			GenerateSiegeMonster();
		}
		
	}
	
	/// <summary>
	/// Gates and towers spawn only when multiWaveIndex is 1; any other type spawns only when its
	/// waveId equals multiWaveIndex.
	/// </summary>
	private bool CheckCreateSiegeMonster(int waveIndex, MonsterType type)
	{
		if(type == MonsterType.Gate || type == MonsterType.Tower)
		{
			return NonCreateSingleton<GameManager>.Instance.multiWaveIndex == 1;
		}
		
		return NonCreateSingleton<GameManager>.Instance.multiWaveIndex == waveIndex;
	}
	
	/// <summary>
	/// Collects every listed Tower first and then kills them, since killing while iterating
	/// monsterList could change it mid-loop.
	/// </summary>
	public void DestroyTowerInCurrentZone()
	{
		List<MonsterController> dmcList = new List<MonsterController>();
		
		for(int i = 0; i < monsterList.Count; i++)
		{		
			MonsterController mc = monsterList[i];
			if(mc.monsterType == MonsterType.Tower)
			{
				dmcList.Add(mc);
			}
		}
		
		for(int i = 0; i < dmcList.Count; i++)
		{
			dmcList[i].Die();
		}
	}
	
	#endregion
	
	#endregion
	/// <summary>
	/// A negative duration is clamped to 0. The revive runs as a coroutine on this object.
	/// </summary>
	public void RegenMonsterInOpenWorld(MonsterController mc, int regenDuration){
		regenDuration = Mathf.Max(regenDuration, 0);
		StartCoroutine(C_RegenMonster(mc, regenDuration));
	}
	
	private IEnumerator C_RegenMonster(MonsterController mc, int regenTime){
		yield return new WaitForSeconds(regenTime);
		mc.Revive();
	}

	#endregion
	#region 튜토리얼
	/// <summary>
	/// Turns on AI for every listed monster, without the Siege or group checks of EnableMonsterAI.
	/// </summary>
	public void EnableMonsterAIForTutorial(){
		for(int i = 0; i < monsterList.Count; i++){
			monsterList[i].SetAciveAI(true);	
		}
	}
	#endregion
}
