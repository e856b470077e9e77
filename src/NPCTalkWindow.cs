/*
 * Shows a talk panel for a town NPC. Init caches the name, message and icon widgets, the four
 * button slots and the guide popup, so it must run before any ShowWindow call.
 * ShowWindow(controller, ...) stores the TownNPCController in data and then does one of two
 * things: it calls the controller's instantFuncName, or it activates the panel and runs Invalidate
 * to fill the icon, name, message and buttons from that controller. Button clicks go back to the
 * controller as SendMessage calls by method name. Closing goes through GameManager's UI stack,
 * with CloseEvent as the deactivation callback.
 */
using UnityEngine;
using System;

public class NPCTalkWindow : MonoBehaviour {
	private UILabel nameLab;
	private UILabel msgLab;
    private UITexture iconTex;

    /// <summary>
    /// True when the panel was opened from a controller with buttons. ShowWindow(int, int, int)
    /// sets it false, and in that mode MsgButtonClick hides the window.
    /// </summary>
    private bool isChoice;
    public NPCSelectPopup npcSelectPopup { get; private set; }

    /// <summary>
    /// These are parallel arrays indexed by slot 0 to 3. They match the children Bottom/Button/0 to
    /// 3 and the first four entries of data.buttons.
    /// </summary>
    private UISprite[] buttonSpr = new UISprite[4];
    private UILabel[] buttonLab = new UILabel[4];
    private UISprite[] newSpr = new UISprite[4];

    private readonly string BLUE_BUTTON_SPRITENAME = "ui_btn_blue_003";
    private readonly string RED_BUTTON_SPRITENAME = "ui_btn_red_003";
    private readonly string GREEN_BUTTON_SPRITENAME = "ui_btn_green_003";

    private readonly Color BLUE_BUTTON_COLOR = new Color(38f / 255, 96f / 255, 153f / 255);
    private readonly Color RED_BUTTON_COLOR = new Color(153f / 255, 38f / 255, 38f / 255);
    private readonly Color GREEN_BUTTON_COLOR = new Color(29f / 255, 115f / 255, 100f / 255);

    public TownNPCController data { get; private set; }

    public void Init() {
		Transform trans = this.transform;
		this.nameLab = trans.Find("Bottom/Profile/Name").GetComponent<UILabel>();
		this.msgLab = trans.Find("Bottom/Label").GetComponent<UILabel>();
        this.iconTex = trans.Find("Bottom/Profile/Icon").GetComponent<UITexture>();

        for(int i = 0; i < 4; ++i) {
            this.buttonSpr[i] = trans.Find(string.Format("Bottom/Button/{0}", i)).GetComponent<UISprite>();
            this.buttonLab[i] = trans.Find(string.Format("Bottom/Button/{0}/Label", i)).GetComponent<UILabel>();
            this.newSpr[i] = trans.Find(string.Format("Bottom/Button/{0}/New", i)).GetComponent<UISprite>();
        }

		this.npcSelectPopup = trans.Find("GuidePopup").GetComponent<NPCSelectPopup>();
		this.npcSelectPopup.Init();
    }

	/// <summary>
	/// When isInstantly is true, nothing is registered with GameManager and the panel stays hidden;
	/// the controller's instantFuncName method is invoked instead.
	/// </summary>
	public void ShowWindow(TownNPCController cont, bool isInstantly) {
		if(isInstantly == false) {
			// 동작 확정
			GameManager.Instance.AddUI(CloseEvent, false);
		}

		// 길드 UI 열려 있을 경우
		if(GuildTownUIManager.IsInstance == true) {
		}
		// 마을 UI 가 열려 있을 경우
		else if(TownUIManager.IsInatance == true) {
			// If the town UI is up but its top-menu player info is hidden, the call ends here
			// without storing the controller or showing anything.
			if(TownUIManager.Instance.topMenuWindow.playerInfoObj.activeSelf == false) {
				return;
			}
		}

		this.data = cont;
        this.isChoice = true;

        if (isInstantly == true) {
            this.data.SendMessage(this.data.instantFuncName);
			return;
		} 
			
		this.gameObject.SetActive(true);
		this.Invalidate();
	}

	/// <summary>
	/// The icon still comes from data, the controller stored by an earlier ShowWindow(controller,
	/// ...) call. The name and message come from the given localization indices, and titleId is not
	/// read.
	/// </summary>
	public void ShowWindow(int titleId, int nameIdx, int msgIdx) {
        this.isChoice = false;

		// 동작 확정
		GameManager.Instance.AddUI(CloseEvent, false);

		this.gameObject.SetActive(true);
        
		this.iconTex.ItemIcon(this.data.profileIdx);

        this.nameLab.text = LocalizationData.Instance.GetWord(nameIdx);
        this.msgLab.text = LocalizationData.Instance.GetString(msgIdx);
	}

	/// <summary>
	/// This only asks GameManager to go back. The panel itself is deactivated in CloseEvent, the
	/// callback handed to AddUI.
	/// </summary>
	public void HideWindow() {
		GameManager.Instance.BackUI(true);
	}

	private void CloseEvent() {
        this.gameObject.SetActive(false);
	}

    public void Invalidate() {
        this.iconTex.ItemIcon(this.data.profileIdx);

        this.nameLab.text = LocalizationData.Instance.GetWord(this.data.nameIdx);

        if (this.data.msgType == TownNPCController.NPCMsgType.RandomMulti) {
            // The integer overload of Random.Range excludes its upper bound. With startMsgIdx 100
            // and endMsgIdx 103, the message is one of 100, 101 or 102.
            int randMask = UnityEngine.Random.Range(this.data.startMsgIdx, this.data.endMsgIdx);
            this.msgLab.text = LocalizationData.Instance.GetString(randMask);
        }
        else if(this.data.msgType == TownNPCController.NPCMsgType.Single ||
            this.data.msgType == TownNPCController.NPCMsgType.Instantly) {
            this.msgLab.text = LocalizationData.Instance.GetString(this.data.msgIdx);
        }

        // 버튼 목록 초기화
        for(int i = 0; i < 4; ++i) {
            TownNPCController.NPCButtonInfo info = this.data.buttons[i];

            // A None slot is hidden and keeps its old label and sprite.
            if(info.type == TownNPCController.NPCButtonType.None) {
                this.buttonSpr[i].gameObject.SetActive(false);
                continue;
            }

            this.buttonSpr[i].gameObject.SetActive(true);
            this.buttonLab[i].text = LocalizationData.Instance.GetWord(info.nameIdx);

            switch(info.type) {
                case TownNPCController.NPCButtonType.Blue:
                    this.buttonSpr[i].spriteName = this.BLUE_BUTTON_SPRITENAME;
                    this.buttonLab[i].effectColor = this.BLUE_BUTTON_COLOR;
                break;
                case TownNPCController.NPCButtonType.Green:
                    this.buttonSpr[i].spriteName = this.GREEN_BUTTON_SPRITENAME;
                    this.buttonLab[i].effectColor = this.GREEN_BUTTON_COLOR;
                break;
                case TownNPCController.NPCButtonType.Red:
                    this.buttonSpr[i].spriteName = this.RED_BUTTON_SPRITENAME;
                    this.buttonLab[i].effectColor = this.RED_BUTTON_COLOR;
                break;
            }
        }

		// New 연출 처리 (미렌아줌마에 종속됨)
		for(int i = 0; i < 4; ++i) {
			this.newSpr[i].enabled = false;
		}

		if(this.data.type == TownNPCController.NPCType.Explore) {
			this.newSpr[1].enabled = GameDataManager.Instance.OnNewDispatch();
			this.newSpr[2].enabled = GameDataManager.Instance.OnNewTraining();
		}
    }

    public void ButtonClick(string _index) {
        // The index arrives as text from the button event. int.Parse throws on non-numeric text,
        // and an index past the end of data.buttons throws on the lookup.
        int index = int.Parse(_index);
        this.data.SendMessage(this.data.buttons[index].functionName);
	}

    public void MsgButtonClick() {
        // In choice mode, a click on the message does nothing; the response comes from the
        // buttons.
        if(this.isChoice == false) {
            this.HideWindow();
            return;
        }
    }
}
