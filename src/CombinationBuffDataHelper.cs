using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.DNData;
using Script.Data.Enum;

public class CombinationBuffDataHelper
{
    private static CombinationBuffDataHelper instance;

    public static CombinationBuffDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new CombinationBuffDataHelper();
            return instance;
        }
    }

    public Dictionary<int, CombinationBuff> combinationBuff = new Dictionary<int, CombinationBuff>();
    /// <summary>
    /// One total per stat, in StatIndex order: HP at 0 through Speed at 5.
    /// </summary>
    public ObscuredInt[] buffValue = new ObscuredInt[6];
    private Dictionary<int, List<int>> collection = new Dictionary<int, List<int>>();

    public void SetDataLoad()
    {
        List<CombinationBuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<CombinationBuffData>();
        // A failed read returns early and keeps the table that is already loaded.
        if (list == null) return;

        combinationBuff.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            CombinationBuff buff = new CombinationBuff();
            buff.id = list[i].id;
            buff.combinationType = (CombinationType)list[i].combination_type;
            buff.openLevel = list[i].open_level;
            buff.needId = new int[] { list[i].need_obj_01_id, list[i].need_obj_02_id, list[i].need_obj_03_id, list[i].need_obj_04_id, list[i].need_obj_05_id };
            buff.buffType = (E_StatType)list[i].buff_type;
            buff.buffValue = list[i].buff_value;
            // Dictionary.Add throws on a duplicate set id.
            combinationBuff.Add(buff.id, buff);
        }
    }

    public void SetCollection(Dictionary<int, List<int>> combiBuffs)
    {
        // The map is kept so the hero and pet sets can be applied from it later. Keys are set ids;
        // values are the equipped netIds.
        collection = combiBuffs;
        SetCollection();
    }

    public void SetCollection()
    {
        // Only equipment sets are applied here. Hero and pet sets wait for their own calls.
        SetCollectionOf(CombinationType.Equip);
    }

    public void SetHeroCollection()
    {
        SetCollectionOf(CombinationType.Hero);
    }

    public void SetPetCollection()
    {
        SetCollectionOf(CombinationType.Pet);
    }

    private void SetCollectionOf(CombinationType type)
    {
        foreach (KeyValuePair<int, List<int>> pair in collection)
        {
            CombinationBuff buff;
            // Ids missing from the table, and sets of other types, are skipped.
            if (combinationBuff.TryGetValue(pair.Key, out buff) && buff.combinationType == type)
                SetEquipped(buff, pair.Value);
        }
        CheckHeroCollection();
    }

    private void SetEquipped(CombinationBuff buff, List<int> netIds)
    {
        // The equipped list is replaced, not merged, so the given list is the whole state.
        buff.EquipId.Clear();
        for (int i = 0; i < netIds.Count; i++)
        {
            // 0 marks an empty slot. It is neither counted nor flagged.
            if (netIds[i] == 0) continue;
            buff.EquipId.Add(netIds[i]);
            switch (buff.combinationType)
            {
                case CombinationType.Hero:
                    // This method only ever sets the flag to true. Ids with no matching item are
                    // still counted in EquipId.
                    if (HeroDataHelper.Instance.GetHero(netIds[i]) != null) HeroDataHelper.Instance.GetHero(netIds[i]).isEquipCollection = true;
                    break;
                case CombinationType.Equip:
                    if (EquipmentDataHelper.Instance.GetEquipment(netIds[i]) != null) EquipmentDataHelper.Instance.GetEquipment(netIds[i]).isEquipCollection = true;
                    break;
                case CombinationType.Pet:
                    if (PetDataHelper.Instance.GetPet(netIds[i]) != null) PetDataHelper.Instance.GetPet(netIds[i]).isEquipCollection = true;
                    break;
            }
        }
    }

    public void CheckHeroCollection()
    {
        // Totals are rebuilt from zero, so repeated calls don't accumulate.
        for (int i = 0; i < buffValue.Length; i++)
            buffValue[i] = 0;
        foreach (CombinationBuff buff in combinationBuff.Values)
        {
            if (!buff.isCompleted) continue;
            int index = StatIndex(buff.buffType);
            // Stat types outside the six add to no total. Example: completed Att sets of 10 and 15
            // give buffValue[1] = 25.
            if (index >= 0) buffValue[index] += buff.buffValue;
        }
    }

    private int StatIndex(E_StatType type)
    {
        switch (type)
        {
            case E_StatType.HP: return 0;
            case E_StatType.Att: return 1;
            case E_StatType.Dex: return 2;
            case E_StatType.Hit: return 3;
            case E_StatType.Avoid: return 4;
            case E_StatType.Speed: return 5;
        }
        return -1;
    }
}
