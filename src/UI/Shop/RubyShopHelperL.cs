/*
 * Fills one cash-shop row from a CashShop entry and runs its purchase. Invalidate lazily caches
 * the child widgets, then sets the icon, name, amounts and price. While a division is running, it
 * shows the remaining days on the matching division product and masks the other division products.
 * BuyButtonClick blocks a second division purchase while one runs, confirms a new one, and passes
 * the entry to GameManager.Purchase. BuyItem then applies the returned state, adds VIP experience,
 * stores the division amount and end time that Invalidate reads, and reports named events.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System;

namespace UI.Shop
{
    public class RubyShopHelperL : MonoBehaviour
    {

        CashShop data;
        UITexture iconTex;
        UILabel nameLab;
        UILabel amountLab;
        UILabel bonusAmoundLab;
        UILabel costLab;
        GameObject hotObj;
        GameObject bestObj;
        GameObject buttonMask;

        GameObject divisionButtonObj;
        UILabel divisionLab;

        UILabel spoonExpLab;

        #region																								[ 초기화 ]

        bool _init = false;
        LocalizeHelper localHelper;

        /// <summary>
        /// The lookups and localization run once per object; reused rows skip them.
        /// </summary>
        private void Init()
        {
            if (_init) return;

            _init = true;

            Transform trh = transform;
            iconTex = trh.Find("Icon").GetComponent<UITexture>();
            nameLab = trh.Find("Name").GetComponent<UILabel>();
            amountLab = trh.Find("Price/lblAmount").GetComponent<UILabel>();
            bonusAmoundLab = trh.Find("Price/lblBonusAmount").GetComponent<UILabel>();
            costLab = trh.Find("Price/lblCost").GetComponent<UILabel>();
            hotObj = trh.Find("Hot").gameObject;
            bestObj = trh.Find("Best").gameObject;
            buttonMask = trh.Find("Button/Mask").gameObject;

            divisionButtonObj = trh.Find("DivisionButton").gameObject;
            divisionLab = trh.Find("DivisionButton/Label").GetComponent<UILabel>();

            spoonExpLab = trh.Find("Exp").GetComponent<UILabel>();


            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

        #endregion

        #region                                                                                                [ 갱신 ]
        public void Invalidate(CashShop _data)
        {
            Init();
            data = _data;

            // The asset name is "0" followed by the icon id, so icon_id 12 gives "012".
            iconTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("0{0}", data.icon_id));
            nameLab.text = data.name;

            spoonExpLab.text = string.Format("{0} +{1}", localHelper.GetWord(5), data.item.count);

            // Division products show item.count plus division_ruby for each of the remaining
            // division_days − 1 days. With count 300, division_ruby 100 and 30 days, the label
            // gets 300 + 100 × 29 = 3200, shown as 3,200 under N0.
            if (data.division_days > 0)
            {
                amountLab.text = string.Format(localHelper.GetWord(1), (data.item.count + data.division_ruby * (data.division_days - 1)).ToString("N0"));
                bonusAmoundLab.text = string.Format(localHelper.GetWord(2), data.division_days, data.division_ruby.ToString("N0"));
            }
            else
            {
                // Both branches set the same amount text, and only the bonus label differs.
                // Clearing it when there is no bonus keeps a reused row from showing a stale
                // bonus.
                if (data.bonusItem.count > 0)
                {
                    amountLab.text = string.Format("{0:N0} {1}", data.item.count, localHelper.GetWord(0));
                    bonusAmoundLab.text = string.Format(localHelper.GetWord(3), data.bonusItem.count.ToString("N0"));
                }
                else
                {
                    amountLab.text = string.Format("{0:N0} {1}", data.item.count, localHelper.GetWord(0));
                    bonusAmoundLab.text = string.Empty;
                }
            }

            costLab.text = data.price;
            hotObj.SetActive(data.hot_icon_no);
            bestObj.SetActive(data.event_icon_no);

            // A division counts as running only while the stored end time is later than the
            // current game time. A missing key or a past end time means none is running.
            bool bIsDivision = false;
            if (GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.RUBY_DIVISION_END.getCode()))
            {
                if ((GameDataManager.Instance.TimeDateList[GameDateKey.RUBY_DIVISION_END.getCode()] - GameKeyManager.Instance.CurTime).Ticks > 0)
                    bIsDivision = true;
            }

            if (data.division_days > 0 && bIsDivision)
            {
                // The running division is matched to this product by its per-day amount, which
                // BuyItem stores in RUBY_DIVISION_COUNT. Products with the same division_ruby
                // would all match.
                if (data.division_ruby == GameDataManager.Instance.GetStatData(GameStatKey.RUBY_DIVISION_COUNT))
                {
                    divisionButtonObj.SetActive(true);
                    if (GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.RUBY_DIVISION_END.getCode()))
                    {
                        TimeSpan time = GameDataManager.Instance.TimeDateList[GameDateKey.RUBY_DIVISION_END.getCode()] - GameKeyManager.Instance.CurTime;
                        // TimeSpan.Days drops the partial day, so 2 days and 23 hours shows 2.
                        divisionLab.text = string.Format(localHelper.GetWord(4), time.Days);
                    }

                    buttonMask.SetActive(false);
                }
                else
                {
                    // While a division runs, the other division products are masked and their
                    // amounts cleared.
                    divisionButtonObj.SetActive(false);
                    buttonMask.SetActive(true);

                    amountLab.text = string.Empty;
                    bonusAmoundLab.text = string.Empty;
                }
            }
            else
            {
                divisionButtonObj.SetActive(false);
                buttonMask.SetActive(false);
            }
        }

        #endregion

        public void ShowItemInfo()
        {
            // The third argument is true for rows whose local x is below 300.
            PopupUIManager.Instance.itemDescWindow.Invaildate(transform, data.item, transform.localPosition.x < 300f ? true : false);
        }

        public void HideItemInfo()
        {
            PopupUIManager.Instance.itemDescWindow.Hide();
        }

        public void BuyButtonClick()
        {
            // If IsCBT(true) returns true, the click ends before any check or purchase.
            if (GameManager.Instance.IsCBT(true)) return;

            bool bIsDivision = false;
            if (GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.RUBY_DIVISION_END.getCode()))
            {
                if ((GameDataManager.Instance.TimeDateList[GameDateKey.RUBY_DIVISION_END.getCode()] - GameKeyManager.Instance.CurTime).Ticks > 0)
                    bIsDivision = true;
            }

            // While a division runs, a division product cannot be bought again; the click only
            // logs an error and returns.
            if (data.division_days > 0 && bIsDivision)
            {
                UnityEngine.Debug.LogError("구매 완료");
                return;
            }
            else if (data.division_days > 0)
            {
                // A new division purchase first asks through popup entry 84946, and only a yes
                // answer buys.
                BasisPopupUIManager.Instance.selectWindow.ShowPopup(84946, (bool isYes) =>
                {
                    if (isYes == true)
                    {
                        BuyProcess();
                    }
                });
            }
            else
            {
                BuyProcess();
            }
        }

        private void BuyProcess()
        {
            // BuyItem runs from the callback given to Purchase and receives the response object.
            GameManager.Instance.Purchase(data, (sfsObject) =>
            {
                BuyItem(sfsObject);
            });
        }

        private void BuyItem(SFSObject sfsObject)
        {
            SoundManager.Instance.PlayEffect("Sound_Coin");
            // Update data and the VIP gain apply only when the response carries key "1". Ruby and
            // web ruby rewards add their count to VIP experience before Refrash is called.
            if (sfsObject.ContainsKey("1"))
            {
                GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                updateData.Renew(false);
                updateData.ShowRewardPopup(false);

                if (data.item.type == RewardDataType.Ruby || data.item.type == RewardDataType.WebRuby)
                {
                    VIPDataHelper.Instance.myVip.curExp += data.item.count;
                    VIPDataHelper.Instance.Refrash();
                }
            }

            // Stores the per-day amount and an end time, which Invalidate and BuyButtonClick read
            // to detect a running division.
            if (data.division_days > 0)
            {
                GameDataManager.Instance.SetStatData(GameStatKey.RUBY_DIVISION_COUNT, data.division_ruby);

                // Dictionary.Add throws on an existing key, so an existing key is overwritten by
                // assignment instead.
                if (GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.RUBY_DIVISION_END.getCode()))
                {
                    DateTime tempTime = GameKeyManager.Instance.CurTime;
                    // The end time is 23:59:59 today plus division_days − 1 days, so buying on day
                    // D with 30 days ends at 23:59:59 on D + 29.
                    GameDataManager.Instance.TimeDateList[GameDateKey.RUBY_DIVISION_END.getCode()] =
                        new DateTime(tempTime.Year, tempTime.Month, tempTime.Day, 23, 59, 59).AddDays(data.division_days - 1);
                }
                else
                {
                    DateTime tempTime = GameKeyManager.Instance.CurTime;
                    GameDataManager.Instance.TimeDateList.Add(GameDateKey.RUBY_DIVISION_END.getCode(),
                        new DateTime(tempTime.Year, tempTime.Month, tempTime.Day, 23, 59, 59).AddDays(data.division_days - 1));
                }

                // Reopening the window redraws every row, so the new division state shows at once.
                RubyShopUIManager.Instance.rubyShopWindow.ShowWindow(ShopType.RubyShop);
            }
            else
            {
                RubyShopUIManager.Instance.rubyShopWindow.InvaileateSpoon();
                if (VIPDataHelper.Instance.myVip.curLevel == 1)
                    AdbrixManager.Instance.FirstTimeExperience("SpoonLevel1");
            }

            // Key "2", when present, is an expiry time passed to RenewSevenCard. Key "3" is read
            // without a presence check.
            if (sfsObject.ContainsKey("2"))
            {
                int expireTime = sfsObject.GetInt("2");
                GameDataManager.Instance.RenewSevenCard(expireTime);
            }

            GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("3"));

            // 초매 이벤트
            if (sfsObject.ContainsKey("F"))
            {
                // The "1" entry of the "F" object becomes FIRST_PAYMENT_REWARD_STATE, and a
                // five-second notice follows.
                ISFSObject eventSFSObject = sfsObject.GetSFSObject("F");
                GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, eventSFSObject.GetInt("1"));
                BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5f);
                AdbrixManager.Instance.FirstTimeExperience("BuyFirstRubys");
            }

            if (GameManager.Instance.bIsRubyEvent)
                BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90561, 5f);

            // Ids 1 and 2 report first-time and buy events, ids 3 to 8 report retention and buy
            // events, and other ids report none here.
            switch (data.id)
            {
                case 1:
                    AdbrixManager.Instance.FirstTimeExperience("BuyBlessingofMeroas");
                    AdbrixManager.Instance.Buy("BuyBlessingofMeroab");
                    break;
                case 2:
                    AdbrixManager.Instance.FirstTimeExperience("BuyProtectionofBaldeas");
                    AdbrixManager.Instance.Buy("BuyProtectionofBaldeab");
                    break;
                case 3:
                    AdbrixManager.Instance.Retention("BuyRubyr");
                    AdbrixManager.Instance.Buy("BuyRubyb");
                    break;
                case 4:
                    AdbrixManager.Instance.Retention("BuySmallRubyr");
                    AdbrixManager.Instance.Buy("BuySmallRubyb");
                    break;
                case 5:
                    AdbrixManager.Instance.Retention("BuyRubyPocketr");
                    AdbrixManager.Instance.Buy("BuyRubyPocketb");
                    break;
                case 6:
                    AdbrixManager.Instance.Retention("BuyBigRubyPocketr");
                    AdbrixManager.Instance.Buy("BuyBigRubyPocketb");
                    break;
                case 7:
                    AdbrixManager.Instance.Retention("BuyRubyBasketr");
                    AdbrixManager.Instance.Buy("BuyRubyBasketb");
                    break;
                case 8:
                    AdbrixManager.Instance.Retention("BuyShiningRubyBoxr");
                    AdbrixManager.Instance.Buy("BuyShiningRubyBoxb");
                    break;
            }
        }

    }

}
