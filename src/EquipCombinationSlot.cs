/*
 * Shows one equipment row on the combination tab and lets the player put that item into a
 * combination buff. SetInvalidate fills the icon, name and up to three stats, then finds the buff
 * whose needId list holds the item's ID. It greys the slot and shows a lock when no usable buff
 * exists, the item is equipped, or the user's level is below the buff's openLevel.
 * EquipButtonClick repeats those checks, showing a message for each, then sends
 * SetCombinationBuff; on success it marks the item as collected, updates the cached buff and
 * refreshes the combination window.
 */
using UnityEngine;
using UI.Helper;

public class EquipCombinationSlot : MonoBehaviour
{
    #region × Fields
    private Equipment equipment;
    private ItemIconHelper itemHelper;
    private UILabel itemName;
    private UILabel[] itemStat = new UILabel[3];
    private GameObject maskObj;
    private UISprite rockSpr;

    private CombinationBuff data;
    private int index;

    private LocalizeHelper localHelper;
    #endregion

    #region × Methods
    bool isInit;
    void Init()
    {
        if (isInit == true)
            return;
        isInit = true;
        
        var t = transform;
        itemHelper = t.Find("Slot").GetComponent<ItemIconHelper>();
        itemName = t.Find("Info/name").GetComponent<UILabel>();
        itemStat[0] = t.Find("Info/Stat/Stat 0").GetComponent<UILabel>();
        itemStat[1] = t.Find("Info/Stat/Stat 1").GetComponent<UILabel>();
        itemStat[2] = t.Find("Info/Stat/Stat 2").GetComponent<UILabel>();
        maskObj = t.Find("EquipButton/Mask").gameObject;
        rockSpr = t.Find("Rock").GetComponent<UISprite>();
        
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void SetInvalidate(Equipment mEquipment)
    {
        Init();
        equipment = mEquipment;
        itemHelper.Invalidate(equipment);
        itemName.text = LocalizationData.Instance.GetWord(equipment.Data.nameCode);
        ItemInfo();
        SetCombinationBuff();
    }

    private void ItemInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            // A zero stat option leaves its label empty; the three options map to the three labels
            // by index.
            if (equipment.statOptions[i] != 0)
            {
                itemStat[i].text = Globals.ToStringFromStatGap(equipment.statOptions[i], equipment, i, equipment);
            }
            else
            {
                itemStat[i].text = string.Empty;
            }
        }
    }
    
    private void SetCombinationBuff()
    {
        data = null;
        index = 0;
        // needId has five slots; break only leaves the inner loop, so if the ID appears in several
        // buffs the last one enumerated is kept.
        foreach (var d in CombinationBuffDataHelper.Instance.combinationBuff)
        {
            for (int i = 0; i < 5; i++)
            {
                if (d.Value.needId[i] == equipment.ID)
                {
                    data = d.Value;
                    index = i;
                    break;
                }
            }
        }

        // Any equipment entry with the same ID that is already in the collection clears data,
        // which locks this slot and makes the button show message 85207.
        foreach (var e in EquipmentDataHelper.Instance.GetEquipDic())
        {
            if (e.Value.ID == equipment.ID && e.Value.isEquipCollection)
            {
                data = null;
                break;
            }
        }

        if (data == null || equipment.isEquip || GameDataManager.Instance.userInfo.Level < data.openLevel)
        {
            itemHelper.InvalidateGrayScale(true);
            rockSpr.enabled = true;
        }
        else
        {
            itemHelper.InvalidateGrayScale(false);
            rockSpr.enabled = false;
        }
    }

    public void EquipButtonClick()
    {
        if (data == null)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85207);
            return;
        }
        if (GameDataManager.Instance.userInfo.Level < data.openLevel)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85206);
            return;
        }
        if(equipment.isEquip)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85192);
            return;
        }
        // An item already registered in this buff returns without a message.
        if(data.IsEquip((int)equipment.NetID))
        {
            return;
        }

        Sfs2X.Entities.Data.SFSObject sfso = Sfs2X.Entities.Data.SFSObject.NewInstance();
        sfso.PutInt("1", (int)equipment.NetID);
        sfso.PutInt("2", data.id);
        sfso.PutByte("3", (byte)1);
        // The callback reads the equipment and data fields when the reply arrives, not when the
        // request is sent; on failure nothing local changes.
        Protocol.SetCombinationBuff.Send(sfso, delegate (bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                equipment.isEquipCollection = true;
                CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)equipment.NetID, true);
                BaseUIManager<CombiUIManager>.Instance.combiWindow.CombinationRefrash();
            }
        });
    }
    #endregion
}
