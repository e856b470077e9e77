/*
 * Shows a terms and privacy-policy dialog through a static instance that is created on first
 * access. Show runs in one of two modes. In agree mode, two checkboxes toggle a mask over the
 * confirm button, and confirming with both ticked reports true to the callback, logs the event and
 * destroys the dialog. In read-only mode, the checkboxes and mask are hidden, a back event is
 * registered with GameManager, and confirm simply goes back.
 */
using UnityEngine;
using System;
using Script.Data.Enum;

public class ProvisionUIManager : MonoBehaviour {
	private static ProvisionUIManager _instance;
	// 인스턴스 확인 프로퍼티
	public static bool IsInatance {
		get { return _instance != null; }
	}
	// 인스턴스 프로퍼티
	public static ProvisionUIManager Instance {
		// The prefab is instantiated under UIBase.UIROOT, found again with FindObjectOfType and
		// initialized. Init therefore runs only for instances created through this getter.
		get {
			if(_instance == null) {
                NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Provision UI"));

                _instance = FindObjectOfType<ProvisionUIManager>();
                _instance.Init();
			}

			return _instance;
		}
	}

    private UISprite provisionCheckSpr;
    private UISprite policyCheckSpr;

    private GameObject provisionCheckObj;
    private GameObject policyCheckObj;
    private GameObject buttonMask;

    private UILabel buttonLab;

    private GameObject provisionEn;
    private GameObject provisionKr;
    private GameObject policyEn;
    private GameObject policyKr;

    private Action<bool> callback;

    private bool isAgreeButton = true;

    void Awake() {
		// 인스턴스 할당 전 이라면
		if(_instance == null) {
			_instance = this;
			// The dialog survives scene loads; only DestoryUI clears the static reference.
			DontDestroyOnLoad(this);
			return;
		}

		// 이미 다른 인스턴스가 있는 경우
		if(this != _instance) {
			// A second copy destroys its own GameObject and keeps the first.
			Destroy(this.gameObject);
		}
	}

	public void Init() {
		Transform window = transform.Find("Window");

        this.provisionCheckSpr = window.Find("Provision/Agree/On").GetComponent<UISprite>();
        this.policyCheckSpr = window.Find("Policy/Agree/On").GetComponent<UISprite>();

        this.provisionCheckObj = window.Find("Provision/Agree").gameObject;
        this.policyCheckObj = window.Find("Policy/Agree").gameObject;
        this.buttonMask = window.Find("AggreeButton/Mask").gameObject;

        this.buttonLab = window.Find("AggreeButton/Label").GetComponent<UILabel>();

        this.provisionEn = window.Find("Provision/Scroll/en").gameObject;
        this.provisionKr = window.Find("Provision/Scroll/kr").gameObject;
        this.policyEn = window.Find("Policy/Scroll/en").gameObject;
        this.policyKr = window.Find("Policy/Scroll/kr").gameObject;

        // Only the text objects for the current language are activated; the others keep their
        // state from the prefab.
        if(Globals.curLanguage == LanguageType.Korean) {
            this.provisionKr.SetActive(true);
            this.policyKr.SetActive(true);
        }
        else {
            this.provisionEn.SetActive(true);
            this.policyEn.SetActive(true);
        }
	}

    public void DestoryUI() {
        // Clearing the static first lets the next Instance access build a fresh dialog.
        _instance = null;
        Destroy(this.gameObject);
    }

    public void Show(bool _isAgreeButton = true, Action<bool> _callback = null) {
        this.callback = _callback;

        this.isAgreeButton = _isAgreeButton;

        this.provisionCheckObj.SetActive(_isAgreeButton);
        this.policyCheckObj.SetActive(_isAgreeButton);
        this.buttonMask.SetActive(_isAgreeButton);

        if(!this.isAgreeButton) {
            GameManager.Instance.AddUI(this.BackEvent, false);
        
            this.buttonLab.text = LocalizationData.Instance.GetInWord(7);
        }
    }

    private void BackEvent() {
        this.DestoryUI();
    }

    public void ProvisionAgreeButtonClick() {
        this.provisionCheckSpr.enabled = !this.provisionCheckSpr.enabled;
        // The mask covers the confirm button unless both boxes are ticked. For example, with
        // provision ticked and policy not ticked, the mask stays shown.
        this.buttonMask.SetActive(!(this.provisionCheckSpr.enabled && this.policyCheckSpr.enabled));
    }

    public void PolicyAgreeButtonClick() {
        this.policyCheckSpr.enabled = !this.policyCheckSpr.enabled;
        this.buttonMask.SetActive(!(this.provisionCheckSpr.enabled && this.policyCheckSpr.enabled));
    }

    public void ProvisionConfirmButtonClick() {
        if(this.isAgreeButton) {
            if(this.provisionCheckSpr.enabled && this.policyCheckSpr.enabled) {
                if(this.callback != null) {
                    this.callback(true);
                }

                AdbrixManager.Instance.FirstTimeExperience("AgreedonTerms");

                this.DestoryUI();
            }
            else {
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(
					LocalizationData.Instance.GetInWord(13));
            }
        }
        else {
            GameManager.Instance.BackUI(true); // 뒤로 + 팝업
        }
    }

    public void NoButtonClick() {
		if(this.callback != null) {
			this.callback(false);
		}

		GameManager.Instance.BackUI(true); // 뒤로 + 팝업
    }
}
