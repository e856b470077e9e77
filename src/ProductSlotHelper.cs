/*
 * Fills one shop product slot. Awake caches the child widgets once. Invalidate calls Awake itself
 * so it works even before Unity has run it. It then looks up the product by the slot's index and
 * sets the name, sold-out mask, reward icon, count line and price. A buff item shows as sold out
 * while the player already has that in-game buff active.
 */
using System;
using UI.Helper;
using UnityEngine;

public class ProductSlotHelper : MonoBehaviour
{
	private RewardIconHelper rewardIcon;

	private UILabel nameLab;

	private UILabel countLab;

	private GoodPointSlot goodPointSlot;

	private GameObject soldoutObj;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Guards Awake so the explicit call from Invalidate and Unity's own call both do the child
	/// lookups and localisation only once.
	/// </summary>
	private bool isAwake;

	private void Awake()
	{
		if (isAwake)
		{
			return;
		}
		isAwake = true;
		Transform slotRoot = transform;
		rewardIcon = slotRoot.Find("RewardIcon").GetComponent<RewardIconHelper>();
		nameLab = slotRoot.Find("Name").GetComponent<UILabel>();
		countLab = slotRoot.Find("Count").GetComponent<UILabel>();
		goodPointSlot = slotRoot.Find("Price").GetComponent<GoodPointSlot>();
		soldoutObj = slotRoot.Find("SoldOut").gameObject;
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void Invalidate(ShopProductInfo _spi)
	{
		Awake();
		ShopProduct product = ShopProductData.Instance.GetShopProduct(_spi.index);
		string productName = LocalizationData.Instance.GetWord(product.rewardData.rewardId);
		// Equipment names are split onto two lines at their first space only, e.g. "Iron Sword"
		// becomes "Iron\nSword"; names without a space stay on one line.
		if (product.rewardData.type == RewardDataType.Equipment && productName.IndexOf(" ") >= 0)
		{
			nameLab.text = productName.Insert(productName.IndexOf(" "), "\n");
		}
		else
		{
			nameLab.text = productName;
		}

		bool isBuffItem = ItemDataHelper.Instance.IsBuffItem(product.rewardData.RewardId);
		if (isBuffItem)
		{
			ItemInfoData itemInfo = ItemDataHelper.Instance.ItemDic[product.rewardData.RewardId];
			BuffItemInfo buffInfo = BuffItemDataHelper.Instance.buffItemDic[itemInfo.condition1];
			bool hasBuff = GameDataManager.Instance.HaveIngameBuff(buffInfo.buff.buffType, buffInfo.buff.buffStatType);
			// A buff item counts as sold out either when the server says so or when the same buff
			// type and stat are already running.
			soldoutObj.SetActive(_spi.isSoldout || hasBuff);
		}
		else
		{
			soldoutObj.SetActive(_spi.isSoldout);
		}

		rewardIcon.Invalidate(product.rewardData, 0);
		// Hero pieces show owned/needed, e.g. "(12/30)": the owned count is read from the item
		// store under the hero's index, and the needed count is the hero's pieceNum.
		if (product.rewardData.IsPiece)
		{
			HeroInfoData heroInfo = HeroDataHelper.Instance.heroDic[product.rewardData.rewardId];
			countLab.text = string.Format("({0}/{1})", ItemDataHelper.Instance.GetItem(heroInfo.index), heroInfo.pieceNum);
		}
		else if (product.rewardData.type == RewardDataType.Equipment)
		{
			countLab.text = string.Empty;
		}
		else
		{
			// Other rewards show the player's current amount of that goods type, formatted with
			// thousands separators ("n0", e.g. 12345 becomes "12,345"), inside localised word 0.
			countLab.text = string.Format(localHelper.GetWord(0), GameDataManager.Instance.GetGoodsPoint(product.rewardData.rewardId).ToString("n0"));
		}
		goodPointSlot.Invalidate(product.needRewardData.rewardId, product.needRewardData.count, false, string.Empty);
	}
}
