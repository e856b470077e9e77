/*
 * Shows one hero from the guide book with Info, Skill and Story tabs, plus left/right navigation
 * through the guide book window's list for that hero's class. ShowWindow picks the list, renews
 * the hero's stats, stores hero.DeepCopy() as tempHero and refreshes the profile, tab and arrows.
 * The info tab and the transcend label read tempHero, while the profile, skill and story tabs read
 * hero. ShowWindow registers CloseEvent with GameManager, so the close button only calls BackUI
 * and the teardown runs in CloseEvent.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UI.Helper;
using UI.HeroSelection;
using UnityEngine;

public class HeroGuideBookWindow : MonoBehaviour
{
    /// <summary>
    /// Points at one of the guide book window's three class lists; curId indexes into it.
    /// </summary>
    private List<KeyValuePair<int, Hero>> HeroList;

    private Hero hero;
    private Hero tempHero;
    /// <summary>
    /// Index of the shown hero in HeroList; -1 makes Invalidate_Move dim both arrows.
    /// </summary>
    private int curId;

    private HeroProfileSlot profileSlot;

    private UILabel transButtonLab;

    private LocalizeHelper localHelper;

    private void Awake()
    {
        Transform ui = transform;
        profileSlot = ui.Find("Profile").GetComponent<HeroProfileSlot>();
        transButtonLab = ui.Find("Buttons/TransButton/Window/Label").GetComponent<UILabel>();
        Awake_Tab();
        Awake_Story();
        Awake_Move();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(Hero h, int id, bool notMove = false)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        gameObject.SetActive(true);
        GameManager.Instance.AddUI(CloseEvent);
        hero = h;
        // Any class other than Defence or Support, including Attack, uses HeroList1.
        switch (hero.Data.eClass)
        {
            case E_Class.Attack:
            default:
                HeroList = BaseUIManager<GuideBookUIManager>.Instance.guideBookWindow.HeroList1;
                break;
            case E_Class.Defence:
                HeroList = BaseUIManager<GuideBookUIManager>.Instance.guideBookWindow.HeroList2;
                break;
            case E_Class.Support:
                HeroList = BaseUIManager<GuideBookUIManager>.Instance.guideBookWindow.HeroList3;
                break;
        }

        hero.RenewBasicStat();
        tempHero = hero.DeepCopy();
        curId = id;
        GameManager.Instance.RenderHero(hero);
        // The transcend count shown comes from tempHero, so TransButtonClick changes are visible
        // here.
        transButtonLab.text = string.Format("{0}: {1}", LocalizationData.Instance.GetWord(84156), string.Format(LocalizationData.Instance.GetWord(90464), tempHero.curTranscend));
        profileSlot.Invalidate(hero);
        Invalidate_Tab();

        // With notMove both arrows are hidden; otherwise they stay visible and are dimmed at the
        // list ends.
        if (notMove)
        {
            leftSpr.gameObject.SetActive(false);
            rightSpr.gameObject.SetActive(false);
        }
        else
            Invalidate_Move();
    }

    /// <summary>
    /// Refreshes the hero, tempHero and profile only; tabs and arrows keep their current state.
    /// </summary>
    public void Invaildate(Hero h)
    {
        hero = h;
        hero.RenewBasicStat();
        tempHero = hero.DeepCopy();
        profileSlot.Invalidate(hero);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    #region 탭

    /// <summary>
    /// The values 0..2 match the TabGrid child names and the tabButton indexes, and TabButtonClick
    /// parses the same numbers.
    /// </summary>
    private enum TabType
    {
        Info = 0,
        Skill,
        Story,

    }

    private UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[3];

    private HeroSkillInfoSlot skillInfoSlot;

    private TabType curTabType;

    public HeroInfoSlot infoSlot { get; set; }

    private void Awake_Tab()
    {
        Transform ui = transform;
        for (int i = 0; i < 3; i++)
            tabButton[i] = ui.Find(string.Format("TabGrid/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();

        infoSlot = ui.Find("Info").GetComponent<HeroInfoSlot>();
        skillInfoSlot = ui.Find("SkillInfo").GetComponent<HeroSkillInfoSlot>();
        storyObj = ui.Find("Story").gameObject;
    }

    private void Invalidate_Tab()
    {
        // Only the button of the current tab is enabled.
        for (int i = 0; i < 3; i++)
            tabButton[i].Enable(i == (int)curTabType);

        // All three panels are hidden first, so only the current tab's panel ends up active.
        infoSlot.gameObject.SetActive(false);
        skillInfoSlot.gameObject.SetActive(false);
        storyObj.SetActive(false);
        switch (curTabType)
        {
            case TabType.Info:
                infoSlot.gameObject.SetActive(true);
                Invalidate_Info();
                break;
            case TabType.Skill:
                skillInfoSlot.gameObject.SetActive(true);
                // The skill tab is drawn from hero, while the info tab is drawn from tempHero.
                skillInfoSlot.Invalidate(hero);
                break;
            case TabType.Story:
                storyObj.SetActive(true);
                Invalidate_Story();
                break;
        }
    }

    public void TabButtonClick(string index)
    {
        // int.Parse throws FormatException if the button passes a non-numeric string.
        int typeValue = int.Parse(index);
        curTabType = Constant.ToEnum<TabType>(typeValue);
        Invalidate_Tab();
    }

    #endregion 탭

    #region 정보 탭

    private void Invalidate_Info()
    {
        infoSlot.Invalidate(tempHero);
    }

    #endregion 정보 탭

    #region 스토리 탭

    private GameObject storyObj;
    private UILabel storyTitleLab;
    private UILabel storyLab;

    private void Awake_Story()
    {
        Transform ui = transform;
        storyTitleLab = ui.Find("Story/Title/Label").GetComponent<UILabel>();
        storyLab = ui.Find("Story/Label").GetComponent<UILabel>();
    }

    private void Invalidate_Story()
    {
        // The title fills the localized template with the hero's localized name; the body text is
        // the info field of the hero's Word entry.
        storyTitleLab.text = string.Format(LocalizationData.Instance.GetWord(85221), LocalizationData.Instance.GetWord(hero.Data.nameCode));
        Word wordTransData = LocalizationData.Instance.GetHeroWord(hero.Data.nameCode);
        storyLab.text = wordTransData.info;
    }

    #endregion 스토리 탭

    #region 이동 버튼

    private UISprite leftSpr;
    private UISprite rightSpr;

    private void Awake_Move()
    {
        Transform ui = transform;
        leftSpr = ui.Find("Buttons/LeftButton/Icon").GetComponent<UISprite>();
        rightSpr = ui.Find("Buttons/RightButton/Icon").GetComponent<UISprite>();
    }

    private void Invalidate_Move()
    {
        // Dimming is only visual. Example: with 5 heroes, curId 0 dims the left arrow, curId 4
        // dims the right arrow, and curId -1 dims both.
        leftSpr.alpha = (curId == -1 || curId == 0) ? 0.5f : 1f;
        rightSpr.alpha = (curId == -1 || curId == HeroList.Count - 1) ? 0.5f : 1f;
    }

    #endregion 이동 버튼

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// Hides the skill popup and removes the rendered hero before hiding this window and destroying
    /// its manager.
    /// </summary>
    private void CloseEvent()
    {
        PopupUIManager.Instance.skillInfoWindow.HideUI();
        GameManager.Instance.RemoveRenderObj();
        HideWindow();
        HeroGuideBookUIManager.Instance.DestoryUI();
    }

    public void HelpButtonClick()
    {
    }

    public void ObtainButtonClick()
    {
    }

    public void EvaluateButtonClick()
    {
        HeroScoreUIManager.Instance.heroScoreWindow.ShowWindow((int)hero.ID);
    }

    public void LeftButtonClick()
    {
        // Bounds are enforced here and not by the dimmed arrows; from curId 0 nothing happens.
        int leftId = curId - 1;
        if (leftId >= 0)
        {
            Hero leftHero = HeroList[leftId].Value;
            ShowWindow(leftHero, leftId);
        }
    }

    public void RightButtonClick()
    {
        int rightId = curId + 1;
        if (rightId < HeroList.Count)
        {
            Hero rightHero = HeroList[rightId].Value;
            ShowWindow(rightHero, rightId);
        }
    }

    public void TransButtonClick(string type)
    {
        // Type 0 lowers the preview transcend and any other value raises it, keeping it within
        // 0..3. Example: at 3, an increase returns early because 3 > 2; at 0, a decrease returns
        // because 0 < 1.
        int typeValue = int.Parse(type);
        int count = tempHero.curTranscend;
        if (typeValue == 0)
        {
            if (count < 1)
                return;
            else
                count--;
        }
        else
        {
            if (count > 2)
                return;
            else
                count++;
        }

        tempHero.curTranscend = count;
        // Re-showing with tempHero makes it the current hero, so ShowWindow renews its stats and
        // refreshes every label from the new transcend value.
        ShowWindow(tempHero, curId);
    }
}
