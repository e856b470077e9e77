/*
 * Announces a spoon level. ShowWindow registers the close callback, writes the title and sets the
 * five spoon sprites for the level, re-lays out the grid and turns the reward effect on. A
 * coroutine keeps the close button inert for the first half second.
 */
using UnityEngine;
using System.Collections;

public class SpoonLevelPopup : MonoBehaviour {
	private LocalizeHelper localHelper;

	private UILabel nameLab;
	private UIGrid grid;
	private UISprite[] spoonSpr = new UISprite[5];
	private GameObject effectObj;

    private bool canClick;

	public void Init() {
		Transform trans = this.transform;

		this.nameLab = trans.Find("Window/Name").GetComponent<UILabel>();
		this.grid = trans.Find("Window/Spoon").GetComponent<UIGrid>();

		for(int i = 0; i < 5; ++i) {
			this.spoonSpr[i] = trans.Find(
				string.Format("Window/Spoon/{0}", i)).GetComponent<UISprite>();
		}

		this.effectObj = trans.Find("Window/RewardEffect").gameObject;

		this.localHelper = this.GetComponent<LocalizeHelper>();
	}

    public void ShowWindow(int spoonLevel) {
        GameManager.Instance.AddUI(CloseEvent, false);

        this.effectObj.SetActive(false);
        this.gameObject.SetActive(true);

        // canClick stays false until touchCool finishes, so close clicks within the first 0.5
        // seconds are ignored.
        this.StartCoroutine(this.touchCool());

		this.localHelper.Localize();
		this.nameLab.text = string.Format(this.localHelper.GetWord(0), spoonLevel);

		// 스푼 아이콘 설정
		Extensions.SetSpoonSpriteByBig(this.spoonSpr, spoonLevel);

		// Setting repositionNow makes NGUI's UIGrid rearrange its children on its next update.
		this.grid.repositionNow = true;
		this.effectObj.SetActive(true);
    }

    private void CloseEvent() {
		this.gameObject.SetActive(false);
    }

    public void CloseButtonClick() {
        if(this.canClick == false) {
            return;
        }

        GameManager.Instance.BackUI(true);
    }

    private IEnumerator touchCool() {
        this.canClick = false;
        yield return new WaitForSeconds(0.5f);

        this.canClick = true;
    }
}
