/*
 * Runs a window for browsing beds one at a time. ShowWindow hides the town UI, moves the camera
 * in, registers CloseEvent with GameManager and starts at the first bed. The arrow buttons step
 * curBedId by one between the first and last ids, and Invalidate redraws the name, lock state,
 * mission text and reward each time. HideWindow goes through GameManager.BackUI, while CloseEvent
 * undoes the changes ShowWindow made.
 */
using UnityEngine;

public class BedWindow : MonoBehaviour
{
    readonly Color HERO_MISSION_COLOR = new Color(1f, 64f / 255f, 0f);
    readonly Color MONSTER_MISSION_COLOR = Color.white;

    /// <summary>
    /// Must stay a key of BedDataHelper.bedDic, because curBed indexes it directly; every id from
    /// firstBedId to lastBedId therefore needs an entry.
    /// </summary>
    int curBedId;

    UISprite leftBtnSpr;
    UISprite rightBtnSpr;

    UILabel nameLab;
    UILabel missionLab;

    GameObject sleepBtnObj;

    UITexture bedTex;
    UISprite lockSpr;
    UITexture rewardTex;

    LocalizeHelper localHelper;

    //Bed 편의성 프로퍼티
    BedInfo curBed { get { return BedDataHelper.Instance.bedDic[curBedId]; } }

    public void Init()
    {
        var trans = transform;

        leftBtnSpr = trans.Find("Button/LeftBtn").GetComponent<UISprite>();
        rightBtnSpr = trans.Find("Button/RightBtn").GetComponent<UISprite>();

        nameLab = trans.Find("Name").GetComponent<UILabel>();
        missionLab = trans.Find("Mission").GetComponent<UILabel>();

        sleepBtnObj = trans.Find("Button/SleepBtn/Mask").gameObject;

        bedTex = trans.Find("Render").GetComponent<UITexture>();
        lockSpr = trans.Find("Lock").GetComponent<UISprite>();
        rewardTex = trans.Find("Reward").GetComponent<UITexture>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowWindow()
    {
        // Opens nothing while the fishing UI exists or the town's fishing button is showing.
        if (BaseUIManager<FishingUIManager>.IsInstance == true)
            return;

        if (TownUIManager.IsInatance && TownUIManager.Instance.townWindow.fishingButtonObj.activeSelf)
            return;

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
            SceneManager.Instance.StopTrainningAttack();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);
        TownUIManager.Instance.gameObject.SetActive(false);
        // CloseEvent adds the same unit back, so each show needs one matching close to leave the
        // camera distance as it was.
        CameraManager.Instance.distance -= 1f;

        //다국어 실시
        localHelper.Localize();

        //매번 새로 들어오는 Bed가 달라져서 첫 번째 Bed만 컨트롤하면 됨.
        curBedId = BedDataHelper.Instance.firstBedId;

        Invalidate();
    }

    public void HideWindow()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void CloseEvent()
    {
        NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();

        gameObject.SetActive(false);
        TownUIManager.Instance.gameObject.SetActive(true);
        CameraManager.Instance.distance += 1f;
    }

    void Invalidate()
    {
        // Arrows are dimmed to half alpha at each end of the range; e.g. on firstBedId the left
        // arrow shows 0.5 and LeftButtonClick returns early.
        NonCreateSingleton<GameManager>.Instance.RenderBed(curBedId);

        //버튼
        leftBtnSpr.alpha = curBedId == BedDataHelper.Instance.firstBedId ? 0.5f : 1f;
        rightBtnSpr.alpha = curBedId == BedDataHelper.Instance.lastBedId ? 0.5f : 1f;

        //이름
        nameLab.text = $"<{(curBed.Name)}>";

        //침대가 열렸나?
        if (GameDataManager.Instance.userInfo.Level >= curBed.needLevel)
        {
            bedTex.color = Color.white;
            lockSpr.enabled = false;
            sleepBtnObj.SetActive(false);

            //미션 표시
            if (HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).Data.IsHuman == true)
                missionLab.enabled = false;
            else
            {
                missionLab.enabled = true;
                missionLab.color = MONSTER_MISSION_COLOR;
                // Open bed: mission text shows only when the leader hero is not human, using
                // localized word 0 in white.
                missionLab.text = localHelper.GetWord(0);
            }
        }
        else //UI갱신은 광정보와 흐름이 틀리므로 명확하게!
        {
            bedTex.color = Color.gray;
            lockSpr.enabled = true;
            sleepBtnObj.SetActive(true);

            missionLab.enabled = true;
            missionLab.color = HERO_MISSION_COLOR;
            // Locked bed: localized word 1 is a format string that receives needLevel, drawn in
            // the hero mission colour.
            missionLab.text = string.Format(localHelper.GetWord(1), curBed.needLevel);
        }

        //보상
        Extensions.ItemIcon(rewardTex, curBed.reward.RewardId);
    }

    #region 버튼
    public void CancelButtonClick() { HideWindow(); }

    /// <summary>
    /// Sends status 3 with the bed id cast to byte, so ids must stay within 0 to 255 to arrive
    /// intact, then closes this window and opens the sleep window for the same bed.
    /// </summary>
    public void SleepButtonClick()
    {
        //멀티 신호
        NonCreateSingleton<MultiManager>.Instance.SendStatus(3, (byte)curBedId);

        HideWindow();
        BaseUIManager<PopupUIManager>.Instance.sleepWindow.ShowWindow(curBed);
    }

    public void LeftButtonClick()
    {
        if (curBedId == BedDataHelper.Instance.firstBedId)
            return;

        --curBedId;
        Invalidate();
    }

    public void RightButtonClick()
    {
        if (curBedId == BedDataHelper.Instance.lastBedId)
            return;

        ++curBedId;
        Invalidate();
    }
    #endregion
}
