/*
 * For the hero currently open in the hero selection window, shows the item equipped in one
 * equipment part and a sorted list of owned items for that part. Init must run once first to hook
 * up the list view's count and row callbacks. ShowSlot waits for EquipmentDataHelper to load
 * server data, registers CloseEvent with GameManager, shows the slot and calls RenewSlot.
 * RenewSlot rebuilds curEquip and equipDataList and then redraws. The paging buttons switch to
 * another hero and renew the slot for the same part.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDB;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

namespace UI.HeroSelection
{
    /// <summary>
    /// <para>Script Name : EquipInfoSlot.cs</para>
    /// <para>Created At : 2017. 09. 01.</para>
    /// <para>Desc : 영웅 장착 장비의 정보를 표시하는 슬롯이다.</para>
    /// </summary>
    public class EquipInfoSlot : MonoBehaviour
    {
        #region Serialize Field
        public CUIListView equipListView;
        #endregion
        Equipment curEquip;
        List<Equipment> equipDataList = new List<Equipment> ();
        EquipmentInfoHelper equipedInfo;

        LocalizeHelper localHelper;
        GameObject dispatchMaskObj;
        /// <summary>
        /// Starts as All, and keeps the last real part because RenewSlot ignores None.
        /// </summary>
        E_EquipmentParts curPart = E_EquipmentParts.All;
        #region Custom Method

        public void Init ()
        {
            Transform t = transform;

            equipedInfo = t.Find ("Equiped").GetComponent<EquipmentInfoHelper> ();
            dispatchMaskObj = t.Find ("DispatchMask").gameObject;
            equipListView.OnUpdateItem = OnUpdateEquipment;
            equipListView.OnGetItemCount = OnGetEquipmentCount;
            localHelper = GetComponent<LocalizeHelper> ();
            localHelper.Localize();
        }

        public void ShowSlot (E_EquipmentParts part)
        {
            EquipmentDataHelper.Instance.LoadServerData(() => {
                GameManager.Instance.AddUI (CloseEvent, false);
                gameObject.SetActive (true);
                RenewSlot (part);
            });
        }

        public void RenewSlot (E_EquipmentParts part)
        {
            if (part != E_EquipmentParts.None)
            {
                curPart = part;
            }
            // The hero's equipment array is indexed by the part's enum value. A found item is
            // replaced by the copy that EquipmentDataHelper holds under the same NetID.
            curEquip = HeroSelectionUIManager.Instance.heroSelectionWindow.hero.equipment[(int) curPart];
            
            if (curEquip != null)
            {
                curEquip = EquipmentDataHelper.Instance.GetEquipment((int)curEquip.NetID);
            }
            
            // Clear empties the old list, which is then swapped for the list
            // GetHaveEquipListFromPart returns. Only that new list is sorted and read by the row
            // callbacks.
            equipDataList.Clear ();
            equipDataList = EquipmentDataHelper.Instance.GetHaveEquipListFromPart (curPart,true);
            equipDataList.Sort (new EquipmentSort (true, true, true, false));
            Invalidate ();

            // The dispatch mask covers the slot while the hero's IsAdventure is true.
            dispatchMaskObj.SetActive (HeroSelectionUIManager.Instance.heroSelectionWindow.hero.IsAdventure);
        }
        #endregion
        #region Private Method

        private void Invalidate ()
        {
            //착용중인 장비가 없을 경우.
            if (curEquip == null)
            {
                equipedInfo.gameObject.SetActive (false);
            }
            else
            {
                equipedInfo.gameObject.SetActive (true);
                equipedInfo.RenewSlot (curEquip);
            }
            // Rebuilds the rows by asking OnGetEquipmentCount for the count and OnUpdateEquipment
            // for each row, so equipDataList must be set before this call.
            equipListView.Init ();
        }

        void CloseEvent()
        {
            gameObject.SetActive (false);
            HeroSelectionUIManager.Instance.heroSelectionWindow.equipSlot.UnCheckAll ();
        }

        void OnUpdateEquipment (int index, GameObject go)
        {
            EquipmentInfoHelper tHelper = go.GetComponent<EquipmentInfoHelper> ();
            // Each row also receives curEquip, which is null when nothing is equipped in this
            // part.
            tHelper.RenewSlot (equipDataList[index], curEquip);
        }

        int OnGetEquipmentCount ()
        {
            return equipDataList.Count;
        }
        #endregion
        #region UIButton Event

        /// <summary>
        /// Closing goes through GameManager.BackUI. CloseEvent, registered in ShowSlot, hides the
        /// slot and unchecks every part in the equip slot.
        /// </summary>
        public void CloseButtonClick ()
        {
            GameManager.Instance.BackUI ();
        }

        public void LeftButton ()
        {
            // The page changes first so that RenewSlot reads the newly shown hero.
            HeroSelectionUIManager.Instance.heroSelectionWindow.LeftPageButton ();
            RenewSlot (curPart);
        }

        public void RightButton ()
        {
            HeroSelectionUIManager.Instance.heroSelectionWindow.RightPageButton ();
            RenewSlot (curPart);
        }
        #endregion
    }
}
