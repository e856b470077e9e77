/*
 * Lets the player pick one hero from a package box attached to a mail and claim it. ShowWindow
 * loads the package's hero list and builds the list view, which fills rows through
 * OnUpdateHeroChoice and counts them through OnGetCountHeroChoice. SelectHero and UnselectHero
 * change the single selected hero and redraw its detail panel. ObtainButtonClick sends the mail
 * and the chosen hero to the server; on success an obtain popup opens, and closing it removes the
 * mail and closes this window. The selected hero's onIngredient flag stays set while it is
 * selected.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroChoiceWindow : MonoBehaviour
{
	public CUIListView heroChoiceListView;

	private LocalizeHelper localHelper;

	private GameObject dataObj;

	private UILabel nameLab;

	private UIGrid gradeGrid;

	private UISprite[] gradeSpr = new UISprite[6];

	private UISprite classSpr;

	private UILabel classLab;

	private UISprite elementSpr;

	private UILabel elementLab;

	private UILabel battlePointLab;

	private UILabel leaderLab;

	private GameObject obtainBtnMaskObj;

	private int packageId;

	private List<global::Hero> heroList;

	private global::Hero selectedHero;

	private MailData mail;

	/// <summary>
	/// Must run once before ShowWindow, because it wires the list view callbacks that the list
	/// rebuild in ShowWindow relies on; HeroChoiceUIManager.Init calls it.
	/// </summary>
	public void Init()
	{
		Transform transform = base.transform;
		this.dataObj = transform.Find("Hero/Data").gameObject;
		this.nameLab = transform.Find("Hero/Data/Name").GetComponent<UILabel>();
		this.gradeGrid = transform.Find("Hero/Data/GradeGrid").GetComponent<UIGrid>();
		for (int i = 0; i < 6; i++)
		{
			this.gradeSpr[i] = transform.Find(string.Format("Hero/Data/GradeGrid/{0}", i)).GetComponent<UISprite>();
		}
		this.classSpr = transform.Find("Hero/Data/Class/Icon").GetComponent<UISprite>();
		this.classLab = transform.Find("Hero/Data/Class/Label").GetComponent<UILabel>();
		this.elementSpr = transform.Find("Hero/Data/Element/Icon").GetComponent<UISprite>();
		this.elementLab = transform.Find("Hero/Data/Element/Label").GetComponent<UILabel>();
		this.battlePointLab = transform.Find("Hero/Data/BattlePoint/Label").GetComponent<UILabel>();
		this.leaderLab = transform.Find("Hero/Data/Leader").GetComponent<UILabel>();
		this.obtainBtnMaskObj = transform.Find("Button/ObtainBtn/Mask").gameObject;
		this.heroChoiceListView.OnUpdateItem = new Action<int, GameObject>(this.OnUpdateHeroChoice);
		this.heroChoiceListView.OnGetItemCount = new Func<int>(this.OnGetCountHeroChoice);
	}

	/// <summary>
	/// LoadHero has to come before Invalidate, because Invalidate(true) reads heroList.Count.
	/// </summary>
	public void ShowWindow(MailData mail, int packageId)
	{
		base.gameObject.SetActive(true);
		this.mail = mail;
		this.packageId = packageId;
		this.LoadHero();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		this.Invalidate(true);
	}

	public void HideWindow()
	{
		NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
		this.ReleaseSelectedHero();
		BaseUIManager<HeroChoiceUIManager>.Instance.DestroyUI();
	}

	private void LoadHero()
	{
		this.heroList = PackageBoxDataHelper.Instance.GetHeroChoiceList(this.packageId);
	}

	/// <summary>
	/// With resetPosition the list is rebuilt, and SetFocus(4) is called only when there are more
	/// than 4 heroes; otherwise existing rows are just refreshed. A selected hero fills the detail
	/// panel and hides the obtain button mask; with no selection the panel is hidden and the mask
	/// shown.
	/// </summary>
	private void Invalidate(bool resetPosition = true)
	{
		if (resetPosition)
		{
			this.heroChoiceListView.Init(resetPosition);
			if (this.heroList.Count > 4)
			{
				this.heroChoiceListView.SetFocus(4);
			}
		}
		else
		{
			this.heroChoiceListView.Refresh();
		}
		if (this.selectedHero != null)
		{
			NonCreateSingleton<GameManager>.Instance.RenderHero(this.selectedHero, false);
			this.nameLab.text = this.selectedHero.Name;
			this.gradeSpr.SetGrade(this.gradeGrid, (int)this.selectedHero.curGrade, (int)this.selectedHero.curTranscend);
			this.classSpr.spriteName = this.selectedHero.Data.eClass.GetBattleStyleSpriteName();
			this.classLab.text = this.selectedHero.Data.eClass.GetBattleStyle();
			this.elementSpr.spriteName = this.selectedHero.elementType.GetElementSpriteName(false);
			this.elementLab.text = this.selectedHero.elementType.GetElement();
			this.battlePointLab.text = this.selectedHero.FightPoint.ToString();
			this.leaderLab.text = string.Format("{0} : {1}", this.selectedHero.GetLeaderName(), this.selectedHero.Data.GetLeaderInfo((int)this.selectedHero.curTranscend));
			this.dataObj.SetActive(true);
			this.obtainBtnMaskObj.SetActive(false);
		}
		else
		{
			this.dataObj.SetActive(false);
			this.obtainBtnMaskObj.SetActive(true);
		}
	}

	/// <summary>
	/// Clears onIngredient on the current hero only; the caller replaces or nulls selectedHero
	/// afterwards.
	/// </summary>
	private void ReleaseSelectedHero()
	{
		if (this.selectedHero != null)
		{
			this.selectedHero.onIngredient = false;
		}
	}

	/// <summary>
	/// Releasing the previous hero first keeps at most one hero flagged by this window;
	/// Invalidate(false) redraws without rebuilding the list.
	/// </summary>
	public void SelectHero(global::Hero h)
	{
		this.ReleaseSelectedHero();
		this.selectedHero = h;
		this.selectedHero.onIngredient = true;
		this.Invalidate(false);
	}

	public void UnselectHero()
	{
		this.ReleaseSelectedHero();
		this.selectedHero = null;
		this.Invalidate(false);
	}

	private void OnUpdateHeroChoice(int index, GameObject go)
	{
		go.GetComponent<HeroChoiceHelper>().RenewSlot(this.heroList[index]);
	}

	/// <summary>
	/// Returns 0 while heroList is null, so the list view asks for no rows before LoadHero has run.
	/// </summary>
	private int OnGetCountHeroChoice()
	{
		if (this.heroList != null)
		{
			return this.heroList.Count;
		}
		return 0;
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}

	/// <summary>
	/// Expects selectedHero to be set, and stops if the inventory check for one hero fails. The
	/// request puts the mail index under key "1" and the hero's uidOfMaster under "2". On success
	/// the update in reply key "1" is applied, and the mail is removed and the window closed only
	/// once the obtain popup calls back.
	/// </summary>
	public void ObtainButtonClick()
	{
		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, true))
		{
			return;
		}
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutInt("1", this.mail.index);
		sFSObject.PutInt("2", this.selectedHero.uidOfMaster);
		Protocol.ReadMailSelectPackageBoxReward.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
				gameUpdateData.Renew(false);
				NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("Selected3starheroComplete");
				BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, gameUpdateData.FirstHero, -1, delegate
				{
					BaseUIManager<GiftUIManager>.Instance.giftWindow.RemoveGift(this.mail);
					this.HideWindow();
				});
			}
		});
	}
}
