using System;
using System.Collections.Generic;
using Script.Data.Enum;

public class CombinationBuff
{
    public int id;
    public CombinationType combinationType;
    public int openLevel;
    // The five slots of the set; 0 marks a slot the set does not use.
    public int[] needId;
    public E_StatType buffType;
    public int buffValue;
    public List<int> EquipId = new List<int>();

    public bool isCompleted
    {
        // Only used slots count. Example: needId {5, 7, 0, 0, 0} is complete with two entries
        // equipped. The ids themselves are not compared with needId.
        get { return EquipId.Count >= Array.FindAll(needId, id => id != 0).Length; }
    }

    public bool IsEquip(int netId)
    {
        return EquipId.Contains(netId);
    }

    public void Equip(int netId, bool isEquip)
    {
        if (isEquip)
        {
            // Duplicates are refused, so the count in isCompleted counts distinct items.
            if (!EquipId.Contains(netId)) EquipId.Add(netId);
        }
        else
        {
            EquipId.Remove(netId);
        }
        // Every change recomputes all set totals.
        CombinationBuffDataHelper.Instance.CheckHeroCollection();
    }
}
