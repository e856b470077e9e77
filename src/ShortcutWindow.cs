/*
 * Lists the places where a reward can be obtained and offers up to four buttons that go there.
 * Each ShortcutData holds a destination screen and, for stage destinations, the chapter, stage and
 * balance ids, flattened into StageId to decide whether the stage is reachable yet.
 * ShortcutWindow.ShowWindow fetches these from the reward's GetPoint, registers its close callback
 * with GameManager and draws the buttons. GoButtonClick either navigates to the chosen entry or
 * shows a message naming the stage that must be reached first.
 */
using UnityEngine;
using Script.Data.Enum;
using UI.Helper;

public class ShortcutData {
	public ShortcutData(E_GetPoint point) {
		this.point = point;

		this.isPossible = true;
	}

	public ShortcutData(E_GetPoint point, int chapterId, int stageId, int balanceId) {
		this.point      = point;
		this.chapterId  = chapterId;
		this.stageId    = stageId;
		this.balanceId  = balanceId;

		// A stage counts as reachable when its flattened StageId is at most one past the player's
		// CurrentMaxStage, so the next uncleared stage also counts.
		this.isPossible = this.StageId <= GameDataManager.Instance.userInfo.CurrentMaxStage + 1;
	}

	public ShortcutData(E_GetPoint point, int chapterId, int balanceId) {
		this.point     = point;
		this.chapterId = chapterId;
		this.balanceId = balanceId;

		this.isPossible = true;
	}

	public E_GetPoint point { get; private set; } // 이동할 화면	
    public int chapterId { get; private set; }
    public int stageId { get; private set; }
    public int balanceId { get; private set; }
    public int heroId { get; set; }
    public bool isPossible { get; set; }

	/// <summary>
	/// Flattens the three ids into one number, in blocks of 70 per balanceId and 10 per chapter.
	/// For example, balanceId 1, chapterId 3 and stageId 5 give 70 + 20 + 5 = 95.
	/// </summary>
	public int StageId { get { return this.balanceId * 70 + (this.chapterId - 1) * 10 + this.stageId; } }

	/// <summary>
	/// Copies only the three location ids; point, heroId and isPossible keep their values.
	/// </summary>
	public void Change(ShortcutData data) {
        this.chapterId = data.chapterId;
        this.stageId   = data.stageId;
        this.balanceId = data.balanceId;
	}
}

public class ShortcutWindow : MonoBehaviour {
    private IReward data;

    private ShortcutData[] shortcutData;

    private bool isNot;

    private readonly int MAX_COUNT = 4;

    private readonly string GO_BUTTON_ENABLE_SPRITENAME = "ui_btn_green_003";
    private readonly string GO_BUTTON_DISABLE_SPRITENAME = "ui_btn_beige_003";

    private readonly Color GO_BUTTON_ENABLE_COLOR = new Color(29f / 255, 115f / 255, 100f / 255);
    private readonly Color GO_BUTTON_DISABLE_COLOR = new Color(135f / 255, 105f / 255, 75f / 255);

    private RewardIconHelper icon;
    private UILabel nameLab;
    private UISprite[] goBtnSpr;
    private UILabel[] goBtnLab;
    private UILabel notLab;

    private LocalizeHelper localHelper;

    public void Init() {
        Transform trans = this.transform;

        this.icon = trans.Find("Icon").GetComponent<RewardIconHelper>();
        this.nameLab = trans.Find("Name").GetComponent<UILabel>();
        this.notLab = trans.Find("Not").GetComponent<UILabel>();

        this.goBtnSpr = new UISprite[MAX_COUNT];
        this.goBtnLab = new UILabel[MAX_COUNT];

        for(int i = 0; i < MAX_COUNT; ++i) {
            this.goBtnSpr[i] = trans.Find(string.Format("Grid/{0}", i)).GetComponent<UISprite>();
            this.goBtnLab[i] = trans.Find(string.Format("Grid/{0}/Label", i)).GetComponent<UILabel>();
        }

        this.localHelper = this.GetComponent<LocalizeHelper>();
    }

    public void ShowWindow(IReward data, bool isNot = false) {
		GameManager.Instance.AddUI(this.CloseEvent, false);

		this.gameObject.SetActive(true);

        this.data = data;
        this.isNot = isNot;

        // The list is kept for GoButtonClick, which indexes it by button slot.
        this.shortcutData = this.data.GetPoint.GetShortcutDataArr();

        this.localHelper.Localize();

        this.Invalidate();
    }

	public void HideWindow() {
		GameManager.Instance.BackUI(true);
	}

    private void CloseEvent() {
		this.gameObject.SetActive(false);
    }

    private void Invalidate() {
        this.icon.Invalidate(this.data.RewardSimple, 0);

        this.nameLab.text = string.Format(LocalizationData.Instance.GetWord(113005), this.data.Name);
        this.notLab.text = string.Format(LocalizationData.Instance.GetWord(113006), this.data.Name);
        this.notLab.enabled = this.isNot;

        for(int i = 0; i < this.MAX_COUNT; ++i) {
            // Entries past MAX_COUNT are never shown, and slots without an entry are hidden.
            // Blocked entries get the beige sprite and the matching outline color.
            if(i < this.shortcutData.Length) {
                this.goBtnSpr[i].gameObject.SetActive(true);

                this.goBtnSpr[i].spriteName = this.shortcutData[i].isPossible ? 
                    this.GO_BUTTON_ENABLE_SPRITENAME : this.GO_BUTTON_DISABLE_SPRITENAME;

                this.goBtnLab[i].text = this.shortcutData[i].GetShortCutName();

                this.goBtnLab[i].effectColor = this.shortcutData[i].isPossible ?
                    this.GO_BUTTON_ENABLE_COLOR : this.GO_BUTTON_DISABLE_COLOR;
            }
            else {
                this.goBtnSpr[i].gameObject.SetActive(false);
            }
        }
    }

    public void CloseButtonClick() {
        this.HideWindow();
    }

    public void GoButtonClick(string _index) {
        int index = int.Parse(_index);
        ShortcutData info = this.shortcutData[index];

		if(info.isPossible == true) {
            if (info.CheckShortcut() == false) {
                return;
            }

            // For a Change destination, the reward's id is passed on as heroId before navigating.
            if(info.point == E_GetPoint.Change) {
                info.heroId = this.data.RewardSimple.rewardId;
            }

            // The current UI is torn down before GoShortcut runs.
            Extensions.DestroyUIForGoShortcut();
            info.GoShortcut();
		}
		else {
			// For example, chapterId 3, stageId 5 and balanceId 0 produce the name from
			// GetStageName(2, -1), then 3-5, then the name of BalanceType value 1 in parentheses.
			string chapter = string.Format("{0} {1}-{2} ({3})", 
                Extensions.GetStageName(info.chapterId - 1, -1), info.chapterId, info.stageId, 
				((BalanceType)(info.balanceId + 1)).ToString()); // 구체적인 스테이지 표시
			string desc = string.Format(LocalizationData.Instance.GetWord(85343), chapter);

			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(desc);
		}
	}
}
