/*
 * Shows the open-world boss damage ranking. Update asks MultiManager for fresh meter data on a
 * timer whose period depends on whether the main hero shares the boss's battle zone. Invalidate
 * then fills three top slots and the user's own slot from MultiManager's list. ShowSlot activates
 * the panel with the window hidden and every slot cleared, so nothing appears until the first
 * Invalidate. MeterSlot wraps one row's widgets.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------
//<<<<<< 오픈월드 보스 수치
//---------------------------------------------
public class BossMeterList : MonoBehaviour
{
    MeterSlot mySlot;                           // 내 정보
    MeterSlot[] rankSlot    = new MeterSlot[3]; // 1, 2, 3위

    GameObject windowObj;
    /// <summary>
    /// Starts at 0, so the first Update after activation requests data at once.
    /// </summary>
    float meterTimer        = 0;                // 수치 요청 타임 

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
    {
        Transform tran      = transform;
        windowObj           = tran.Find("Window").gameObject;

        // 1, 2, 3위
        for (int i = 0; i < 3; ++i)
        {
            rankSlot[i]     = new MeterSlot(tran.Find("Window/Grid/" + i));
        }

        // 나
        mySlot              = new MeterSlot(tran.Find("Window/My/0"));
    }

    //---------------------------------------------
    //<<<<<< 갱신
    //---------------------------------------------
    void Update()
    {
        // 갱신
        if (Time.time > meterTimer)
        {
            // 보스, 내 캐릭터 널 체크
            MonsterController stageBoss = MultiManager.Instance.openworldStageBoss;
            PlayerController mainHeroCont = HeroManager.Instance.GetMainHeroCont();
            // Returning without moving meterTimer retries every frame until both the boss and the
            // main hero exist.
            if (stageBoss == null || mainHeroCont == null)
                return;
            
            // 같은 존에 있을 때와, 다른 존에 있을 때의 시간을 다르게 준다.
            float delay = stageBoss.BattleZoneIndex == mainHeroCont.BattleZoneIndex ? 6f : 10f;
            meterTimer = Time.time + delay;
            // Only requests data; the window is filled when Invalidate is called.
            MultiManager.Instance.ReceiveBossMeterData();
        }
    }

	/// <summary>
	/// 미터 리스트 보여주기
	/// </summary>
	public void ShowSlot()
    {
        gameObject.SetActive(true);
        // The window stays hidden until Invalidate turns it on with data.
        windowObj.SetActive(false);

        for (int i = 0; i < 3; ++i)
        {
            rankSlot[i].Invalidate(false);
        }

        mySlot.Invalidate(false);
    }

	/// <summary>
	/// 미터 리스트 숨기기
	/// </summary>
	public void HideSlot()
    {
        gameObject.SetActive(false);
    }

    //---------------------------------------------
    //<<<<<< 슬롯 정보 갱신
    //---------------------------------------------
    public void Invalidate()
    {
        // 슬롯 보여주기
        if (windowObj.activeSelf == false)
            windowObj.SetActive(true);

        // 여러 유저들 데이터
        List<BossMeterData> infoList = MultiManager.Instance.bossMeterList;

        // 나의 순위
        int myRank = -1;
        // List order is taken as the ranking, so the user's rank is their list position plus one;
        // -1 means the user is not in the list.
        for (int i = 0; i < infoList.Count; ++i)
        {
            if (infoList[i].uid == GameDataManager.Instance.userInfo.ID)
            {
                myRank = i + 1;
                break;
            }
        }

        // 1, 2, 3위 정보 넣기
        for (int i = 0; i < 3; ++i)
        {
            // With fewer than three entries, the leftover top slots are hidden.
            if(i < infoList.Count)
                rankSlot[i].Invalidate(true, infoList[i]);
            else
                rankSlot[i].Invalidate(false);
        }

        // 내 정보 넣기
        if (myRank != -1)
            mySlot.Invalidate(true, infoList[myRank - 1], myRank);
        else
            mySlot.Invalidate(false);
    }

    //---------------------------------------------
    //<<<<<<< 미터 슬롯
    //---------------------------------------------
    public class MeterSlot
    {
        GameObject cachedObj;

        UILabel rankLab, rankShadowLab;
        UILabel nameLab;
        UILabel scoreLab;

        //---------------------------------------------
        //<<<<<<< 생성자
        //---------------------------------------------
        public MeterSlot(Transform t)
        {
            cachedObj           = t.gameObject;

            rankLab             = t.Find("Rank").GetComponent<UILabel>();
            rankShadowLab       = t.Find("Rank/Shadow").GetComponent<UILabel>();

            nameLab             = t.Find("Name").GetComponent<UILabel>();
            scoreLab            = t.Find("Score").GetComponent<UILabel>();
        }

        //---------------------------------------------
        //<<<<<<< 정보 갱신
        //---------------------------------------------
        public void Invalidate(bool active, BossMeterData data = null, int rank = -1)
        {
            if (active)
            {
                cachedObj.SetActive(true);

                // Top-three rows get no rank, so their rank labels keep the text set in the scene.
                if (rank != -1)
                {
                    rankLab.text        = rank.ToString();
                    rankShadowLab.text  = rank.ToString();
                }

                nameLab.text        = data.name;
                scoreLab.text       = data.score.ToString();
            }
            else
            {
                cachedObj.SetActive(false);
            }
        }
    }
}
