/*
 * Keeps the client's pet state: a catalogue of pet definitions read from the local game database
 * into petDic, the pets the player owns keyed by network id in havePetDic, and the ids placed in
 * collections. SetDataLoad fills the catalogue and resets the owned state. LoadServerData then
 * fills owned pets with summary records, and LoadPetInfo or GetPetDetailInfo replace a summary
 * with full stats from the server, merged through AddPet(Pet). Filtering, sorting, capacity checks
 * and dissolving all read these same dictionaries. PriceData reads a CSV of per-count prices, and
 * PetInfoData holds one catalogue row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using static Constant;
using static Constant.Resource;
using Script.Data.DNData;
using Script.Data.Enum;
using Script.Popup;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;

public class PetDataHelper
{
    /// <summary>
    /// Created on first access to Instance and shared from then on.
    /// </summary>
    private static PetDataHelper instance;

    /// <summary>
    /// Owned pets keyed by NetID, the server's per-pet id, not by the catalogue ID.
    /// </summary>
    private Dictionary<int, Pet> havePetDic = new Dictionary<int, Pet>();
    /// <summary>
    /// Pet definitions keyed by table id; rebuilt in SetDataLoad and read directly by AddPet(int,
    /// int).
    /// </summary>
    public Dictionary<int, PetInfoData> petDic;

    /// <summary>
    /// Ids registered through EquipCollectionID, kept free of duplicates; Count subtracts its size
    /// once server data has arrived.
    /// </summary>
    private List<int> equipCollection = new List<int>();

    /// <summary>
    /// Added to the owned count only while isReceiveData is false.
    /// </summary>
    public int _Count;
    /// <summary>
    /// Capacity limit compared against in IsSpace.
    /// </summary>
    public int MaxCount;
    /// <summary>
    /// Set by AddSimplePet when a server pet arrives and cleared by SetDataLoad; while true,
    /// LoadServerData skips its request.
    /// </summary>
    public bool isReceiveData = false;

    public static PetDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PetDataHelper();
            }
            return instance;
        }
    }

    public void SetDataLoad()
    {
        // Owned state is reset before the table read, so even a missing table leaves no owned pets
        // and forces a fresh server request.
        isReceiveData = false;
        havePetDic.Clear();
        equipCollection.Clear();

        var data = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.PetData>();
        if (data == null)
        {
            return;
        }
        var i = data.Count;
        if (petDic == null)
        {
            petDic = new Dictionary<int, PetInfoData>();
        }
        petDic.Clear();

        for (var j = 0; j < i; ++j)
        {
            if (data[j] == null)
            {
                continue;
            }

            // get_place is split on '#' into acquisition points, each guide book vector component
            // goes through IntToPermil, and the charge and attribute columns are cast to the
            // battle style and element enums. The stat and dissolve initializers write into the
            // Stat and two-element arrays already made by PetInfoData's field initializers.
            var dic = new PetInfoData
            {
                index = data[j].id,
                nameCode = data[j].id,
                itemGetPoint = data[j].get_place.Split('#'),
                GuideBook_Tab = data[j].guide_book_tab_no,
                GuideBook_Num = data[j].guide_book_no,
                GuideBook_Position = new Vector3(Extensions.IntToPermil(data[j].guide_book_vector_x), Extensions.IntToPermil(data[j].guide_book_vector_y), Extensions.IntToPermil(data[j].guide_book_vector_z)),
                GuideBook_Offset = data[j].guide_book_vector_offest,
                Prefab = data[j].prefab_id.ToString(),
                eBattleStyle = (E_BattleStyle)data[j].pet_charge,
                grade = data[j].grade,
                pieceNum = data[j].piece_count,
                elementType = (E_ElementType)data[j].attribute_type,
                stat =
                {
                    att = (int)data[j].attack
                },
                fightPoint = data[j].fight_point,
                passiveSkill = data[j].passive_skill_id,
                passiveSkillWord = data[j].passive_skill_text_id,
                activeSkill = data[j].active_skill_id,
                activeSkillWord = data[j].active_skill_text_id,
                dissolveRewardType = { [0] = data[j].dissolve_reward_01_type.ToEnum<RewardDataType>(), [1] = data[j].dissolve_reward_02_type.ToEnum<RewardDataType>() },
                dissolveRewardId = { [0] = data[j].dissolve_reward_01_id, [1] = data[j].dissolve_reward_02_id },
                evolutionNomal = data[j].next_pet_id,
                evolutionSpecial = data[j].next_special_pet_id
            };
            // A repeated id makes Add throw ArgumentException, ending the load with the earlier
            // rows kept.
            petDic.Add(dic.index, dic);
        }
    }

    public void LoadPetInfo(Pet pet, Action callback)
    {
        // A pet that already has detail is answered at once, and the callback runs synchronously.
        if (pet.isDetail)
        {
            callback();
        }
        else
        {
            var packet = SFSObject.NewInstance();
            packet.PutInt("1", pet.NetID);
            // The callback runs only when the request succeeds; on failure the caller's callback
            // is never invoked.
            Protocol.GetPetInfo.Send(packet, (b, data, code, arg4) =>
            {
                if (b)
                {
                    // Fields are read in fixed order: NetID, catalogue ID and total exp as ints,
                    // then attack, avoid, dex, hit, hp and speed as shorts; a different order
                    // would misread every later field.
                    var bytes = data.GetByteArray("1");
                    var petTemp = new Pet { isDetail = true };
                    petTemp.NetID = bytes.ReadInt();
                    petTemp.ID = bytes.ReadInt();
                    petTemp.SetId(petTemp.ID);
                    petTemp.totalExp = bytes.ReadInt();
                    petTemp._att = bytes.ReadShort();
                    petTemp._avoid = bytes.ReadShort();
                    petTemp._dex = bytes.ReadShort();
                    petTemp._hit = bytes.ReadShort();
                    petTemp._hp = bytes.ReadShort();
                    petTemp._speed = bytes.ReadShort();
                    petTemp.RenewBasicStat();
                    // Merges into any existing entry with the same NetID, keeping its seat flags.
                    AddPet(petTemp);
                    pet = GetPet(petTemp.NetID);
                    callback();
                }
            });
        }
    }

    /// <summary>
    /// Returns owned pets of exactly this grade that are neither equipped nor placed in a
    /// collection, in dictionary enumeration order.
    /// </summary>
    public List<Pet> GetPetListFromGrade(int grade)
    {
        var res = new List<Pet>();
        using (var e = havePetDic.GetEnumerator())
        {
            while (e.MoveNext())
            {
                var pet = e.Current.Value;
                if (pet.isEquip || pet.curGrade != grade || pet.isEquipCollection)
                {
                    continue;
                }
                res.Add(pet);
            }
        }
        return res;
    }

    /// <summary>
    /// After server data arrives, collection pets are excluded, so 10 owned pets with 2 collection
    /// ids gives 8; before that, _Count is added to the locally known pets.
    /// </summary>
    public int Count
    {
        get
        {
            return isReceiveData ? havePetDic.Count - equipCollection.Count : havePetDic.Count + _Count;
        }
    }

    /// <summary>
    /// With Count 8 and MaxCount 10, num 2 gives 10 and returns true, while num 3 gives 11 and
    /// returns false.
    /// </summary>
    public bool IsSpace(int num)
    {
        if (Count + num > MaxCount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adding an id already present, or removing one that is absent, changes nothing.
    /// </summary>
    public void EquipCollectionID(int equipId, bool isEquipCollection)
    {
        if (isEquipCollection)
        {
            if (!equipCollection.Contains(equipId))
            {
                equipCollection.Add(equipId);
            }
        }
        else
        {
            if (equipCollection.Contains(equipId))
            {
                equipCollection.Remove(equipId);
            }
        }
    }

    public void PetListRefrash()
    {
        if (UnitList.PetRefrashEvent != null)
        {
            UnitList.PetRefrashEvent();
        }
    }

    /// <summary>
    /// Empties owned pets only; collection ids, isReceiveData and the catalogue are kept.
    /// </summary>
    public void Clear()
    {
        havePetDic.Clear();
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by the caller change this helper's state.
    /// </summary>
    public Dictionary<int, Pet> GetPetDic()
    {
        return havePetDic;
    }

    public bool IsContainsKey(int id)
    {
        return havePetDic.ContainsKey(id);
    }

    public int GetCount()
    {
        return havePetDic.Count;
    }

    public Pet GetPet(int ID)
    {
        if (IsContainsKey(ID))
        {
            return havePetDic[ID];
        }
        return null;
    }

    public void RemovePet(int ID)
    {
        if (IsContainsKey(ID))
        {
            havePetDic.Remove(ID);
        }
    }

    /// <summary>
    /// Builds a pet from a summary record and always marks it new; isDetail keeps its default
    /// before the merge.
    /// </summary>
    public void AddPet(PetSimpleData data)
    {
        var pet = new Pet
        {
            NetID = data.netId,
            ID = data.petId
        };
        pet.SetId(pet.ID);
        pet._att = data.att;
        pet._hp = data.hp;
        pet._hit = data.hit;
        pet._dex = data.dex;
        pet._speed = data.speed;
        pet._avoid = data.avoid;
        pet.totalExp = data.exp;
        pet.RenewBasicStat();
        pet.isNew = true;
        AddPet(pet);
    }

    /// <summary>
    /// Marks the pet detailed, takes the new flag from the argument, and merges through
    /// AddPet(Pet).
    /// </summary>
    public void AddPet(PetWrapper data, bool isNew = false)
    {
        var pet = new Pet
        {
            isDetail = true,
            NetID = data.Id,
            ID = data.PetId
        };
        pet.SetId(pet.ID);
        pet._att = data.att;
        pet._hp = data.hp;
        pet._hit = data.hit;
        pet._dex = data.dex;
        pet._speed = data.speed;
        pet._avoid = data.avoid;
        pet.totalExp = data.exp;
        pet.isNew = isNew;
        pet.RenewBasicStat();
        AddPet(pet);
    }

    /// <summary>
    /// This overload reads petDic directly, so an unknown pet id throws KeyNotFoundException, and
    /// it uses Add, so an owned NetID throws instead of merging; curGrade starts at the catalogue
    /// grade.
    /// </summary>
    public void AddPet(int id, int petId, bool isNew = false)
    {
        var pet = new Pet
        {
            NetID = id,
            ID = petId,
            isNew = isNew
        };
        pet.Data = petDic[pet.ID];
        pet.curGrade = pet.Data.grade;
        pet.RenewBasicStat();

        havePetDic.Add(pet.NetID, pet);
    }

    public void AddPet(Pet p)
    {
        p.RenewBasicStat();
        // The stored instance stays in the dictionary and takes the new values through Copy; the
        // seat flags are first copied onto the incoming pet, so Copy receives the stored values.
        if (havePetDic.ContainsKey(p.NetID))
        {
            p.isSeat3 = havePetDic[p.NetID].isSeat3;
            p.isSeat6 = havePetDic[p.NetID].isSeat6;
            havePetDic[p.NetID].Copy(p);
        }
        else
        {
            havePetDic.Add(p.NetID, p);
        }
    }
    public void LoadServerData(Action callBack)
    {
        if (!isReceiveData)
        {
            // The list is requested only once per load, and callBack runs only on success.
            Protocol.GetPetList.Send(null, (b, data, code, arg4) =>
            {
                if (b)
                {
                    ISFSArray array = data.GetSFSArray("1");
                    // Each entry is one byte array parsed by AddSimplePet; an empty list leaves
                    // isReceiveData false, so the next call requests again.
                    for (var i = 0; i < array.Count; ++i)
                    {
                        var petNetInfo = array.GetByteArray(i);
                        AddSimplePet(petNetInfo);
                    }
                    // Team pets and the pet collection are set up only after every pet is in
                    // place, before the caller continues.
                    GameDataManager.Instance.userInfo.SetTeamPet();
                    CombinationBuffDataHelper.Instance.SetPetCollection();
                    callBack();
                }
            });
        }
        else
        {
            callBack();
        }
    }

    /// <summary>
    /// Only values are changed, not the dictionary, so the enumeration stays valid.
    /// </summary>
    public void RemoveNewPet()
    {
        using (var e = havePetDic.GetEnumerator())
        {
            while (e.MoveNext())
            {
                var pet = e.Current.Value;
                if (pet.isNew)
                {
                    pet.isNew = false;
                }
            }
        }
    }

    public void GetPetDetailInfo(int petId, Action callback)
    {
        // -1 stands for no pet, and the callback runs at once.
        if (petId == -1)
        {
            callback();
            return;
        }
        // A request is made when the pet is not owned yet or holds only summary data.
        if (!IsContainsKey(petId) || !GetPet(petId).isDetail)
        {
            var packet = SFSObject.NewInstance();
            packet.PutInt("1", petId);
            Protocol.GetPetInfo.Send(packet, (b, data, code, arg4) =>
            {
                if (b)
                {
                    // Same field order as LoadPetInfo; RenewBasicStat is left to AddPet(Pet).
                    var bytes = data.GetByteArray("1");
                    var petTemp = new Pet { isDetail = true };
                    petTemp.NetID = bytes.ReadInt();
                    petTemp.ID = bytes.ReadInt();
                    petTemp.SetId(petTemp.ID);
                    petTemp.totalExp = bytes.ReadInt();
                    petTemp._att = bytes.ReadShort();
                    petTemp._avoid = bytes.ReadShort();
                    petTemp._dex = bytes.ReadShort();
                    petTemp._hit = bytes.ReadShort();
                    petTemp._hp = bytes.ReadShort();
                    petTemp._speed = bytes.ReadShort();
                    AddPet(petTemp);
                    callback();
                }
            });
        }
        else
        {
            callback();
        }
    }

    public void AddSimplePet(ByteArray sfsObject)
    {
        //이제 이 데이터를 받은걸로 치자.
        isReceiveData = true;
        var pet = new Pet
        {
            isDetail = false,
            NetID = sfsObject.ReadInt(),
            ID = sfsObject.ReadInt(),
            totalExp = sfsObject.ReadInt()
        };
        // The three ints are consumed either way, but a known NetID is left untouched, so a
        // summary never overwrites detailed data.
        if (havePetDic.ContainsKey(pet.NetID))
        {
            return;
        }

        pet.SetId(pet.ID);
        pet.RenewBasicStat();
        havePetDic.Add(pet.NetID, pet);
    }

    /// <summary>
    /// Returns every owned pet that is not placed in a collection.
    /// </summary>
    public List<Pet> GetOccupationList(OccupationType type)
    {
        var list = new List<Pet>();
        using (var e = havePetDic.GetEnumerator())
        {
            while (e.MoveNext())
            {
                if (!e.Current.Value.isEquipCollection)
                {
                    list.Add(e.Current.Value);
                }
            }
        }
        return list;
    }

    public void DissolvePet(int[] dissolveList)
    {
        var packet = SFSObject.NewInstance();
        packet.PutIntArray("1", dissolveList);
        // On success the sound plays; result entries are handled only when key "1" is present.
        Protocol.DecomposePet.Send(packet, (b, data, code, arg4) =>
        {
            if (b)
            {
                SoundManager.Instance.PlayEffect("Sound_Decompose");
                if (data.ContainsKey("1"))
                {
                    ISFSArray changeData = data.GetSFSArray("1");
                    List<DissolveResultWindow.DissolveResultInfo> listInfo = new List<DissolveResultWindow.DissolveResultInfo>();
                    DissolveResultWindow.DissolveResultInfo dissolveResultInfo;
                    for (int i = 0; i < changeData.Count; i++)
                    {
                        // Each entry describes one dissolve: its first deleted pet and its rewards
                        // fill one result line, then Renew(false) is called on the update.
                        var temp = new GameUpdateData(changeData.GetSFSObject(i));
                        dissolveResultInfo = new DissolveResultWindow.DissolveResultInfo();
                        dissolveResultInfo.Init_Pet(temp.updateData.deletedPets[0], temp.rewards);
                        listInfo.Add(dissolveResultInfo);
                        temp.Renew(false);
                    }
                    // The selection window is closed only if its manager exists; the result popup
                    // and hero pet view follow.
                    if (BaseUIManager<PetSelectionUIManager>.IsInstance)
                    {
                        BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.CloseButtonClick();
                    }
                    BaseUIManager<PopupUIManager>.Instance.dissolveResultWindow.ShowPopup(listInfo);
                    BaseUIManager<HeroUIManager>.Instance.window.PetInit();
                }
            }
        });
    }

    public List<Pet> GetPetFillter(Sort eSort = Sort.GradeUp, ClassFillter eClassFillter = ClassFillter.All, ElementFillter eElementFillter = ElementFillter.All, bool isFirst = false)
    {
        var list = new List<Pet>();
        IOrderedEnumerable<Pet> petDic;
        if (isFirst)
        {
            // Collection pets are excluded. With isFirst, new pets come first and then equipped
            // ones; otherwise equipped pets lead. Grade order is applied after this.
            petDic = havePetDic.Values.Where(p => p.isEquipCollection == false && Fillter(p, eClassFillter, eElementFillter)).OrderByDescending(p => p.isNew).ThenByDescending(p => p.isEquip);
        }
        else
        {
            petDic = havePetDic.Values.Where(p => p.isEquipCollection == false && Fillter(p, eClassFillter, eElementFillter)).OrderByDescending(p => p.isEquip);
        }

        // GradeUp puts higher curGrade first and GradeDown lower first, so grades 3, 5, 1 under
        // GradeUp give 5, 3, 1 within each group; any other Sort value returns the empty list.
        if (eSort == Sort.GradeUp)
        {
            list = petDic.ThenByDescending(p => p.curGrade).ToList();
        }
        else if (eSort == Sort.GradeDown)
        {
            list = petDic.ThenBy(p => p.curGrade).ToList();
        }

        return list;
    }

    /// <summary>
    /// A pet passes only when both class and element match. For example, ShortAttack with Fire
    /// accepts an Attack pet of Att_Fire. All accepts only the listed styles or elements.
    /// </summary>
    private bool Fillter(Pet p, ClassFillter eClassFillter = ClassFillter.All, ElementFillter eElementFillter = ElementFillter.All)
    {
        var Class = false;
        switch (eClassFillter)
        {
            case ClassFillter.All:
                if (p.Data.eBattleStyle == E_BattleStyle.Attack || p.Data.eBattleStyle == E_BattleStyle.Defence || p.Data.eBattleStyle == E_BattleStyle.Assist)
                {
                    Class = true;
                }
                break;
            case ClassFillter.Defence:
                if (p.Data.eBattleStyle == E_BattleStyle.Defence)
                {
                    Class = true;
                }
                break;
            // Both attack filters accept the same Attack style.
            case ClassFillter.ShortAttack:
            case ClassFillter.LongAttack:
                if (p.Data.eBattleStyle == E_BattleStyle.Attack)
                {
                    Class = true;
                }
                break;
            case ClassFillter.Support:
                if (p.Data.eBattleStyle == E_BattleStyle.Assist)
                {
                    Class = true;
                }
                break;
            // An unlisted filter value leaves the class check false, rejecting every pet.
            default:
                break;
        }
        var element = false;
        switch (eElementFillter)
        {
            case ElementFillter.All:
                if (p.Data.elementType == E_ElementType.Att_Dark || p.Data.elementType == E_ElementType.Att_Fire
                    || p.Data.elementType == E_ElementType.Att_Ice || p.Data.elementType == E_ElementType.Att_Light
                    || p.Data.elementType == E_ElementType.Att_Nature)
                {
                    element = true;
                }
                break;
            case ElementFillter.Dark:
                if (p.Data.elementType == E_ElementType.Att_Dark)
                {
                    element = true;
                }
                break;
            case ElementFillter.Fire:
                if (p.Data.elementType == E_ElementType.Att_Fire)
                {
                    element = true;
                }
                break;
            case ElementFillter.Light:
                if (p.Data.elementType == E_ElementType.Att_Light)
                {
                    element = true;
                }
                break;
            case ElementFillter.Nature:
                if (p.Data.elementType == E_ElementType.Att_Nature)
                {
                    element = true;
                }
                break;
            // The Water filter matches pets of element Att_Ice.
            case ElementFillter.Water:
                if (p.Data.elementType == E_ElementType.Att_Ice)
                {
                    element = true;
                }
                break;
            default:
                break;
        }

        return Class && element;
    }
}

/// <summary>
/// Catalogue row for one pet, also usable as a reward item.
/// </summary>
public class PetInfoData : IReward
{
    public int index;
    public int nameCode;
    public string Prefab;
    public Stat stat = new Stat();
    public int grade;
    public ObscuredInt passiveSkill;
    public int passiveSkillWord;
    public ObscuredInt activeSkill;
    public int activeSkillWord;
    public int fightPoint;
    public E_BattleStyle eBattleStyle;
    public E_ElementType elementType;
    public int pieceID;
    public int pieceNum;

    public int GuideBook_Tab;
    public int GuideBook_Num;
    public Vector3 GuideBook_Position;
    public float GuideBook_Offset;

    public string[] itemGetPoint;

    /// <summary>
    /// Two slots each, filled from the two dissolve reward columns; the type and id arrays pair up
    /// by index.
    /// </summary>
    public RewardDataType[] dissolveRewardType = new RewardDataType[2];

    public int[] dissolveRewardId = new int[2];

    public int evolutionNomal;
    public int evolutionSpecial;

    /// <summary>
    /// MemberwiseClone copies references, so only stat is duplicated; the arrays stay shared, and
    /// writing into dissolveRewardId on the copy changes the original.
    /// </summary>
    public PetInfoData DeepCopy()
    {
        var temp = (PetInfoData)MemberwiseClone();
        temp.stat = stat.DeepCopy();
        return temp;
    }

    /// <summary>
    /// Builds an unowned Pet for display, with NetID left at its default and the catalogue grade as
    /// its current grade.
    /// </summary>
    public Pet tempPet()
    {
        return new Pet
        {
            ID = index,
            Data = this,
            curGrade = grade
        };
    }

    public string Name
    {
        get
        {
            return LocalizationData.Instance.GetWord(index);
        }
    }

    public string[] GetPoint
    {
        get
        {
            return itemGetPoint;
        }
    }

    public RewardSimpleData RewardSimple
    {
        get
        {
            // A Pet reward for this catalogue index.
            return new RewardSimpleData(RewardDataType.Pet, index, 0, 0, 1);
        }
    }
}

public class PriceData
{
    private static PriceData instance;

    public Dictionary<int, ResourcePrice> priceDic;

    /// <summary>
    /// Loads at construction, so the first access to Instance reads the resource.
    /// </summary>
    public PriceData()
    {
        priceDic = new Dictionary<int, ResourcePrice>();
        Load();
    }

    public static PriceData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PriceData();
            }
            return instance;
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// Counts above 4 all read prices[4], so count 7 gives prices[4]; an index missing from
    /// priceDic throws KeyNotFoundException.
    /// </summary>
    public int GetPrice(int index, int count)
    {
        if (count > 4)
        {
            count = 4; //다섯곳 이상의 펫을 구매하려하는 경우는 없기 때문에 하드코딩.
        }

        return priceDic[index].prices[count];
    }


    private void Load()
    {
        // If the asset is missing, the cast yields null and reading text throws.
        var textAssets = Resources.Load("Data/T_Price") as TextAsset;
        var reader = new CSVReader(textAssets.text);
        priceDic.Clear();

        reader.ReadHeader();
        while (reader.Read())
        {
            var data = new ResourcePrice();
            data.index = reader.GetInt("itemId");
            data.count = reader.GetInt("num");
            // A cell "100#200#300" becomes prices {100, 200, 300}; a non-numeric part makes
            // int.Parse throw FormatException.
            var prices = reader.GetString("price").Split('#');
            data.prices = new int[prices.Length];
            for (int i = 0; i < prices.Length; i++)
            {
                data.prices[i] = int.Parse(prices[i]);
            }
            // A repeated itemId makes Add throw ArgumentException.
            priceDic.Add(data.index, data);
        }
    }
}

/// <summary>
/// One priced item from the CSV: itemId, the num column, and prices indexed by purchase count.
/// </summary>
public class ResourcePrice
{
    public int index;
    public int count;
    public int[] prices;
}
