using System;
using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;

/// <summary>
/// Holds the equipment table, the owned pieces keyed by net ID, and the net IDs of worn pieces and
/// of pieces in the collection.
/// </summary>
public class EquipmentDataHelper : MonoBehaviour
{
    private static EquipmentDataHelper instance;

    public static EquipmentDataHelper Instance
    {
        get
        {
            // Created on first use on its own GameObject, which survives scene loads, so the data
            // persists across scenes.
            if (instance == null)
            {
                instance = new GameObject("EquipmentDataHelper").AddComponent<EquipmentDataHelper>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public Dictionary<int, EquipmentInfoData> equipmentDic;
    private Dictionary<int, Equipment> haveEquipDic = new Dictionary<int, Equipment>();
    private List<int> equipIds = new List<int>();
    private List<int> equipCollection = new List<int>();
    /// <summary>
    /// Relic and All are used as indices too, so both must sort below None.
    /// </summary>
    private bool[] newMarks = new bool[(int)E_EquipmentParts.None];

    public int _Count;
    public int MaxCount;
    public bool isReceiveData = false;

    public void SetDataLoad()
    {
        // Owned data is dropped and marked as not received, so LoadServerData asks the server
        // again.
        isReceiveData = false;
        haveEquipDic.Clear();
        equipIds.Clear();
        equipCollection.Clear();

        List<EquipmentData> data = SQLiteManager.Instance.GameDatabase.ReadTable<EquipmentData>();
        // With no table, equipmentDic keeps its old contents.
        if (data == null) return;

        if (equipmentDic == null) equipmentDic = new Dictionary<int, EquipmentInfoData>();
        equipmentDic.Clear();

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null) continue;

            EquipmentInfoData info = new EquipmentInfoData();
            info.ID = data[i].id;
            info.nameCode = data[i].id;
            info.Parts = (E_EquipmentParts)data[i].parts;
            info.grade = data[i].grade;
            info.pieceNum = data[i].piece_count;
            info.GuideBook_Tab = data[i].guide_book_tab_no;
            info.GuideBook_Num = data[i].guide_book_no;
            // Get places are '#'-separated, so "a#b" gives two entries.
            info.itemGetPoint = data[i].get_place.Split('#');
            info.basicOption = (E_StatType)data[i].basic_option;
            info.basicBonusValue = data[i].basic_bonus_value;
            // Slot 0 of statType is the basic option. Only the six listed stats fill stat, and any
            // other stat leaves it unchanged.
            info.statType[0] = info.basicOption;
            switch (info.basicOption)
            {
                case E_StatType.Att: info.stat.att = info.basicBonusValue; break;
                case E_StatType.Dex: info.stat.dex = info.basicBonusValue; break;
                case E_StatType.HP: info.stat.hp = info.basicBonusValue; break;
                case E_StatType.Hit: info.stat.hit = info.basicBonusValue; break;
                case E_StatType.Avoid: info.stat.avoid = info.basicBonusValue; break;
                case E_StatType.Speed: info.stat.speed = info.basicBonusValue; break;
            }
            info.setOptionId = data[i].set_option_id;
            info.fightPoint = data[i].fight_point;
            info.price = data[i].price;
            info.dissolveRewardType[0] = data[i].dissolve_reward_01_type.ToEnum<RewardDataType>();
            info.dissolveRewardType[1] = data[i].dissolve_reward_02_type.ToEnum<RewardDataType>();
            info.dissolveRewardId[0] = data[i].dissolve_reward_01_id;
            info.dissolveRewardId[1] = data[i].dissolve_reward_02_id;
            // Add throws on a duplicate id, so table ids must be unique.
            equipmentDic.Add(info.ID, info);
        }
    }

    public int Count
    {
        // After the server list arrives, pieces in the collection don't count. For example, 40
        // held with 5 in the collection gives 35. Before that, _Count is added to what is held.
        get { return isReceiveData ? haveEquipDic.Count - equipCollection.Count : haveEquipDic.Count + _Count; }
    }

    public bool IsSpace(int num)
    {
        // It fits when the total after adding num is at most MaxCount. For example, 95 + 5 with
        // MaxCount 100 fits.
        return Count + num <= MaxCount;
    }

    public void EquipID(int netId, bool isEquip)
    {
        if (isEquip)
        {
            // IDs are never listed twice, and removing an absent ID does nothing.
            if (!equipIds.Contains(netId)) equipIds.Add(netId);
        }
        else
        {
            equipIds.Remove(netId);
        }
    }

    public void EquipCollectionID(int netId, bool isEquipCollection)
    {
        if (isEquipCollection)
        {
            if (!equipCollection.Contains(netId)) equipCollection.Add(netId);
        }
        else
        {
            equipCollection.Remove(netId);
        }
    }

    public Dictionary<int, Equipment> GetEquipDic()
    {
        return haveEquipDic;
    }

    public Equipment GetEquipment(int netId)
    {
        Equipment equipment;
        haveEquipDic.TryGetValue(netId, out equipment);
        return equipment;
    }

    // A worn piece also takes its slot on its hero, when the hero is owned.
    public void AddEquipment(Equipment equipment)
    {
        equipment.RenewFinalStat();
        // The indexer set replaces a piece with the same net ID instead of throwing.
        haveEquipDic[equipment.NetID] = equipment;
        // A hero that is not owned gives null, and then the slot is left alone.
        Hero hero = equipment.isEquip ? HeroDataHelper.Instance.GetHero(equipment.HeroId) : null;
        if (hero != null)
            hero.equipment[(int)equipment.Data.Parts] = equipment;
    }

    public void LoadServerData(Action callBack)
    {
        // Once the list is received, it is not fetched again until SetDataLoad resets the flag.
        if (isReceiveData)
        {
            callBack();
            return;
        }
        Protocol.GetEquipmentsList.Send(null, (b, data, code, arg4) =>
        {
            // On failure the callback is never called and isReceiveData stays false.
            if (!b) return;
            ISFSArray array = data.GetSFSArray("1");
            for (int i = 0; i < array.Count; i++)
            {
                AddSimpleEquipment(array.GetByteArray(i));
            }
            // The flag is set before SetCollection and the callback run.
            isReceiveData = true;
            CombinationBuffDataHelper.Instance.SetCollection();
            callBack();
        });
    }

    // int netId, int equipment id, byte grade, byte strength, three (byte stat, short value), int hero netId (0: not worn), int exp.
    private void AddSimpleEquipment(ByteArray bytes)
    {
        Equipment equip = new Equipment();
        equip.NetID = bytes.ReadInt();
        equip.ID = bytes.ReadInt();
        equip.Data = equipmentDic[equip.ID].DeepCopy();
        equip.curGrade = bytes.ReadByte();
        equip.curStrength = bytes.ReadByte();
        // Each option is a byte stat type followed by a short value, and the read order must match
        // that layout.
        for (int i = 0; i < Equipment.OPTION_MAX_COUNT; i++)
        {
            equip.statOptions[i] = bytes.ReadByte().ToEnum<E_StatType>();
            equip.statValues[i] = bytes.ReadShort();
        }
        int heroId = bytes.ReadInt();
        equip.curExp = bytes.ReadInt();
        // A hero net ID of 0 means not worn, so isEquip stays false.
        if (heroId != 0)
        {
            equip.isEquip = true;
            equip.HeroId = heroId;
        }
        // A net ID that is already held keeps its existing object, and the new read is dropped.
        if (!haveEquipDic.ContainsKey(equip.NetID)) AddEquipment(equip);
    }

    public void CheckNewMark()
    {
        // Marks are rebuilt from scratch on each call.
        Array.Clear(newMarks, 0, newMarks.Length);
        foreach (Equipment equipment in haveEquipDic.Values)
        {
            if (!equipment.isNew) continue;
            newMarks[(int)equipment.Data.Parts] = true;
            // A new piece also marks the Relic tab or the All tab, depending on whether it is a
            // relic.
            newMarks[(int)(equipment.Data.isRelic ? E_EquipmentParts.Relic : E_EquipmentParts.All)] = true;
        }
    }

    public bool GetNewFromIndex(int index)
    {
        return newMarks[index];
    }

    public void RemoveNewMark()
    {
        foreach (Equipment equipment in haveEquipDic.Values)
            equipment.isNew = false;
        Array.Clear(newMarks, 0, newMarks.Length);
    }

    private bool IsPart(Equipment equipment, E_EquipmentParts parts)
    {
        // All matches every piece and Relic matches any relic part. Any other value needs the
        // exact part.
        if (parts == E_EquipmentParts.All) return true;
        if (parts == E_EquipmentParts.Relic) return equipment.Data.isRelic;
        return equipment.Data.Parts == parts;
    }

    public List<Equipment> GetHaveEquipListFromPart(E_EquipmentParts parts, bool withoutEquip = false)
    {
        List<Equipment> list = new List<Equipment>();
        foreach (Equipment equipment in haveEquipDic.Values)
        {
            // Collection pieces are always left out. Worn pieces are left out only when
            // withoutEquip is set.
            if (equipment.isEquipCollection || (withoutEquip && equipment.isEquip)) continue;
            if (IsPart(equipment, parts)) list.Add(equipment);
        }
        return list;
    }

    public List<Equipment> GetHaveEquipListFromPartOnlyEquip(E_EquipmentParts parts, bool withoutEquip = false)
    {
        return GetHaveEquipListFromPart(parts, withoutEquip).FindAll(e => !e.Data.isRelic);
    }

    public List<Equipment> GetHaveEquipListFromPartOnlyRelic(E_EquipmentParts parts, bool withoutEquip = false)
    {
        return GetHaveEquipListFromPart(parts, withoutEquip).FindAll(e => e.Data.isRelic);
    }

    public List<Equipment> GetHeroEquipListFromPart(E_EquipmentParts parts)
    {
        List<Equipment> list = new List<Equipment>();
        // The list follows equipIds order, and IDs that are no longer held are skipped.
        for (int i = 0; i < equipIds.Count; i++)
        {
            Equipment equipment = GetEquipment(equipIds[i]);
            if (equipment != null && IsPart(equipment, parts)) list.Add(equipment);
        }
        return list;
    }

    /// <summary>
    /// Returns unworn pieces only, as candidates to put on.
    /// </summary>
    public List<Equipment> GetList(E_EquipmentParts parts)
    {
        return GetHaveEquipListFromPart(parts, true);
    }

    public Equipment GetBestEquipByParts(E_EquipmentParts parts)
    {
        List<Equipment> list = GetList(parts);
        // Returns null when no unworn piece fits the part.
        if (list.Count == 0) return null;
        list.Sort(new EquipmentFightPoinDown());
        return list[0];
    }

    public List<Equipment> GetEquipmentListFromGrade(int grade)
    {
        List<Equipment> list = new List<Equipment>();
        foreach (Equipment equipment in haveEquipDic.Values)
        {
            // Worn and collection pieces are excluded, leaving free pieces of exactly this grade.
            if (equipment.isEquip || equipment.isEquipCollection || equipment.curGrade != grade) continue;
            list.Add(equipment);
        }
        return list;
    }

    public void AllReleaseIngredient()
    {
        foreach (Equipment equipment in haveEquipDic.Values)
            equipment.onIngredient = false;
    }

    public EquipmentInfoData[] GetSetEquips(int setOptionId)
    {
        List<EquipmentInfoData> list = new List<EquipmentInfoData>();
        foreach (EquipmentInfoData info in equipmentDic.Values)
        {
            if (info.setOptionId == setOptionId) list.Add(info);
        }
        return list.ToArray();
    }

    public void EquipEquipment(Hero hero, Equipment equipment, Action callBack)
    {
        SendHeroEquip(hero, equipment, (int)equipment.NetID, callBack);
    }

    public void UnequipEquipment(Hero hero, Equipment equipment, Action callBack)
    {
        SendHeroEquip(hero, equipment, 0, callBack);
    }

    /// <summary>
    /// Sends one slot change: the part as a byte and a net ID, where 0 empties the slot. Local
    /// state changes only after the server accepts.
    /// </summary>
    private void SendHeroEquip(Hero hero, Equipment equipment, int netId, Action callBack)
    {
        SFSObject param = SFSObject.NewInstance();
        SFSArray equipList = new SFSArray();
        SFSObject slot = new SFSObject();
        slot.PutByte("1", (byte)(int)equipment.Data.Parts);
        slot.PutInt("2", netId);
        equipList.AddSFSObject(slot);
        param.PutInt("1", (int)hero.NetID);
        param.PutSFSArray("2", equipList);

        Protocol.SetHeroEquip.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (!isSuccess) return;
            // The old piece is unmarked first, so a swap never leaves two pieces marked as worn
            // for one slot.
            int part = (int)equipment.Data.Parts;
            Equipment old = hero.equipment[part];
            if (old != null)
            {
                old.isEquip = false;
                hero.equipment[part] = null;
            }
            // For an unequip the slot stays empty.
            if (netId != 0)
            {
                equipment.HeroId = (int)hero.NetID;
                equipment.isEquip = true;
                // Putting a piece on clears its new mark.
                equipment.isNew = false;
                hero.equipment[part] = equipment;
            }
            callBack();
        });
    }

    public void DissolveEquipment(int[] dissolveList)
    {
        SFSObject packet = SFSObject.NewInstance();
        // Results come back one per dissolved ID in the same order, so result i pairs with
        // dissolveList[i].
        packet.PutIntArray("1", dissolveList);
        Protocol.EquipDecompose.Send(packet, (b, data, code, arg4) =>
        {
            // On failure, or without "1", nothing changes and the pieces stay owned.
            if (!b || !data.ContainsKey("1")) return;
            SoundManager.Instance.PlayEffect("Sound_Decompose");
            ISFSArray changeData = data.GetSFSArray("1");
            List<DissolveResultWindow.DissolveResultInfo> listInfo = new List<DissolveResultWindow.DissolveResultInfo>();
            for (int i = 0; i < changeData.Count; i++)
            {
                GameUpdateData temp = new GameUpdateData(changeData.GetSFSObject(i));
                DissolveResultWindow.DissolveResultInfo info = new DissolveResultWindow.DissolveResultInfo();
                info.Init_Equip(dissolveList[i], temp.rewards);
                listInfo.Add(info);
                // Each update is applied after its rewards are recorded for the window.
                temp.Renew(false);
            }
            // Pieces leave the owned list only after all reward updates are applied.
            for (int i = 0; i < dissolveList.Length; i++)
                haveEquipDic.Remove(dissolveList[i]);
            BaseUIManager<PopupUIManager>.Instance.dissolveResultWindow.ShowPopup(listInfo);
        });
    }
}
