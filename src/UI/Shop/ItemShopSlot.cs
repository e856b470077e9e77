/*
 * Supplies a list view with the shop entries of one shop type. Invalidate stores the type, and
 * Init rebuilds the filtered list and binds the item-count and item-update callbacks.
 * listView.Init(true) then draws the list, and each row gets its entry through
 * ItemShopHelper.Invalidate. Energy and honor entries always appear together in one list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI.Shop
{
    public class ItemShopSlot : MonoBehaviour
    {
        List<RubyShop> rubyShopList = new List<RubyShop>();
        ShopType _goodsType;
        public CUIListView listView;
        bool _init;
        LocalizeHelper localHelper;

        void Init()
        {
            // The list is rebuilt on every Invalidate, ahead of the _init guard, so switching
            // types never leaves old entries. The order follows the dictionary's enumeration.
            rubyShopList.Clear();

            foreach (KeyValuePair<int, RubyShop> i in RubyShopDataHelper.Instance.rubyShopDic)
            {

                if (_goodsType == ShopType.Energy || _goodsType == ShopType.Honor)
                {
                    if (i.Value.shop_type == ShopType.Energy || i.Value.shop_type == ShopType.Honor)
                        rubyShopList.Add(i.Value);
                }
                else if (_goodsType == i.Value.shop_type)
                {
                    rubyShopList.Add(i.Value);
                }
            }

            listView.OnUpdateItem = OnUpdateItem;
            listView.OnGetItemCount = OnGetItemCount;

            if (_init) return;

            _init = true;
            localHelper = GetComponent<LocalizeHelper>();

        }

        public void OnUpdateItem(int index, GameObject go)
        {
            ItemShopHelper helper = go.GetComponent<ItemShopHelper>();
            helper.Invalidate(rubyShopList[index]);
        }

        public int OnGetItemCount()
        {
            return rubyShopList.Count;
        }

        /// <summary>
        /// Scrolls to the first honor entry; if there is none, nothing moves.
        /// </summary>
        public void SetFocus()
        {
            for (int i = 0; i < rubyShopList.Count; i++)
            {
                if (rubyShopList[i].shop_type == ShopType.Honor)
                {
                    listView.SetFocusNew(i);
                    break;
                }
            }
        }

        public void Invalidate(ShopType gt)
        {
            _goodsType = gt;
            Init();

            listView.Init(true);
        }
    }
}
