/*
 * Keeps the client-side hero state in one lazily created instance. It holds a catalogue of hero
 * definitions built from the local SQLite table, and a dictionary of owned heroes keyed by network
 * ID that is filled from server replies. Server payloads are read as fixed-order byte streams and
 * passed to AddSimpleHero or AddHero, which update an existing entry in place instead of replacing
 * it. The list methods filter the owned dictionary by flags such as isEquipCollection, isEquip,
 * isLeaderOn and adventureType. The seat methods send team changes and, on success, rewrite the
 * team slots and the heroes' seat flags. SetDataLoad must run before anything that reads heroDic,
 * because heroDic stays null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Util;
using SealServerCommon.util;
using Script.Data;
using Script.Data.Enum;
using SealServerCommon.DataWraper.Hero;
using Script.Data.DNData;

/// <summary>
/// 保有しているヒーローのデータを管理するクラス
/// </summary>
public class HeroDataHelper {
    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    private static HeroDataHelper instance;

    /// <summary>
    /// 保有しているヒーローリスト
    /// </summary>
    private Dictionary<int, Hero> haveHeroDic = new Dictionary<int, Hero>();

    /// <summary>
    /// データベースのヒーロー情報
    /// </summary>
    public Dictionary<int, HeroInfoData> heroDic;
    public Dictionary<E_BattleStyle, Stat[]> heroClassStatDic;
    /// <summary>
    /// Set to true by AddSimpleHero when the first server hero arrives, and reset to false by
    /// SetDataLoad. While it is true, LoadServerData skips its request and Count uses the formula
    /// that subtracts collection entries.
    /// </summary>
    public bool isReceiveData = false;
    /// <summary>
    /// Added to the raw dictionary size by Count only while isReceiveData is false.
    /// </summary>
    public int _Count = 0;
    /// <summary>
    /// Upper bound used by IsSpace. Its initial value is 0, so IsSpace returns false for any
    /// positive num until something assigns a capacity.
    /// </summary>
    public int MaxCount = 0;

    /// <summary>
    /// Holds equipment IDs without duplicates, because EquipCollectionID checks Contains before
    /// adding. Once server data has arrived, its size is subtracted from the owned count in Count.
    /// SetDataLoad empties it.
    /// </summary>
    private List<int> equipCollection = new List<int>();

    /// <summary>
    /// 初期化
    /// </summary>
    public HeroDataHelper() {
    }

    /// <summary>
    /// シングルトンインスタンス　プロパティ
    /// </summary>
    public static HeroDataHelper Instance {
        get {
            // The first access creates the instance, and every later access returns that same
            // object.
            if (instance == null) instance = new HeroDataHelper();
            return instance;
        }

    }

    /// <summary>
    /// 必要なデータをローカルから取得し、ヒーロー保持リストに入れる。
    /// </summary>
    public void SetDataLoad() {
        // Resets the received flag and both owned collections first, so the next LoadServerData
        // call asks the server for the hero list again.
        isReceiveData = false;
        haveHeroDic.Clear ();
        equipCollection.Clear ();
        // If the table read returns null, the method exits early. heroDic then keeps its previous
        // contents and heroClassStatDic is not reset.
        List<HeroData> list = SQLiteManager.Instance.GameDatabase.ReadTable<HeroData> ();
        if (list == null) {
			return;
		}
		int count = list.Count;
		// The dictionary is created once and cleared on every call, so calling SetDataLoad again
		// rebuilds the catalogue from scratch instead of appending to it.
		if (heroDic == null) {
			heroDic = new Dictionary<int, HeroInfoData>();
		}
		heroDic.Clear();
		for (int i = 0; i < count; ++i) {
			// Null rows are skipped, so a hole in the table just leaves that id out of heroDic.
			if(list[i] == null){
				continue;
			}
			HeroInfoData action =  new HeroInfoData();
			action.index = list[i].id;
			action.group_id = list [i].group_id;
			action.nameCode = list[i].id;
			action.classCode = list[i].class_text_id;
			action.mentDie = list[i].die_text_id;
			action.mentFirstSkill = list[i].skill1_msg_id;
			action.mentSecondSkill = list[i].skill2_msg_id;
			action.dissolveRewardType[0] = list[i].dissolve_reward_01_type.ToEnum<RewardDataType> ();
			action.dissolveRewardType[1] = list[i].dissolve_reward_02_type.ToEnum<RewardDataType> ();
			action.dissolveRewardId[0] = list[i].dissolve_reward_01_id;
			action.dissolveRewardId[1] = list[i].dissolve_reward_02_id;
			// String.Split gives one entry per '#'-separated part. For example, "3#7" becomes
			// ["3","7"], and an empty column becomes a one-element array holding an empty string.
			action.itemGetPoint = list[i].get_place.Split ('#');
			action.GuideBook_Tab = list[i].guide_book_tab_no;
			action.GuideBook_Num = list[i].guide_book_no;
			// Only x and y go through IntToPermil; the z column is passed to the Vector3
			// unchanged.
			action.GuideBook_Position = new Vector3(list[i].guide_book_vector_x.IntToPermil(), list[i].guide_book_vector_y.IntToPermil(), list[i].guide_book_vector_z);
			action.GuideBook_Offset = list[i].guide_book_vector_offset;
			action.Prefab = list[i].prefab_no.ToString();
			action.eBattleStyle = (E_BattleStyle)list[i].charge_type;
			action.eClass = (E_Class)list[i].hero_class;
			action.grade = list[i].grade;
			action.IsHuman = list[i].is_human.ToBool(1);
			action.pieceNum = list[i].piece_count;
			action.maxUpgrade = list[i].max_strength_count;
			action.equipNum = list[i].max_equipment_count;
			action.relicNum = list[i].max_relic_count;
			action.elementType = (E_ElementType)list[i].attribute_type;
			// The scale column is stored in thousandths. For example, 1500 becomes 1500 * 0.001f =
			// 1.5f.
			action.scale = ((float)list[i].scale) * 0.001f;
			action.stat.hp = list[i].hp;
			action.stat.att = list[i].attack;
			action.stat.dex = list[i].dex;
			action.stat.hit = list[i].hit;
			action.stat.avoid = list[i].avoid;
			action.stat.speed = list[i].speed;
			action.stat.element = list[i].attribute_value;
			action.stat.debuffReduction = list[i].debuff_time.IntToPermil();
			action.stat.moveSpeed = (float)list[i].move_speed;
			action.stat.cooltimeReduction = list[i].cool_time_speed.IntToPermil();
			action.stat.skillAttack = list[i].skill_attack_rate.IntToPermil();
			action.aggroRatio = list[i].aggro_point.IntToPermil();
			action.fightPoint = list[i].fight_point;
			action.eLeaderType = (E_StatType)list[i].leader_buff_type;
			action.leaderNameIndex = list[i].leader_buff_name;
			action.leaderValue[0] = list[i].leader_buff_value_0.ShortToPermil();
			action.leaderValue[1] = list[i].leader_buff_value_1.ShortToPermil();
			action.leaderValue[2] = list[i].leader_buff_value_2.ShortToPermil();
			action.leaderValue[3] = list[i].leader_buff_value_3.ShortToPermil();
			action.leaderBuffElement = list[i].buff_attribute.ToEnum<E_ElementType>();
			action.attackIndex[0] = list[i].attack1;
			action.attackIndex[1] = list[i].attack2;
			action.attackIndex[2] = list[i].attack3;
			action.firstSkill = list[i].skill1_id;
			action.firstSkillWord = list[i].skill1_text_id;
			action.secondSkill = list[i].skill2_id;
			action.secondSKillWord = list[i].skill2_text_id;
			action.fixPassiveSKill = list[i].passive_skill_id;
			action.fixPassiveSKillWord = list[i].passive_text_id;
			action.comboSkill = list[i].combo_skill_id;
			// The transcend prefab reuses the hero's own index instead of reading a column.
			action.TranscendPrefab = action.index;
			action.bundleID = list[i].piece_id;
			
			// Dictionary.Add throws ArgumentException on a repeated id. Table ids must therefore
			// be unique, otherwise the loop stops partway and leaves heroDic partly filled.
			heroDic.Add(action.index, action);

		}

        // heroClassStatDic is only created and emptied here; SetDataLoad adds no entries to it.
        if (heroClassStatDic == null) {
            heroClassStatDic = new Dictionary<E_BattleStyle, Stat[]>();
        }
        heroClassStatDic.Clear();

    }


    /// <summary>
    /// Looks up the catalogue, not the owned heroes. This throws NullReferenceException if
    /// SetDataLoad has not yet created heroDic.
    /// </summary>
    public bool IsHero(int id) {
        return heroDic.ContainsKey(id);
    }

    /// <summary>
    /// Matches on the catalogue ID (h.ID), not the network key, by scanning every owned hero.
    /// Heroes flagged isEquipCollection never count as owned here.
    /// </summary>
    public bool IsHaveHero(int baseId) {
		foreach (Hero h in haveHeroDic.Values) {
            if (h.ID == baseId && !h.isEquipCollection) {
                return true;
            }
        }
        return false;
    }

    public void RenewFightPointOfAllHero() {
        // The collection check runs first. The setting type is then fetched once and passed to the
        // stat refresh of every owned hero.
        CombinationBuffDataHelper.Instance.CheckHeroCollection();
        HeroSettingType type = GameDataManager.Instance.GetHeroSettingType();
        foreach (var h in haveHeroDic.Values) {
            h.ForceRenewFinalStat(type);
        }
    }

    /// <summary>
    /// OneHero is the only member. GetHeroList drops collection-flagged heroes only for this value;
    /// any other cast value returns every owned hero.
    /// </summary>
    public enum GetHeroListType {
        OneHero = 0,
    }
	
    /// <summary>
    /// 保有ヒーローのリストを取得する。
    /// </summary>
    /// <returns>The have hero list.</returns>
    public List<Hero> GetHeroList(GetHeroListType type) {
        var result = new List<Hero>();
		foreach (var h in haveHeroDic.Values) {
            // A hero is kept when the filter is not OneHero, or when the hero is not a collection
            // entry. With OneHero, this leaves only the real heroes.
            if (type != GetHeroListType.OneHero || !h.isEquipCollection) {
                result.Add(h);
            }
        }
        return result;
    }

	/// <summary>
	/// 保有ヒーローのリストを取得する。
	/// </summary>
	/// <returns>The have hero list.</returns>
	public List<Hero> GetHeroListForTraining() {
		// Gives the same result as GetHeroList(GetHeroListType.OneHero): every owned hero except
		// collection entries.
		var result = new List<Hero>();
		foreach (var h in haveHeroDic.Values) {
			if (h.isEquipCollection) {
				continue;
			}
			result.Add(h);
		}
		return result;
	}

    /// <summary>
    /// 転生可能なキャラ
    /// </summary>
    public bool IsPossibleRebirthHero(HeroRebirthInfoData data) {
        // temp collects distinct catalogue IDs of free heroes (not equipped, not leader, not
        // collection) that meet some requirement's group, grade and transcend minimums. The break
        // makes each hero count against at most one requirement. The result is true only when the
        // number of distinct IDs equals the number of requirements. For example, two requirements
        // and a single qualifying hero give a count of 1, so the result is false.
        List<int> temp = new List<int>();
        foreach (var h in haveHeroDic.Values) {
            for (int i = 0; i < data.needHeroId.Length; ++i) {
                // temp.Contains checks h.ID, not NetID, so two owned copies of the same hero ID
                // add only one to the count.
                if (!temp.Contains(h.ID)
                    && !h.isEquip && !h.isLeaderOn && !h.isEquipCollection
                    && h.Data.group_id == data.needHeroId[i]
                    && h.curGrade >= data.needHeroGrade[i]
                    && h.curTranscend >= data.needHeroTranscend[i]) {
                    temp.Add(h.ID);
                    break;
                }
            }
        }
        return (temp.Count == data.needHeroId.Length);
    }

    /// <summary>
    /// Returns free heroes of exactly this grade: not equipped, not leader, not a collection entry,
    /// and not on an adventure.
    /// </summary>
    public List<Hero> GetHeroListFromGrade(int grade, bool isDissolve = false) {
        var result = new List<Hero>();
		foreach (var h in haveHeroDic.Values) {
            if (!h.isEquip && !h.isLeaderOn && !h.isEquipCollection
                && h.curGrade == grade
                && h.adventureType == AdventureType.NONE
            ) {
                // For dissolving, heroes with anything in any equipment slot are also left out. A
                // hero whose slots are all null still qualifies.
                if (isDissolve) {
                    bool isEquip = false;
                    for (int i = 0; i < h.equipment.Length; i++) {
                        if (h.equipment[i] != null) {
                            isEquip = true;
                            break;
                        }
                    }
                    if (!isEquip) {
                        result.Add(h);
                    }
                } else {
                    result.Add(h);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike IsPossibleRebirthHero, this applies no grade, transcend, equip or leader checks. Any
    /// non-collection hero whose group appears in needHeroId is listed, and the break ensures it is
    /// listed once.
    /// </summary>
    public List<Hero> GetRebirthHeroList(HeroRebirthInfoData data) {
        var result = new List<Hero>();
		foreach (var h in haveHeroDic.Values) {
            for (int i = 0; i < data.needHeroId.Length; ++i) {
                if (!h.isEquipCollection
                    && h.Data.group_id == data.needHeroId[i]) {
                    result.Add(h);
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Only grade-2 heroes are returned. With haveEquip true, equipped and leader heroes stay in;
    /// with false, they are excluded as well.
    /// </summary>
    public List<Hero> GetLottoHeroList(bool haveEquip = true) {
        var result = new List<Hero>();
		foreach (var h in haveHeroDic.Values) {
            if (haveEquip) {
                if (!h.isEquipCollection
                    && h.curGrade == 2) {
                    result.Add(h);
                }
            } else if (!h.isEquip && !h.isLeaderOn && !h.isEquipCollection
                       && h.curGrade == 2) {
                result.Add(h);
            }
        }
        return result;
    }

    /// <summary>
    /// 保有ヒーローの数を取得する。
    /// </summary>
    /// <value>The count.</value>
    public int Count {
        get {
            // After server data has arrived, collection entries are subtracted: 10 owned with 2
            // collection IDs gives 8. Before that, _Count is added: 10 owned with _Count 3 gives
            // 13.
            return isReceiveData ? (haveHeroDic.Count - equipCollection.Count) : haveHeroDic.Count + _Count;
        }
    }
    public bool IsSpace(int num) {
        // The sum may equal MaxCount. With Count 8 and MaxCount 10, num 2 fits, while num 3 gives
        // 11 and returns false.
        if ((this.Count + num) > MaxCount) {
            return false;
        }
        return true;
    }

    public void EquipCollectionID(int equipId, bool isEquipCollection) {
        // Adding an ID that is already present, or removing one that is absent, changes nothing.
        // The list therefore never holds duplicates.
        if (isEquipCollection) {
            if (!equipCollection.Contains(equipId)) {
                equipCollection.Add(equipId);
            }
        } else {
            if (equipCollection.Contains(equipId)) {
                equipCollection.Remove(equipId);
            }
        }
    }
    public void HeroListRefrash() {
        // The static event is raised only when it has subscribers, so calling this with none
        // attached does nothing.
        if (UnitList.HeroRefrashEvent != null) UnitList.HeroRefrashEvent();
    }

    public void Clear() {
        // Only the owned dictionary is emptied. equipCollection and isReceiveData keep their
        // values, so LoadServerData still skips its request if data had been received.
        haveHeroDic.Clear();
    }
    public Dictionary<int, Hero> GetHeroDic() {
        // Returns the live dictionary, not a copy; callers that add or remove entries change this
        // helper's state directly.
        return haveHeroDic;
    }
    public bool IsContainsKey(int id) {
        return haveHeroDic.ContainsKey(id);
    }
    public bool IsDetailData(int id) {
        // Returns false for an unknown ID instead of throwing.
        return haveHeroDic.ContainsKey(id) ? haveHeroDic[id].isDetail : false;
    }
	public int GetCount() {
		// The raw dictionary size, including collection entries, unlike the Count property.
		return haveHeroDic.Count;
	}

    public Hero GetHero(int ID) {
        // Returns null for an ID that is not owned, so callers must check before dereferencing.
        return IsContainsKey(ID) ? haveHeroDic[ID] : null;
    }

    public void RemoveHero(int ID) {
        if (IsContainsKey(ID)) {
            haveHeroDic.Remove(ID);
        }
    }

    public void AddHero(HeroSimpleData data) {
        // If the hero is already owned, only grade, strength, transcend and level are overwritten,
        // and basic stats are recomputed on the same object. All other fields are left untouched.
        if (haveHeroDic.ContainsKey(data.netId)) {
            Hero tmp = haveHeroDic[data.netId];
            tmp.curGrade = data.grade;
            tmp.curStrength = data.strength;
            tmp.curTranscend = data.transcend;
            tmp.curLevel = data.level;
            tmp.RenewBasicStat();
        } else {
            Hero h = new Hero();
            h.NetID = data.netId;
            h.ID = data.heroId;
            h.SetHeroData(h.ID);
            h.curGrade = data.grade;
            h.curStrength = data.strength;
            h.curTranscend = data.transcend;
            h.curLevel = data.level;
			h.RenewBasicStat();

			// A newly added hero is flagged new unless the UI tutorial is running. It is then
			// stored through AddHero(Hero), which takes the insert branch because the key is
			// absent.
			if (!Globals.isUITutorial) {
				h.isNew = true;
			}
			AddHero(h);
        }
    }

    public void AddHero(Hero h) {
        // For an existing key, the stored seat flags and adventure state are first written onto
        // the incoming hero. Copy is then called on the stored instance, so the dictionary keeps
        // the object it already had and references held elsewhere still point to the live entry.
        if (haveHeroDic.ContainsKey(h.NetID)) {
            h.isSeat3 = haveHeroDic[h.NetID].isSeat3;
            h.isSeat6 = haveHeroDic[h.NetID].isSeat6;
            h.adventureType = haveHeroDic[h.NetID].adventureType;
            haveHeroDic[h.NetID].Copy(h);
            haveHeroDic[h.NetID].RenewBasicStat();
        } else {
            haveHeroDic.Add(h.NetID, h);
            haveHeroDic[h.NetID].RenewBasicStat();
        }
    }

    public void AddSimpleHero(ByteArray sfsObject) {
        // Any call marks the server data as received, which stops LoadServerData from requesting
        // again.
        isReceiveData = true;
        Hero h = new Hero();
        h.isDetail = false;
        // Reads must follow the server's byte order: int network ID, int hero ID, short level,
        // then bytes for grade, strength, transcend, level transcend and adventure type. Reading
        // one field out of order shifts every later value.
        h.NetID = sfsObject.ReadInt();
        h.ID = sfsObject.ReadInt();
        h.SetHeroData(h.ID);
        h.curLevel = sfsObject.ReadShort();
        h.curGrade = sfsObject.ReadByte();
        h.curStrength = sfsObject.ReadByte();
        h.curTranscend = sfsObject.ReadByte();
        h.curLevelTrans = sfsObject.ReadByte();
        h.adventureType = sfsObject.ReadByte().ToEnum<AdventureType>();

        // If the hero already exists, only its adventure state is refreshed and the rest of the
        // parsed summary is discarded, so earlier detailed data is not overwritten.
        if (haveHeroDic.ContainsKey(h.NetID)) {
            haveHeroDic[h.NetID].adventureType = h.adventureType;
        } else {
            h.RenewBasicStat();
            haveHeroDic.Add(h.NetID, h);
        }
    }

    public void LoadServerData(System.Action callBack) {
        // The request is made only while no server hero has been received. On failure the callback
        // is never invoked.
        if (!isReceiveData) {
            Protocol.GetHeroList.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
                if (isSuccess) {
                    // Each element of array "1" is one hero summary in the AddSimpleHero byte
                    // layout.
                    ISFSArray listData = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < listData.Count; i++) {
                        ByteArray h = listData.GetByteArray(i);
                        AddSimpleHero(h);
                    }
                    // Team membership and collection buffs are set up only after every hero is in
                    // the dictionary, and then the caller is notified.
                    GameDataManager.Instance.userInfo.SetTeamHero();
                    CombinationBuffDataHelper.Instance.SetHeroCollection();
                    callBack();
                }
            });
        } else {
            callBack();
        }
    }

    /// <summary>
    /// 該当する進化対象キャラを取得
    /// </summary>
    /// <param name="type">UnitLists.Default, UnitLists.Evolution</param>
    /// <param name="hero">進化ならnullでない</param>
    /// <returns></returns>
    public List<Hero> GetHeroListByType(UnitLists type, Hero hero = null) {
        // For Evolution and BustLimit, hero must not be null because its fields are read. Any
        // other list type reaches the default branch, and the result is empty.
        var result = new List<Hero>();
		var values = GetHeroDic ().Values;
		foreach (var h in values) {
            if (h.isEquipCollection) {
                continue;
            }

            switch (type) {
                case UnitLists.Evolution:
                    // Evolution material must be another hero, free (not equipped, not leader, not
                    // adventuring), of the same grade, at max level, and with strength exactly 5.
                    if (h.NetID == hero.NetID) {
                        continue;
                    }
                    if (h.isEquip) {
                        continue;
                    }
                    if (h.isLeaderOn) {
                        continue;
                    }
                    if (h.curGrade != hero.curGrade) {
                        continue;
                    }
                    if (!h.isMaxLevel) {
                        continue;
                    }
                    if (h.curStrength != 5) {
                        continue;
                    }
                    if (h.adventureType != AdventureType.NONE){
                        continue;
                    }
                    break;
                case UnitLists.BustLimit:
                    // BustLimit material is any other non-equipped, non-leader hero of the same
                    // group, whatever its grade or level.
                    if (h.Data.group_id != hero.Data.group_id) {
                        continue;
                    }
                    if (h.NetID == hero.NetID) {
                        continue;
                    }
                    if (h.isEquipCollection) {
                        continue;
                    }
                    if (h.isEquip) {
                        continue;
                    }
                    if (h.isLeaderOn) {
                        continue;
                    }
                    break;
                default:
                    continue;
            }
            result.Add(h);
        }
        // For evolution, one placeholder Hero is appended per evolution stone held for the
        // target's grade. For example, a grade-3 target with 2 Grade3 stones adds two entries
        // whose ID is the item ID. These placeholders are never stored in haveHeroDic. Targets
        // outside grades 1 to 5 add none.
        if (type == UnitLists.Evolution) {
            if (hero.curGrade == 1) {
                ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, eStone.Grade1.ToInt());
                for (int i = 0; i < data.GetItemCount(); i++) {
                    Hero h = new Hero();
                    h.ID = data.ID;
                    h.curGrade = 1;
                    h.curLevel = 0;
                    h.Data = new HeroInfoData();
                    h.Data.nameCode = data.ID;

                    result.Add(h);
                }
            } else if (hero.curGrade == 2) {
                ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, eStone.Grade2.ToInt());
                for (int i = 0; i < data.GetItemCount(); i++) {
                    Hero h = new Hero();
                    h.ID = data.ID;
                    h.curGrade = 2;
                    h.curLevel = 0;
                    h.Data = new HeroInfoData();
                    h.Data.nameCode = data.ID;

                    result.Add(h);
                }
            } else if (hero.curGrade == 3) {
                ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, eStone.Grade3.ToInt());
                for (int i = 0; i < data.GetItemCount(); i++) {
                    Hero h = new Hero();
                    h.ID = data.ID;
                    h.curGrade = 3;
                    h.curLevel = 0;
                    h.Data = new HeroInfoData();
                    h.Data.nameCode = data.ID;

                    result.Add(h);
                }
            } else if (hero.curGrade == 4) {
                ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, eStone.Grade4.ToInt());
                for (int i = 0; i < data.GetItemCount(); i++) {
                    Hero h = new Hero();
                    h.ID = data.ID;
                    h.curGrade = 4;
                    h.curLevel = 0;
                    h.Data = new HeroInfoData();
                    h.Data.nameCode = data.ID;

                    result.Add(h);
                }
            } else if (hero.curGrade == 5) {
                ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, eStone.Grade5.ToInt());
                for (int i = 0; i < data.GetItemCount(); i++) {
                    Hero h = new Hero();
                    h.ID = data.ID;
                    h.curGrade = 5;
                    h.curLevel = 0;
                    h.Data = new HeroInfoData();
                    h.Data.nameCode = data.ID;

                    result.Add(h);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// パーティ編成データをサーバーから取得する。
    /// </summary>
    /// <param name="index"></param>
    /// <param name="callBack"></param>
    public void GetHeroSettingData(int index, System.Action callBack) {
        // Index 3 refers to the five-seat team kept in teamSixInfo, and other indices go through
        // GetTeamInfo. The server is contacted only when that team has no cached data.
        bool hasData = false;
        if (index == 3) {
            hasData = GameDataManager.Instance.userInfo.teamSixInfo.HasData();
        } else {
            hasData = GameDataManager.Instance.userInfo.GetTeamInfo(index).HasData();
        }
        if (!hasData) {
            SFSObject sendData = SFSObject.NewInstance();
            sendData.PutByte("1", (byte)index);
            Protocol.GetSettingHeroInfo.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
                if (isSuccess) {
                    // Each team entry holds the detailed hero bytes under "1" and its equipment
                    // list under "2". The hero bytes begin with the AddSimpleHero layout, followed
                    // by exp, skill levels, the added passive skill and strength exp.
                    ISFSArray teamDatas = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < teamDatas.Count; i++) {
                        ISFSObject teamData = teamDatas.GetSFSObject(i);
                        ByteArray byteArray = teamData.GetByteArray("1");
                        {
                            Hero h = new Hero();
                            h.isDetail = true;
                            h.NetID = byteArray.ReadInt();
                            h.ID = byteArray.ReadInt();
                            h.SetHeroData(h.ID);
                            h.curLevel = byteArray.ReadShort();
                            h.curGrade = byteArray.ReadByte();
                            h.curStrength = byteArray.ReadByte();
                            h.curTranscend = byteArray.ReadByte();
                            h.curLevelTrans = byteArray.ReadByte();
                            h.adventureType = byteArray.ReadByte().ToEnum<AdventureType>();
                            h.totalExp = byteArray.ReadInt();
                            h.skill1Level = byteArray.ReadByte();
                            h.skill2Level = byteArray.ReadByte();
                            h.addPassiveSkill = byteArray.ReadInt();
                            h.totalStrengthExp = byteArray.ReadShort();
                            h.isNew = false;

                            ISFSArray exts = teamData.GetSFSArray("2");
                            for (int j = 0; j < exts.Count; j++) {
                                ByteArray data = exts.GetByteArray(j);
                                Equipment equip = new Equipment();
                                equip.NetID = data.ReadInt();
                                equip.ID = data.ReadInt();
                                // The equipment catalogue indexer throws KeyNotFoundException if
                                // the server sends an ID not present in equipmentDic.
                                equip.Data = EquipmentDataHelper.Instance.equipmentDic[equip.ID].DeepCopy();
                                equip.curGrade = data.ReadByte();
                                equip.curStrength = data.ReadByte();
                                equip.statOptions[0] = data.ReadByte().ToEnum<E_StatType>();
                                equip.statValues[0] = data.ReadShort();
                                equip.statOptions[1] = data.ReadByte().ToEnum<E_StatType>();
                                equip.statValues[1] = data.ReadShort();
                                equip.statOptions[2] = data.ReadByte().ToEnum<E_StatType>();
                                equip.statValues[2] = data.ReadShort();
                                equip.isEquip = true;
                                equip.HeroId = h.NetID;
                                // This int is read and discarded only to advance the stream to the
                                // exp field that follows.
                                data.ReadInt();
                                equip.curExp = data.ReadInt();
                                equip.RenewFinalStat();
                                // The slot index comes from the equipment's part, so a later item
                                // with the same part replaces an earlier one in that slot.
                                h.equipment[(int)equip.Data.Parts] = equip;
                                EquipmentDataHelper.Instance.AddEquipment(equip);
                            }
                            AddHero(h);
                        }
                    }


                    // The pet block is optional and read only when key "2" is present. Its stats
                    // are shorts in the order att, avoid, dex, hit, hp, speed.
                    if (sfsObject.ContainsKey("2")) {
                        ByteArray data = sfsObject.GetByteArray("2");
                        Pet pet = new Pet();
                        pet.isDetail = true;
                        pet.NetID = data.ReadInt();
                        pet.ID = data.ReadInt();
                        pet.SetId(pet.ID);
                        pet.totalExp = data.ReadInt();
                        pet._att = data.ReadShort();
                        pet._avoid = data.ReadShort();
                        pet._dex = data.ReadShort();
                        pet._hit = data.ReadShort();
                        pet._hp = data.ReadShort();
                        pet._speed = data.ReadShort();
                        PetDataHelper.Instance.AddPet(pet);
                    }

                    // The callback runs only after a successful reply; on failure it is never
                    // called.
                    callBack();
                }
            });
        } else {
            callBack();
        }
    }

	public Hero GetEnemy(int heroIndex){
		// Builds a hero that is not added to the owned dictionary. Its grade comes from the
		// catalogue definition, and basic stats are computed from that.
		Hero hero = new Hero();
		hero.ID = heroIndex;
		hero.SetHeroData (heroIndex);
		hero.curGrade = hero.Data.grade;
		hero.RenewBasicStat();
		return hero;
	}
	
    public Hero GetHero(HeroSimpleData hero, EquipSimpleData[] equipDatas) {
		Hero h = hero.ToHero();
		// A null equipment array simply returns the converted hero with nothing applied.
		if (equipDatas != null) {
			for (int i = 0; i < equipDatas.Length; ++i) {
				equipDatas [i].Equip (h);
			}
		}
		return h;
    }

    public void RemoveNewHero() {
		foreach (var h in haveHeroDic.Values) {
            if (h.isNew) {
                h.isNew = false;
            }
        }
    }

    public void GetHeroDetailInfo(int heroId, System.Action callback) {
        // -1 means no hero, so the callback runs at once without a request.
        if (heroId == -1) {
            callback();
            return;
        }
        // The server is asked only when the hero is unknown or is held as a summary (isDetail
        // false). Detailed entries are served from the cache.
        if (!this.IsContainsKey(heroId) || !this.GetHero(heroId).isDetail) {
            SFSObject data = SFSObject.NewInstance();
            data.PutInt("1", heroId);
            Protocol.GetHeroInfo.Send(data, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
                if (isSuccess) {
                    // The hero bytes use the same layout as the team-setting reply, and the
                    // equipment list sits at top-level key "2".
                    ByteArray byteArray = sfsObject.GetByteArray("1");
                    Hero h = new Hero();
                    h.isDetail = true;
                    h.NetID = byteArray.ReadInt();
                    h.ID = byteArray.ReadInt();
                    h.SetHeroData(h.ID);
                    h.curLevel = byteArray.ReadShort();
                    h.curGrade = byteArray.ReadByte();
                    h.curStrength = byteArray.ReadByte();
                    h.curTranscend = byteArray.ReadByte();
                    h.curLevelTrans = byteArray.ReadByte();
                    h.adventureType = byteArray.ReadByte().ToEnum<AdventureType>();
                    h.totalExp = byteArray.ReadInt();
                    h.skill1Level = byteArray.ReadByte();
                    h.skill2Level = byteArray.ReadByte();
                    h.addPassiveSkill = byteArray.ReadInt();
                    h.totalStrengthExp = byteArray.ReadShort();
                    h.isNew = false;

                    ISFSArray exts = sfsObject.GetSFSArray("2");
                    for (int i = 0; i < exts.Count; i++) {
                        ByteArray data2 = exts.GetByteArray(i);
                        Equipment equip = new Equipment();
                        equip.NetID = data2.ReadInt();
                        equip.ID = data2.ReadInt();
                        equip.Data = EquipmentDataHelper.Instance.equipmentDic[equip.ID].DeepCopy();
                        equip.curGrade = data2.ReadByte();
                        equip.curStrength = data2.ReadByte();
                        equip.statOptions[0] = data2.ReadByte().ToEnum<E_StatType>();
                        equip.statValues[0] = data2.ReadShort();
                        equip.statOptions[1] = data2.ReadByte().ToEnum<E_StatType>();
                        equip.statValues[1] = data2.ReadShort();
                        equip.statOptions[2] = data2.ReadByte().ToEnum<E_StatType>();
                        equip.statValues[2] = data2.ReadShort();
                        equip.isEquip = true;
                        equip.HeroId = h.NetID;
                        data2.ReadInt();
                        equip.curExp = data2.ReadInt();
                        h.equipment[(int)equip.Data.Parts] = equip;
                        EquipmentDataHelper.Instance.AddEquipment(equip);
                    }

                    // AddHero merges into any existing summary entry for this network ID, so the
                    // stored object becomes detailed while keeping its seat and adventure state.
                    AddHero(h);
                    callback();
                }
            });
        } else {
            callback();
        }
    }

    #region Occupation

    /// <summary>
    /// 該当する冒険対象キャラを取得
    /// </summary>
    /// <returns></returns>
    public List<Hero> GetOccupationList(BalanceType balace, byte chapterNum) {
        // The occupation list is fetched for each owned hero. A hero is added once for every
        // occupation entry whose group matches, and only if it is not a collection entry and not
        // already on an adventure.
        var result = new List<Hero>();
        foreach (var h in haveHeroDic) {
            var occList = HeroOccupationDataHelper.Instance.GetHeroOccupationList(balace, chapterNum);
            foreach (var occ in occList) {
                if (h.Value.Data.group_id == occ.heroGroupId) {
                    if (!h.Value.isEquipCollection) {
                        if (h.Value.adventureType == AdventureType.NONE) {
                            result.Add(h.Value);
                        }
                    }
                }
            }
        }
        return result;
    }
    #endregion

    #region BustLevel
    public List<Hero> GetEvoluteList(Hero target, bool haveEquip = true) {
        if (haveEquip) {
            // Candidates share the target's grade and exclude the target itself. They are ordered
            // by fight point, lowest first, then by class sort index. The false branch also drops
            // equipped, leader, adventuring and equipment-holding heroes.
            return haveHeroDic.Values
                .Where(h => h.NetID != target.NetID && h.curGrade == target.curGrade && !h.isEquipCollection)
                .OrderBy(h => h.FightPoint).ThenBy(h => h.Data.eClass.ToSortIndex()).ToList();
        } else {
            return haveHeroDic.Values
                .Where(h => h.NetID != target.NetID && h.curGrade == target.curGrade && !h.isEquipCollection && !h.isEquip && !h.isLeaderOn && !h.IsAdventure && !h.IsEquipment)
                .OrderBy(h => h.FightPoint).ThenBy(h => h.Data.eClass.ToSortIndex()).ToList();
        }
    }
    public List<Hero> GetBustLimitList(Hero target, bool haveEquip = true) {
        if (haveEquip) {
            // Same filtering and ordering as GetEvoluteList, except candidates must share the
            // target's group instead of its grade.
            return haveHeroDic.Values
                .Where(h => h.NetID != target.NetID && h.Data.group_id == target.Data.group_id && !h.isEquipCollection)
                .OrderBy(h => h.FightPoint).ThenBy(h => h.Data.eClass.ToSortIndex()).ToList();
        } else {
            return haveHeroDic.Values
                .Where(h => h.NetID != target.NetID && h.Data.group_id == target.Data.group_id && !h.isEquipCollection && !h.isEquip && !h.isLeaderOn && !h.IsAdventure && !h.IsEquipment)
                .OrderBy(h => h.FightPoint).ThenBy(h => h.Data.eClass.ToSortIndex()).ToList();
        }
    }
    #endregion

    public void UnEquipSeat(int teamIndex, System.Action callback) {
        // If the team's three hero slots and its pet slot are all empty, the method returns
        // without sending anything, and the callback is not called.
        bool isUnequip = true;
        for (int i = 0; i < 3; ++i) {
            if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] != 0) {
                isUnequip = false;
                break;
            }
        }
        if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet != 0) {
            isUnequip = false;
        }
        if (isUnequip) {
            return;
        }

        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject packetData = new HeroSettingDataObject();
        packetData.SettingIdx = (byte)teamIndex;
        // The packet has six entries: indices 0 to 4 are hero slots and index 5 is the pet. All
        // are zero here, so the whole team is cleared.
        packetData.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++) {
            packetData.SettingIdxList[i] = 0;
        }
        packetData.SettingIdxList[5] = 0;

        sendData.PutSFSObject("6", packetData.ToSFSObject());
        Protocol.ChangeHeroSetting.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess) {
                //自分のも
                for (int i = 0; i < 3; ++i) {
                    // Each slot is zeroed before CheckHeroEquip runs, so this team no longer
                    // counts. The old hero's isSeat3 then stays true only if another of the three
                    // teams still uses it.
                    int oldId = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = 0;
                    if (oldId != 0) {
                        this.GetHero(oldId).isSeat3 = this.CheckHeroEquip(oldId);
                    }

                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = packetData.SettingIdxList[i];
                    if (packetData.SettingIdxList[i] != 0) {
                        this.GetHero(packetData.SettingIdxList[i]).isSeat3 = true;
                    }
                }

                // The pet slot is cleared the same way before CheckPetEquip decides whether the
                // old pet is still seated elsewhere.
                int oldPetId = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;
                GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet = 0;
                if (oldPetId != 0) {
                    PetDataHelper.Instance.GetPet(oldPetId).isSeat3 = this.CheckPetEquip(oldPetId);
                }

                callback();
            }
        });
    }

    public void SetAutoSeat3(int teamIndex, System.Action callback) {
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject packetData = new HeroSettingDataObject();
        packetData.SettingIdx = (byte)teamIndex;
        packetData.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++) {
            packetData.SettingIdxList[i] = 0;
        }
        // The team's current pet is copied into index 5 so auto seating leaves it in place.
        packetData.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;

        // Candidates are owned heroes that are neither collection entries nor adventuring. They
        // are ordered by fight point, highest first, then by element sort index, and passed
        // through Distinct with HeroIDEquality. The first three fill the hero slots.
        List<Hero> list = haveHeroDic.Values.Where(h => !h.isEquipCollection && !h.IsAdventure).OrderByDescending(h => h.FightPoint).ThenBy(h => h.elementType.ToSortIndex()).Distinct(new HeroIDEquality()).ToList();
        bool isEnpty = true;
        for (int j = 0; j < 3; j++) {
            if (j < list.Count) {
                isEnpty = false;
                packetData.SettingIdxList[j] = list[j].NetID;
            }
        }
        // With no candidates, team index 2 returns without a request or a callback; other indices
        // go on and send the cleared slots.
        if (isEnpty && teamIndex == 2) {
            return;
        }

        bool isChanged = true;
        // The flag stays true only when all three current slots already equal the chosen IDs. In
        // that case nothing is sent and the callback is not called.
        for (int j = 0; j < 3; j++) {
            if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[j] != packetData.SettingIdxList[j]) {
                isChanged = false;
            }
        }
        if (isChanged) {
            return;
        }

        sendData.PutSFSObject("6", packetData.ToSFSObject());
        Protocol.ChangeHeroSetting.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess) {
                //自分のも
                for (int i = 0; i < 3; ++i) {
                    // Zeroing the slot before CheckHeroEquip stops this team from keeping the old
                    // hero flagged. The new hero is set afterwards, so a hero kept in the team
                    // ends with isSeat3 true.
                    int oldId = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = 0;
                    if (oldId != 0) {
                        this.GetHero(oldId).isSeat3 = this.CheckHeroEquip(oldId);
                    }

                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = packetData.SettingIdxList[i];
                    if (packetData.SettingIdxList[i] != 0) {
                        this.GetHero(packetData.SettingIdxList[i]).isSeat3 = true;
                    }
                }
                callback();
            }
        });
    }

    private bool CheckHeroEquip(int id) {
        // Returns true as soon as the ID is found in any of the three hero slots of teamInfo[0] to
        // teamInfo[2].
        int ct = 0;
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 3; j++) {
                if (GameDataManager.Instance.userInfo.teamInfo[i].EquipHeroList[j] == id) {
                    ct++;
                    if (ct > 0) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckPetEquip(int id) {
        // Returns true as soon as the ID is the pet of any of teamInfo[0] to teamInfo[2].
        int ct = 0;
        for (int i = 0; i < 3; i++) {
            if (GameDataManager.Instance.userInfo.teamInfo[i].EquipPet == id) {
                ct++;
                if (ct > 0) {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetAutoSeat5(System.Action callback) {
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject packetData = new HeroSettingDataObject();
        // Setting index 3 is the five-seat team, matching the teamSixInfo branch in
        // GetHeroSettingData.
        packetData.SettingIdx = 3;
        packetData.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++) {
            packetData.SettingIdxList[i] = 0;
        }
        packetData.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;

        // Candidates are chosen as in SetAutoSeat3, but the first five fill the five hero slots.
        // isSame is computed in the same pass by comparing each slot with teamSixInfo.
        List<Hero> list = haveHeroDic.Values.Where(h => !h.isEquipCollection && !h.IsAdventure).OrderByDescending(h => h.FightPoint).ThenBy(h => h.elementType.ToSortIndex()).Distinct(new HeroIDEquality()).ToList();
        bool isSame = true;
        bool isEmpty = true;
        for (int j = 0; j < 5; j++) {
            if (j < list.Count) {
                isEmpty = false;
                packetData.SettingIdxList[j] = list[j].NetID;
            }
            if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[j] != packetData.SettingIdxList[j]) {
                isSame = false;
            }
        }
        // Returns without a request or a callback when no candidate exists or when all five slots
        // are unchanged.
        if (isEmpty || isSame) {
            return;
        }

        sendData.PutSFSObject("6", packetData.ToSFSObject());
        Protocol.ChangeHeroSetting.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess) {
                //自分のも
                for (int i = 0; i < 5; ++i) {
                    int oldId = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] = 0;
                    if (oldId != 0) {
                        // Old occupants are cleared to false before new ones are set to true. A
                        // hero that stays in the team is therefore re-flagged and ends as seated.
                        this.GetHero(oldId).isSeat6 = false;
                    }

                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] = packetData.SettingIdxList[i];
                    if (packetData.SettingIdxList[i] != 0) {
                        this.GetHero(packetData.SettingIdxList[i]).isSeat6 = true;
                    }
                }
                callback();
            }
        });
    }

    /// <summary>
    /// シークレットショップに表示させるりすと取得
    /// </summary>
    public List<ISecretShopItem> GetSecretShopItemList() {
        List<ISecretShopItem> retItemList = new List<ISecretShopItem>();
        // Scans the catalogue, not the owned heroes, and returns every grade-5 definition as a
        // shop item.
        foreach (var h in heroDic) {
            if (h.Value.grade == 5) {
                retItemList.Add(h.Value);
            }
        }
        return retItemList;
    }

    public void DissolveHero(int[] dissolveList) {
        var sendData = SFSObject.NewInstance();
        sendData.PutIntArray("1", dissolveList);
        // The whole list of network IDs goes to the server in one request under key "1".
        Protocol.HeroDecompose.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess) {
                SoundManager.Instance.PlayEffect("Sound_Decompose", 1f, false, false, false);
                if (sfsObject.ContainsKey("1")) {
                    // Each element is one update record. Its first deleted hero and its rewards
                    // describe one result row, and Renew applies that record.
                    ISFSArray exdataysarray = sfsObject.GetSFSArray("1");
                    List<DissolveResultWindow.DissolveResultInfo> resultList = new List<DissolveResultWindow.DissolveResultInfo>();
                    for (int i = 0; i < exdataysarray.Count; ++i) {
                        ISFSObject ext = exdataysarray.GetSFSObject(i);
                        GameUpdateData tmp = new GameUpdateData(ext, false);
                        var info = new DissolveResultWindow.DissolveResultInfo();
                        info.Init_Hero(tmp.updateData.deletedHeros[0], tmp.rewards);
                        resultList.Add(info);

                        tmp.Renew(false);
                    }

                    // The result popup and the hero window refresh only run when the reply
                    // contains key "1".
                    BaseUIManager<PopupUIManager>.Instance.dissolveResultWindow.ShowPopup(resultList);
                    BaseUIManager<HeroUIManager>.Instance.window.HeroInit();
                }
            }
        });
    }

    /// <summary>
    /// ヒーローがクラスフィルターと属性フィルターに該当するか判定
    /// </summary>
    /// <param name="h">対象ヒーロー</param>
    /// <param name="eClassFillter">クラスフィルター</param>
    /// <param name="eElementFillter">属性フィルター</param>
    /// <returns></returns>
    private bool Fillter(Hero h,
                        ClassFillter eClassFillter = ClassFillter.All,
                        ElementFillter eElementFillter = ElementFillter.All)
    {
        //キャラのクラスによる絞り込み
        bool classfillter = false;
        // With All, only the four listed classes pass. Any class filter value not handled by a
        // case leaves the flag false and rejects the hero.
        switch (eClassFillter)
        {
            case ClassFillter.All:      //全て
                if (h.Data.eClass == E_Class.Defence
                    || h.Data.eClass == E_Class.Long_Att
                    || h.Data.eClass == E_Class.Short_Att
                    || h.Data.eClass == E_Class.Support) {
                    classfillter = true;
                }
                break;
            case ClassFillter.Defence:  //守備
                if (h.Data.eClass == E_Class.Defence) {
                    classfillter = true;
                }
                break;
            case ClassFillter.Support:  //支援
                if (h.Data.eClass == E_Class.Support) {
                    classfillter = true;
                }
                break;
            case ClassFillter.ShortAttack:  //近接攻撃
                if (h.Data.eClass == E_Class.Short_Att) {
                    classfillter = true;
                }
                break;
            case ClassFillter.LongAttack:   //遠距離攻撃
                if (h.Data.eClass == E_Class.Long_Att) {
                    classfillter = true;
                }
                break;
        }

        //キャラの属性による絞り込み
        bool elementfillter = false;
        // With All, only the five listed elements pass. The Water filter matches Att_Ice, and an
        // unhandled filter value rejects the hero.
        switch (eElementFillter)
        {
            case ElementFillter.All:	// 全て
                if (h.elementType == E_ElementType.Att_Dark
                    || h.elementType == E_ElementType.Att_Fire
                    || h.elementType == E_ElementType.Att_Ice
                    || h.elementType == E_ElementType.Att_Light
                    || h.elementType == E_ElementType.Att_Nature) {
                    elementfillter = true;
                }
                break;
            case ElementFillter.Dark: // 闇
                if (h.elementType == E_ElementType.Att_Dark) {
                    elementfillter = true;
                }
                break;
            case ElementFillter.Fire: // 火
                if (h.elementType == E_ElementType.Att_Fire) {
                    elementfillter = true;
                }
                break;
            case ElementFillter.Light: // 光
                if (h.elementType == E_ElementType.Att_Light) {
					elementfillter = true;
                }
                break;
            case ElementFillter.Nature: // 自然
                if (h.elementType == E_ElementType.Att_Nature) {
					elementfillter = true;
                }
                break;
            case ElementFillter.Water: // 水
                if (h.elementType == E_ElementType.Att_Ice) {
					elementfillter = true;
                }
                break;
        }
        // A hero must pass both the class and the element filter to be kept.
        return (classfillter && elementfillter);
    }


    /// <summary>
    /// ソート、クラスフィルター、属性フィルターで絞り込んだキャラのリストを返す
    /// </summary>
    public List<Hero> GetHeroFillter(Sort eSort = Sort.GradeUp,
                        ClassFillter eClassFillter = ClassFillter.All,
                        ElementFillter eElementFillter = ElementFillter.All,
                        bool isFirst = false)
    {
        // The primary order puts new heroes first (only when isFirst), then equipped heroes, then
        // leaders. The chosen Sort adds the grade and level keys after those. A Sort value other
        // than the four handled leaves the empty list.
        var result = new List<Hero>();

        IOrderedEnumerable<Hero> baseRet;

        if (isFirst)
        {
            baseRet = haveHeroDic.Values
                     //抽出条件
                     .Where(h => !h.isEquipCollection && Fillter(h, eClassFillter, eElementFillter))
                     //ある条件順生成
                     .OrderByDescending(h => h.isNew)
                     //続いて追加で生成
                     .ThenByDescending(h => h.isEquip)
                     .ThenByDescending(h => h.isLeaderOn);

        }
        else
        {
            baseRet = haveHeroDic.Values
                     .Where(h => !h.isEquipCollection && Fillter(h, eClassFillter, eElementFillter))
                     .OrderByDescending(h => h.isEquip)
                     .ThenByDescending(h => h.isLeaderOn);
        }

        if (eSort == Sort.GradeUp)
        {
            // GradeUp puts higher grades first and breaks ties by higher level. For example, a
            // grade-4 level-10 hero comes before a grade-4 level-5 hero, which comes before any
            // grade-3 hero.
            result = baseRet
                    .ThenByDescending(h => h.curGrade)
                    .ThenByDescending(h => h.curLevel).ToList();
        }
        else if (eSort == Sort.GradeDown)
        {
            // GradeDown puts lower grades first, but level still breaks ties from highest to
            // lowest.
            result = baseRet
                    .ThenBy(h => h.curGrade)
                    .ThenByDescending(h => h.curLevel).ToList();
        }
        else if (eSort == Sort.LevelUp)
        {
            // LevelUp puts higher levels first and uses higher grade to break ties.
            result = baseRet
                    .ThenByDescending(h => h.curLevel)
                    .ThenByDescending(h => h.curGrade).ToList();
        }
        else if (eSort == Sort.LevelDown)
        {
            // LevelDown puts lower levels first and uses higher grade to break ties.
            result = baseRet
                   .ThenBy(h => h.curLevel)
                   .ThenByDescending(h => h.curGrade).ToList();
        }
        return result;
    }
}
