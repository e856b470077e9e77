/*
 * Builds and runs the defeat window shown when a battle is lost. Init caches child objects by path
 * and localizes the texts. ShowWindow fills the title and buttons for either a normal stage or a
 * dungeon mode, closes any open detail and chat UIs, and plays the defeat animation. It also ends
 * stage auto-repeat if that is running. Each button handler hides the window and then hands
 * navigation to BattleUIManager.
 */
using UI.Helper;

public class StageFailWindow : UnityEngine.MonoBehaviour
{
    private OnUIType onUIType;

    private UnityEngine.GameObject windowObj;
    private UnityEngine.Animation defeatAnim;
    private UITexture defeatStarTex;

    private LocalizeHelper localHelper;

    private UILabel titleLab;

    private UIGrid buttonGrid;
    /// <summary>
    /// Two button slots that match the children Grid/0 and Grid/1 found in Init_Button. Slot 1 also
    /// carries the ticket icon and its count.
    /// </summary>
    private UnityEngine.GameObject[] buttonObj = new UnityEngine.GameObject[2];
    private UILabel[] buttonLab = new UILabel[2];
    private UISprite buttonIconSpr;
    private UILabel buttonPointLab;

    private readonly string CARROT_SPRITENAME = "ui_icon_money_carrot";
    private readonly string CLOVER_SPRITENAME = "ui_icon_money_clover";

    /// <summary>
    /// Only ShowWindow and HideWindow set this. ShowWindow reads it, together with the clear
    /// window's flag, so it does not open over itself or over a clear result.
    /// </summary>
    public bool show { get; private set; }

    /// <summary>
    /// Must run before ShowWindow, because the Invalidate methods use the cached labels, the grid
    /// and localHelper.
    /// </summary>
    public void Init()
    {
        this.windowObj = transform.Find("Window").gameObject;
        this.defeatAnim = transform.Find("Window/Defeat").GetComponent<UnityEngine.Animation>();
        this.defeatStarTex = transform.Find("Window/Defeat/Title/Star").GetComponent<UITexture>();


        Init_Title();
        Init_Button();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }
    public void ShowWindow()
    {
        // Returns without refreshing anything when this window or the stage clear window is
        // already open. A defeat that arrives twice, or after a clear, therefore changes nothing.
        if (show || BattleUIManager.Instance.stageClearWindow.show)
            return;

        Invalidate_Title();
        Invalidate_Button();

        // The chain is else-if, so only the first detail manager found is destroyed. The chat UI
        // is checked separately after it.
        if(BaseUIManager<HeroDetailUIManager>.IsInstance)
        {
            BaseUIManager<HeroDetailUIManager>.Instance.DestroyUI();
        }
        else if(BaseUIManager<PetDetailUIManager>.IsInstance)
        {
            BaseUIManager<PetDetailUIManager>.Instance.DestroyUI();
        }
        else if(BaseUIManager<EquipDetailUIManager>.IsInstance)
        {
            BaseUIManager<EquipDetailUIManager>.Instance.DestroyUI();
        }

        if (BaseUIManager<ChatUIManager>.IsInstance)
        {
            BaseUIManager<ChatUIManager>.Instance.DestroyUI();
        }

        this.show = true;
        this.windowObj.SetActive(true);
        this.defeatAnim.Play();
        // The star texture shows only for normal stages, and dungeon modes hide it.
        this.defeatStarTex.enabled = Extensions.InGameType == E_InGameType.Stage;

        // A failed run stops auto-repeat and tells the player so with message 83092.
        if(NonCreateSingleton<GameManager>.Instance.onStageRepeat)
        {
            NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
            BasisPopupUIManager.Instance.ShowMessagePopup(83092);
        }
    }
    public void HideWindow()
    {
        this.show = false;
        this.windowObj.SetActive(false);
    }


    #region Title.

    private void Init_Title()
    {
        var tr = this.transform;

        this.titleLab = tr.Find("Window/Back/Label").GetComponent<UILabel>();
    }

    private void Invalidate_Title()
    {
        // Stage titles pass chapterNum - 1 to GetStageName. For example, chapter 3 stage 5 passes
        // 2 and 5. Localized word 4 goes in red on the next line.
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            int chapNum = NonCreateSingleton<GameManager>.Instance.stage.chapterNum;
            int stageNum = NonCreateSingleton<GameManager>.Instance.stage.stageNum;
            this.titleLab.text = string.Format("{0}\n[FF0000]{1}[-]",
                Extensions.GetStageName(chapNum - 1, stageNum),
                localHelper.GetWord(4));
        }
        else
        {
            // Dungeon titles use the mode name. Any mode other than InfiniteTower or Weekly leaves
            // the label with its previous text.
            switch (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType)
            {
                case E_InGameType.InfiniteTower:
                    this.titleLab.text = string.Format("{0}\n[FF0000]{1}[-]", Extensions.GetInGameType(E_InGameType.InfiniteTower), localHelper.GetWord(4));
                    break;
                case E_InGameType.Weekly:
                    this.titleLab.text = string.Format("{0}\n[FF0000]{1}[-]", Extensions.GetInGameType(E_InGameType.Weekly), localHelper.GetWord(4));
                    break;
            }
        }
    }

    #endregion

    #region Button.

    private void Init_Button()
    {
        var tr = this.transform.Find("Window/Button");

        this.buttonGrid = tr.Find("Grid").GetComponent<UIGrid>();

        for (int i = 0; i < 2; i++)
        {
            this.buttonObj[i] = tr.Find(string.Format("Grid/{0}", i)).gameObject;
            this.buttonLab[i] = tr.Find(string.Format("Grid/{0}/Label", i)).GetComponent<UILabel>();
        }

        this.buttonIconSpr = tr.Find("Grid/1/Icon").GetComponent<UISprite>();
        this.buttonPointLab = tr.Find("Grid/1/Count").GetComponent<UILabel>();
    }

    private void Invalidate_Button()
    {
        // Both buttons are hidden first and then shown again for the current mode, so active state
        // from an earlier show does not carry over.
        for (int i = 0; i < 2; i++)
            this.buttonObj[i].SetActive(false);

        // Stages show the carrot icon with the stage ticket count, so a Ticket of 7 reads X7.
        // Dungeons use the clover icon and the dungeon's ticket.
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            buttonIconSpr.spriteName = CARROT_SPRITENAME;
            buttonPointLab.text = string.Format("X{0}", NonCreateSingleton<GameManager>.Instance.stage.Ticket);
            this.buttonLab[0].text = localHelper.GetWord(1);
            this.buttonLab[1].text = localHelper.GetWord(3);//다시 하기
            this.buttonObj[0].SetActive(true);
            this.buttonObj[1].SetActive(true);
        }
        else
        {
            buttonIconSpr.spriteName = CLOVER_SPRITENAME;
            buttonPointLab.text = string.Format("X{0}", NonCreateSingleton<GameManager>.Instance.dungeonInfo.Ticket);
            // Button 0 gets the mode name for the two dungeon modes. For any other mode it keeps
            // its old text but is still shown.
            switch (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType)
            {
                case E_InGameType.InfiniteTower:
                    this.buttonLab[0].text = Extensions.GetInGameType(E_InGameType.InfiniteTower);
                    break;
                case E_InGameType.Weekly:
                    this.buttonLab[0].text = Extensions.GetInGameType(E_InGameType.Weekly);
                    break;
            }
            this.buttonObj[0].SetActive(true);
            this.buttonLab[1].text = localHelper.GetWord(3);//다시 하기
            this.buttonObj[1].SetActive(true);
        }

        // Enabling the grid and calling Reposition lays the buttons out again after their active
        // state changed.
        this.buttonGrid.enabled = true;
        this.buttonGrid.Reposition();
    }


    /// <summary>
    /// Each click handler hides the window before navigating. The GoTown overloads that take an
    /// OnUIType open the town at that screen.
    /// </summary>
    public void TownButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoTown();
    }

    public void WorldMapButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoWorldmap();
    }

    public void RedoButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoRedo();
    }

    public void UpgradeButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoTown(OnUIType.Hero);
    }

    public void SummonButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoTown(OnUIType.Summon);
    }

    public void ShopButtonClick()
    {
        HideWindow();

        BattleUIManager.Instance.GoTown(OnUIType.Shop_Equip);
    }
}
#endregion
