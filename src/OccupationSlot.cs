/*
 * Shows one chapter's occupation state and routes its buttons. Invalidate toggles between the
 * empty and occupied layouts using data.id (0 means nobody holds it). It fills the holder's name,
 * hours held and a button label that differs for the player's own occupation. Any pending
 * occupationResultMsg is then shown once and cleared. Both occupy buttons check the player's
 * highest cleared stage against the chapter's stage before opening OccupationWindow.
 */
using Script.Data;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class OccupationSlot : MonoBehaviour
{
    #region Variable
    private OccupationUserInfo data;

    private GameObject nonOccupationObj;
    private GameObject haveOccupationObj;

    private UITexture iconTex;
    private UILabel nameLab;
    private UILabel timeLab;
    private UILabel buttonLab;

    private LocalizeHelper localHelper;

    private bool isOccupation;
    private bool isInit;
    #endregion

    #region Method
    private void Init()
    {
        if (isInit)
            return;
        isInit = true;
        var trans = transform;
        nonOccupationObj = trans.Find("NonOccupation").gameObject;
        haveOccupationObj = trans.Find("HaveOccupation").gameObject;

        iconTex = trans.Find("HaveOccupation/IconBack/Icon").GetComponent<UITexture>();
        nameLab = trans.Find("HaveOccupation/Name").GetComponent<UILabel>();
        timeLab = trans.Find("HaveOccupation/Time").GetComponent<UILabel>();
        buttonLab = trans.Find("HaveOccupation/Button/Label").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }
    public void Invalidate(OccupationUserInfo _data)
    {
        Init();

        data = _data;

        // Any nonzero id counts as occupied; only the occupied layout gets its labels filled.
        isOccupation = data.id != 0;
        nonOccupationObj.SetActive(!isOccupation);
        haveOccupationObj.SetActive(isOccupation);

        if (isOccupation)
        {
            iconTex.ItemIcon(data.iconId);
            // An empty guild name drops the yellow bracketed tag, leaving the prefix word followed
            // by "Lv.{level} {name}".
            nameLab.text = localHelper.GetWord(0) + (data.guildName.Equals(string.Empty) ? string.Empty : string.Format("[FFE400FF][{0}][-]", data.guildName)) + string.Format("[FFD9B2FF]Lv.{0} {1}[-]", data.level, data.name);
            // TotalHours is truncated by the int cast, so 5.9 hours held shows as 5.
            timeLab.text = string.Format("[FFBF00]{0}[-]\n[FFFFFF]{1}{2}[-]", localHelper.GetWord(1), (int)(GameKeyManager.Instance.CurTime - data.time).TotalHours, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR));

            // Matching the player's nickname picks word 2 over word 3 for the button.
            if (GameDataManager.Instance.userInfo.NicName.Equals(data.name))
                buttonLab.text = localHelper.GetWord(2);
            else
                buttonLab.text = localHelper.GetWord(3);
        }
        // Checked on every Invalidate, even for empty slots; clearing the message right after
        // showing it means it appears once.
        if (HeroOccupationDataHelper.Instance.occupationResultMsg != string.Empty)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(HeroOccupationDataHelper.Instance.occupationResultMsg);
            HeroOccupationDataHelper.Instance.occupationResultMsg = string.Empty;
        }
    }

    public void NonOccupationButtonClick()
    {
        // Stage 등록체크
        int stageid = (int)data.balanceType * 1000 + data.chapterNum * 100 + 10 ;
        var stage = StageDataHelper.Instance.GetStageByMixID(stageid);
        if(GameDataManager.Instance.userInfo.CurrentMaxStage < stage.ID)
        {
            // Example: stage.ID 150 with max stage 145 shows the message, while 130 returns
            // silently.
            if(GameDataManager.Instance.userInfo.CurrentMaxStage >= stage.ID - 10) // 10을 빼도 스테이지보다 같거나 크면 해당스테이지까지 클리어 맥스상태
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(localHelper.GetWord(4), Extensions.GetStageName(stage.GetMapNum() - 1, 10))); 
            }
            return;
        }
        BaseUIManager<OccupationUIManager>.Instance.window.ShowUI(data);
    }
    public void HaveOccupationButtonClick()
    {
        // Stage 등록체크
        int stageid = (int)data.balanceType * 1000 + data.chapterNum * 100 + 10 ;
        var stage = StageDataHelper.Instance.GetStageByMixID(stageid);
        if(GameDataManager.Instance.userInfo.CurrentMaxStage < stage.ID)
        {
            // Unlike the empty-slot button, this one always explains why the window did not open.
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(localHelper.GetWord(4), Extensions.GetStageName(stage.GetMapNum() - 1, 10))); 
            return;
        }
        
        BaseUIManager<OccupationUIManager>.Instance.window.ShowUI(data);
    } 
    public void ShowOccuationUserInfoButtonClick()
    {
        // Opens the occupation popup with this slot's data, with no stage check.
        BaseUIManager<PopupUIManager>.Instance.occupationPopup.ShowPopup(data);
    }
    #endregion
}
