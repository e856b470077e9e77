/*
 * Shows one list row holding a pair of summon offers, sType1 and sType2. Invalidate picks the coin
 * or ruby layout from the first offer's cost type, then fills the texts, background texture,
 * prices and sale markers; hero and equipment prices are scaled by the event multiplier. The two
 * button handlers pass their offer to summon. summon checks inventory space and price, asks for
 * confirmation, sends the Gasha request, renews game data from the reply and shows results
 * according to the summon type. If the reply includes a new gate gauge, it also refreshes the
 * summon window's grade display.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class SummonBanner : MonoBehaviour
{
	[SerializeField]
	private UITexture backBanner;

	private bool isSpecial;

	private GameObject coinBanner;

	private GameObject rubyBanner;

	private GameObject banner;

	private GameObject sale1;

	private GameObject sale2;

	private GashaSummonStone sType1;

	private GashaSummonStone sType2;

	private GameObject eventObj;

	private bool isInit;

	/// <summary>
	/// Guarded because the list view calls Invalidate repeatedly on reused rows; the lookups are
	/// done only once.
	/// </summary>
	private void Init()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;
		coinBanner = transform.Find("NormalSummon").gameObject;
		rubyBanner = transform.Find("RubySummon").gameObject;
		// Replaces any serialized texture reference with this object's own UITexture.
		backBanner = GetComponent<UITexture>();
		sale1 = transform.Find("RubySummon/sptButton1/Sale").gameObject;
		sale2 = transform.Find("RubySummon/sptButton2/Sale").gameObject;
		eventObj = transform.Find("Event").gameObject;
	}

	public void Invalidate(GashaSummonStone gs1, GashaSummonStone gs2)
	{
		sType1 = gs1;
		sType2 = gs2;
		Init();
		// The layout is chosen from the first offer only; the second offer's cost type is not
		// consulted.
		isSpecial = sType1.needReward.type == RewardDataType.Ruby;
		coinBanner.SetActive(!isSpecial);
		rubyBanner.SetActive(isSpecial);
		banner = isSpecial ? rubyBanner : coinBanner;

		Transform bannerRoot = banner.transform;
		bannerRoot.Find("lblTitle").GetComponent<UILabel>().text = LocalizationData.Instance.GetWord(sType1.desc_01);
		bannerRoot.Find("lblSubTitle").GetComponent<UILabel>().text = LocalizationData.Instance.GetWord(sType1.desc_02);
		transform.Find("lblDesc").GetComponent<UILabel>().text = LocalizationData.Instance.GetWord(sType1.desc_03);
		// The texture name pads group_no to three digits, e.g. group 7 loads
		// "ui_slot_summons_007".
		backBanner.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("ui_slot_summons_{0:000}", sType1.group_no));

		// The shown count includes bonus boxes, e.g. 10 random plus 1 bonus gives 11.
		bannerRoot.Find("sptButton1/lblDesc").GetComponent<UILabel>().text = string.Format(LocalizationData.Instance.GetWord(84992), sType1.random_box_count + sType1.bonus_rand_box_count);
		bannerRoot.Find("sptButton1/sptGoods").GetComponent<UISprite>().spriteName = sType1.needReward.RewardId.SystemItemSpriteName();
		bannerRoot.Find("sptButton2/lblDesc").GetComponent<UILabel>().text = string.Format(LocalizationData.Instance.GetWord(84992), sType2.random_box_count + sType2.bonus_rand_box_count);
		bannerRoot.Find("sptButton2/sptGoods").GetComponent<UISprite>().spriteName = sType2.needReward.RewardId.SystemItemSpriteName();

		UILabel countLab1 = bannerRoot.Find("sptButton1/lblCount").GetComponent<UILabel>();
		UILabel countLab2 = bannerRoot.Find("sptButton2/lblCount").GetComponent<UILabel>();
		if (sType1.gasha_type == (int)gashaType.SummonHero)
		{
			// The price is multiplied by the event float and truncated toward zero, e.g. 15 × 0.9
			// = 13.5 shows as 13.
			countLab1.text = string.Format("{0}", (int)(sType1.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.HeroSummon)));
			countLab2.text = string.Format("{0}", (int)(sType2.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.HeroSummon)));
			sale1.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.HeroSummon));
			sale2.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.HeroSummon));
		}
		else if (sType1.gasha_type == (int)gashaType.SummonEquip)
		{
			countLab1.text = string.Format("{0}", (int)(sType1.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.EquipSummon)));
			countLab2.text = string.Format("{0}", (int)(sType2.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.EquipSummon)));
			sale1.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.EquipSummon));
			sale2.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.EquipSummon));
		}
		else
		{
			countLab1.text = string.Format("{0}", sType1.needReward.count);
			countLab2.text = string.Format("{0}", sType2.needReward.count);
			sale1.SetActive(false);
			sale2.SetActive(false);
		}
		eventObj.SetActive(sType1.isEvent.ToBool(0));
	}

	public void SummonType1()
	{
		summon(sType1);
	}

	public void SummonType2()
	{
		summon(sType2);
	}

	private void summon(GashaSummonStone summon)
	{
		// boxCount drives the inventory check; SummonItem has no case here, so it skips the space
		// check.
		int boxCount = summon.random_box_count + summon.bonus_rand_box_count;
		switch ((gashaType)summon.gasha_type)
		{
		case gashaType.SummonHero:
			if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, boxCount, true))
			{
				return;
			}
			break;
		case gashaType.SummonEquip:
		case gashaType.ShekelEtc:
			if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, boxCount, true))
			{
				return;
			}
			break;
		}

		// This uses the same formula as Invalidate, so the checked price equals the price on the
		// button.
		int price;
		if (summon.gasha_type == (int)gashaType.SummonHero)
		{
			price = (int)(summon.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.HeroSummon));
		}
		else if (summon.gasha_type == (int)gashaType.SummonEquip)
		{
			price = (int)(summon.needReward.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.EquipSummon));
		}
		else
		{
			price = summon.needReward.count;
		}
		// Aborts the summon when the goods check returns false.
		if (!summon.needReward.HaveGoodsPointAndShopPopup(summon.needReward.RewardId, price))
		{
			return;
		}

		PopupData msg = LocalizationData.Instance.GetPopupWord(84933);
		string countText = string.Format(LocalizationData.Instance.GetWord(84992), boxCount);
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(msg.title, string.Format(msg.info, countText), UIWidget.Pivot.Center, delegate(bool isYes)
		{
			if (!isYes)
			{
				return;
			}
			SFSObject data = SFSObject.NewInstance();
			data.PutInt("1", summon.id);
			Protocol.Gasha.Send(data, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				// A failed request returns silently here, with no error text.
				if (!isSuccess)
				{
					return;
				}
				NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);
				if (sfsObject.ContainsKey("1"))
				{
					GameUpdateData gud = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					gud.Renew(false);
					switch ((gashaType)summon.gasha_type)
					{
					case gashaType.SummonHero:
						// A single hero summon displays heroDatas[0]; otherwise the loop reads
						// rewards 0 to 9, so the reply must hold at least ten rewards.
						if (summon.random_box_count == 1)
						{
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SummonOneTimePremiumHero");
							BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Summon, gud.updateData.heroDatas[0].ToHero(), -1, null);
						}
						else
						{
							for (int i = 0; i < 10; i++)
							{
								// Heroes of grade 4 or above have their model bundle loaded before
								// the ten-summon display starts.
								if ((int)gud.rewards[i].RewardHero.curGrade >= 4)
								{
									NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", gud.rewards[i].RewardHero.Data.bundleID), gud.rewards[i].RewardHero.GetPrefab(true));
								}
							}
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("Summon10TimesPremiumHero");
							BaseUIManager<SummonPopupUIManager>.Instance.TenSummonDisplay(gud.rewards);
						}
						break;
					case gashaType.SummonEquip:
					case gashaType.SummonItem:
						if (summon.random_box_count == 1)
						{
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(summon.gasha_type == (int)gashaType.SummonEquip ? "SummonOneTimeEquipment" : "SummonOneTimeTranscendStone");
							BaseUIManager<SummonPopupUIManager>.Instance.OneSummonDisPlay(gud.rewards[0]);
						}
						else
						{
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(summon.gasha_type == (int)gashaType.SummonEquip ? "Summon10TimesEquipment" : "Summon10TimesTranscendStone");
							BaseUIManager<SummonPopupUIManager>.Instance.TenSummonDisplay(gud.rewards);
						}
						break;
					case gashaType.ShekelEtc:
						if (summon.random_box_count == 1)
						{
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SummonOneTimeNormalSummon");
						}
						else
						{
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("Summon10TimesNormalSummon");
						}
						gud.ShowRewardPopup(false, -1);
						break;
					}
					// Every handled reply is stored on SummonPopupUIManager after its display has
					// been started.
					BaseUIManager<SummonPopupUIManager>.Instance.updateData = gud;
				}
				// Key "2" carries the new gate gauge; CheckCompGrade redraws the fill and grade
				// markers from it.
				if (sfsObject.ContainsKey("2"))
				{
					GameDataManager.Instance.summon_gate_01_gauge = sfsObject.GetInt("2");
					BaseUIManager<SummonUIManager>.Instance.Window.CheckCompGrade();
				}
			});
		}, 0, false, string.Empty);
	}

	/// <summary>
	/// Starts at 1 so the members match the gasha_type integers: SummonHero 1, SummonEquip 2,
	/// SummonItem 3, ShekelEtc 4.
	/// </summary>
	private enum gashaType
	{
		SummonHero = 1,

		SummonEquip,

		SummonItem,

		ShekelEtc
	}
}
