/*
 * Fills one item-shop row from a RubyShop entry and runs its purchase. Invalidate lazily caches
 * the child widgets, then sets the icon, name, amount and cost text and the hot, best and help
 * markers, and keeps the entry in data for the click handlers. For three reward ids the cost is
 * scaled by the matching special-event rate, and the best marker follows whether that event is
 * active. BuyButtonClick checks payment and, for pets, inventory room, then asks for confirmation
 * through the shared SelectWindow and sends the buy request. On success it applies the returned
 * update, counts missions and reports named events for the product.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace UI.Shop
{
    public class ItemShopHelper : MonoBehaviour
    {
        /// <summary>
        /// Set by Invalidate and read by the info, guide book and buy handlers, so those handlers
        /// need Invalidate to have run first.
        /// </summary>
        RubyShop data;
        UITexture iconTex;
        UILabel nameLab;
        UILabel amountLab;
        UILabel bonusAmoundLab;
        UILabel costLab;
        UITexture costIcon;
        GameObject hotObj;
        GameObject bestObj;
        GameObject helpObj;

        bool _init;
        LocalizeHelper localHelper;

        /// <summary>
        /// The lookups and localization run once per object; rows reused by the list view skip them
        /// on later calls.
        /// </summary>
        void Init()
        {
            if (_init) return;

            _init = true;

            Transform trh = transform;

            iconTex = trh.Find("Icon").GetComponent<UITexture>();
            nameLab = trh.Find("Name").GetComponent<UILabel>();
            amountLab = trh.Find("Price/lblAmount").GetComponent<UILabel>();
            bonusAmoundLab = trh.Find("Price/lblBonusAmount").GetComponent<UILabel>();
            costLab = trh.Find("Price/lblCost").GetComponent<UILabel>();
            costIcon = trh.Find("Price/Icon").GetComponent<UITexture>();
            hotObj = trh.Find("Hot").gameObject;
            bestObj = trh.Find("Best").gameObject;
            helpObj = trh.Find("Help").gameObject;

            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

        public void Invalidate(RubyShop _data)
        {
            Init();

            data = _data;

            // Formats shop_type followed by icon_id into one asset name, so the texture bundle
            // must hold an asset under that joined name.
            iconTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("{0}{1}", data.shop_type, data.icon_id));
            nameLab.text = string.Format("{0}", data.name);
            // Both markers come straight from the entry's flags. bestObj may be overwritten below
            // for event-priced rewards.
            hotObj.SetActive(data.hot_icon_id);
            bestObj.SetActive(data.event_icon_id);

            // Two reward ids put the count before the word. Every other reward puts the word first
            // and appends localized word 84727. N0 adds group separators, so 12000 shows as
            // 12,000; the separator depends on the current culture.
            if (data.rewardData.rewardId == 49001 || data.rewardData.rewardId == 49002)
                amountLab.text = string.Format("{0:N0} {1}", data.rewardData.count, LocalizationData.Instance.GetWord(data.rewardData.rewardId));
            else
                amountLab.text = string.Format("{0} {1:N0}{2}", LocalizationData.Instance.GetWord(data.rewardData.rewardId), data.rewardData.count, LocalizationData.Instance.GetWord(84727));

            // For event-priced rewards the base count is multiplied by the event rate and cast to
            // int, which truncates: 150 × 0.9 = 135.0 gives 135, and 99 × 0.5 = 49.5 gives 49. The
            // best marker then follows whether that event is active and replaces the entry's own
            // flag.
            if (data.rewardData.rewardId == 49003)
            {
                costLab.text = string.Format("{0}", (int)(data.needRewardData.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.KeyBuy)));
                bestObj.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.KeyBuy));
            }
            else if (data.rewardData.rewardId == 49004)
            {
                costLab.text = string.Format("{0}", (int)(data.needRewardData.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.HonorBuy)));
                bestObj.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.HonorBuy));
            }
            else if (data.rewardData.rewardId == 49001)
            {
                costLab.text = string.Format("{0}", (int)(data.needRewardData.count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.ShekelBuy)));
                bestObj.SetActive(EventDataHelper.Instance.IsActionSpecialEvent(GameEventType.ShekelBuy));
            }
            else
            {
                // All other rewards show the stored cost unchanged.
                costLab.text = string.Format("{0}", data.needRewardData.count);
            }

            costIcon.ItemIcon(data.needRewardData.rewardId);
            // Only pet rewards get the help button, which matches ShowGuidebookPopup acting only
            // for pets.
            helpObj.SetActive(data.rewardData.type == RewardDataType.Pet);
        }

        public void ShowGuidebookPopup()
        {
            if (data.rewardData.type == RewardDataType.Pet)
            {
                // Opens the guide book with a temporary pet built from the pet table. A RewardId
                // missing from petDic throws.
                PetGuideBookUIManager.Instance.petGuideBookWindow.ShowWindow(PetDataHelper.Instance.petDic[data.rewardData.RewardId].tempPet(), 0);
            }
        }

        public void ShowItemInfo()
        {
            // Pets use the guide book instead, so the item description is shown only for other
            // rewards.
            if (data.rewardData.type != RewardDataType.Pet)
                PopupUIManager.Instance.itemDescWindow.Invaildate(transform, data.rewardData, true);
        }

        public void HideItemInfo()
        {
            PopupUIManager.Instance.itemDescWindow.Hide();
        }

        public void BuyButtonClick()
        {
            // If either check fails, the click ends before the confirmation popup opens and
            // nothing is sent.
            if (!data.needRewardData.HaveGoodsPointAndShopPopup(data.rewardData.rewardId)) return;
            if (data.rewardData.type == RewardDataType.Pet && !GameDataManager.Instance.CheckInvenSpace(RewardDataType.Pet, 1))
            {
                return;
            }

            // The info text of popup entry 84933 is a format string whose {0} receives the product
            // name.
            PopupData popupdata = LocalizationData.Instance.GetPopupWord(84933);
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupdata.title, string.Format(popupdata.info, data.name),
                UIWidget.Pivot.Center, (bool isYes) =>
                {
                    // A false answer sends nothing.
                    if (isYes)
                    {
                        // In the request, key "1" carries the product id and key "2" carries the
                        // shop type cast to a byte.
                        ISFSObject sendData = new SFSObject();
                        sendData.PutInt("1", data.id);
                        sendData.PutByte("2", (byte)data.shop_type);

                        Protocol.RubyShopBuyProduct.Send(sendData, (isSuccess, sfsObject, code, result) =>
                        {
                            // Only the success branch has a body; a failed request changes nothing
                            // here.
                            if (isSuccess == true)
                            {
                                SoundManager.Instance.PlayEffect("Sound_Coin");
                                // Every successful buy counts once for BuyShop. Honor and energy
                                // purchases also add the bought amount to their own mission.
                                MissionDataHelper.Instance.AddMission(MissionID.BuyShop);

                                if (data.shop_type == ShopType.Honor)
                                    MissionDataHelper.Instance.AddMission(MissionID.BuyHonor, data.rewardData.count);                                
                                else if (data.shop_type == ShopType.Energy)
                                    MissionDataHelper.Instance.AddMission(MissionID.BuyKey, data.rewardData.count);

                                // The response's "1" object carries the changed game state. Renew
                                // applies it before ShowRewardPopup runs.
                                GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("1"));
                                updateData.Renew();
                                updateData.ShowRewardPopup();

                                // Reports a first-time event for the shop type and a retention
                                // event chosen by product id. Energy, honor and shekel ids not
                                // listed report only the first-time event, while unlisted upgrade
                                // and pet products report nothing.
                                if (data.shop_type == ShopType.Energy)
                                {
                                    AdbrixManager.Instance.FirstTimeExperience("BuyFirstCarrots");
                                    if (data.id == 1)
                                        AdbrixManager.Instance.Retention("BuyCarrotr");
                                    else if (data.id == 2)
                                        AdbrixManager.Instance.Retention("BuyCarrotPocketr");
                                    else if (data.id == 3)
                                        AdbrixManager.Instance.Retention("BuyCarrotBoxr");
                                }
                                else if (data.shop_type == ShopType.Honor)
                                {
                                    AdbrixManager.Instance.FirstTimeExperience("BuyFirstHonors");
                                    if (data.id == 4)
                                        AdbrixManager.Instance.Retention("BuyHonorr");
                                    else if (data.id == 5)
                                        AdbrixManager.Instance.Retention("BuyHonorPocketr");
                                    else if (data.id == 6)
                                        AdbrixManager.Instance.Retention("BuyHonorBoxr");
                                }
                                else if (data.shop_type == ShopType.Shekel)
                                {
                                    AdbrixManager.Instance.FirstTimeExperience("BuyFirstCegels");
                                    if (data.id == 7)
                                        AdbrixManager.Instance.Retention("BuyCegelr");
                                    else if (data.id == 8)
                                        AdbrixManager.Instance.Retention("BuySmallCegelr");
                                    else if (data.id == 9)
                                        AdbrixManager.Instance.Retention("BuyBigCegelr");
                                    else if (data.id == 10)
                                        AdbrixManager.Instance.Retention("BuyCegelPocketr");
                                    else if (data.id == 11)
                                        AdbrixManager.Instance.Retention("BuyBigCegelPocketr");
                                    else if (data.id == 12)
                                        AdbrixManager.Instance.Retention("BuyCegelBasketr");
                                    else if (data.id == 13)
                                        AdbrixManager.Instance.Retention("BuyShiningCegelBoxr");
                                    else if (data.id == 14)
                                        AdbrixManager.Instance.Retention("BuyGoldenCegelBoxr");
                                }
                                else if (data.shop_type == ShopType.Upgrade)
                                {
                                    // Upgrade products are split by reward id first, and only then
                                    // by product id 18, 19 or 20.
                                    if (data.rewardData.RewardId == 49006)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstEvolutionStones");
                                        if (data.id == 15)
                                            AdbrixManager.Instance.Retention("EvolutionStoner");
                                        else if (data.id == 16)
                                            AdbrixManager.Instance.Retention("EvolutionStonePocketr");
                                        else if (data.id == 17)
                                            AdbrixManager.Instance.Retention("EvolutionStoneBoxr");
                                    }
                                    else if (data.id == 18)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstUpgradeStone");
                                        AdbrixManager.Instance.Retention("4GradeEnchantStoner");
                                    }
                                    else if (data.id == 19)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstUpgradeStone");
                                        AdbrixManager.Instance.Retention("5GradeEnchantStoner");
                                    }
                                    else if (data.id == 20)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstUpgradeStone");
                                        AdbrixManager.Instance.Retention("6GradeEnchantStoner");
                                    }
                                }
                                else if (data.shop_type == ShopType.Pet)
                                {
                                    // Ids 21 to 23 share one first-time event and ids 24 to 26
                                    // share another. Each id has its own retention event.
                                    if (data.id == 21)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPet");
                                        AdbrixManager.Instance.Retention("BuyPeaPet");
                                    }
                                    else if (data.id == 22)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPet");
                                        AdbrixManager.Instance.Retention("BuyWarriorPiya");
                                    }
                                    else if (data.id == 23)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPet");
                                        AdbrixManager.Instance.Retention("BuySolraSeed");
                                    }
                                    else if (data.id == 24)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPremiumFeeds");
                                        AdbrixManager.Instance.Retention("PremiumFeedr");
                                    }
                                    else if (data.id == 25)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPremiumFeeds");
                                        AdbrixManager.Instance.Retention("Buy 10PremiumFeedr");
                                    }
                                    else if (data.id == 26)
                                    {
                                        AdbrixManager.Instance.FirstTimeExperience("BuyFirstPremiumFeeds");
                                        AdbrixManager.Instance.Retention("Buy 20PremiumFeedr");
                                    }
                                }
                            }


                        });
                    }
                });
        }

    }
}
