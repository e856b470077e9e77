/*
 * Hosts the rebirth and lotto tabs behind two tab buttons. ShowWindow(heroId) plays a sound, waits
 * for the hero data and then the equipment data to load from the server, and opens the rebirth
 * tab. The CombiTab overload records the current tab, lights its button, recomputes the new
 * markers, and shows one tab while hiding the other. The new markers are cleared and then set
 * again: rebirth when any entry is possible, lotto when free draws remain and at least four
 * candidate heroes exist.
 */
using Script.Data.Enum;
using UnityEngine;
using System.Linq;
using UI.Helper;

public class HeroSummonWindow : MonoBehaviour
{
    public HeroRebirthWindow rebirthWindow { get; private set; }
    public HeroSummonLottoTab lottoTab { get; private set; }

    /// <summary>
    /// Current tab; its integer value is used directly as the tab button index, both in ShowWindow
    /// and in TapButton.
    /// </summary>
    private CombiTab TabType;

    private const int MAX_TAB = 2;
    private TabButtonHelper[] tabButton = new TabButtonHelper[MAX_TAB];

    private LocalizeHelper localHelper;
    
    public void Init()
    {
        this.Init_Tab();

        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow(int heroId = 0)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);

        // The nested callbacks make the window appear only after both loads finish, hero data
        // first.
        HeroDataHelper.Instance.LoadServerData(() =>
        {
            EquipmentDataHelper.Instance.LoadServerData(() =>
            {
                TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

                this.gameObject.SetActive(true);

                this.ShowWindow(CombiTab.Rebirth, heroId);
            });
        });
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        this.Invalidate_TabAll();
    }

    private void Init_Tab()
    {
        Transform myTransform = this.transform;

        for (int i = 0; i < MAX_TAB; i++)
        {
            this.tabButton[i] = myTransform.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }

        this.rebirthWindow = myTransform.Find("Main/RebirthTab").GetComponent<HeroRebirthWindow>();
        this.rebirthWindow.Init();

        this.lottoTab = myTransform.Find("Main/LottoTab").GetComponent<HeroSummonLottoTab>();
        this.lottoTab.Init();
    }

    public void Invalidate_TabAll()
    {
        ShowWindow(this.TabType);
    }

    public void ShowWindow(CombiTab type, int heroId = 0)
    {
        this.TabType = type;
        for (int i = 0; i < MAX_TAB; i++)
            tabButton[i].Enable((int)this.TabType == i);

        Invalidate_NewAll();

        switch (this.TabType)
        {
            case CombiTab.Rebirth:
                this.lottoTab.HideTab();

                // A heroId of 0, or one with no matching result hero, falls back to the first
                // rebirth entry, so the list must contain at least one entry.
                if(heroId > 0)
                {
                    var rebirthData = HeroRebirthDataHelper.Instance.heroRebirthList.FirstOrDefault(x => x.resultHeroId == heroId);
                    if (rebirthData != null)
                    {
                        this.rebirthWindow.ShowTab(rebirthData);
                    }
                    else
                    {
                        this.rebirthWindow.ShowTab(HeroRebirthDataHelper.Instance.heroRebirthList[0]);
                    }
                }
                else
                {
                    this.rebirthWindow.ShowTab(HeroRebirthDataHelper.Instance.heroRebirthList[0]);
                }

                break;

            case CombiTab.Lotto:
                this.rebirthWindow.HideTab();
                this.lottoTab.ShowTab();
                break;
        }
    }

    public void Invalidate_NewAll()
    {
        // Both markers are cleared first so each check below only has to switch one on.
        this.tabButton[0].Invalidate_New(false);
        this.tabButton[1].Invalidate_New(false);

        this.Invalidate_RebirthNew();
        this.Invalidate_LottoNew();
    }

    private void Invalidate_RebirthNew()
    {
        for (int i = 0; i < HeroRebirthDataHelper.Instance.heroRebirthList.Count; ++i)
        {
            HeroRebirthInfoData dataInfo = HeroRebirthDataHelper.Instance.heroRebirthList[i];
            if (HeroDataHelper.Instance.IsPossibleRebirthHero(dataInfo) == true)
            {
                this.tabButton[0].Invalidate_New(true);
                break;
            }
        }
    }

    private void Invalidate_LottoNew()
    {
        int usedCount = GameDataManager.Instance.GetStatData(GameStatKey.GASHA_LOTTO_HERO_COUNT);
        int freeCount = BasisType.HERO_SUMMON_LOTTO_FREE_COUNT.GetInt(-1);
        // No lotto marker appears once the free draws are used up, however many heroes are
        // available.
        if (usedCount >= freeCount)
            return;

        var list = HeroDataHelper.Instance.GetLottoHeroList(false);
        // Four is the number of ingredients the lotto tab needs before it unmasks its button.
        if(list.Count >= 4)
        {
            this.tabButton[1].Invalidate_New(true);
        }
    }

    public void CloseButtonClick()
    {
        this.HideWindow();
        HeroSummonUIManager.Instance.DestroyUI();
    }

    public void HelpButtonClick()
    {
        PopupUIManager.Instance.helpWindow.ShowPopup(73041);
    }

    public void TapButton(string name)
    {
        int select = int.Parse(name);
        // The name is the tab index as text; tapping a tab whose button reports active does
        // nothing.
        if (this.tabButton[select].IsActive())
            return;

        this.ShowWindow((CombiTab)select);
    }
}
