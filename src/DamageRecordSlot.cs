/*
 * Builds the upper-right per-hero damage panel once in Awake and keeps its total figure live.
 * Awake fills up to six slots: one per player in HeroManager.playerList, then the pet in the next
 * slot if PetManager has one, and hides the rest. It also subscribes to damageRecord.totalDamage,
 * and AddTo ties that subscription to this object's lifetime. Each new total rewrites the label as
 * damage per unit of game time. The open and close buttons only swap the collapsed button and the
 * slot list.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;
using UnityEngine;

/// <summary>
/// 우측 상단 영웅별 전투량 표기 UI
/// </summary>
public class DamageRecordSlot : MonoBehaviour
{
    private UILabel totalScore;
    private PlayerDamageSlot[] slot = new PlayerDamageSlot[6];
    private GameObject openBtnObj;
    private GameObject SlotObj;
    private UIGrid grid;

    private void Awake()
    {
        Transform trans = transform;
        totalScore = trans.Find("Total/Damage").GetComponent<UILabel>();
        grid = trans.Find("PlayerDamage/List").GetComponent<UIGrid>();
        openBtnObj = trans.Find("OpenButton").gameObject;
        SlotObj = trans.Find("PlayerDamage").gameObject;

        for (int i = 0; i < 6; ++i)
        {
            slot[i] = trans.Find(string.Format("PlayerDamage/List/{0}", i)).GetComponent<PlayerDamageSlot>();
            if (i < NonCreateSingleton<HeroManager>.Instance.playerList.Count)
            {
                slot[i].Invalidate((int)NonCreateSingleton<HeroManager>.Instance.playerList[i].hero.ID,
                                      NonCreateSingleton<HeroManager>.Instance.playerList[i].GetPlayerID(),
                                      i,
                                      NonCreateSingleton<HeroManager>.Instance.playerList[i].hero.Data.elementType);
            }
            //펫이 존재하면 나온다
            else
            {
                // The pet takes exactly the slot after the last player and is passed 5 as its
                // player id. For example, four players put the pet in slot 4 and hide slot 5.
                if (NonCreateSingleton<PetManager>.Instance.petCont != null && i == NonCreateSingleton<HeroManager>.Instance.playerList.Count)
                {
                    slot[i].Invalidate((int)NonCreateSingleton<PetManager>.Instance.petCont.pet.ID,
                                      5,
                                      i, NonCreateSingleton<PetManager>.Instance.petCont.pet.Data.elementType);
                }
                else
                    slot[i].Hide();
            }
        }

        SceneManager.Instance.damageRecord.totalDamage.Subscribe(UpdageTotalDamage).AddTo(this);
    }

    /// <summary>
    /// 총 전투력 표시 갱신
    /// </summary>
    /// <param name="totalDamage"></param>
    private void UpdageTotalDamage(ObscuredLong totalDamage)
    {
        if (NonCreateSingleton<GameManager>.Instance.isTimerCompleted == false)
        {
            // While the timer runs, the total is divided by the elapsed time; after it completes,
            // by the play time. For example, 12000 damage over 60 shows 200, and n0 adds thousands
            // separators.
            totalScore.text = string.Format("{0:n0}", (long)totalDamage / NonCreateSingleton<GameManager>.Instance.GetGameCurTime());
        }
        else
        {
            totalScore.text = string.Format("{0:n0}", (long)totalDamage / NonCreateSingleton<GameManager>.Instance.GetGamePlayTime());
        }
        grid.repositionNow = true;
    }

    /// <summary>
    /// 펼치기 버튼
    /// </summary>
    public void OpenButton()
    {
        openBtnObj.SetActive(false);
        SlotObj.SetActive(true);
    }

    /// <summary>
    /// 접어두기 버튼
    /// </summary>
    public void CloseButton()
    {
        openBtnObj.SetActive(true);
        SlotObj.SetActive(false);
    }
}
