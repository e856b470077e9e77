/*
 * Handles a stage's three star goals. Init picks the star sprite for the stage's balance type,
 * shows the slot only in Stage play outside the in-game tutorial, and writes the time limit text.
 * Invalidate then turns on the first star for a clear, the second when no non-friend player has
 * died, and the third for a clear time under the limit.
 */
using UnityEngine;
using System;

public class BattleStageSlot : MonoBehaviour
{
    static readonly string NORMAL_STAR_SPRITENAME   = "ui_mark_stagemission_nmode_003";
    static readonly string HARD_STAR_SPRITENAME     = "ui_mark_stagemission_hmode_003";
    static readonly string HELL_STAR_SPRITENAME     = "ui_mark_stagemission_hellmode_003";

    UISprite[] starSpr = new UISprite[3];
    UILabel clearTimeLab;
    LocalizeHelper localHelper;

    //-----------------------------------------------
    //<<<<<< 초기화
    //-----------------------------------------------
    public void Init()
    {
        Transform tran = transform;

        for (int i = 0; i < 3; ++i)
        {
            starSpr[i] = tran.Find(string.Format("Star/{0}/On", i)).GetComponent<UISprite>();

            // A balance other than Normal, Hard or Hell leaves the sprite set on the prefab.
            if (GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
            {
                starSpr[i].spriteName = NORMAL_STAR_SPRITENAME;
            }
            else if (GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Hard)
            {
                starSpr[i].spriteName = HARD_STAR_SPRITENAME;
            }
            else if (GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Hell)
            {
                starSpr[i].spriteName = HELL_STAR_SPRITENAME;
            }
        }

        clearTimeLab = tran.Find("Star/2/Label").GetComponent<UILabel>();

        //-----------------------------------------------
        //<<<<<< 인게임이 아닐때
        //-----------------------------------------------
        gameObject.SetActive(Extensions.InGameType == E_InGameType.Stage && Globals.isIngameTutorial == false);

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        clearTimeLab.text = string.Format(LocalizationData.Instance.GetWord(90437), GameManager.Instance.stage.StageTime);
    }

    //-----------------------------------------------
    //<<<<<< 데이터 갱신
    //-----------------------------------------------
    public void Invalidate()
    {
        starSpr[0].enabled = true;  // 클리어

        int deadCount = 0;

        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            PlayerController player = HeroManager.Instance.playerList[i];
            // Friend players are excluded, so only the user's own fallen players cost the second
            // star.
            if (player.IsDie && player.IsFriend == false)
                ++deadCount;
        }

        starSpr[1].enabled = deadCount == 0;    // 전멸하지 않도록

        // Strictly less than: finishing at exactly StageTime misses the third star.
        starSpr[2].enabled = GameManager.Instance.GetGameCurTime() < GameManager.Instance.stage.StageTime;    // 제한 시간에 클리어
    }
}
