/*
 * Tracks two regenerating currencies, key points and honor points, plus a battle ticket count,
 * against a clock derived from server time. SetKeyInit and SetHonorInit load values from the
 * server and start a coroutine that catches up on refills missed while away, then schedules a
 * local notification for when the cap is reached. StartUpdate reads the caps and then polls twice
 * a second to grant one point per elapsed cooldown and refresh the town UI. A sleep coroutine adds
 * one key point per interval until the cap.
 */
using UnityEngine;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameKeyManager : NonCreateSingleton<GameKeyManager>
{
    /// <summary>
    /// Server time as of the moment recorded in ConnectionInterval; written through the CurTime
    /// setter.
    /// </summary>
    private DateTime ServerTime;

    /// <summary>
    /// Time.realtimeSinceStartup value matching ServerTime; CurTime subtracts it to get the seconds
    /// elapsed since.
    /// </summary>
    public float ConnectionInterval;

    #region KEYPOINT
    /// <summary>
    /// Default cap until StartUpdate replaces it from the basis table.
    /// </summary>
    int MaxKeyPoint = 99;
    ObscuredInt _keyPoint = 9;
    public int KeyPoint
    {
        get { return (int)_keyPoint; }
        set 
        {
            // SetKeyInit, refills and the sleep bonus also go through this setter, so a rise here
            // counts toward no mission; a purchase is counted where it is made.
            _keyPoint = value;
        }
    }

    /// <summary>
    /// Moment the next key point is due; only advanced while below the cap.
    /// </summary>
    DateTime ChargingTime;
    TimeSpan RemainingTime;
    #endregion

    #region HONORPOINT

    int MaxHonorPoint = 50;
    ObscuredInt _HonorPoint = 10;
    public int HonorPoint
    {
        get { return (int)_HonorPoint; }
        set
        {
            // Same rule as KeyPoint: the shop counts the honor it sells toward BuyHonor.
            _HonorPoint = value;
        }
    }

    DateTime honorChargingTime;
    TimeSpan honorRemainingTime;

    public int battleTicket { get; private set; }

    public DateTime battleTicketChargeTime { get; private set; }
    /// <summary>
    /// Goes negative once the charge time has passed.
    /// </summary>
    public TimeSpan battleTicketRemainTime { get { return (battleTicketChargeTime - CurTime); } }
    public void ChargeBattleTicket() 
    {
        // Adds one ticket only below the free cap and restarts the full refill timer from now, not
        // from the previous charge time.
        if (battleTicket < Script.Data.Enum.BasisType.MAX_3v3_FREE_KEY.GetInt())
        {
            battleTicket += 1;
            battleTicketChargeTime = CurTime.AddSeconds(Script.Data.Enum.BasisType.REFIL_3v3_KEY_TIME.GetInt());
        }
    }

    #endregion

    bool isFirst = false;

    public DateTime CurTime
    {   
        get
        {
            // Example: if ServerTime is T and ConnectionInterval is 100, at realtimeSinceStartup
            // 130 CurTime reads T plus 30 seconds.
            float RealInterval = Time.realtimeSinceStartup - ConnectionInterval;
            return ServerTime.AddSeconds(RealInterval);
        }
        set
        {
            // Only the server time is stored; ConnectionInterval must be updated separately to the
            // matching realtime, or CurTime drifts.
            this.ServerTime = value;
        }
    }

    public DateTime ServerResetHour;

    public int DayResetHour;

    public DateTime ServerResetDayOfWeek;

    #region 시간 초기세팅

    public void StartUpdate()
    {
        MaxKeyPoint = Script.Data.Enum.BasisType.KEY_UPATE_LIMIT_MAX.GetInt();
        MaxHonorPoint = Script.Data.Enum.BasisType.HONOR_UPATE_LIMIT_MAX.GetInt();

        // Both pollers run every half second starting now; a second StartUpdate call adds a second
        // set of repeats.
        InvokeRepeating("UpGameDateKeyPoint", 0.0f, 0.5f);
        InvokeRepeating("UpdateHonorPoint", 0.0f, 0.5f);
    }

    public void SetKeyInit(int keyPoint, DateTime lastUseTime)
    {
        this.KeyPoint = keyPoint;
        // The next point is due one cooldown after the last use reported by the server.
        ChargingTime = lastUseTime.AddSeconds(Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt());

        StartCoroutine(C_KeyPoint());
    }

    public void SetHonorInit(int honorPoint, DateTime lastUseTime)
    {
        this.HonorPoint = honorPoint;
        this.honorChargingTime = lastUseTime.AddSeconds(Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt());

        StartCoroutine(C_HonorPoint());
    }

    public void SetBattleTicket(int point, DateTime lastTime)
    {
        battleTicket = point;
        battleTicketChargeTime = lastTime.AddSeconds(Script.Data.Enum.BasisType.REFIL_3v3_KEY_TIME.GetInt());
    }


    /// <summary>
    /// 키포인트 사용 함수
    /// </summary>
    /// <param name="count">사용 개수</param>
    void UseKeyPoint(int count)
    {
		// Spending more than is held is ignored without any signal to the caller.
		if (KeyPoint < count)
			return;

        // Below the cap the refill timer is already running, so only the count changes; from the
        // cap the timer restarts from now once the spend drops below it, e.g. cap 99, 99 keys,
        // spend 1 gives 98 with the next point one cooldown from now.
        if (KeyPoint < MaxKeyPoint)
        {
            KeyPoint -= count;
            return;
        }
        KeyPoint -= count;

        if (KeyPoint < MaxKeyPoint)
        {
            ChargingTime = CurTime.AddSeconds(Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt());
        }
    }

    public void AddKeyPoint(int count)
    {
        // Adds without clamping, so the count can rise above the cap; regeneration then pauses
        // until it drops back below.
        this.KeyPoint += count;
    }

    public void AddHonorPoint(int count)
    {
        this.HonorPoint += count;
    }

    public void SetKeyPoint(int count)
    {
        this.KeyPoint = count;
    }

    public void SetHonorPoint(int count)
    {
        this.HonorPoint = count;
    }

    public int GetKeyPoint()
    {
        return this.KeyPoint;
    }

    public int GetHonorPoint()
    {
        return this.HonorPoint;
    }

    #endregion
    
    #region 키포인트 업데이트 함수 및 코루틴 함수

    public void UpGameDateKeyPoint()
    {
        // The UI is refreshed even at the cap, showing the remaining time from the last tick that
        // computed it.
        if(TownUIManager.IsInatance)
            TownUIManager.Instance.topMenuWindow.SetGameKey(KeyPoint, MaxKeyPoint, RemainingTime);

        if (KeyPoint >= MaxKeyPoint)
        {
            return;
        }

        RemainingTime = ChargingTime - CurTime;

        // At most one point is granted per tick, so a long backlog is worked off one point per
        // half second unless C_KeyPoint has already caught up.
        if (RemainingTime.Ticks <= 0)
        {
            KeyPoint += 1;

            if (KeyPoint >= MaxKeyPoint)
            {
                return;
            }
            // The next due time builds on the previous one rather than on now, so time already
            // elapsed toward the next point is kept.
            ChargingTime = ChargingTime.AddSeconds(Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt());
        }
    }

    IEnumerator C_KeyPoint()
    {
        if (KeyPoint >= MaxKeyPoint)
        {
            yield break;
        }
        

        RemainingTime = ChargingTime - CurTime;

        // Grants one point per fully elapsed cooldown, one per frame, until caught up or capped;
        // reaching the cap here schedules no notification.
        while (RemainingTime.Ticks <= 0)
        {
            KeyPoint += 1;

            if (KeyPoint >= MaxKeyPoint)
            {
                yield break;
            }
            ChargingTime = ChargingTime.AddSeconds(Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt());
            RemainingTime = ChargingTime - CurTime;

            yield return null;
        }

        // Example: cap 99, 96 keys, 120 seconds left and a 300-second cooldown give 120 + 2 × 300
        // = 720 seconds until full.
        int time = (int)RemainingTime.TotalSeconds + ((MaxKeyPoint - KeyPoint - 1) * Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt());

        PushManager.Instance.SetLocalNotification(E_LocalPushType.ENERGE_MAX, time, LocalizationData.Instance.GetExceptionWord(85155), LocalizationData.Instance.GetExceptionWord(85156));
    }

    #endregion

    #region 명예게이지 업데이트 함수 및 코루틴 함수
    /// <summary>
    /// Same refill poll as for keys, using the honor cap, timer and cooldown.
    /// </summary>
    public void UpdateHonorPoint()
    {
        if (TownUIManager.IsInatance)
            TownUIManager.Instance.topMenuWindow.SetGameHonor(HonorPoint, MaxHonorPoint, honorRemainingTime);

        if (HonorPoint >= MaxHonorPoint)
        {
            return;
        }

        honorRemainingTime = honorChargingTime - CurTime;

        if (honorRemainingTime.Ticks <= 0)
        {
            HonorPoint += 1;

            if (HonorPoint >= MaxHonorPoint)
            {
                return;
            }

            honorChargingTime = honorChargingTime.AddSeconds(Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt());
        }
    }

    IEnumerator C_HonorPoint()
    {
        if (HonorPoint >= MaxHonorPoint)
        {
            yield break;
        }

        honorRemainingTime = honorChargingTime - CurTime;

        while (honorRemainingTime.Ticks <= 0)
        {
            HonorPoint += 1;

            if (HonorPoint >= MaxHonorPoint)
            {
                yield break;
            }

            honorChargingTime = honorChargingTime.AddSeconds(Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt());
            honorRemainingTime = honorChargingTime - CurTime;

            yield return null;
        }

        // Same formula as for keys: the remaining seconds plus one cooldown for each further point
        // needed after the next.
        int time = (int)honorRemainingTime.TotalSeconds + ((MaxHonorPoint - HonorPoint - 1) * Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt());

        PushManager.Instance.SetLocalNotification(E_LocalPushType.HONER_MAX, time, LocalizationData.Instance.GetExceptionWord(85155), LocalizationData.Instance.GetExceptionWord(85157));
    }

    #endregion

    /// <summary>
    /// 서버리셋시간 다음 리셋타임 가져오기 
    /// </summary>
    public void ResetServerHour()
    {
        // Moves the stored reset moment one day forward from its old value, not from CurTime, so
        // each missed day needs its own call.
        ServerResetHour = ServerResetHour.AddDays(1);
    }

    /// <summary>
    /// 서버리셋요일 다음 리셋요일 가져오기 
    /// </summary>
    public void ResetServerDayOfWeek()
    {
        // Moves the stored weekly reset seven days forward from its old value.
        ServerResetDayOfWeek = ServerResetDayOfWeek.AddDays(7);
    }

    #region 잠자기 보상 코루틴

    public void StartSleepActingPoint()
    {
        // Started by name so StopSleepActingPoint can stop it by the same name.
        StartCoroutine("C_SleepActingPoint");
    }

    public void StopSleepActingPoint()
    {
        StopCoroutine("C_SleepActingPoint");
    }

    IEnumerator C_SleepActingPoint()
    {
        // Counts down with scaled frame time, so a zero Time.timeScale also pauses the bonus.
        float time = Script.Data.Enum.BasisType.SLEEP_BONUS_INTERVAL.GetInt();

        while (true)
        {
            time -= Time.deltaTime;
            if(time <= 0.0f)
            {
                // Reaching the cap ends the coroutine entirely; it must be started again for
                // bonuses to resume.
                if (KeyPoint >= MaxKeyPoint)
                    yield break;

				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow ("추가 에너지 1 획득");
                AddKeyPoint(1);
                time = Script.Data.Enum.BasisType.SLEEP_BONUS_INTERVAL.GetInt();
            }
            yield return null;
        }
    }

    #endregion
}
