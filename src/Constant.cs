/*
 * Extension helpers convert between enums and their names or numeric values. The nested Resource
 * class builds the storage keys and file paths for each game data table from an E_DataType member
 * name. The path helpers read the static persistentDataPath, so it must be assigned before
 * GetEnumResPath is called. While it is still null, C# string concatenation treats it as empty,
 * and the path then starts at "/Data/".
 */
using System;
using UnityEngine;

public static class Constant
{
    /// <summary>
    /// Parses by member name, case-sensitively; a name that matches no member makes Enum.Parse
    /// throw ArgumentException.
    /// </summary>
    public static T ToEnum<T>(this string enumString)
    {
        return (T)Enum.Parse(typeof(T), enumString);
    }

    /// <summary>
    /// Goes through the number's decimal text, which Enum.Parse accepts even when no member has
    /// that value: 13.ToEnum&lt;E_DataType&gt;() yields an undefined E_DataType rather than an
    /// error.
    /// </summary>
    public static T ToEnum<T>(this int enumInt)
    {
        return (T)Enum.Parse(typeof(T), enumInt.ToString());
    }

    public static T ToEnum<T>(this short enumShort)
    {
        return (T)Enum.Parse(typeof(T), enumShort.ToString());
    }

    public static T ToEnum<T>(this byte enumByte)
    {
        return (T)Enum.Parse(typeof(T), enumByte.ToString());
    }

    public static int ToInt(this Enum e)
    {
        return Convert.ToInt32(e);
    }

    /// <summary>
    /// Convert.ToByte throws OverflowException when the enum's value lies outside 0 to 255, for
    /// example a member equal to 300.
    /// </summary>
    public static byte ToByte(this Enum e)
    {
        return Convert.ToByte(e);
    }

    public static string persistentDataPath;

    public static class Resource
    {
        public const string DataPath = "/Data/";

        public enum E_DataType
        {
            BasisData = 0,
            BasisDetailData = 1,
            CalcParamData = 2,
            LanguageHeroData = 3,
            LanguageMSGData = 4,
            LanguageMissionData = 5,
            LanguageNameData = 6,
            LanguagePopupData = 7,
            LanguageSkillData = 8,
            LanguageDiaryData = 9,
            LanguageTooltipData = 10,
            LanguageData = 11,
            RandomTableData = 12,
            DebuffData = 15,
            SkillData = 16,
            BossSkillData = 17,
            SkillUpgradeData = 18,
            ComboData = 19,
            MonsterData = 20,
            StageData = 21,
            DungeonInstantData = 22,
            DungeonInfinityData = 23,
            DungeonWeekData = 24,
            DungeonMonsterData = 25,
            DungeonMonsterSpwanData = 26,
            PvPTierData = 28,
            HeroData = 30,
            HeroRebirthData = 31,
            HeroOccupationData = 32,
            HeroOccupationRewardData = 33,
            PetData = 35,
            EquipmentData = 40,
            SetOptionData = 41,
            BuffItemData = 42,
            ItemData = 45,
            PackageBoxData = 46,
            BedData = 48,
            RewardData = 50,
            LoginBonusData = 52,
            GuildBuffData = 54,
            FriendBuffData = 55,
            ReputationBuffData = 56,
            ExpData = 57,
            SystemLevelData = 58,
            MissionData = 60,
            QuestData = 62,
            DungeonQuestData = 63,
            MarbleData = 65,
            WorldMapData = 66,
            VipData = 67,
            ShopData = 68,
            CombinationBuffData = 69,
            GashaData = 70,
            TeamBuffData = 75,
            CashShopData = 76,
            RubyShopData = 77,
            InitSettingData = 80,
            InitArrangeData = 81,
            InitEquipData = 82,
            InitHeroData = 83,
            InitPetData = 84
        }

        /// <summary>
        /// The enum's member name is spliced in, so SkillData gives "res_SkillDataDB" and the hash
        /// key "res_hash_SkillDataDB"; renaming a member changes both keys.
        /// </summary>
        public static string GetEnumResKey(E_DataType e_type)
        {
            return "res_" + e_type + "DB";
        }

        public static string GetEnumResHashKey(E_DataType e_type)
        {
            return "res_hash_" + e_type + "DB";
        }

        /// <summary>
        /// SkillData gives persistentDataPath followed by "/Data/SkillDataDB".
        /// </summary>
        public static string GetEnumResPath(E_DataType e_type)
        {
            return persistentDataPath + DataPath + e_type + "DB";
        }

        public static string GetDBPath()
        {
            return SQLiteManager.Instance.DataDBPath;
        }
    }

}
