/*
 * Static helpers, mostly extension methods, that turn game ids, grades, enums and time values into
 * NGUI sprite names, colours and localized text for the UI. They also answer questions about the
 * current battle mode and hero lineup, convert timestamps, validate typed names and drive the
 * "where to get it" shortcut flow. Most mode-dependent members read the InGameType property, which
 * comes from the GameManager singleton, so their answers change when the game or dungeon type
 * changes. Shortcut strings pass through GetShortcutData, then CheckShortcut to decide whether the
 * destination is open, then GoShortcut to open it. Shared mutable state is small: a scratch char
 * buffer used by Concat, two stopwatch tick fields and two scene-name strings.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Static class, so every "this" method below can be called as an extension on ints, enums,
/// strings, NGUI widgets and DateTime values anywhere in the project.
/// </summary>
public static class Extensions
{
    #region constSpriteNames
    /// <summary>
    /// Sprite names used by both BattleStyleIcon overloads. E_BattleStyle.Attack and
    /// E_Class.Short_Att share KNIGHT_SPRITE_NAME. Only E_Class.Long_Att uses ARCHOR_SPRITE_NAME.
    /// </summary>
    private const string DEFENCE_SPRITE_NAME = "Defense";
    private const string SUPPORT_SPRITE_NAME = "Support";

    private const string KNIGHT_SPRITE_NAME = "Attack";
    private const string ARCHOR_SPRITE_NAME = "Attack_1";
    #endregion

    /// <summary>
    /// Hour offset built into the 1970-01-01 origin used by ToDateTime, ConvertFromUnixTimestamp
    /// and ConvertToUnixTimestamp, and taken off again in ToLocal. With it, timestamp 0 becomes
    /// 1970-01-01 09:00.
    /// </summary>
    public static readonly int GMT = 9;

    /// <summary>
    /// Indexed by grade - 1 in GradeBackIcon, so the six entries cover grades 1 to 6. Grade 0 is
    /// handled before the lookup. Any other grade indexes outside the array and throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static string[] GRADE_BACK_SPRITENAME = new string[]
    {
        "ui_itemslot_base_grade_001",
        "ui_itemslot_base_grade_002",
        "ui_itemslot_base_grade_003",
        "ui_itemslot_base_grade_004",
        "ui_itemslot_base_grade_005",
        "ui_itemslot_base_grade_006"
    };

    /// <summary>
    /// Lookup from a single digit value 0-9 to its character, used by Concat to build digits
    /// without allocating strings.
    /// </summary>
    private static char[] digit =
    {
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
    };

    /// <summary>
    /// Scratch space shared by every Concat call. Concat writes digits into it least significant
    /// first and then reads them back in reverse.
    /// </summary>
    private static char[] buffer = new char[10]; 

    /// <summary>
    /// Set to DateTime.Now.Ticks by StartStopWatch and StopStopWatch respectively.
    /// </summary>
    private static long startStopWatch;
    private static long endStopWatch;

    /// <summary>
    /// Uses Unity's Application.loadedLevelName. string.Equals is an exact, case-sensitive
    /// comparison.
    /// </summary>
    public static bool CheckCurrentScene(string name)
    {
        return Application.loadedLevelName.Equals(name);
    }

    /// <summary>
    /// Consumes a pending tutorial click: after the call the flag is false whether or not it was
    /// set.
    /// </summary>
    public static void CheckTutorialClick()
    {
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }
    }

    public static void CheckTutorialHold()
    {
    }

    /// <summary>
    /// MapID indexes the seven-entry table below, so only 0-6 are valid; other values throw. StepID
    /// -1 returns just the map name. Any other StepID is appended after a dash, e.g. MapID 2,
    /// StepID 5 gives word 50021 followed by "-5".
    /// </summary>
    public static string GetStageName(int MapID, int StepID)
    {
        int[] MapNameLocalizeIndex = new int[]
        {
            50001,
            50011,
            50021,
            50031,
            50041,
            50051,
            50061
        };

        if (StepID == -1)
        {
            return LocalizationData.Instance.GetWord(MapNameLocalizeIndex[MapID]);
        }
        return string.Format("{0}-{1}", LocalizationData.Instance.GetWord(MapNameLocalizeIndex[MapID]), StepID);
    }

    /// <summary>
    /// Each tier maps to a numbered PvP grade mark sprite. Tiers not listed return an empty string,
    /// which leaves the sprite with no valid name.
    /// </summary>
    public static string GetTierSpriteName(this TierType tier)
    {
        switch(tier)
        {
            case TierType.Beginner:
                return "ui_mark_pvpgrade_001";
            case TierType.Bronse:
                return "ui_mark_pvpgrade_002";
            case TierType.Silver:
                return "ui_mark_pvpgrade_003";
            case TierType.Gold:
                return "ui_mark_pvpgrade_004";
            case TierType.Diamond:
                return "ui_mark_pvpgrade_005";
            case TierType.Master:
                return "ui_mark_pvpgrade_006";
            case TierType.Challenger:
                return "ui_mark_pvpgrade_007";
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes NGUI colour-tagged text of the form "[RRGGBB](word)[-]" into lab and picks a matching
    /// icon. Only the OuterOpen state looks at the load level. Every other state shows the red word
    /// 56 with server_icon2. An OuterOpen state with an unlisted confusion value leaves both
    /// widgets untouched.
    /// </summary>
    public static void SetServerState(UILabel lab,UISprite spr, ServerStateType state, ServerConfusionType confusion)
    {
        if (state == ServerStateType.OuterOpen)
        {
            switch(confusion)
            {
                case ServerConfusionType.Smooth:
                    lab.text = string.Format("[1DDB16]({0})[-]", LocalizationData.Instance.GetInWord(53));
                    spr.spriteName = "server_icon";
                    break;
                case ServerConfusionType.Confusion:
                    lab.text = string.Format("[FFBB00]({0})[-]", LocalizationData.Instance.GetInWord(54));
                    spr.spriteName = "server_icon1";
                    break;
                case ServerConfusionType.Saturation:
                    lab.text = string.Format("[FF0000]({0})[-]", LocalizationData.Instance.GetInWord(55));
                    spr.spriteName = "server_icon2";
                    break;
            }
        }
        else
        {
            lab.text = string.Format("[FF0000]({0})[-]", LocalizationData.Instance.GetInWord(56));
            spr.spriteName = "server_icon2";
        }
    }

    /// <summary>
    /// Splits a packed stage index into balance (hundreds), chapter and stage. A last digit of 0
    /// means stage 10 of the previous chapter, so the chapter is not incremented. Examples: 123
    /// gives "HARD 3-3", 110 gives "HARD 1-10", 15 gives "NORMAL 1-5". Any balance other than 1 is
    /// labelled NORMAL.
    /// </summary>
    public static string GetStageName(this int stageIndex)
    {
        int balanceNum = stageIndex / 100;
        int stageNum = stageIndex % 10;

        if (stageNum == 0)
            stageNum = 10;

        int chapter = (stageIndex - (balanceNum * 100)) / 10;
        if(stageNum != 10)
            chapter++;

        if (balanceNum == 1)
        {
            return string.Format("HARD {0}-{1}", chapter, stageNum);
        }
        else
        {
            return string.Format("NORMAL {0}-{1}", chapter, stageNum);
        }
    }

    /// <summary>
    /// Exactly one of the two widgets is enabled on every path. Ranks below zero also take the
    /// sprite branch but match no case, so the sprite keeps whatever name it already had.
    /// </summary>
    public static void SetRank(this long rank,UISprite rankSpr, UILabel rankLab)
    {
        // 0 = -, 1 ~ 3 sprite, 4 ~ = rank
        if(rank == 0)
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            rankLab.text = "-";
        }
        else if(rank <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;
            switch (rank)
            {
                case 1: rankSpr.spriteName = "ui_mark_ranking_1st"; break;
                case 2: rankSpr.spriteName = "ui_mark_ranking_2nd"; break;
                case 3: rankSpr.spriteName = "ui_mark_ranking_3rd"; break;
            }
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            // Ranks of 4 and above are shown as the number followed by the localized rank word,
            // e.g. 12 becomes "12 <RANK word>".
            rankLab.text = string.Format(
                "{0} {1}",
                rank,
                LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.RANK));
        }
    }

    /// <summary>
    /// Unlike the long overload there is no "-" case. 0 and negative ranks enable the sprite
    /// without changing its name.
    /// </summary>
    public static void SetRank(this int rank, UISprite rankSpr, UILabel rankLab)
    {
        // 1 ~ 3 sprite, 4 ~ = rank
        if (rank <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;
            switch (rank)
            {
                case 1: rankSpr.spriteName = "ui_mark_ranking_1st"; break;
                case 2: rankSpr.spriteName = "ui_mark_ranking_2nd"; break;
                case 3: rankSpr.spriteName = "ui_mark_ranking_3rd"; break;
            }
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            rankLab.text = string.Format(
                "{0} {1}",
                rank,
                LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.RANK));
        }
    }

    // float 값을 주어진 format에 맞게 문자열 반환
    // "0:00.0", "#0:00.0", "0:00.00", "#0:00.00", "0:00.000", "#0:00.000", "00.0", "#0.0", "00.00", "00.000", "#00.000"    
    public static string FloatToTime(this float f, string format)
    {
        // f is a duration in seconds. Minutes come from Floor(f / 60), whole seconds from Floor(f)
        // % 60, and fraction digits from Floor(f * 10^n % 10^n). Example: 75.25 with "0:00.00"
        // gives "1:15.25". The seconds-only patterns still print a colon before the fraction:
        // 75.25 with "00.0" gives "15:2". "00.00" does not wrap at 60, so 75.25 gives "75:25". An
        // unknown pattern returns "error".
        switch (format)
        {
            case "00.0":        return string.Format("{0:00}:{1:0}", Mathf.Floor(f) % 60, Mathf.Floor(f * 10 % 10));
            case "#0.0":        return string.Format("{0:#0}:{1:0}", Mathf.Floor(f) % 60, Mathf.Floor(f * 10 % 10));
            case "00.00":       return string.Format("{0:00}:{1:00}", Mathf.Floor(f), Mathf.Floor(f * 100 % 100));
            case "00.000":      return string.Format("{0:00}:{1:000}", Mathf.Floor(f) % 60, Mathf.Floor(f * 1000 % 1000));
            case "#00.000":     return string.Format("{0:#00}:{1:000}", Mathf.Floor(f) % 60, Mathf.Floor(f * 1000 % 1000));
            case "#0:00":       return string.Format("{0:#0}:{1:00}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60);
            case "#00:00":      return string.Format("{0:#00}:{1:00}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60);
            case "0:00.0":      return string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 10 % 10));
            case "#0:00.0":     return string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 10 % 10));
            case "0:00.00":     return string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 100 % 100));
            case "#0:00.00":    return string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 100 % 100));
            case "0:00.000":    return string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 1000 % 1000));
            case "#0:00.000":   return string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(f / 60), Mathf.Floor(f) % 60, Mathf.Floor(f * 1000 % 1000));
        }
        return "error";
    }

    /// <summary>
    /// Depth-first walk. Enumerating a Transform yields its direct children, and each child
    /// recurses into its own. A null root ends the call without changes.
    /// </summary>
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }

        go.layer = layer;

        // Each child gets the same layer as its parent. Null entries are skipped rather than
        // ending the walk.
        foreach (Transform item in go.transform)
        {
            if (item == null)
            {
                continue;
            }

            SetLayerRecursively(item.gameObject, layer);
        }
    }

    // id로 아이콘을 검색하여 texture에 붙여줌
    public static void ItemIcon(this UITexture texture, int id)
    {
        // Skips the asset bundle load when the texture already shows an asset whose name equals
        // the id text. This relies on icons in itemicon.unity3d being named by their numeric id.
        if (texture.mainTexture != null
            && texture.mainTexture.name.Equals(id.ToString()))
        {
            return;
        }
        // Loads by id text from the item icon bundle. Whatever LoadAsset returns, including null,
        // replaces the current texture.
        texture.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("itemicon.unity3d", id.ToString());
    }

    public static void ItemIcon(this UITexture texture, string id)
    {
        // String overload of ItemIcon. It has no already-loaded check, so every call goes through
        // LoadAsset.
        texture.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("itemicon.unity3d", id);
    }

    public static void TextureIcon(this UITexture texture, string id)
    {
        // Same pattern as ItemIcon, but it reads from the general texture bundle.
        texture.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", id);
    }

    public static void ChallengeIcon(this UITexture texture, string id)
    {
        // Same pattern, reading from the challenge bundle.
        texture.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("challenge.unity3d", id);
    }

    public static void PackageTex(this UITexture texture, string texName)
    {
        // Same pattern, reading from the package bundle by texture name.
        texture.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("package.unity3d", texName);
    }

    // 현지화 텍스트 적용시킬 때
    public static void Localize(this UILabel label, int index)
    {
        // Index 0 leaves the label's current text in place, so callers can pass 0 to mean "no
        // localization".
        if (index == 0)
        {
            return;
        }
        label.text = LocalizationData.Instance.GetWord(index);
    }

    /// <summary>
    /// An id is a hero when its thousands group is 10, i.e. 10000-10999. Integer division truncates
    /// toward zero, so negative ids never match.
    /// </summary>
    public static bool IsHero(this int id)
    {
        id = id / 1000;

        if (id == 10)
        {
            return true;
        }
        return false;
    }

    public static bool IsPet(this int id)
    {
        // Pets are the 11000-11999 and 15000-15999 ranges.
        id = id / 1000;

        if (id == 11 || id == 15)
        {
            return true;
        }
        return false;
    }

    public static bool IsEquipment(this int id)
    {
        // Equipment is the 41000-41999 range.
        id = id / 1000;

        if (id == 41)
        {
            return true;
        }

        return false;
    }

    public static bool IsSystemItem(int id)
    {
        // Groups by hundreds rather than thousands, so only ids 49100-49199 count.
        id = id / 100;

        if (id == 491)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the slot background tint from the item's grade. Ids with thousands group 10 are looked
    /// up as heroes, 11 as pets, 49 and above get grade 0's colour, and 40-48 are looked up as
    /// equipment. The 49 check comes before the 40 check so system items never reach the equipment
    /// lookup. Ids missing from their dictionary, and groups matching no branch (including 15),
    /// leave the colour unchanged.
    /// </summary>
    public static void ItemIconBackground(this UISprite sprite, int id)
    {
        int temp = id / 1000;
        if (temp == 10)
        {
            if (!HeroDataHelper.Instance.heroDic.ContainsKey(id))
            {
                return;
            }
            sprite.color = Extensions.GetGradeColor(HeroDataHelper.Instance.heroDic[id].grade) ;
        }
        else if (temp == 11)
        {
            if (!PetDataHelper.Instance.petDic.ContainsKey(id))
            {
                return;
            }
            sprite.color = Extensions.GetGradeColor(PetDataHelper.Instance.petDic[id].grade);
        }
        else if (temp >= 49)
        {
            sprite.color = Extensions.GetGradeColor(0);
        }
        else if (temp >= 40)
        {
            if (!EquipmentDataHelper.Instance.equipmentDic.ContainsKey(id))
            {
                return;
            }
            sprite.color = Extensions.GetGradeColor(EquipmentDataHelper.Instance.equipmentDic[id].grade);
        }
    }

    /// <summary>
    /// 지정한 색상 표시
    /// </summary>
    /// <param name="gradeSpr"></param>
    /// <param name="gradeGrid"></param>
    /// <param name="grade"></param>
    public static void SetGrade(this UISprite[] gradeSpr, UIGrid gradeGrid, int grade, int transcend)
    {
        // Needs at least six sprites in gradeSpr. Every star gets the same sprite chosen by
        // transcend: 1-3 pick the alternate stars and any other value the default. Only the first
        // `grade` stars stay active, e.g. grade 4 shows indices 0-3.
        for (int i = 0; i < 6; ++i)
        {
            switch(transcend)
            {
                case 1: gradeSpr[i].spriteName = "ui_star_grade_002"; break;
                case 2: gradeSpr[i].spriteName = "ui_star_grade_003"; break;
                case 3: gradeSpr[i].spriteName = "ui_star_grade_004"; break;
                default: gradeSpr[i].spriteName = "ui_star_grade_001"; break;
            }
            gradeSpr[i].gameObject.SetActive(i < grade);
        }
        // hideInactive must be set before Reposition so the grid closes the gaps left by hidden
        // stars.
        gradeGrid.enabled = true;
        gradeGrid.hideInactive = true;
        gradeGrid.Reposition();
    }
    /// <summary>
    /// 영화(대사)연출에서 사용
    /// </summary>
    /// <param name="gradeSpr"></param>
    /// <param name="grade"></param>
    /// <param name="baseGrade"></param>
    public static void SetGrade(this UISprite[] gradeSpr, int grade, int baseGrade, int transcendence)
    {
        // Sets visibility first and sprite names second. It never touches a grid, so the caller's
        // existing layout is kept.
        for (int i = 0; i < 6; ++i)
        {
            gradeSpr[i].gameObject.SetActive(i < grade);
        }
        for(int i = 0; i < 6; i++)
        {
            switch(transcendence)
            {
                case 1: gradeSpr[i].spriteName = "ui_star_grade_002"; break;
                case 2: gradeSpr[i].spriteName = "ui_star_grade_003"; break;
                case 3: gradeSpr[i].spriteName = "ui_star_grade_004"; break;
                default: gradeSpr[i].spriteName = "ui_star_grade_001"; break;
            }
        }
    }
    /// <summary>
    /// 장비장착에서 사용
    /// </summary>
    /// <param name="transcend"></param>
    public static string GetTranscendSpriteName(int transcend)
    {
        // Same transcend-to-star mapping as the SetGrade overloads, with every other value falling
        // back to the default star.
        switch (transcend)
        {
            case 1: return "ui_star_grade_002";
            case 2: return "ui_star_grade_003";
            case 3: return "ui_star_grade_004";
        }
        return "ui_star_grade_001";
    }
    /// <summary>
    /// 해당 ID가 영웅 친밀도 애셋번들에 있는 ID인지 판별
    /// </summary>
    public static bool IsReputation(int index)
    {
        // Both bounds are inclusive.
        return 72001 <= index && index <= 72999;
    }

    /// <summary>
    /// Only toggles star visibility and relayouts. Sprite names are left as they are.
    /// </summary>
    public static void SetGrade(this UISprite[] gradeSpr, UIGrid grid, int grade)
    {
        for (int i = 0; i < 6; ++i)
        {
            gradeSpr[i].gameObject.SetActive(i < grade);
        }

        grid.hideInactive = true;
        grid.enabled = true;
        grid.Reposition();
    }

    /// <summary>
    /// The sprite is enabled even when the style matches no case, in which case it keeps its
    /// previous name.
    /// </summary>
    public static void BattleStyleIcon(this UISprite sprite, Script.Data.Enum.E_BattleStyle type)
    {
        sprite.enabled = true;
        switch (type)
        {
            case Script.Data.Enum.E_BattleStyle.Attack:
                sprite.spriteName = KNIGHT_SPRITE_NAME;
                break;
            case Script.Data.Enum.E_BattleStyle.Defence:
                sprite.spriteName = DEFENCE_SPRITE_NAME;
                break;
            case Script.Data.Enum.E_BattleStyle.Assist:
                sprite.spriteName = SUPPORT_SPRITE_NAME;
                break;
        }
    }

    /// <summary>
    /// Class-based variant. It distinguishes the two attack classes, which the style-based overload
    /// cannot.
    /// </summary>
    public static void BattleStyleIcon(this UISprite sprite, E_Class type)
    {
        sprite.enabled = true;
        switch (type)
        {
            case E_Class.Defence:
                sprite.spriteName = DEFENCE_SPRITE_NAME;
                break;
            case E_Class.Support:
                sprite.spriteName = SUPPORT_SPRITE_NAME;
                break;
            case E_Class.Short_Att:
                sprite.spriteName = KNIGHT_SPRITE_NAME;
                break;
            case E_Class.Long_Att:
                sprite.spriteName = ARCHOR_SPRITE_NAME;
                break;
        }
    }

    /// <summary>
    /// E_ElementType.None clears the sprite name but still leaves the sprite enabled.
    /// </summary>
    public static void ElementIcon(this UISprite sprite, Script.Data.Enum.E_ElementType type)
    {
        sprite.enabled = true;
        switch (type)
        {
            case Script.Data.Enum.E_ElementType.None:
                sprite.spriteName = string.Empty;
                break;
            case Script.Data.Enum.E_ElementType.Att_Fire:
                sprite.spriteName = "Fire";
                break;
            case Script.Data.Enum.E_ElementType.Att_Ice:
                sprite.spriteName = "Water";
                break;
            case Script.Data.Enum.E_ElementType.Att_Nature:
                sprite.spriteName = "Nature";
                break;
            case Script.Data.Enum.E_ElementType.Att_Light:
                sprite.spriteName = "Light";
                break;
            case Script.Data.Enum.E_ElementType.Att_Dark:
                sprite.spriteName = "Dark";
                break;
        }
    }

    /// <summary>
    /// Grade 0 uses a plain slot base. Grades 1-6 read GRADE_BACK_SPRITENAME; other values throw,
    /// whereas GetGradeSpriteNameEquip falls back to grade 1.
    /// </summary>
    public static void GradeBackIcon(this UISprite sprite, int grade)
    {
        if (grade == 0)
        {
            sprite.spriteName = "ui_slot_base_001";
            return;
        }
        sprite.spriteName = GRADE_BACK_SPRITENAME[grade - 1];
    }

    /// <summary>
    /// Exact-match table from system item id to currency or material icon. Any unlisted id returns
    /// the literal "error id" rather than an empty string.
    /// </summary>
    public static string SystemItemSpriteName(this int id)
    {
        switch (id)
        {
            case 49001: // 골드
                return "ui_icon_money_gold";
            case 49002: // 보석
                return "ui_icon_money_gem";
            case 49003: // 당근
                return "ui_icon_money_carrot";
            case 49004: // 행운의 클로버
                return "ui_icon_money_clover";
            case 49006: // 진화석
                return "ui_icon_money_evolution";
            case 49021: // VISION STONE1
                return "ui_icon_money_tstone_001";
            case 49022: // VISION STONE2
                return "ui_icon_money_tstone_002";
            case 49023: // VISION STONE3
                return "ui_icon_money_tstone_003";
            case 49024: // VISION STONE4
                return "ui_icon_money_tstone_004";
            case 49025: // VISION STONE5
                return "ui_icon_money_tstone_005";
            case 49030: // 사과
                return "ui_icon_money_feed_001";
            case 49040: // 생선
                return "ui_icon_money_feed_002";
            case 49051: // SUMMONS STONE1
                return "ui_icon_summonsstone_001";
            case 49052: // SUMMONS STONE2
                return "ui_icon_summonsstone_002";
            case 49053: // SUMMONS STONE3
                return "ui_icon_summonsstone_003";
            case 49054: // SUMMONS STONE4
                return "ui_icon_summonsstone_004";
            case 49055: // SUMMONS STONE5
                return "ui_icon_summonsstone_005";
            case 49056: // SUMMONS STONE6
                return "ui_icon_summonsstone_006";
            case 49063: // ENHANCE STONE1
                return "ui_icon_enhancestone_001";
            case 49064: // ENHANCE STONE2
                return "ui_icon_enhancestone_002";
            case 49065: // ENHANCE STONE3
                return "ui_icon_enhancestone_003";
            case 49066: // ENHANCE STONE4
                return "ui_icon_enhancestone_004";
            case 49067: // ENHANCE STONE5
                return "ui_icon_enhancestone_005";
            case 49068: // ENHANCE STONE6
                return "ui_icon_enhancestone_006";
            case 49069: // SKILL POINT
                return "ui_icon_money_skillpoint";
        }
        return "error id";
    }

    /// <summary>
    /// Maps experience to a 0-1 gauge filled within each block of 100. 500 or more is full and 0 is
    /// empty. Exact multiples of 100 below 500 reset to empty. Examples: 250 gives 0.5, 300 gives
    /// 0.0, 499 gives 0.99. A negative exp yields a negative fraction, e.g. -50 gives -0.5.
    /// </summary>
    public static float GetStrengthGage(this int exp)
    {
        if (exp >= 500)
        {
            return 1.0f;
        }
        else if (exp == 0)
        {
            return 0.0f;
        }
        if (exp % 100 == 0)
        {
            return 0.0f;
        }
        return (exp % 100) / 100.0f;
    }

    /// <summary>
    /// Shows only the largest non-zero unit, except that hours are followed by minutes. 1 h 5 m
    /// gives "1&lt;HOUR&gt;5&lt;MIN&gt;", 3 days 4 h gives "3&lt;DAY&gt;", and 42 s gives
    /// "42&lt;SEC&gt;". A zero span ends up in the seconds branch and shows "0&lt;SEC&gt;".
    /// </summary>
    public static void SetRegistTime(this UILabel label, TimeSpan time)
    {
        if (time.Days == 0)
        {
            if (time.Hours == 0)
            {
                if (time.Minutes == 0)
                {
                    label.text = time.Seconds + LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC);
                }
                else
                {
                    label.text = time.Minutes + LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN);
                }
            }
            else
            {
                label.text = time.Hours + LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR) + time.Minutes + LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN);
            }
        }
        else
        {
            label.text = time.Days + LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAY);
        }
    }

    /// <summary>
    /// Appends an int's decimal digits one char at a time instead of formatting a string first.
    /// Zero is handled up front because the digit loop below would emit nothing for it.
    /// </summary>
    public static void Concat(this StringBuilder sb, int _num)
    {
        if (_num == 0)
        {
            sb.Append("0");
            return;
        }

        bool isNegative = false;
        if (_num < 0)
        {
            isNegative = true;
            _num *= -1;
        }

        int index = 0;
        // Digits come out least significant first. For -120 the buffer fills with '0', '2', '1'
        // before the sign is added.
        while (_num != 0)
        {
            buffer[index] = digit[_num % 10];
            _num /= 10;
            ++index;
        }

        // The sign goes last in the buffer so that reading backwards puts it first. The -120
        // example reads back as "-120".
        if (isNegative)
        {
            buffer[index] = '-';
            ++index;
        }

        for (int i = index - 1; i >= 0; --i)
        {
            sb.Append(buffer[i]);
        }
    }

    /// <summary>
    /// Uses .NET conditional groups. If the address starts with a quote, the local part is a quoted
    /// string ending in "@". Otherwise it must start with a letter or digit, may contain listed
    /// symbols and single dots (the lookahead forbids ".."), and must end in a letter or digit
    /// before "@" (lookbehind). The domain is either a bracketed dotted group of 1-3 digit numbers,
    /// or dotted labels ending in a 2-6 letter top-level part.
    /// </summary>
    private const string StrongEmailRegex =
        @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$";

    public static bool IsValidEmail(string strIn)
    {
        // Regex.IsMatch throws ArgumentNullException when strIn is null.
        return Regex.IsMatch(strIn, StrongEmailRegex);
    }

    //아이디 포맷
    public static bool CheckInputID(this string str)
    {
        // Anchored and requires at least one character, so an empty string fails. Only ASCII
        // letters and digits pass.
        return Regex.IsMatch(str, @"^[0-9a-zA-Z]+$");
    }

    /// <summary>
    /// Unanchored character classes: the pattern matches if any single character falls in ASCII
    /// control, space and punctuation ranges (0x00-0x2F, 0x3A-0x40, 0x5B-0x60, 0x7B-0x7F) or is a
    /// standalone Hangul jamo ㄱ-ㅣ.
    /// </summary>
    private const string StrongTextRegex =
        @"[\x00-\x2f]|[\x3a-\x40]|[\x5b-\x60]|[\x7b-\x7f]|[ㄱ-ㅣ]";

    public static bool IsValidString(string strIn)
    {
        // 닉네임에 영어, 숫자, 한글, 일본어, 태국어만 허용
        return Regex.IsMatch(strIn, StrongTextRegex);
    }

    /// <summary>
    /// Whole-string match of digits, ASCII letters, precomposed Hangul syllables, CJK unified
    /// ideographs U+4E00-U+9FFF, Hiragana and Katakana U+3040-U+30FC, and Thai U+0E00-U+0E7F. The +
    /// quantifier makes an empty string fail.
    /// </summary>
    private const string CanLang =
        @"^[0-9a-zA-Z가-힣\u4E00-\u9FFF\u3040-\u30FC\u0E00-\u0E7f]+$";

    public static bool IsCanLanguage(this string strIn)
    {
        return Regex.IsMatch(strIn, CanLang);
    }

    /// <summary>
    /// Both bounds are inclusive: with start 2 and end 8, lengths 2 through 8 return true.
    /// </summary>
    public static bool IsRangeString(this string strIn, int start, int end)
    {
        int len = strIn.Length;
        if (len >= start && len <= end)
        {
            return true;
        }

        return false;
    }

    public static Script.Data.Enum.E_UnitIconType GetItemType(this int id)
    {
        // Checks the hero, pet and equipment dictionaries in that order and returns the first that
        // contains the id. Anything found in none of them, including unknown ids, is reported as
        // SystemItem.
        if (HeroDataHelper.Instance.heroDic.ContainsKey(id))
        {
            return Script.Data.Enum.E_UnitIconType.Hero;
        }
        else if(PetDataHelper.Instance.petDic.ContainsKey(id))
        {
            return Script.Data.Enum.E_UnitIconType.Pet;
        }
        else if(EquipmentDataHelper.Instance.equipmentDic.ContainsKey(id))
        {
            return Script.Data.Enum.E_UnitIconType.Equipment;
        }
        else
        {
            return Script.Data.Enum.E_UnitIconType.SystemItem;
        }
    }

    /// <summary>
    /// True when every bit of flag is also set in self, e.g. self 6 and a flag whose value is 2. A
    /// zero flag always returns true. Convert.ToUInt64 throws OverflowException for a negative
    /// self.
    /// </summary>
    public static bool HasFlag(this int self, System.Enum flag)
    {
        ulong a = Convert.ToUInt64(self);
        ulong b = Convert.ToUInt64(flag);
        return (a & b) == b;
    }

    public static float SetBuff(int ID, DateTime data, out bool isBreak)
    {
        // DateTime.MaxValue is treated as "no start time". isBreak is true with no buff value.
        if (data.Equals(DateTime.MaxValue))
        {
            isBreak = true;
            return 0.0f;
        }

        // Indexer lookup by ID, so an ID not present in friendShipDic fails here rather than
        // returning zero.
        FriendShip buff = FriendShipDataHelper.Instance.friendShipDic[ID];
        int friendShipTime = GetFriendShipTime(data);

        // The buff applies while the elapsed whole hours are at most buff.hour. isBreak is true on
        // this path as well as on the MaxValue path, and false only once the time has run out.
        if (friendShipTime <= (int)buff.hour)
        {
            isBreak = true;
            return buff.buffValue;
        }
        else
        {
            isBreak = false;
            return 0.0f;
        }
    }

    public static int GetFriendShipTime(DateTime Date)
    {
        // Multiplying elapsed ticks by 24 and then taking whole days yields whole elapsed hours: a
        // 5.5 hour gap becomes 132 "days" of ticks / 24, i.e. Days = 5. The reference time is
        // GameKeyManager.CurTime, not the device clock.
        long l = (NonCreateSingleton<GameKeyManager>.Instance.CurTime - Date).Ticks * 24;
        return TimeSpan.FromTicks(l).Days;
    }

    public static float IntToPermil(this int self)
    {
        // Permil to ratio: 1500 becomes 1.5 and 250 becomes 0.25.
        return self * 0.001f;
    }

    public static float ShortToPermil(this short self)
    {
        return self * 0.001f;
    }

    public static ObscuredFloat IntToPermil(this ObscuredInt self)
    {
        // Reads the plain value out of the obscured int, scales it, and converts the float result
        // back to an ObscuredFloat.
        return (int)self * 0.001f;
    }

    public static ObscuredFloat ShortToPermil(this ObscuredShort self)
    {
        // Same conversion for obscured shorts.
        return (short)self * 0.001f;
    }

    public static string GetTimeSpanToString(this TimeSpan ts, int type = 0)
    {
        // Type 0 picks the coarsest non-zero unit. Days become "<d><DAY> <h><HOUR>". Hours become
        // "HH:MM:SS", e.g. 1 h 2 m 3 s gives "01:02:03". Minutes become "MM:SS". Otherwise only
        // the seconds are shown without padding.
        if (type == 0)
        {
            if (ts.Days > 0)
            {
                return string.Format(
                    "{0}{1} {2}{3}",
                    ts.Days, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAY),
                    ts.Hours, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR));
            }
            else if (ts.Hours > 0)
                return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
            else if (ts.Minutes > 0)
                return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
            else
                return string.Format("{0}", ts.Seconds);
        }
        else
        {
            // Any other type uses the Globals.ToStringFriendDay templates as format strings.
            // Template 0 takes minutes, template 1 covers an exact number of hours and receives no
            // arguments, template 2 takes hours and minutes, and template 3 takes days only.
            if (ts.Days == 0)
            {
                if (ts.Hours == 0)
                {
                    return string.Format(Globals.ToStringFriendDay(0), ts.Minutes);
                }
                else if (ts.Minutes == 0)
                {
                    return Globals.ToStringFriendDay(1);
                }
                else
                {
                    return string.Format(Globals.ToStringFriendDay(2), ts.Hours, ts.Minutes);
                }
            }
            else
            {
                return string.Format(Globals.ToStringFriendDay(3), ts.Days);
            }
        }
    }

    public static string GetShortenMoney(this int count)
    {
        // Returns the plain decimal text with no abbreviation, e.g. 12345 becomes "12345".
        return string.Format("{0}", count);
    }

    /// <summary>
    /// Counts occupied hero slots in the team used by the given mode and compares the count with
    /// num, so the default num 0 means "true when no hero is equipped". Five-hero modes read the
    /// first five slots of teamSixInfo. PVPFriendly, PVP_3v3 and GuildBattle read team 2.
    /// Everything else reads the default team. Team 2 slots holding one hero give a count of 1, so
    /// CheckNobody(PVP_3v3) is false.
    /// </summary>
    public static bool CheckNobody(this E_InGameType ingameType, int num = 0)
    {
        int check = 0;
        if (ingameType == E_InGameType.PVP_5v5 || ingameType == E_InGameType.Daily || ingameType == E_InGameType.GuildDungeon)
        {
            for (int i = 0; i < 5; i++)
            {
                if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] != 0)
                    check++;
            }
        }
        else if (ingameType == E_InGameType.PVPFriendly)
        {
            for (int i = 0; i < 3; i++)
            {
                if (GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList[i] != 0)
                    check++;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (ingameType == E_InGameType.PVP_3v3 || ingameType == E_InGameType.GuildBattle)
                {
                    if (GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList[i] != 0)
                        check++;
                }
                else
                {
                    if (GameDataManager.Instance.userInfo.GetTeamInfo().EquipHeroList[i] != 0)
                        check++;
                }
            }
        }

        return check == num ? true : false;
    }

    public static bool IsFiveFormation()
    {
        // Same three modes as IsFiveHeroSetting, CurrentHeroSettingType's Five case and
        // CheckNobody's five-slot branch. A mode added to one of these lists needs the same change
        // in the others.
        if (InGameType == E_InGameType.PVP_5v5 || InGameType == E_InGameType.Daily ||
            InGameType == E_InGameType.GuildDungeon)
            return true;

        return false;
    }

    public static HeroSettingType CurrentHeroSettingType
    {
        get
        {
            // Outside a battle the answer is always Three. In battle, modes not listed in the
            // switch also fall through to Three.
            if (Globals.isInGame == true)
            {
                switch (InGameType)
                {
                    case E_InGameType.PVP_5v5:
                    case E_InGameType.Daily:
                    case E_InGameType.GuildDungeon:
                        return HeroSettingType.Five;
                    case E_InGameType.PVP_3v3:
                    case E_InGameType.PVPFriendly:
                    case E_InGameType.InfiniteTower:
                    case E_InGameType.WorldBoss:
                    case E_InGameType.GuildBattle:
                    case E_InGameType.Occupation:
                    case E_InGameType.Weekly:
                    case E_InGameType.Stage:
                        return HeroSettingType.Three;
                    case E_InGameType.Siege:
                    case E_InGameType.OpenWorld:
                        return HeroSettingType.One;
                }
            }
            else
            {
                return HeroSettingType.Three;
            }

            return HeroSettingType.Three;
        }
    }

    public static int GetHeroCount()
    {
        // Five-hero modes report 5, OpenWorld reports the number of entries in GameManager's
        // multi-user list, and every other mode reports 3.
        if (InGameType == E_InGameType.PVP_5v5 || InGameType == E_InGameType.Daily ||
            InGameType == E_InGameType.GuildDungeon)
            return 5;

        if (InGameType == E_InGameType.OpenWorld)
            return GameManager.Instance.multiUserList.Count;

        return 3;
    }


    /// <summary>
    /// 인게임에서 보일 영웅을 리턴
    /// </summary>
    /// <param name="index"> 그리드에서 몇번째 인덱스인지</param>
    public static Hero GetIngameHero(int index)
    {
        Hero tempHero = null;
        // Cases are tried in order, and the tutorial case wins over every mode. index counts only
        // non-null heroes, so it is a position among filled slots rather than a slot number. With
        // slots [A, null, B], index 1 returns B. When fewer heroes exist than index + 1 the result
        // is null.
        if (Globals.isIngameTutorial == true)
        {
            // The tutorial lineup covers indices 0-2 only. Each call builds a new temporary hero
            // from the tutorial hero id.
            if (index > 2)
            {
                return null;
            }

            tempHero = HeroDataHelper.Instance.heroDic[Globals.tutorialData.HERO_INDEX[index]].tempHero();
            tempHero.SetHeroData(Globals.tutorialData.HERO_INDEX[index]);
        }
        else if (InGameType == E_InGameType.PVPFriendly)
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 3; i++)
            {
                targetHero = GameDataManager.Instance.allyFriend.heroList[i];

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        else if (InGameType == E_InGameType.Siege || InGameType == E_InGameType.OpenWorld)
        {
            // Here index selects a connected user rather than a slot. The result is that user's
            // first hero, and this call also writes the user's info onto that hero's
            // networkUserInfo.
            if (index < GameManager.Instance.multiUserList.Count)
            {
                if (index < GameManager.Instance.multiUserList.Count && GameManager.Instance.multiUserList[index] != null)
                {
                    tempHero = GameManager.Instance.multiUserList[index].heroList[0];
                    tempHero.networkUserInfo = GameManager.Instance.multiUserList[index];
                }
                else
                    tempHero = null;   
            }
            else
            {
                tempHero = null;
            }
        }
        else if(IsFiveFormation())
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 5; i++)
            {
                targetHero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i]);

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        else if (InGameType == E_InGameType.Occupation)
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 3; i++)
            {
                // Occupation mode takes its heroes from the current occupation set instead of a
                // user team.
                targetHero = HeroDataHelper.Instance.GetHero(HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().heros[i]);

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        else
        {
            int count = 0;
            Hero targetHero = null;
            for(int i = 0; i < 3; i++)
            {
                // During a battle the lineup comes from team 2, otherwise from the default team,
                // matching GetIngamePet's fallback branch.
                if (Globals.IsBattle()) 
                {
                    targetHero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList[i]);
                }else
                {
                    targetHero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo().EquipHeroList[i]);
                }

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        return tempHero;
    }


    /// <summary>
    /// 인게임에 보일 영웅 갯수
    /// </summary>
    public static int GetIngameHeroCount()
    {
        // Always counts the default team's first three slots, whatever the current mode is.
        int count = 0;
        Hero targetHero = null;
        for (int i = 0; i < 3; i++)
        {
            targetHero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo().EquipHeroList[i]);

            if (targetHero != null)
            {
                count++;
            }
        }
        return count;
    }

    public static Hero GetIngameEnemy(int index)
    {
        // Uses the same filled-slot indexing as GetIngameHero. The friendly-match enemy comes from
        // enemyFriend, other modes from enemyUser, using five slots in five-hero modes and three
        // otherwise.
        Hero tempHero = null;
        if (InGameType == E_InGameType.PVPFriendly)
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 3; i++)
            {
                targetHero = GameDataManager.Instance.enemyFriend.heroList[i];

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        else if (IsFiveFormation())
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 5; i++)
            {
                targetHero = GameDataManager.Instance.enemyUser.heroList[i];

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }
        else
        {
            int count = 0;
            Hero targetHero = null;
            for (int i = 0; i < 3; i++)
            {
                targetHero = GameDataManager.Instance.enemyUser.heroList[i];

                if (targetHero != null)
                {
                    if (count == index)
                    {
                        tempHero = targetHero;
                        break;
                    }

                    count++;
                }
            }
        }

        return tempHero;
    }

    public static Pet GetIngamePet()
    {
        // Follows the same case order as GetIngameHero. Siege and OpenWorld always give no pet,
        // and the tutorial creates a temporary pet from the tutorial pet id.
        Pet tempPet = null;
        if (Globals.isIngameTutorial == true)
        {
            tempPet = PetDataHelper.Instance.petDic[Globals.tutorialData.PET_INDEX].tempPet();
        }
        else if (InGameType == E_InGameType.PVPFriendly)
        {
            tempPet = GameDataManager.Instance.allyFriend.pet;
        }
        else if(InGameType== E_InGameType.Siege || InGameType == E_InGameType.OpenWorld)
        {
            tempPet = null; // 펫 사용하지마
        }
        else if (IsFiveFormation())
        {
            tempPet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.teamSixInfo.EquipPet);
        }
        else if (InGameType == E_InGameType.Occupation)
        {
            tempPet = PetDataHelper.Instance.GetPet(HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().pet);
        }
        else
        {
            if (Globals.IsBattle())
            {
                tempPet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipPet);
            }
            else
            {
                tempPet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.GetTeamInfo().EquipPet);
            }
        }
        return tempPet;
    }

    public static Pet GetIngameEnemyPet()
    {
        // The friendly-match opponent's pet comes from enemyFriend, and every other mode uses
        // enemyUser.
        if (InGameType == E_InGameType.PVPFriendly)
        {
            return GameDataManager.Instance.enemyFriend.pet;
        }
        else
        {
            return GameDataManager.Instance.enemyUser.pet;
        }
    }

    public static DateTime ToDateTime(this long timestamp)
    {
        // Milliseconds since an origin of 1970-01-01 at GMT o'clock. 86,400,000 gives 1970-01-02
        // 09:00. The DateTime constructor used here gives Kind Unspecified.
        return new DateTime(1970, 1, 1, GMT, 0, 0, 0).AddMilliseconds(timestamp);
    }

    public static DateTime ConvertFromUnixTimestamp(this DateTime origin, long timestamp)
    {
        // The receiver's value is replaced before use, so the result depends only on timestamp and
        // equals ToDateTime(timestamp).
        origin = new DateTime(1970, 1, 1, GMT, 0, 0, 0);
        return origin.AddMilliseconds(timestamp);
    }

    /// <summary>
    /// Inverse of ToDateTime against the same origin. The cast to Int64 drops any fractional
    /// millisecond.
    /// </summary>
    public static Int64 ConvertToUnixTimestamp(this DateTime date)
    {
        DateTime origin = new DateTime(1970, 1, 1, GMT, 0, 0, 0);
        TimeSpan diff = date - origin;
        return (Int64)diff.TotalMilliseconds;
    }

    public static DateTime ToLocal(this DateTime date)
    {
        // Removes the GMT offset and then calls ToLocalTime. For a Kind Unspecified value, .NET's
        // ToLocalTime treats the input as UTC, so 1970-01-01 09:00 becomes midnight UTC expressed
        // in device time.
        return date.AddHours(-GMT).ToLocalTime();
    }

    /// <summary>
    /// Compares with activeSelf, not activeInHierarchy, and calls SetActive only when the object's
    /// own flag would change.
    /// </summary>
    public static void SetActiveSafe(this GameObject obj, bool value)
    {
        if(obj.activeSelf != value)
        {
            obj.SetActive(value);
        }
    }

    public static Script.Data.Enum.E_GameType GameType 
    {
        get
        {
            return GameManager.Instance.GameType;
        }
    }

    public static E_InGameType InGameType
    {
        get
        {
            // Story games always report Stage without reading dungeonInfo. Every other game type
            // takes the value from GameManager's dungeonInfo. Most mode checks in this class go
            // through this property.
            if(GameType == Script.Data.Enum.E_GameType.Story)
            {
                return E_InGameType.Stage;
            }
            else
            {
                return GameManager.Instance.dungeonInfo.IngameType;
            }
        }
    }

    public static bool IsOneHeroSetting 
    {
        get
        {
            // True only for the two modes where each participant fields a single hero.
            switch(InGameType)
            {
                case E_InGameType.Siege:
                case E_InGameType.OpenWorld:
                {
                    return true;
                }
            }

            return false;
        }
    }

    public static bool IsFiveHeroSetting
    {
        get
        {
            // Same three five-hero modes as IsFiveFormation.
            if (InGameType == E_InGameType.PVP_5v5 || InGameType == E_InGameType.Daily
                || InGameType == E_InGameType.GuildDungeon)
            {
                return true;
            }
            return false;
        }
    }

    public static bool IsBattleHeroSetting
    {
        get
        {
            // True for the two PvP modes that use team 2. GuildBattle also uses team 2 elsewhere
            // in this class but is not listed here.
            switch (InGameType)
            {
                case E_InGameType.PVP_3v3:
                case E_InGameType.PVPFriendly:
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static bool IsOccupationSetting
    {
        get
        {
            if (InGameType == E_InGameType.Occupation)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Siege, PVPFriendly and OpenWorld report true; all other modes report false.
    /// </summary>
    public static bool HaveDungeonReady
    {
        get
        {
            return InGameType == E_InGameType.Siege || InGameType == E_InGameType.PVPFriendly || InGameType == E_InGameType.OpenWorld;
        }
    }
    /// <summary>
    /// These OpenWorld-only flags are all derived from the same InGameType check, so they switch
    /// together.
    /// </summary>
    public static bool UseLastSendPosWhenHeroCreate
    {
        get
        {
            return InGameType == E_InGameType.OpenWorld;
        }
    }
    public static bool UseLastSendHpWhenHeroCreate
    {
        get
        {
            return InGameType == E_InGameType.OpenWorld;
        }
    }
    public static bool IsVerticalHeroSkill 
    {
        get
        {
            if (InGameType == E_InGameType.OpenWorld)
                return true;

            return false;
        }
    }

    /// <summary>
    /// A new vector on each read. OpenWorld moves the hero grid further left (x 245 rather than
    /// 538) at the same height.
    /// </summary>
    public static Vector3 HeroGridLocalPosition
    {
        get
        {
            if (InGameType == E_InGameType.OpenWorld)
                return new Vector3(245, 53, 0);

            return new Vector3(538, 53, 0);
        }
    }

    public static bool ActiveAttackButton
    {
        get
        {
            if (InGameType == E_InGameType.OpenWorld)
                return true;

            return false;
        }
    }

    public static string GetBattleStyleSpriteName(this Script.Data.Enum.E_BattleStyle bs)
    {
        // Converts the style to the matching class and uses the class icon. Attack maps to
        // Short_Att, so both melee sources share one icon.
        switch (bs)
        {
            case Script.Data.Enum.E_BattleStyle.Defence:
                return GetBattleStyleSpriteName(E_Class.Defence);
            case Script.Data.Enum.E_BattleStyle.Attack:
                return GetBattleStyleSpriteName(E_Class.Short_Att);
            case Script.Data.Enum.E_BattleStyle.Assist:
                return GetBattleStyleSpriteName(E_Class.Support);
        }
        return string.Empty;
    }
    public static string GetBattleStyleSpriteName(this E_Class c)
    {
        // Builds the job icon name from the enum's integer value, e.g. a value of 3 gives
        // "ui_icon_job_003".
        return string.Format("ui_icon_job_00{0}", Constant.ToInt(c));
    }

    public static string GetBattleStyle(this Script.Data.Enum.E_BattleStyle bs)
    {
        // Style-based text. Attack uses the BATTLE_STYLE_ATT2 word, which differs from the words
        // the class overload uses for either attack class.
        switch (bs)
        {
            case Script.Data.Enum.E_BattleStyle.Defence:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_DEF);
            case Script.Data.Enum.E_BattleStyle.Attack:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_ATT2);
            case Script.Data.Enum.E_BattleStyle.Assist:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_ASS);
        }
        return string.Empty;
    }

    public static string GetBattleStyle(this E_Class type)
    {
        switch (type)
        {
            case E_Class.Defence:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_DEF);
            case E_Class.Support:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_ASS);
            case E_Class.Short_Att:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_ATT);
            case E_Class.Long_Att:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.BATTLE_STYLE_ATT1);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// isBack defaults to true and selects the framed base sprite. false selects the bare attribute
    /// icon. Both use the element's integer value as the suffix.
    /// </summary>
    public static string GetElementSpriteName(this Script.Data.Enum.E_ElementType _et, bool isBack = true)
    {
        if (isBack)
        {
            return string.Format("ui_icon_attributebase_00{0}", Constant.ToInt(_et));
        }
        else
        {
            return string.Format("ui_icon_attribute_00{0}", Constant.ToInt(_et));
        }
    }

    public static string GetElement(this Script.Data.Enum.E_ElementType et)
    {
        // None and any unlisted element return an empty string.
        switch (et)
        {
            case Script.Data.Enum.E_ElementType.Att_Fire:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_FIRE);
            case Script.Data.Enum.E_ElementType.Att_Ice:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_WATER);
            case Script.Data.Enum.E_ElementType.Att_Nature:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_NATURE);
            case Script.Data.Enum.E_ElementType.Att_Light:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIGHT);
            case Script.Data.Enum.E_ElementType.Att_Dark:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_DARK);
            default:
                return string.Empty;
        }
    }

    public static string GetTime(int hour, int min, int sec)
    {
        // Zero parts are left out. The minute and second parts carry a leading space, so (0, 5, 3)
        // gives " 5<MIN> 3<SEC>" with a leading space, and (0, 0, 0) gives an empty string.
        string hourStr = hour == 0 ? string.Empty : string.Format("{0}{1}", hour, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR));
        string minStr = min == 0 ? string.Empty : string.Format(" {0}{1}", min, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
        string secStr = sec == 0 ? string.Empty : string.Format(" {0}{1}", sec, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));

        return string.Format("{0}{1}{2}", hourStr, minStr, secStr);
    }

    public static string GetTime2(int hour, int min, int sec)
    {
        // Each part is padded to at least two digits: (1, 2, 3) gives "01:02:03". Values of 100 or
        // more print all their digits.
        return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
    }
    
    public static string GetInGameType(E_InGameType igt)
    {
        // Stage, Occupation, OpenWorld and any other unlisted mode return an empty string.
        switch(igt)
        {
            case E_InGameType.PVPFriendly: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_BATTLE);
            case E_InGameType.PVP_3v3: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT3);
            case E_InGameType.PVP_5v5: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT6);
            case E_InGameType.Daily: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAILY_DUNGEON);
            case E_InGameType.GuildBattle: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.GUILD_BATTLE);
            case E_InGameType.GuildDungeon: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.GUILD_DUNGEON);
            case E_InGameType.InfiniteTower: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.INFINITY_TOWER);
            case E_InGameType.Siege: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SIEGE);
            case E_InGameType.Weekly: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WEEKLY_DUNGEON);
            case E_InGameType.WorldBoss: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WORLDBOSS);
            default: return string.Empty;
        }
    }

    public static string GetStringForLeaderType(E_LeaderType lt, float leaderValue)
    {
        switch(lt)
        {
            // leaderValue is a fraction shown as a percentage, e.g. 0.15 prints as 15 before word
            // 90065. Each leader type differs only in the stat word placed first.
            case E_LeaderType.Cleric: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Clown: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Hunter: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Knight: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Magician: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(90038), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Smith: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(90042), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
            case E_LeaderType.Warrior: return string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT), leaderValue * 100, LocalizationData.Instance.GetWord(90065));
        }
        return string.Empty;
    }

    public static string GetStringForAccumulatedDamage(int damage, float damageRatio)
    {
        // damageRatio is printed as is with two decimals, so it must already be a percentage: 12.5
        // shows "12.50%". The label word is coloured by the NGUI tag.
        return string.Format("[FF2A00]{0}[-] {1} ({2:F2}%)", LocalizationData.Instance.GetWord(90074), damage, damageRatio);
    }

    /// <summary>
    /// Fills at most two label pairs, testing stats in the fixed order att, dex, hp, hit, avoid,
    /// speed. A stat qualifies when its base value in e.Data.stat is non-zero, but the text shows
    /// the final value from FanalStat, rounded to a whole number.
    /// </summary>
    public static void SetEquipStat(Equipment e, GameObject[] statObj, UILabel[] nameLab, UILabel[] statLab, UIGrid grid)
    {
        int index = 0;
        if (e.Data.stat.att != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT);
            statLab[index].text = e.FanalStat.att.ToString("0");
            ++index;
            // Once two slots are filled the method returns right away, skipping the hide and
            // relayout steps at the end.
            if (index == 2)
                return;
        }
        if (e.Data.stat.dex != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF);
            statLab[index].text = e.FanalStat.dex.ToString("0");
            ++index;
            if (index == 2)
                return;
        }
        if (e.Data.stat.hp != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP);
            statLab[index].text = e.FanalStat.hp.ToString("0");
            ++index;
            if (index == 2)
                return;
        }
        if (e.Data.stat.hit != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT);
            statLab[index].text = e.FanalStat.hit.ToString("0");
            ++index;
            if (index == 2)
                return;
        }
        if (e.Data.stat.avoid != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID);
            statLab[index].text = e.FanalStat.avoid.ToString("0");
            ++index;
            if (index == 2)
                return;
        }
        if (e.Data.stat.speed != 0)
        {
            nameLab[index].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED);
            statLab[index].text = e.FanalStat.speed.ToString("0");
            ++index;
            if (index == 2)
                return;
        }
        // Exactly one qualifying stat hides the second slot's object. With none, both slots keep
        // their previous contents.
        if (index == 1)
            statObj[index].SetActive(false);

        grid.enabled = true;
        grid.Reposition();
    }

    public static void ChangeTimeScaleZero()
    {
        // Setting isPause first makes later ChangeTimeScale and ResetTimeScale calls return early
        // until something clears the flag.
        Globals.isPause = true;
        Time.timeScale = 0;
        SoundManager.Instance.ChangeEfxSoundSpeed();
    }

    public static void ChangeTimeScale(this float scale, bool ignoreSpeedUp = false)
    {
        // While paused the scale is left at zero no matter what is requested.
        if (Globals.isPause)
            return;

        // Speed-up applies only in game, with useSpeedUp on and not overridden by ignoreSpeedUp.
        // Otherwise the normal ratio is used, e.g. scale 0.5 becomes 0.5 * SPEED_NORMAL_RATIO.
        if (Globals.isInGame == true && Globals.useSpeedUp == true && !ignoreSpeedUp)
        {
            Time.timeScale = scale * Globals.SPEED_UP_RATIO;
        }
        else
        {
            Time.timeScale = scale * Globals.SPEED_NORMAL_RATIO;
        }
        // Sound effect playback speed is updated after the time scale so it follows the new value.
        SoundManager.Instance.ChangeEfxSoundSpeed();
    }

    public static void ResetTimeScale()
    {
        // Paused and multiplayer dungeons keep their current time scale.
        if (Globals.isPause)
            return;

        if (Globals.IsMultiDungeon)
            return;

        if(Globals.useSpeedUp)
        {
            // The chosen speed is stored in Globals.ingameSpeed as well as applied. While the
            // stage is in its Move state it is further multiplied by NEXT_WAVE_MOVE_SPEED. Unlike
            // ChangeTimeScale, this does not call ChangeEfxSoundSpeed.
            Globals.ingameSpeed = SceneManager.Instance.stageState == StageState.Move ? Globals.SPEED_UP_RATIO * Globals.NEXT_WAVE_MOVE_SPEED : Globals.SPEED_UP_RATIO;
        }
        else
        {
            Globals.ingameSpeed = SceneManager.Instance.stageState == StageState.Move ? Globals.SPEED_NORMAL_RATIO * Globals.NEXT_WAVE_MOVE_SPEED : Globals.SPEED_NORMAL_RATIO;
        }
        Time.timeScale = Globals.ingameSpeed;
    }
    public static void StartStopWatch()
    {
        // Stores the tick count in the shared static field, so a later call overwrites an earlier
        // one.
        startStopWatch = DateTime.Now.Ticks;
    }
    public static void StopStopWatch()
    {
        endStopWatch = DateTime.Now.Ticks;
    }
    public static bool IsSemiDebuff(DebuffType dt)
    {
        // True for the listed movement and crowd-control debuffs. Every other DebuffType returns
        // false.
        switch (dt)
        {
            case DebuffType.IceBind:
            case DebuffType.Stun:
            case DebuffType.Jump:
            case DebuffType.Paralyze:
            case DebuffType.Pull:
            case DebuffType.KnockBack:
            case DebuffType.LandBind:
            case DebuffType.AirBind:
            case DebuffType.Sleep:
            case DebuffType.Petrification:
                return true;
        }
        return false;
    }

    public static bool IsBeforeScene(string sceneName)
    {
        // Compares with the public static scene-name fields declared near the end of this class,
        // which start as "" and "Intro".
        return beforeScene.Equals(sceneName);
    }

    public static bool IsCurrentScene(string sceneName)
    {
        return curSceneName.Equals(sceneName);
    }

    public static string GetTimeForIngameType(float time, E_InGameType ingameType)
    {
        // Daily, WorldBoss and GuildDungeon show minutes without a leading zero. 65 seconds gives
        // "1:05" there and "01:05" for every other mode.
        if (ingameType == E_InGameType.Daily || ingameType == E_InGameType.WorldBoss || ingameType == E_InGameType.GuildDungeon)
        {
            return FloatToTime(time, "#0:00");
        }

        return FloatToTime(time, "#00:00");
    }

    public static bool ToBool(this byte b, byte value = 0)
    {
        // False only when b equals value, which defaults to 0. Any other byte is true.
        if (b == value) return false;
        
        return true;
    }

    public static string GetStatName(this int index)
    {
        // Index order 0-5 (hp, att, dex, hit, avoid, speed) matches GetStatValue, so the same
        // index gives a name and a value. Indices outside 0-5 return an empty string.
        switch (index)
        {
            case 0:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP); // hp
            case 1:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT); // att
            case 2:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF); // dex
            case 3:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT); // hit
            case 4:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID); // avoid
            case 5:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED); // speed
        }
        return string.Empty;
    }

    public static float GetStatValue(Hero hero, int index)
    {
        // Returns the hero's basic stats. Indices outside 0-5 return 0.
        switch(index)
        {
            case 0: return hero.basicHp;
            case 1: return hero.basicAtt;
            case 2: return hero.basicDex;
            case 3: return hero.basicHit;
            case 4: return hero.basicAvoid;
            case 5: return hero.basicSpeed;
        }

        return 0;
    }

    public static string GetTeamBuffStat(byte b)
    {
        // Buff codes 1-7 map to buff skill types. Any other byte returns an empty string.
        switch(b)
        {
            case 1: return Globals.ToStringForBuffSkill(BuffSkillType.Hp);
            case 2: return Globals.ToStringForBuffSkill(BuffSkillType.Speed);
            case 3: return Globals.ToStringForBuffSkill(BuffSkillType.Hit);
            case 4: return Globals.ToStringForBuffSkill(BuffSkillType.Dex);
            case 5: return Globals.ToStringForBuffSkill(BuffSkillType.Element);
            case 6: return Globals.ToStringForBuffSkill(BuffSkillType.SkillAttack);
            case 7: return Globals.ToStringForBuffSkill(BuffSkillType.Att);
        }
        return string.Empty;
    }

    public static string GetWorldMapStar(int mapId)
    {
        // Map ids 1-7 map to chapter icons. Any other id returns an empty string.
        switch(mapId)
        {
            case 1: return "icon_chapter1_1";
            case 2: return "icon_chapter2_1";
            case 3: return "icon_chapter3_1";
            case 4: return "icon_chapter4_1";
            case 5: return "icon_chapter5_1";
            case 6: return "icon_chapter6_1";
            case 7: return "icon_chapter7_1";
        }
        return string.Empty;
    }

    /// <summary>
    /// Uses the "hero_star*_b" sprite family instead of ui_star_grade. Unlike the other grid
    /// overloads it does not set hideInactive, so whether hidden stars leave gaps depends on the
    /// grid's existing setting.
    /// </summary>
    public static void SetGrade(this UISprite[] gradeSpr, UIGrid gradeGrid, int grade, int transcendence, int baseGrade)
    {
        for (int i = 0; i < 6; ++i)
        {
            gradeSpr[i].gameObject.SetActive(i < grade);

            switch (transcendence)
            {
                case 1:
                    gradeSpr[i].spriteName = "hero_star1_b";
                    break;
                case 2:
                    gradeSpr[i].spriteName = "hero_star2_b";
                    break;
                case 3:
                    gradeSpr[i].spriteName = "hero_star3_b";
                    break;
                default:
                    gradeSpr[i].spriteName = "hero_star_b";
                    break;
            }
        }
        gradeGrid.enabled = true;
        gradeGrid.Reposition();
    }

    public static BattleUIType GetBattleUIType()
    {
        // GuildBattle and PVPFriendly share the Combat layout with PVP_3v3. Unlisted modes fall
        // back to Story.
        switch (InGameType)
        {
            case E_InGameType.Stage:
                return BattleUIType.Story;
            case E_InGameType.PVP_3v3:
            case E_InGameType.GuildBattle:
            case E_InGameType.PVPFriendly:
                return BattleUIType.Combat;
            case E_InGameType.Daily:
                return BattleUIType.Daily;
            case E_InGameType.PVP_5v5:
                return BattleUIType.Five;
        }

        return BattleUIType.Story;
    }

	/// <summary>
	/// Daily is the only mode that hides the skill UI.
	/// </summary>
	public static bool showSkillUI(){
		switch(InGameType){
			case E_InGameType.Daily:
				return false;
			default:
				return true;
		}	
	}

    /// <summary>
    /// 파라미터로 넘어 온 grade에 따라 정해진 색상을 반환합니다.
    /// </summary>
    /// <param name="grade"></param>
    public static Color GetGradeColor(this int grade)
    {
        // Grades 0-6 map to the Globals background colours. Anything else is white.
        switch (grade)
        {
            case 0: return Globals.GRADE_BACK_COLOR_0;
            case 1: return Globals.GRADE_BACK_COLOR_1;
            case 2: return Globals.GRADE_BACK_COLOR_2;
            case 3: return Globals.GRADE_BACK_COLOR_3;
            case 4: return Globals.GRADE_BACK_COLOR_4;
            case 5: return Globals.GRADE_BACK_COLOR_5;
            case 6: return Globals.GRADE_BACK_COLOR_6;
        }

        return Color.white;
    }

    /// <summary>
    /// 파라미터로 넘어 온 grade에 따라 정해진 영웅 카드 배경 이미지 이름을 반환합니다.
    /// </summary>
    /// <param name="grade"></param>
    public static string GetGradeSpriteName(this int grade)
    {
        // Out-of-range grades are clamped to 1, so grade 9 gives "ui_cardbase_grade_001".
        if (grade < 1 || grade > 6)
        {
            grade = 1;
        }
        
        return string.Format("ui_cardbase_grade_00{0}", grade);
    }

    /// <summary>
    /// 파라미터로 넘어 온 grade에 따라 정해진 장비 카드 배경 이미지 이름을 반환합니다.
    /// </summary>
    /// <param name="grade"></param>
    public static string GetGradeSpriteNameEquip(this int grade)
    {
        // For grades 0-6 these are the same names GradeBackIcon uses, but out-of-range grades fall
        // back to grade 1 instead of throwing.
        if (grade == 0)
        {
            return "ui_slot_base_001";
        }
        if (grade < 1 || grade > 6)
        {
            grade = 1;
        }

        return string.Format("ui_itemslot_base_grade_00{0}", grade);
    }
    /// <summary>
    /// 다음 씬넘어갈때 UI 파괴
    /// </summary>
    public static void DestryAllUI()
    {
        // GetComponentsInChildren without the includeInactive argument returns components on
        // active objects only, so inactive UI under the root is not told to destroy itself.
        IBaseUI[] arrui = UIBase.UIROOT.GetComponentsInChildren<IBaseUI>();
        for(int i= 0; i < arrui.Length; i++)
        {
            arrui[i].DestroyForNextScene();
        }
    }

    public static string ToName(this GameEventType type)
    {
        // Returns fixed Korean labels directly rather than going through LocalizationData, so the
        // text does not follow the selected language. Unlisted event types return an empty string.
        switch (type)
        {
            case GameEventType.Stroy_Hero_Exp: return "모험모드 영웅 경험치 증가";
            case GameEventType.Stroy_User_Exp: return "모험모드 계정 경험치 증가";
            case GameEventType.Story_Reward: return "모험모드 챕터미션 보상 증가";
            case GameEventType.Hero_Upgrade: return "영웅 강화 금액할인";
            case GameEventType.Hero_Evolution: return "영웅 진화/합성 금액 할인";
            case GameEventType.Hero_Trans: return "영웅 초월 금액할인";
            case GameEventType.Equip_Upgrade: return "장비 강화 금액 할인";
            case GameEventType.Equip_Evolution: return "장비 진화/합성 진화석 할인";
            case GameEventType.Fishing_Point: return "낚시숙련도 획득 증가";
            case GameEventType.Guild_Donation_Discount: return "길드기부 소비재화 감소";
            case GameEventType.Guild_Donation_Reward: return "길드기부 보상 획득 증가";
            case GameEventType.Daily_Dungeon_Reward: return "매일던전 보상 아이템 획득 증가";
            case GameEventType.Week_Dungeon_Reward: return "요일던전 초월석 획득량 증가";
            case GameEventType.Siege_Reward: return "공성전 보상 아이템 획득 증가";
            case GameEventType.Battle3_Reward: return "3:3대전 승리보상 아이템 획득 증가";
            case GameEventType.Battle5_Reward: return "5:5대전 승리보상 아이템 획득 증가";
            case GameEventType.WorldBoss_Reward: return "월드보스 보상증가";
            case GameEventType.GuildBattle_Reward: return "길드전 승리 보상증가";
            case GameEventType.GuildDungeon_Reward: return "길드던전 보상증가";
            case GameEventType.FriendBattle_Reward: return "친선전 승리보상 증가";
            case GameEventType.Marble: return "마델린룰렛 주사위 루비금액 감소";
            case GameEventType.KeyBuy: return "에너지구매 가격감소";
            case GameEventType.HonorBuy: return "명예구매 가격감소";
            case GameEventType.ShekelBuy: return "세겔구매 가격감소";
            case GameEventType.HeroSummon: return "영웅소환 할인";
            case GameEventType.EquipSummon: return "장비소환 할인";
        }
        return string.Empty;
    }

    public static int GetStageIndex(int chapterNum = -1, int stageNum = -1, Script.Data.Enum.BalanceType balance = Script.Data.Enum.BalanceType.None)
    {
        // -1 for chapter or stage and BalanceType.None mean "take it from GameManager's current
        // stage".
        int chapter = chapterNum != -1 ? chapterNum : GameManager.Instance.stage.chapterNum;
        int stage = stageNum != -1 ? stageNum : GameManager.Instance.stage.stageNum;
        int balanceNum = (int)(balance != Script.Data.Enum.BalanceType.None ? balance : GameManager.Instance.stage.balance);
        
        // Flat index with 70 stages per balance and 10 per chapter. Balance 2, chapter 3, stage 4
        // gives 70 + 20 + 4 = 94.
        return (balanceNum - 1) * 70 + (chapter - 1) * 10 + stage;
    }

    public static ShortcutData[] GetShortcutDataArr(this string[] getPlaceArr)
    {
        // Results are gathered into a fixed four-slot array, so input that produces more than four
        // entries throws IndexOutOfRangeException.
        ShortcutData[] arr = new ShortcutData[4];
        int index = 0;
        ShortcutData s = null;
        bool hasSomeStage = false;

        int currentMapID = GameDataManager.Instance.userInfo.CurrentMaxStage;
        for (int i = 0; i < getPlaceArr.Length; ++i)
        {
            ShortcutData temp = GetShortcutData(getPlaceArr[i]);
            // All StageDetail entries share one slot, the one filled by the first. A later stage
            // entry replaces its contents only when its stage id is higher and at most one past
            // the player's CurrentMaxStage, so the slot ends up on the furthest stage the player
            // can reach.
            if (temp.point == Script.Data.Enum.E_GetPoint.StageDetail)
            {
                if (hasSomeStage)
                {
                    if (s.StageId < temp.StageId && temp.StageId <= currentMapID + 1)
                    {
                        s.Change(temp);
                    }
                }
                else
                {
                    hasSomeStage = true;
                    s = temp;
                    arr[index] = temp;
                    index++;                    
                }
            }
            else
            {
                arr[index] = temp;
                index++;
            }
        }

        // Copies only the filled slots so callers get an array with no trailing nulls.
        ShortcutData[] resultArr = new ShortcutData[index];
        for (int i = 0; i < index; ++i)
        {
            resultArr[i] = arr[i];
        }

        return resultArr;
    }

    public static ShortcutData GetShortcutData(string getPlace)
    {
        ShortcutData data = null;
        Script.Data.Enum.E_GetPoint type;
        int subId = 0, chapterId = 0, balanceId = 0;
        // The check is "Stage" anywhere in the text, but Remove(0, 6) assumes it is a prefix
        // followed by one separator. "Stage_3-5-1" becomes "3-5-1" and gives StageDetail with
        // chapter 3, stage 5, balance 1. Two parts give a chapter-level Stage entry with chapter
        // and balance. int.Parse throws on non-numeric parts.
        if (getPlace.Contains("Stage"))
        {
            string[] stageStr = getPlace.Remove(0, 6).Split('-');
            if (stageStr.Length == 3)
            {
                type = Script.Data.Enum.E_GetPoint.StageDetail;
                chapterId = int.Parse(stageStr[0]);
                subId = int.Parse(stageStr[1]);
                balanceId = int.Parse(stageStr[2]);
                data = new ShortcutData(type, chapterId, subId, balanceId);
            }
            else
            {
                type = Script.Data.Enum.E_GetPoint.Stage;
                chapterId = int.Parse(stageStr[0]);
                balanceId = int.Parse(stageStr[1]);
                data = new ShortcutData(type, chapterId, balanceId);
            }
        }
        else
        {
            // Any other text is taken as an E_GetPoint enum name.
            type = Constant.ToEnum<Script.Data.Enum.E_GetPoint>(getPlace);
            data = new ShortcutData(type);
        }

        return data;
    }

    public static bool CheckShortcut(this string getPlace)
    {
        return CheckShortcut(GetShortcutData(getPlace));
    }

    public static bool CheckShortcut(this ShortcutData data)
    {
        // The player's furthest stage serves as the unlock measure compared with openLevel below.
        int curMaxStageIndex = GameDataManager.Instance.userInfo.CurrentMaxStage;
        int openLevel = 0;
        switch (data.point)
        {
            // These destinations are open without any check.
            case Script.Data.Enum.E_GetPoint.Stage:
            case Script.Data.Enum.E_GetPoint.Shop_Guild:
            case Script.Data.Enum.E_GetPoint.Shop_Dungeon:
            case Script.Data.Enum.E_GetPoint.Shop_Social:
            case Script.Data.Enum.E_GetPoint.Shop_Fish:
            case Script.Data.Enum.E_GetPoint.Shop_Equip:
            case Script.Data.Enum.E_GetPoint.Shop_Cash:
            case Script.Data.Enum.E_GetPoint.Shop_Carrot:
            case Script.Data.Enum.E_GetPoint.Shop_Clover:
            case Script.Data.Enum.E_GetPoint.Shop_Upgrade:
            case Script.Data.Enum.E_GetPoint.Shop_Segel:
            case Script.Data.Enum.E_GetPoint.Shop_Item:
            case Script.Data.Enum.E_GetPoint.Fishing:
            case Script.Data.Enum.E_GetPoint.Lottery:
            case Script.Data.Enum.E_GetPoint.Change:
            case Script.Data.Enum.E_GetPoint.Hero:
            case Script.Data.Enum.E_GetPoint.WorldMap:
            case Script.Data.Enum.E_GetPoint.Challenge:
            case Script.Data.Enum.E_GetPoint.Mission_Daily:
            case Script.Data.Enum.E_GetPoint.Mission_Weekly:
            case Script.Data.Enum.E_GetPoint.Mission_Achive:
            case Script.Data.Enum.E_GetPoint.Summon:
            case Script.Data.Enum.E_GetPoint.Reputation:
                return true;
            case Script.Data.Enum.E_GetPoint.Worldboss:
                // World boss needs GameManager.OnWorldBoss. Otherwise it shows message 85122 and
                // refuses.
                if (GameManager.Instance.OnWorldBoss)
                    return true;
                else
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85122);
                    return false;
                }
            case Script.Data.Enum.E_GetPoint.Battle3:
                // Battle3, Battle6 and Challenge_Daily first require a team with at least one
                // hero. With an empty team a yes/no popup is shown. Yes clears the UI and opens
                // the hero screen on team tab 2 or 3, and the shortcut itself returns false.
                if (!CheckNobody(E_InGameType.PVP_3v3))
                {
                    openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(4);
                    break;
                }
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929,
                        isYes =>
                        {
                            if (isYes)
                            {
                                DestroyUIForGoShortcut();
                                BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                            }
                        }, 0);
                    return false;
                }
            case Script.Data.Enum.E_GetPoint.Battle6:
                if (!CheckNobody(E_InGameType.PVP_5v5))
                {
                    openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(5);
                    break;
                }
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84930,
                        isYes =>
                        {
                            if (isYes)
                            {
                                DestroyUIForGoShortcut();
                                BaseUIManager<HeroUIManager>.Instance.window.ShowUI(3);
                            }
                        }, 0);
                    return false;
                }
            case Script.Data.Enum.E_GetPoint.Challenge_Daily:
                if (!CheckNobody(E_InGameType.Daily))
                {
                    openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(1);
                    break;
                }
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84930,
                        isYes =>
                        {
                            if (isYes)
                            {
                                DestroyUIForGoShortcut();
                                BaseUIManager<HeroUIManager>.Instance.window.ShowUI(3);
                            }
                        }, 0);
                    return false;
                }
            case Script.Data.Enum.E_GetPoint.Challenge_Day:
                openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(2);
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Infinite:
                openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(3);
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Siege:
                // Each challenge's unlock stage comes from the CONTENTS_OPEN_LEVEL table under its
                // own key.
                openLevel = Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(57901);
                break;
            case Script.Data.Enum.E_GetPoint.Dispatch:
                // Dispatch requires a furthest stage of at least 10 and shows message 85391
                // otherwise.
                if (GameDataManager.Instance.userInfo.CurrentMaxStage < 10)
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85391);
                    return false;
                }
                else return true;
        }

        // Points not handled above (such as StageDetail) keep openLevel 0 and pass. With openLevel
        // 30 and a furthest stage of 25, message 85123 is shown and false is returned.
        if (curMaxStageIndex < openLevel)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85123);
            return false;
        }
        else return true;
    }

    public static void DestroyUIForGoShortcut()
    {
        // Popups are only hidden when their manager instance exists, so this can run before that
        // manager is created.
        if (BaseUIManager<PopupUIManager>.IsInstance)
        {
            BaseUIManager<PopupUIManager>.Instance.InactiveAllPopup();
        }
        GameManager.Instance.ClearUI();
        // Every active IBaseUI is destroyed for the next screen except chat, which is reduced to
        // its mini view so it stays on screen.
        IBaseUI[] arrUI = UIBase.UIROOT.GetComponentsInChildren<IBaseUI>();
        for(int i = 0; i < arrUI.Length; ++i)
        {
            if (arrUI[i] is ChatUIManager)
            {
                ChatUIManager ui = arrUI[i] as ChatUIManager;
                ui.chatWindow.ShowMiniChat();
            }
            else
            {
                arrUI[i].DestroyForNextScene();
            }
        }
    }

    public static void GoShortcut(this string getPlace)
    {
        // Parses the text with GetShortcutData and routes it like a ShortcutData. This does not
        // call CheckShortcut, so callers must check first.
        GoShortcut(GetShortcutData(getPlace));
    }

    public static void GoShortcut(this ShortcutData data)
    {
        // Opens the window for each destination. Challenge modes wait for
        // GameManager.LoadChallengeData and open in its callback. Shop_Social and unlisted points
        // do nothing.
        switch (data.point)
        {
            case Script.Data.Enum.E_GetPoint.Stage:
                BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(true, false, data.chapterId, data.balanceId);
                break;
            case Script.Data.Enum.E_GetPoint.StageDetail:
                BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(true, false, data.chapterId, data.balanceId, data.stageId);
                break;
            case Script.Data.Enum.E_GetPoint.WorldMap:
                BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(false);
                break;
            case Script.Data.Enum.E_GetPoint.Reputation:
                BaseUIManager<UserInfoUIManager>.Instance.userInfoWindow.ShowWindow();
                BaseUIManager<UserInfoUIManager>.Instance.userInfoWindow.ChangeReputationButtonClick();
                break;
            case Script.Data.Enum.E_GetPoint.Hero:
                BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
                break;
            case Script.Data.Enum.E_GetPoint.Lottery:
                BaseUIManager<InvenUIManager>.Instance.window.ShowWindow(InvenTab.Summon);
                break;
            case Script.Data.Enum.E_GetPoint.Change:
                BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.ShowWindow(data.heroId);
                break;
            case Script.Data.Enum.E_GetPoint.Mission_Daily:
                BaseUIManager<MissionUIManager>.Instance.missionWindow.ShowWindow(MissionGroup.Daily);
                break;
            case Script.Data.Enum.E_GetPoint.Mission_Weekly:
                BaseUIManager<MissionUIManager>.Instance.missionWindow.ShowWindow(MissionGroup.Weekly);
                break;
            case Script.Data.Enum.E_GetPoint.Mission_Achive:
                BaseUIManager<MissionUIManager>.Instance.missionWindow.ShowWindow(MissionGroup.Achievement);
                break;
            case Script.Data.Enum.E_GetPoint.Challenge:
                TownUIManager.Instance.challengeModeWindow.ShowWindow();
                break;
            case Script.Data.Enum.E_GetPoint.Summon:
                BaseUIManager<SummonUIManager>.Instance.Window.ShowWindow();
                break;
            case Script.Data.Enum.E_GetPoint.Battle3:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<Battle3UIManager>.Instance.battl3Window.ShowUI(); });
                break;
            case Script.Data.Enum.E_GetPoint.Battle6:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<Battle6UIManager>.Instance.battl6Window.ShowUI(); });
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Daily:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonWindow.ShowUI(); });
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Day:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<WeekDungeonUIManager>.Instance.weekDungeonWindow.ShowUI(); });
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Infinite:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<InfinityUIManager>.Instance.infinityWindow.InfinityTowerInit(); });
                break;
            case Script.Data.Enum.E_GetPoint.Challenge_Siege:
                GameManager.Instance.LoadChallengeData(() => { BaseUIManager<SiegeUIManager>.Instance.siegeWindow.ShowWindow(); });
                break;
            case Script.Data.Enum.E_GetPoint.Worldboss:
                BaseUIManager<WorldBossUIManager>.Instance.worldBossWindow.ShowWindow();
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Dungeon:
                BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Equip:
                BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Equip);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Fish:
                BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Fishing);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Guild:
                BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Guild);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Social:
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Cash:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.RubyShop);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Carrot:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Energy);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Clover:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Honor);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Segel:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Shekel);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Upgrade:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Upgrade);
                break;
            case Script.Data.Enum.E_GetPoint.Shop_Item:
                BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Pet);
                break;
            case Script.Data.Enum.E_GetPoint.Fishing:
                // Town destinations first leave the world map when that manager exists, then send
                // the town view to the matching NPC.
                if (BaseUIManager<WorldMapUIManager>.IsInstance)
                {
                    BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.TownButtonClick();
                }
                TownNPCController.NPCType fishType = TownNPCController.NPCType.FishingPoint;
                TownUIManager.Instance.townWindow.GoNPC(fishType, true);
                break;
            case Script.Data.Enum.E_GetPoint.Guild_Contriubute:
                if (BaseUIManager<WorldMapUIManager>.IsInstance)
                {
                    BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.TownButtonClick();
                }
                TownNPCController.NPCType guildType = TownNPCController.NPCType.Guild;
                TownUIManager.Instance.townWindow.GoNPC(guildType, true);
                break;
            case Script.Data.Enum.E_GetPoint.Openworld_Quest:
            case Script.Data.Enum.E_GetPoint.OpenWorld:
                if (BaseUIManager<WorldMapUIManager>.IsInstance)
                {
                    BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.TownButtonClick();
                }
                // Both open-world points return the top menu to the lobby before moving to the
                // NPC.
                TownUIManager.Instance.topMenuWindow.InLobby();
                TownNPCController.NPCType openworldType = TownNPCController.NPCType.Openworld;
                TownUIManager.Instance.townWindow.GoNPC(openworldType, true);
                break;
            case Script.Data.Enum.E_GetPoint.Dispatch:
                BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.ShowWindow();
                break;
            case Script.Data.Enum.E_GetPoint.GuildDungeon:
                BaseUIManager<GuildDungeonUIManager>.Instance.guildDungeonWindow.ShowUI();
                break;
        }
    }

    public static string GetShortCutName(this string getPlace)
    {
        return GetShortCutName(GetShortcutData(getPlace));
    }

    public static string GetShortCutName(this ShortcutData data)
    {
        // Stage shortcuts reuse the map-name lookup with StepID -1, so chapterId must be a valid
        // index (0-6) into that table. Unlisted points return an empty string.
        switch (data.point)
        {
            case Script.Data.Enum.E_GetPoint.Stage:
                return GetStageName(data.chapterId, -1);
            case Script.Data.Enum.E_GetPoint.StageDetail:
                return LocalizationData.Instance.GetWord(90424);
            case Script.Data.Enum.E_GetPoint.WorldMap:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WORLDMAP);
            case Script.Data.Enum.E_GetPoint.Hero:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HERO);
            case Script.Data.Enum.E_GetPoint.Lottery:
                return LocalizationData.Instance.GetWord(90454);
            case Script.Data.Enum.E_GetPoint.Change:
                return LocalizationData.Instance.GetWord(90322);
            case Script.Data.Enum.E_GetPoint.Mission_Daily:
                return LocalizationData.Instance.GetWord(72206);
            case Script.Data.Enum.E_GetPoint.Mission_Weekly:
                return LocalizationData.Instance.GetWord(72207);
            case Script.Data.Enum.E_GetPoint.Mission_Achive:
                return LocalizationData.Instance.GetWord(72208);
            case Script.Data.Enum.E_GetPoint.Challenge:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.CHALLENGE);
            case Script.Data.Enum.E_GetPoint.Summon:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SUMMON);
            case Script.Data.Enum.E_GetPoint.Battle3:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT3);
            case Script.Data.Enum.E_GetPoint.Battle6:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT6);
            case Script.Data.Enum.E_GetPoint.Challenge_Daily:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAILY_DUNGEON);
            case Script.Data.Enum.E_GetPoint.Challenge_Day:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WEEKLY_DUNGEON);
            case Script.Data.Enum.E_GetPoint.Challenge_Infinite:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.INFINITY_TOWER);
            case Script.Data.Enum.E_GetPoint.Challenge_Siege:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SIEGE);
            case Script.Data.Enum.E_GetPoint.Worldboss:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WORLDBOSS);
            case Script.Data.Enum.E_GetPoint.Shop_Dungeon:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SHOP_DUNGEON);
            case Script.Data.Enum.E_GetPoint.Shop_Equip:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SHOP_EQUIP);
            case Script.Data.Enum.E_GetPoint.Shop_Fish:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SHOP_FISH);
            case Script.Data.Enum.E_GetPoint.Shop_Guild:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SHOP_GUILD);
            case Script.Data.Enum.E_GetPoint.Shop_Social:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SHOP_SOCIAL);
            case Script.Data.Enum.E_GetPoint.Shop_Cash:
                return LocalizationData.Instance.GetWord(113007);
            case Script.Data.Enum.E_GetPoint.Shop_Carrot:
                return LocalizationData.Instance.GetWord(113008);
            case Script.Data.Enum.E_GetPoint.Shop_Clover:
                return LocalizationData.Instance.GetWord(113009);
            case Script.Data.Enum.E_GetPoint.Shop_Segel:
                return LocalizationData.Instance.GetWord(113010);
            case Script.Data.Enum.E_GetPoint.Shop_Upgrade:
                return LocalizationData.Instance.GetWord(113011);
            case Script.Data.Enum.E_GetPoint.Shop_Item:
                return LocalizationData.Instance.GetWord(113012);
            case Script.Data.Enum.E_GetPoint.Fishing:
                return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.OBTAIN_FISH);
            case Script.Data.Enum.E_GetPoint.Dispatch:
                return LocalizationData.Instance.GetWord(14030);
            case Script.Data.Enum.E_GetPoint.OpenWorld:
                return LocalizationData.Instance.GetWord(84998);
        }

        return string.Empty;
    }

    public static int ToSortIndex(this Script.Data.Enum.E_ElementType type)
    {
        // Sort keys are Light 1, Dark 2, Fire 3, Ice 4 and Nature 5. None and unlisted elements
        // get 0.
        switch (type)
        {
            case Script.Data.Enum.E_ElementType.Att_Light:
                return 1;
            case Script.Data.Enum.E_ElementType.Att_Dark:
                return 2;
            case Script.Data.Enum.E_ElementType.Att_Fire:
                return 3;
            case Script.Data.Enum.E_ElementType.Att_Ice:
                return 4;
            case Script.Data.Enum.E_ElementType.Att_Nature:
                return 5;
        }

        return 0;
    }

    public static int ToSortIndex(this E_Class type)
    {
        // Both attack classes share key 2 so they sort together. Key 3 is never produced, and
        // unlisted classes get 0.
        switch (type)
        {
            case E_Class.Defence: return 1;
            case E_Class.Long_Att: return 2;
            case E_Class.Short_Att: return 2;
            case E_Class.Support: return 4;
        }

        return 0;
    }

    public static void WebviewSizeByNGUI(this UniWebView view, Transform LeftTop, Transform RightBottom)
    {
        // When NGUI has no current camera, the camera for the "UI" layer is looked up and stored
        // back into UICamera.currentCamera for later calls.
        if(UICamera.currentCamera == null)
        {
            UICamera.currentCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
        }

        // Viewport points run from 0 to 1 with y growing upward, so the top inset uses 1 - y while
        // the bottom inset uses y directly.
        Vector2 leftTop, rightBottom;
        leftTop = UICamera.currentCamera.WorldToViewportPoint(LeftTop.position);
        rightBottom = UICamera.currentCamera.WorldToViewportPoint(RightBottom.position);

        // Insets are in screen pixels: top, left, bottom, right. For a 1000 x 2000 screen with
        // corners at viewport (0.1, 0.9) and (0.9, 0.1), this gives 200, 100, 200, 100.
        view.insets = new UniWebViewEdgeInsets(
        (int)(UniWebViewHelper.screenHeight * (1.0f - leftTop.y)),
        (int)(UniWebViewHelper.screenWidth * (leftTop.x)),
        (int)(UniWebViewHelper.screenHeight * (rightBottom.y)),
        (int)(UniWebViewHelper.screenWidth * (1.0f - rightBottom.x))
            );
    }

    public static string GetTierName(this TierType type)
    {
        // Each tier maps to its own localized word. Unlisted tiers return an empty string.
        switch (type)
        {
            case TierType.Beginner: return LocalizationData.Instance.GetWord(85223);
            case TierType.Bronse: return LocalizationData.Instance.GetWord(85224);
            case TierType.Silver: return LocalizationData.Instance.GetWord(85225);
            case TierType.Gold: return LocalizationData.Instance.GetWord(85226);
            case TierType.Diamond: return LocalizationData.Instance.GetWord(85227);
            case TierType.Master: return LocalizationData.Instance.GetWord(85228);
            case TierType.Challenger: return LocalizationData.Instance.GetWord(85229);
        }

        return string.Empty;
    }

    /// <summary>
    /// Splits the level into a spoon tier (num, 0-based) and a count within that tier (1-5). Needs
    /// at least five sprites. Level 7 shows two "ui_icon_spoon_002", and level 10 shows five
    /// "ui_icon_spoon_002" because an exact multiple of 5 means a full previous tier. Level 0 shows
    /// one "ui_icon_spoon_001_off".
    /// </summary>
    public static void SetSpoonSprite(this UISprite[] spoonSpr, int level, bool isOff = false)
    {
        int num = level / 5;
        int flush = level % 5;
        if(level == 0)
        {
            isOff = true;
            flush = 1;
        }
        else if (flush == 0)
        {
            num--;
            flush = 5;
        }

        for (int i = 0; i < 5; ++i)
        {
            if (i < flush)
            {
                spoonSpr[i].enabled = true;

                if (isOff)
                {
                    spoonSpr[i].spriteName = string.Format("ui_icon_spoon_00{0}_off", num + 1);
                }
                else
                {
                    spoonSpr[i].spriteName = string.Format("ui_icon_spoon_00{0}", num + 1);
                }
            }
            else
            {
                spoonSpr[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Same tier arithmetic as SetSpoonSprite, but it toggles GameObjects and has no off state or
    /// level-0 case. Level 0 gives num -1 and stamp 5, i.e. five "spoon0_big".
    /// </summary>
    public static void SetSpoonSpriteByBig(UISprite[] spoonSpr, int level)
    {
        int num = level / 5;
        int stamp = level % 5;
        if (stamp == 0)
        {
            num--;
            stamp = 5;
        }

        for (int i = 0; i < 5; ++i)
        {
            if (i < stamp)
            {
                spoonSpr[i].gameObject.SetActive(true);
                spoonSpr[i].spriteName = string.Format("spoon{0}_big", num + 1);
            }
            else
            {
                spoonSpr[i].gameObject.SetActive(false);
            }
        }
    }

    public static string GetOpenworldName()
    {
        // Dungeon 58001 uses one set of area names, and every other dungeon index uses the second
        // set. Scene numbers outside 1-4 return an empty string.
        if(Globals.openWorldDungeonIndex == 58001)
        {
            switch(OpenWorldGateHelper.curMoveSceneNo)
            {
                case 1: return LocalizationData.Instance.GetWord(90544);
                case 2: return LocalizationData.Instance.GetWord(90545);
                case 3: return LocalizationData.Instance.GetWord(90546);
                case 4: return LocalizationData.Instance.GetWord(90547);
            }
        }
        else
        {
            switch (OpenWorldGateHelper.curMoveSceneNo)
            {
                case 1: return LocalizationData.Instance.GetWord(90567);
                case 2: return LocalizationData.Instance.GetWord(90568);
                case 3: return LocalizationData.Instance.GetWord(90569);
                case 4: return LocalizationData.Instance.GetWord(90570);
            }
        }

        return string.Empty;
    }

    public static evenTab ToEvenTab(this SpecialShopTab type)
    {
        // Unlisted shop tabs default to TradeEvent.
        switch(type)
        {
            case SpecialShopTab.SpecialShop: return evenTab.TradeEvent;
            case SpecialShopTab.SpoonShop: return evenTab.SponserEvent;
        }

        return evenTab.TradeEvent;
    }

    public static evenTab ToEvenTab(this BonusTab type)
    {
        // Unlisted bonus tabs default to PaymentEvent.
        switch (type)
        {
            case BonusTab.PaymentEvent: return evenTab.PaymentEvent;
            case BonusTab.ConsumeEvent: return evenTab.ConsumeEvent;
        }

        return evenTab.PaymentEvent;
    }

    /// <summary>
    /// Public fields read by IsBeforeScene and IsCurrentScene. Their starting values are an empty
    /// string and "Intro".
    /// </summary>
    public static string beforeScene = string.Empty;
    public static string curSceneName = "Intro";

    public static string readReceiptData()
    {
        return string.Empty;
    }

    public static string languageType()
    {
        // Two-letter codes for the selected language. Languages not listed default to "en".
        switch (Globals.curLanguage)
        {
            case LanguageType.Korean:
                return "kr";
            case LanguageType.English:
                return "en";
            case LanguageType.Taiwan:
                return "tw";
            case LanguageType.Thailand:
                return "th";
            case LanguageType.Indonesia:
                return "id";
			case LanguageType.Japan:
				return "jp";
        }
        return "en";
    }
}
