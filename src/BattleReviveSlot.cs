/*
 * Shows the open-world revive panel. StartRevive refreshes the point and ruby balances and the
 * revive prices, then runs a countdown coroutine that fills the gauge and shows the remaining
 * seconds and the dead player count each frame. When the countdown ends, the normal revive is
 * marked free. The three button handlers check a balance and send a resurrection request tagged
 * with a type byte; the normal one skips the check once the countdown is done. StopRevive cancels
 * the countdown, plays the animation and hides the slot after half a second, and onRevive lets
 * each entry point run only from the opposite state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;

//-----------------------------------------------
//<<<<<< 오픈 월드 부활 슬롯
//-----------------------------------------------
public class BattleReviveSlot : MonoBehaviour
{
	UISliderExtention barSli;
	UILabel timerLab;
	UISprite leftWingSpr, rightWingSpr;
	UILabel freeLab;
	/// <summary>
	/// Price labels indexed by the revive code constants under Grid/0..2: slot 0 for normal, which
	/// later shows the free price, 1 for quick and 2 for all.
	/// </summary>
	UILabel[] reviveCountLab = new UILabel[3];

	UILabel dieCountLab;				// 죽은 GRY 수
	UILabel pointCountLab, rubyCountLab;// 패드 포인트, 루비

	Animation reviveAnim;
	/// <summary>
	/// Set only at the end of the countdown; while true, NormalReviveButtonClick sends its request
	/// without checking the point balance.
	/// </summary>
	bool reviveReady = false;			// 부활 준비?

	/// <summary>
	/// Both coroutine handles are kept so each phase can cancel the other: StartRevive stops a
	/// pending hide, and StopRevive stops a running countdown.
	/// </summary>
	IEnumerator stopReviveIenum		= null;
	IEnumerator startReviveIenum	= null;

    /// <summary>
    /// 부활 중?
    /// </summary>
    public bool onRevive { get; private set; }

	/// <summary>
	/// FREE and NORMAL share index 0, so the countdown writes the normal price into the same label
	/// that shows 0 once the countdown ends.
	/// </summary>
	const int FREE_REVIVE_CODE			= 0;
	const int NORMAL_REVIVE_CODE		= 0;
	const int PAD_REVIVE_CODE			= 1;
	const int ALL_REVIVE_CODE			= 2;

	/// <summary>
	/// 부활 대기 시간
	/// </summary>
	float reviveDuration	{ get { return Script.Data.Enum.BasisType.OPENWORLD_REVIVE_DURATION.GetInt(-1); } }
	/// <summary>
	/// 기본 부활 패드 포인트
	/// </summary>
	int normalRevivePoint	{ get { return Script.Data.Enum.BasisType.NORMAL_REVIVE_POINT.GetInt(-1); } }
	/// <summary>
	/// 즉시 부활 패드 포인트
	/// </summary>
	int quickRevivePoint	{ get { return Script.Data.Enum.BasisType.QUICK_REVIVE_POINT.GetInt(-1); } }
	/// <summary>
	/// 전체 부활 패드 포인트
	/// </summary>
	int allRevivePoint { get { return Script.Data.Enum.BasisType.ALL_REVIVE_POINT.GetInt(-1); } }

    
    //-----------------------------------------------
    //<<<<<< 초기화
    //-----------------------------------------------
    public void Init()
    {
        //-----------------------------------------------
        //<<<<<< 객체 참조
        //-----------------------------------------------
        Transform tran	= transform;
        barSli			= tran.Find("Gauge/Bar").GetComponent<UISliderExtention>();
        timerLab		= tran.Find("Gauge/Label").GetComponent<UILabel>();
        leftWingSpr		= tran.Find("Anim/Left").GetComponent<UISprite>();
        rightWingSpr	= tran.Find("Anim/Right").GetComponent<UISprite>();
        pointCountLab	= tran.Find("Point/Label").GetComponent<UILabel>();
        rubyCountLab	= tran.Find("Ruby/Label").GetComponent<UILabel>();
        reviveAnim		= tran.Find("Anim").GetComponent<Animation>();

		for (int i = 0; i < reviveCountLab.Length; i++)
		{
			reviveCountLab[i] = tran.Find(string.Format("Grid/{0}/Icon/Label", i)).GetComponent<UILabel>();
		}
		freeLab = tran.Find("Grid/0/Label").GetComponent<UILabel>();
		dieCountLab = tran.Find("Grid/2/DieCount/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 부활 시작
    /// </summary>
    public void StartRevive()
    {
		if (onRevive)
            return;

		// Stopping a pending hide matters when StartRevive follows StopRevive within half a
		// second; otherwise C_StopRevive would deactivate the panel that was just shown.
		if (stopReviveIenum != null)
			StopCoroutine (stopReviveIenum);
		
		gameObject.SetActive(true);

		pointCountLab.text	= GameDataManager.Instance.GetGoodsPoint(RewardDataType.OpenWorldPoint).ToString("n0");
		rubyCountLab.text	= GameDataManager.Instance.GetGoodsPoint(RewardDataType.Ruby).ToString("n0");

		reviveCountLab[NORMAL_REVIVE_CODE].text = string.Format("{0}", normalRevivePoint);
		reviveCountLab[PAD_REVIVE_CODE].text	= string.Format("{0}", quickRevivePoint);
		reviveCountLab[ALL_REVIVE_CODE].text	= string.Format("{0}", allRevivePoint);

		// Both wing sprites start at zero width on X each time a countdown begins.
		leftWingSpr.transform.localScale	= new Vector3(0, 1, 1);
		rightWingSpr.transform.localScale	= new Vector3(0, 1, 1);

		// Set before the coroutine starts, so a second StartRevive call returns at the guard
		// above.
		onRevive = true;

		startReviveIenum = C_StartRevive ();
		StartCoroutine(startReviveIenum);
    }

	IEnumerator C_StartRevive()
	{
		freeLab.text = LocalizationData.Instance.GetWord(85330);
		reviveCountLab[FREE_REVIVE_CODE].text = string.Format("{0}", normalRevivePoint);
		reviveReady = false;
		dieCountLab.text = "0";

        // timer runs from 0 to 1 over reviveDuration seconds; with a 10 second duration, timer
        // 0.25 gives sec 7.5, which the int cast shows as 7.
        float invDuration	= 1.0f / reviveDuration;
        float timer			= 0.0f;
        float sec			= 0.0f;
        while (timer < 1.0f)
        {
			barSli.value		= timer;
            sec					= (1.0f - timer) * reviveDuration;
			timerLab.text		= string.Format(LocalizationData.Instance.GetWord(90458), (int)sec);

			RenewDieCount();
            // Waiting before advancing means the first frame shows the full duration with the
            // gauge at 0.
            yield return null;
            timer               += Time.deltaTime * invDuration;
        }

        // The loop can exit with timer slightly above 1, so the gauge is pinned to exactly full
        // here.
        barSli.value		= 1.0f;
		timerLab.text		= LocalizationData.Instance.GetWord(90462);
		freeLab.text		= LocalizationData.Instance.GetWord(90459);
		reviveCountLab[FREE_REVIVE_CODE].text = "0";
		reviveReady			= true;
	}

	/// <summary>
	/// 죽은 GRY 세기
	/// </summary>
	void RenewDieCount()
	{
		// Null entries in playerList are skipped, and the count is rebuilt from zero on every
		// frame instead of being tracked.
		int dieGryCount = 0;
		for (int i = 0; i < HeroManager.Instance.playerList.Count; i++)
		{
			PlayerController player = HeroManager.Instance.playerList[i];
			if (player == null)
				continue;

			if (player.IsDie)
				dieGryCount++;
		}

		dieCountLab.text = dieGryCount.ToString();
	}

    /// <summary>
    /// 부활 멈춤
    /// </summary>
    public void StopRevive()
    {
        if (!onRevive)
            return;

		if (startReviveIenum != null)
			StopCoroutine (startReviveIenum);
		
        // Cleared at once rather than after the hide, so StartRevive can run again while the
        // closing animation plays.
        onRevive = false;

		stopReviveIenum = C_StopRevive ();
		StartCoroutine(stopReviveIenum);
    }
	IEnumerator C_StopRevive()
	{
		reviveAnim.Play();
		// The half-second wait gives reviveAnim time to play before deactivation.
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 기본 부활 - 확인 버튼
	/// </summary>
	public void NormalReviveButtonClick()
	{
		// Returns only when both tests fail. Once reviveReady is set, the request goes out without
		// a balance check; before that, the user needs normalRevivePoint of OpenWorldPoint.
		if (!reviveReady && !GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.OpenWorldPoint, normalRevivePoint))
			return;

		
		// The instant flag on MultiManager is set before each request goes out: false for the
		// normal revive, true for the quick and all revives.
		MultiManager.Instance.openworldReviveInstantly = false;
		SFSObject sfs = SFSObject.NewInstance();
		sfs.PutByte ("1", (byte)RESURRECT_TYPE.General );
		Protocol.DungeonRoomResurrection.Send( sfs );
	}
	/// <summary>
	/// 즉시 부활 - 패드 사용
	/// </summary>
	public void QuickReviveButtonClick()
	{
		// Quick and all revives are charged in Ruby, not OpenWorldPoint, and have no free state.
		if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Ruby, quickRevivePoint))
			return;

		MultiManager.Instance.openworldReviveInstantly = true;
		SFSObject sfs = SFSObject.NewInstance();
		sfs.PutByte ("1", (byte)RESURRECT_TYPE.Instant );
		Protocol.DungeonRoomResurrection.Send( sfs );
	}
	/// <summary>
	/// 전체 부활 - 패드 사용
	/// </summary>
	public void AllReviveButtonClick()
	{
		if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Ruby, allRevivePoint))
			return;
		
		MultiManager.Instance.openworldReviveInstantly = true;
		SFSObject sfs = SFSObject.NewInstance();
		sfs.PutByte ("1", (byte)RESURRECT_TYPE.All );
		Protocol.DungeonRoomResurrection.Send( sfs );
	}
}
