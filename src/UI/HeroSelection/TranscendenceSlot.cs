/*
 * Shows a hero's next transcendence step and sends the transcend request. The screen lists owned
 * counts for five element stones, the stone and currency cost, and six basic stats before and
 * after the step. Invalidate is the entry point: it stores the hero, builds UI references once
 * through Init, and then calls RenewTransState before RenewTransStone, because RenewTransStone
 * reads the stone that RenewTransState sets. The button handlers depend on the hero, stone and
 * isAmple values left by the last Invalidate. After a successful server reply, the selection
 * window, the hero window and, for a leader, the multiplayer hero are rebuilt from the returned
 * update.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace UI.HeroSelection
{
	public class TranscendenceSlot : MonoBehaviour
	{
		/// <summary>
		/// These four stone arrays run in parallel: index j holds grid cell "StoneGrid/j" and the
		/// stone for element value j+1.
		/// </summary>
		private UILabel[] stoneCountLab = new UILabel[5];
		private GameObject[] stoneOnObj = new GameObject[5];
		private UISprite[] stoneSpr = new UISprite[5];
		private ItemInfoData[] TranscendenceStone = new ItemInfoData[5];
		private TranscendenceSlot.StatDescSlot[] statDesc = new TranscendenceSlot.StatDescSlot[6];
		private UILabel stateLab;
		/// <summary>
		/// True when the owned count of the hero's element stone reaches ReqTranscendStone. It is
		/// set only while the hero is below the maximum transcendence count.
		/// </summary>
		private bool isAmple;
		private Hero hero;
		private Pet pet;
		private bool _init;
		private LocalizeHelper localHelper;
		private ItemInfoData stone;
		private UISprite stoneIconSpr;
		private UILabel stoneIconLab;
		private UILabel curStoneCountLab;
		private UISprite stoneCostSpr;
		private UILabel stoneCostLab;
		private UILabel goldCostLab;
		private UILabel buttonLab;
		private GameObject buttonMask;
		private UILabel baseTitleLab;
		private UILabel nextTitleLab;
		private GameObject nextRender;
        private EventData HeroEvent;

		/// <summary>
		/// The _init guard makes repeated Invalidate calls look up the children only once.
		/// </summary>
		private void Init()
		{
			if (this._init)
			{
				return;
			}
			this._init = true;
			Transform transform = base.transform;
			this.stoneCostSpr = transform.Find("Bottom/Cost/Stone").GetComponent<UISprite>();
			this.stoneCostLab = transform.Find("Bottom/Cost/Stone/Label").GetComponent<UILabel>();
			this.goldCostLab = transform.Find("Bottom/Cost/Gold/Label").GetComponent<UILabel>();
			this.buttonLab = transform.Find("Bottom/SynthesisButton/Label").GetComponent<UILabel>();
			this.buttonMask = transform.Find("Bottom/SynthesisButton/Mask").gameObject;
			for (int i = 0; i < 6; i++)
			{
				this.statDesc[i] = new TranscendenceSlot.StatDescSlot();
				this.statDesc[i].Init(transform.Find(string.Format("StatInfo/{0}", i)));
			}
			for (int j = 0; j < 5; j++)
			{
				this.stoneCountLab[j] = transform.Find(string.Format("StoneGrid/{0}/Label", j)).GetComponent<UILabel>();
				this.stoneOnObj[j] = transform.Find(string.Format("StoneGrid/{0}/On", j)).gameObject;
				this.stoneSpr[j] = transform.Find(string.Format("StoneGrid/{0}/Icon", j)).GetComponent<UISprite>();
				// Element values are offset by one from cell indexes. For example, cell 0 loads
				// the stone for element value 1 and uses the sprite "ui_icon_money_tstone_001".
				this.TranscendenceStone[j] = this.GetStoneData(Constant.ToEnum<E_ElementType>(j + 1));
				this.stoneSpr[j].spriteName = this.GetStoneSpriteName(Constant.ToEnum<E_ElementType>(j + 1), true);
			}
			this.baseTitleLab = transform.Find("BaseTitle").GetComponent<UILabel>();
			this.nextTitleLab = transform.Find("NextTitle").GetComponent<UILabel>();
			this.nextRender = transform.Find("Next").gameObject;
			this.localHelper = base.GetComponent<LocalizeHelper>();
			this.localHelper.Localize();
		}

		/// <summary>
		/// The "On" marker appears only on the cell whose stone ID matches this.stone, which is the
		/// hero's element stone chosen in RenewTransState.
		/// </summary>
		private void RenewTransStone()
		{
			for (int i = 0; i < 5; i++)
			{
				this.stoneCountLab[i].text = this.TranscendenceStone[i].GetItemCount().ToString();
				this.stoneOnObj[i].SetActive(this.stone.ID == this.TranscendenceStone[i].ID);
			}
		}

		/// <summary>
		/// When the hero is at BasisType.TRANS_MAX_COUNT, both stat columns and both titles show
		/// the current values. In that case the cost labels, button text and mask keep whatever
		/// they showed before.
		/// </summary>
		private void RenewTransState(int curTrans, E_ElementType element, int useGold)
		{
			this.stone = this.GetStoneData(element);
			if (curTrans == BasisType.TRANS_MAX_COUNT.GetInt(-1))
			{
				this.statDesc[0].Invalidate(E_StatType.HP, (int)this.hero.basicHp, (int)this.hero.basicHp);
				this.statDesc[1].Invalidate(E_StatType.Att, (int)this.hero.basicAtt, (int)this.hero.basicAtt);
				this.statDesc[2].Invalidate(E_StatType.Dex, (int)this.hero.basicDex, (int)this.hero.basicDex);
				this.statDesc[3].Invalidate(E_StatType.Hit, (int)this.hero.basicHit, (int)this.hero.basicHit);
				this.statDesc[4].Invalidate(E_StatType.Avoid, (int)this.hero.basicAvoid, (int)this.hero.basicAvoid);
				this.statDesc[5].Invalidate(E_StatType.Speed, (int)this.hero.basicSpeed, (int)this.hero.basicSpeed);
				this.baseTitleLab.text = string.Format("{0} +{1}", LocalizationData.Instance.GetWord(84156), curTrans);
				this.nextTitleLab.text = string.Format("{0} +{1}", LocalizationData.Instance.GetWord(84156), curTrans);
			}
			else
			{
				int reqTranscendStone = this.hero.ReqTranscendStone;
				this.stoneCostSpr.spriteName = this.GetStoneSpriteName(element, true);
				// For example, owning 12 stones against a requirement of 10 sets isAmple and shows
				// "12/10" with the first colour tag. Owning 8 uses the second tag instead.
				if (ItemDataHelper.Instance.GetItem(this.stone.ID) >= reqTranscendStone)
				{
					this.isAmple = true;
				}
				else
				{
					this.isAmple = false;
				}
				if (this.isAmple)
				{
					this.stoneCostLab.text = string.Format("[FFD400]{0:n0}[-][FFFFFF]/{1:n0}[-]", ItemDataHelper.Instance.GetItem(this.stone.ID), reqTranscendStone);
				}
				else
				{
					this.stoneCostLab.text = string.Format("[FF0000]{0:n0}[-][FFFFFF]/{1:n0}[-]", ItemDataHelper.Instance.GetItem(this.stone.ID), reqTranscendStone);
				}
				if (GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= useGold)
				{
					this.goldCostLab.text = string.Format("[FFD400]{0:n0}[-]", useGold);
				}
				else
				{
					this.goldCostLab.text = string.Format("[FF0000]{0:n0}[-]", useGold);
				}
				// The mask is hidden only when both the stone count and the RewardDataType.Segel
				// balance cover the cost, so either shortage keeps the button masked.
				if (this.isAmple && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= useGold)
				{
					this.buttonMask.SetActive(false);
				}
				else
				{
					this.buttonMask.SetActive(true);
				}
				this.buttonLab.text = string.Format("{0} {1}", curTrans + 1, LocalizationData.Instance.GetWord(110014));
				// The right-hand column comes from the DeepCopy result after its curTranscend is
				// raised by one and RenewBasicStat recalculates it. The left-hand column reads
				// this.hero's own stats.
				Hero hero = this.hero.DeepCopy();
				hero.curTranscend += 1;
				hero.RenewBasicStat();
				this.statDesc[0].Invalidate(E_StatType.HP, (int)this.hero.basicHp, (int)hero.basicHp);
				this.statDesc[1].Invalidate(E_StatType.Att, (int)this.hero.basicAtt, (int)hero.basicAtt);
				this.statDesc[2].Invalidate(E_StatType.Dex, (int)this.hero.basicDex, (int)hero.basicDex);
				this.statDesc[3].Invalidate(E_StatType.Hit, (int)this.hero.basicHit, (int)hero.basicHit);
				this.statDesc[4].Invalidate(E_StatType.Avoid, (int)this.hero.basicAvoid, (int)hero.basicAvoid);
				this.statDesc[5].Invalidate(E_StatType.Speed, (int)this.hero.basicSpeed, (int)hero.basicSpeed);
				this.baseTitleLab.text = string.Format("{0} +{1}", LocalizationData.Instance.GetWord(84156), curTrans);
				this.nextTitleLab.text = string.Format("{0} +{1}", LocalizationData.Instance.GetWord(84156), curTrans + 1);
			}
		}

		/// <summary>
		/// Maps each listed element to a fixed cell index: Dark 0, Fire 1, Ice 2, Nature 3, Light
		/// 4. Any other element falls back to cell 0.
		/// </summary>
		private int GetStoneIdbyElement(E_ElementType element)
		{
			switch (element)
			{
			case E_ElementType.Att_Dark:
				return this.TranscendenceStone[0].ID;
			case E_ElementType.Att_Fire:
				return this.TranscendenceStone[1].ID;
			case E_ElementType.Att_Ice:
				return this.TranscendenceStone[2].ID;
			case E_ElementType.Att_Nature:
				return this.TranscendenceStone[3].ID;
			case E_ElementType.Att_Light:
				return this.TranscendenceStone[4].ID;
			default:
				return this.TranscendenceStone[0].ID;
			}
		}

		/// <summary>
		/// For example, an element value of 3 gives "ui_icon_money_tstone_003" when small and
		/// "ui_img_tstone_003" otherwise.
		/// </summary>
		private string GetStoneSpriteName(E_ElementType element, bool isSmall)
		{
			if (isSmall)
			{
				return string.Format("ui_icon_money_tstone_00{0}", Constant.ToInt(element));
			}
			return string.Format("ui_img_tstone_00{0}", Constant.ToInt(element));
		}

		private ItemInfoData GetStoneData(E_ElementType element)
		{
			return ItemDataHelper.Instance.GetItemData(eItemType.TranscendenceStone, Constant.ToInt(element));
		}

		public void Invalidate(Hero mHero)
		{
			this.hero = mHero;
			this.Init();
            HeroEvent = EventDataHelper.Instance.GetEventData(GameEventType.Hero_Trans);
			// RenewTransState must run before RenewTransStone, since it assigns this.stone, which
			// RenewTransStone compares against each cell.
			this.RenewTransState((int)mHero.curTranscend, mHero.Data.elementType, mHero.GetTranscendenceCoin());
			this.RenewTransStone();
		}

		/// <summary>
		/// The checks run in order: maximum reached, too few stones, then the currency check
		/// through HaveGoodsPointAndShopPopup. Each failed check stops the flow before the
		/// confirmation popup.
		/// </summary>
		public void TranscendHeroButtonClick()
		{
			PopupData popupData = null;
			if (this.hero.curTranscend == BasisType.TRANS_MAX_COUNT.GetInt(-1))
			{
				BasisPopupUIManager.Instance.ShowMessagePopup(83116);
				return;
			}
            if (!this.isAmple)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83117);
                return;
            }
            if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, this.hero.GetTranscendenceCoin()))
			{
				return;
			}
			// The fight point is saved before the request is sent, and ShowFightPointChange runs
			// later inside the obtain window callback.
			GameDataManager.Instance.SaveBeforeFightPoint(false);
			popupData = LocalizationData.Instance.GetPopupWord(83035);
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupData.title, popupData.info, popupData.pivot, delegate(bool isYes)
			{
				if (isYes)
				{
					SFSObject sFSObject = SFSObject.NewInstance();
					// The request carries only the hero's NetID under key "1". The reply's update
					// data is also read from key "1".
					sFSObject.PutInt("1", (int)this.hero.NetID);
					Protocol.HeroTranscend.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
					{
						if (isSuccess)
						{
							GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
							gameUpdateData.Renew(false);
							// The hero is re-fetched from HeroDataHelper by the netId of the first
							// updated hero, so all later refreshes use the record produced by
							// gameUpdateData.Renew.
							this.hero = HeroDataHelper.Instance.GetHero(gameUpdateData.updateData.heroDatas[0].netId);
							BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(this.hero, false);
							// The quest point, the fight-point display and the achievement unlock
							// all wait inside the callback passed to the obtain window.
							BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Transcend, this.hero, (int)this.hero.curGrade, delegate
							{
								QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroTranscend, 1, 0, false);
								GameDataManager.Instance.ShowFightPointChange(true, false);
                                NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
							});
							BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero = this.hero;
							if (BaseUIManager<HeroUIManager>.IsInstance)
							{
								BaseUIManager<HeroUIManager>.Instance.window.HeroRefrash(false);
							}
							BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invaildate_Protfile();
							BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invalidate_Tab(false);
							// For a hero with isLeaderOn, the player's MultiCharDatas entry, keyed
							// by the user ID, is passed to CreateHeroMine.
							if (this.hero.isLeaderOn)
							{
								NonCreateSingleton<MultiManager>.Instance.CreateHeroMine(NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[GameDataManager.Instance.userInfo.ID]);
							}
						}
						else
						{
							LocalizationData.Instance.GetSeverErrorToString(code, result);
						}
					});
				}
			}, 0, false, string.Empty);
		}

		public void ItemIconButtonClick()
		{
			int reqTranscendStone = this.hero.ReqTranscendStone;
			int item = ItemDataHelper.Instance.GetItem(this.stone.ID);
			// flag is true when the owned stones fall short of the requirement, and the shortcut
			// window receives it.
			bool flag = item < reqTranscendStone;
			BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.TranscendenceStone, Constant.ToInt(this.hero.elementType)), flag);
		}

		public void StoneIconButtonClick(string _index)
		{
			// _index is the grid cell number as text, and int.Parse throws on non-numeric input.
			// For example, "2" opens the stone with key 3, matching the j+1 offset used in Init.
			int num = int.Parse(_index);
			BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.TranscendenceStone, num + 1), false);
		}

		/// <summary>
		/// Holds one row of the stat table: the stat name, the value before the step and the value
		/// after it.
		/// </summary>
		public class StatDescSlot
		{
			private UILabel nameLab;

			private UILabel statLab;

			private UILabel plusLab;

			public void Init(Transform t)
			{
				this.nameLab = t.Find("Name").GetComponent<UILabel>();
				this.statLab = t.Find("Stat").GetComponent<UILabel>();
				this.plusLab = t.Find("Plus").GetComponent<UILabel>();
			}

			/// <summary>
			/// Both values are printed with "{0:0}", which rounds them to whole numbers.
			/// RenewTransState passes the full stat after the next step as plusValue.
			/// </summary>
			public void Invalidate(E_StatType stat, float totalValue, float plusValue)
			{
				this.nameLab.text = StatTypeExtensions.ToString(stat);
				this.statLab.text = string.Format("{0:0}", totalValue);
				this.plusLab.text = string.Format("{0:0}", plusValue);
			}
		}
	}
}
