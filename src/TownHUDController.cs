/*
 * Manages a floating name plate for a town player or NPC. Init records the type and the object's
 * Anchors/HUD child, pulls a HUD instance from HUDManager, finds its widgets by child path and
 * anchors it to that child so it follows the character. Public setters then change the title,
 * name, grade, sponsor icons, quest mark, talk bubbles, dispatch text, gauge and a timed emoticon.
 * Init must run before any setter, because every widget reference is null until CreateTownHUD
 * fills it. RemoveHUD recycles the instance.
 */
using UnityEngine;
using System.Collections;

public class TownHUDController : MonoBehaviour {
	private static readonly Color PLAYER_TITLE_COLOR = new Color (1f, 0.73f, 0f, 1f);
	/// <summary>
	/// Color32 divides each byte by 255, so the NPC title colour is about (0.76, 1, 0.21, 1).
	/// </summary>
	private static readonly Color NPC_TITLE_COLOR = new Color32 (194, 255, 53, 255);
	
	private TownHUDType type;
	
	private Transform cachedTran;
	private Transform anchorTran;
	private Transform hudTran;
	private UILabel titleLab;
	private UILabel nameLab;
	private UISlider buffGageSli;
	private UITexture reputationTex;
	private UILabel reputationLab;
	private UITexture emoticonTex;
	private UISprite questSpr;
	private GameObject talkObj;
	private Animation talkAnim;
	private GameObject openworldTalkObj;
	private UISprite gradeSpr;
	private UILabel gradeLab;
	private GameObject enterContentObj;
	private UISprite enterContentIcon;
	private GameObject dispatchObj;
	private UILabel dispatchLab;

	/// <summary>
	/// Filled from the children Sponser/0 to Sponser/4; the loops in CreateTownHUD and SetName
	/// hard-code 5 to match this length.
	/// </summary>
	private UISprite[] sponserSpr = new UISprite[5];

	public void Init (TownHUDType t) {
		type = t;
		cachedTran = transform;
		anchorTran = transform.Find ("Anchors/HUD").transform;
		CreateTownHUD ();
	}

	private void OnDestroy() {
		Resources.UnloadAsset(emoticonTex.mainTexture);
	}
	
	private void CreateTownHUD () {
		hudTran			= HUDManager.instance.InstantiateTownHUD ();
		titleLab		= hudTran.Find ("Title").GetComponent <UILabel> ();
		nameLab			= hudTran.Find ("Name").GetComponent <UILabel> ();
		buffGageSli		= hudTran.Find ("Gage").GetComponent <UISlider> ();
		// The gauge starts hidden until ActiveGage(true) is called.
		ActiveGage (false);
		reputationTex	= hudTran.Find ("Reputation").GetComponent <UITexture> ();
		reputationLab	= hudTran.Find ("Reputation/Label").GetComponent <UILabel> ();
		emoticonTex		= hudTran.Find ("Emoticon").GetComponent <UITexture> ();
		questSpr		= hudTran.Find ("Quest").GetComponent <UISprite> ();
		talkObj			= hudTran.Find ("Talk").gameObject;
		talkAnim		= hudTran.Find ("Talk/Anim").GetComponent <Animation> ();
		openworldTalkObj = hudTran.Find("OpenWorldTalk").gameObject;
		gradeSpr		= hudTran.Find ("Grade").GetComponent <UISprite> ();
		gradeLab		= hudTran.Find ("Grade/Label").GetComponent <UILabel> ();
		// Grade stays hidden until SetName receives a grade other than -1.
		gradeSpr.gameObject.SetActive (false);
		enterContentObj = hudTran.Find("EnterContent").gameObject;
		enterContentIcon = hudTran.Find("EnterContent/Icon").GetComponent<UISprite>();

		// Reputation is hidden for both types and shown again by SetTitle(int); any other type
		// keeps the prefab's colour and visibility.
		switch (type) {
			case TownHUDType.Player:
				titleLab.color = PLAYER_TITLE_COLOR;
				reputationTex.gameObject.SetActive (false);
				break;
				
			case TownHUDType.NPC:
				titleLab.color = NPC_TITLE_COLOR;
				reputationTex.gameObject.SetActive (false);
				break;
		}

		for (int i = 0; i < 5; i++)
			sponserSpr[i] = hudTran.Find(string.Format("Sponser/{0}", i)).GetComponent<UISprite>();

		dispatchObj = hudTran.Find("Dispatch").gameObject;
		dispatchLab = hudTran.Find("Dispatch/Back/Label").GetComponent<UILabel>();

		UIWidget widget = hudTran.GetComponent <UIWidget> ();
		widget.SetAnchor (anchorTran);
		// NGUI hides the widget while its anchor is off screen.
		widget.hideIfOffScreen = true;
	}

	public void RenewHUD() {

	}
	
	/// <summary>
	/// Toggles only when the state actually changes, so talkAnim restarts only on a real show. The
	/// open-world bubble has no animation. The talkObj check also covers openworldTalkObj, since
	/// CreateTownHUD sets both together.
	/// </summary>
	public void SetActiveTalk (bool active, bool isOpenWorld) {
		if (talkObj != null) {
			if (active) {
				if (isOpenWorld) {
					if(!openworldTalkObj.activeSelf) {
						openworldTalkObj.SetActive(true);			
					}
				} else {
					if (!talkObj.activeSelf) {
						talkObj.SetActive (true);
						talkAnim.Play ();
					}
				}
			} else {
				if (isOpenWorld) {
					if(openworldTalkObj.activeSelf) {
						openworldTalkObj.SetActive(false);
					}
				} else {
					if (talkObj.activeSelf) {
						talkObj.SetActive (false);
						talkAnim.Stop ();
					}
				}
			}
		}
	}
	
	public void RemoveHUD () {
		hudTran.gameObject.Recycle ();
	}

	/// <summary>
	/// An id of 0 means no reputation. Any other id picks both the icon and the localized word.
	/// </summary>
	public void SetTitle (int reputationId) {
		if (reputationId == 0) {
			reputationTex.gameObject.SetActive (false);
		} else {
			reputationTex.gameObject.SetActive (true);
			reputationTex.ItemIcon (reputationId);
			reputationLab.text = LocalizationData.Instance.GetWord (reputationId);
		}
	}

	public void Invalidate_Sponser(int level) {
		sponserSpr.SetSpoonSprite (level, true);
	}

	public void SetActiveQuest (bool active) {
		questSpr.enabled = active;
	}

	public void SetTitle (string str) {
		titleLab.text = str;
	}

	/// <summary>
	/// This overload also hides all five sponsor sprites, while the longer overload leaves them
	/// alone unless it is given a sponsor level.
	/// </summary>
	public void SetName(string str) {
		nameLab.text = str;
		for (int i = 0; i < 5; i++)
			sponserSpr[i].enabled = false;
	}

	/// <summary>
	/// -1 marks an omitted value. For example, guild "Abc" and name "Bob" give "[FFE400][Abc][-]
	/// Bob": NGUI's [FFE400] colours the bracketed guild and [-] restores the colour before the
	/// name.
	/// </summary>
	public void SetName (string guildName, string name, int grade = -1, int transcend = -1, int sponserLevel = -1) {
		if(grade != -1) {
			gradeSpr.gameObject.SetActive(true);
			gradeLab.text = grade.ToString();
			gradeSpr.spriteName = Extensions.GetTranscendSpriteName(transcend);
		}
		if (string.IsNullOrEmpty(guildName))
			nameLab.text = name;
		else
			nameLab.text = string.Format ("[FFE400][{0}][-] {1}", guildName, name);

		if(sponserLevel != -1) {
			Invalidate_Sponser(sponserLevel);
		}
	}

	public void ShowDispatch(int index) {
		if(dispatchObj != null) {
			dispatchLab.text = LocalizationData.Instance.GetWord(index);
			dispatchObj.SetActive(true);
		}
	}

	public void HideDispatch() {
		if(dispatchObj != null)
			dispatchObj.SetActive(false);
	}

	public void SetGage (float value) {
		buffGageSli.value = value;
	}

	public void ActiveGage (bool isActive) {
		buffGageSli.gameObject.SetActive (isActive);
	}
	
	public void ShowEmoticon (int index) {
		// The icon name appends the index, so 3 gives "Emoticon3". The coroutine then shows it for
		// 3 seconds.
		emoticonTex.ItemIcon (string.Format ("Emoticon{0}", index));
		StartCoroutine (C_Emoticon ());
	}
	
	private IEnumerator C_Emoticon () {
		emoticonTex.enabled = true;
		yield return new WaitForSeconds (3f);
		emoticonTex.enabled = false;
	}

	public void SetEnterContent(bool isActive, int index = 0) {
		enterContentObj.SetActive(isActive);
		if(isActive) {
			// Index 0 selects the adventure icon, 11 the open-world icon, and any other value the
			// challenge icon. The sprite changes only when the object is being shown.
			if(index == 0)
				enterContentIcon.spriteName = "ui_btn_mode_adventure";
			else if (index == 11)
				enterContentIcon.spriteName = "ui_btn_mode_openworld";
			else
				enterContentIcon.spriteName = "ui_btn_mode_challenge";
		}
	}
}
