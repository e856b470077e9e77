/*
 * Lists the ruby packages in a scrolling list view. On first use, Init binds the list's item
 * callbacks and copies every cash shop entry with shop_tab_no 0. The list then asks OnGetItemCount
 * for its size and OnUpdateItem to fill each row object by index.
 */
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;

namespace UI.Shop
{
    public class RubyShopSlot : MonoBehaviour
    {
        UILabel sponserLab;
        UISliderExtention sponserGaugeSli;
        UILabel sponserProgressLab;

        public CUIListView listView;
        bool _init;
        LocalizeHelper localHelper;
        List<CashShop> cashShopList = new List<CashShop>();

        void Init()
        {
            if (_init) { return; }
            _init = true;

            listView.OnUpdateItem = OnUpdateItem;
            listView.OnGetItemCount = OnGetItemCount;

            // The list is built only on the first Init, so later changes to cashShopDic do not
            // reach it.
            cashShopList.Clear();
            foreach (var e in CashShopDataHelper.Instance.cashShopDic)
            {
                if (e.Value.shop_tab_no == 0)
                {
                    cashShopList.Add(e.Value);
                }
            }
            localHelper = GetComponent<LocalizeHelper>();
        }

        public void OnUpdateItem(int index, GameObject go)
        {
            var shopSlot = go.GetComponent<RubyShopHelperL>();
            shopSlot.Invalidate(cashShopList[index]);
        }

        public int OnGetItemCount()
        {
            return cashShopList.Count;
        }

        /// <summary>
        /// Invalidate calls listView.Init and InvaldateRefrash calls Refresh; both run Init first,
        /// so the callbacks and list exist before the view asks for items.
        /// </summary>
        public void Invalidate()
        {
            Init();
            listView.Init();
        }

        public void InvaldateRefrash()
        {
            Init();
            listView.Refresh();
        }
    }
}
