/*
 * Collects the settings for a new party room and sends the room-create request. Init caches the
 * child widgets once, and ShowPopup resets the form to its defaults. RenewPopup then fills the six
 * fight-point thresholds from CalcParamType, and Invalidate redraws the check marks for the
 * selected options. The two click handlers only change the selected indices. CreateButtonClick
 * checks the name and the hero's fight point, then sends the chosen values as an SFSObject through
 * Protocol.PartyRoomCreate.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Script.Data.Enum;

public class PartyCreatePopup : MonoBehaviour
{
    private UIInput nameInp;
    /// <summary>
    /// Index of the chosen open/closed option, either 0 or 1; CreateButtonClick sends index 0 as
    /// true.
    /// </summary>
    private int selectedIsOpen;
    /// <summary>
    /// Index into fightPointList, from 0 to 5, not the threshold itself; the threshold value is
    /// looked up at send time.
    /// </summary>
    private int selectedFightPoint;
    /// <summary>
    /// Copied from Globals.openWorldDungeonIndex each time the popup opens, so a later change to
    /// that global does not reach an already open form.
    /// </summary>
    private int selectedDungeonIndex;
    private int[] fightPointList;

    /// <summary>
    /// Slot i of these arrays matches the child named i under FightPoint/Grid or IsOpen/Grid.
    /// </summary>
    private UISprite[] fightPointCheckSpr = new UISprite[6];
    private UILabel[] fightPointLab = new UILabel[6];
    private UISprite[] isOpenCheckSpr = new UISprite[2];

    private LocalizeHelper localHelper;

    /// <summary>
    /// Has to run before ShowPopup, because every later method uses the cached widgets; Find
    /// returns null for a missing child path, and the chained GetComponent call then throws.
    /// </summary>
    public void Init()
    {
        Transform formObj = transform;

        nameInp = formObj.Find("Name").GetComponent<UIInput>();

        for (int i = 0; i < 6; i++)
        {
            fightPointCheckSpr[i] = formObj.Find(string.Format("FightPoint/Grid/{0}/Check", i)).GetComponent<UISprite>();
            fightPointLab[i] = formObj.Find(string.Format("FightPoint/Grid/{0}/Label", i)).GetComponent<UILabel>();
        }

        for (int i = 0; i < 2; i++)
        {
            isOpenCheckSpr[i] = formObj.Find(string.Format("IsOpen/Grid/{0}/Check", i)).GetComponent<UISprite>();            
        }
    }

    public void ShowPopup()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        // Registers CloseEvent with GameManager, so the BackUI call in HidePopup is what
        // deactivates this object.
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        this.gameObject.SetActive(true);

        //	1. 기본 네임
        nameInp.label.text = LocalizationData.Instance.GetWord(90445);

        //	2. 전투력 초기화
        this.selectedIsOpen = 0;
        this.selectedFightPoint = 0;
        this.selectedDungeonIndex = Globals.openWorldDungeonIndex;

        this.RenewPopup();
    }

    public void RenewPopup()
    {
        // A new array is built on every call, so the thresholds follow the current CalcParamType
        // values each time the popup is renewed.
        this.fightPointList = new int[6];
        this.fightPointList[0] = CalcParamType.OpenWorldBattlePoint1.GetInt();
        this.fightPointList[1] = CalcParamType.OpenWorldBattlePoint2.GetInt();
        this.fightPointList[2] = CalcParamType.OpenWorldBattlePoint3.GetInt();
        this.fightPointList[3] = CalcParamType.OpenWorldBattlePoint4.GetInt();
        this.fightPointList[4] = CalcParamType.OpenWorldBattlePoint5.GetInt();
        this.fightPointList[5] = CalcParamType.OpenWorldBattlePoint6.GetInt();

        for (int i = 0; i < 6; i++)
        {
            // A zero threshold shows localized word 90518 instead of a number; for example, 3000
            // shows as "● 3000 ▲".
            if (this.fightPointList[i] == 0)
                this.fightPointLab[i].text = LocalizationData.Instance.GetWord(90518);
            else
                this.fightPointLab[i].text = string.Format("● {0} ▲", this.fightPointList[i]);
        }

        localHelper = this.GetComponent<LocalizeHelper>();
        // Runs after the threshold labels are set; the order matters only if the helper also
        // touches those labels.
        localHelper.Localize();

        this.Invalidate();
    }

    public void HidePopup()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables only the sprite whose index equals the selection, so each group shows a single
    /// check; an index outside the range leaves that whole group unchecked.
    /// </summary>
    private void Invalidate()
    {
        for (int i = 0; i < 6; i++)
        {
            this.fightPointCheckSpr[i].enabled = (i == this.selectedFightPoint);
        }

        for (int i = 0; i < 2; i++)
        {
            this.isOpenCheckSpr[i].enabled = (i == this.selectedIsOpen);
        }
    }

    //	1. 버튼 이벤트 처리
    public void CloseButtonClick()
    {
        this.HidePopup();
    }

    public void CreateButtonClick()
    {
        //	1. 기본 값 네임 체크
        if (nameInp.value == string.Empty || nameInp.value == LocalizationData.Instance.GetWord(90445))
        {
            BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(LocalizationData.Instance.GetWord(72212), 5f);
            return;
        }

        if (BadwordData.Instance.IsBadWord(nameInp.value, false))
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord(36));
            return;
        }

        //	2. 전투력 체크
        int heroFightPoint = (int)HeroDataHelper.Instance.GetHero(NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId).FightPoint;
        if (heroFightPoint < this.fightPointList[this.selectedFightPoint])
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(58003);
            return;
        }

        //	2. 방 생성 요청
        ISFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", this.selectedDungeonIndex);
        sendData.PutInt("2", this.fightPointList[this.selectedFightPoint]);
        sendData.PutUtfString("3", this.nameInp.value);
        sendData.PutBool("4", (this.selectedIsOpen == 0));

        int zoneIdx = NonCreateSingleton<GameManager>.Instance.GetRespawnZoneIndex();
        // The byte cast keeps only the low 8 bits of the zone index, so an index above 255 would
        // wrap.
        sendData.PutByte("5", (byte)zoneIdx);

        sendData.PutInt("6", NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId);

        // The popup stays open after sending; this method does not close it.
        Protocol.PartyRoomCreate.Send(sendData);
    }

    public void FightPointCheckButtonClick(string _index)
    {
        // The index arrives as a string from the button event; int.Parse throws on text that is
        // not a number. Clicking the option that is already selected does nothing.
        int index = int.Parse(_index);
        if (this.selectedFightPoint == index)
            return;

        this.selectedFightPoint = index;
        this.Invalidate();
    }

    public void IsOpenCheckButtonClick(string _index)
    {
        int index = int.Parse(_index);
        if (this.selectedIsOpen == index)
            return;

        this.selectedIsOpen = index;
        this.Invalidate();
    }
}
