/*
 * Holds the game's localized text for the current language in per-kind dictionaries, and turns
 * server error codes into popups. A singleton created on first access loads the UI words from a
 * bundled CSV when it is constructed. The SQLite tables (hero, message, mission, name, popup,
 * skill, diary, tooltip and server text) are loaded only by SetDataLoad, which ChangeLanguage
 * calls by default. Each loader reads Globals.curLanguage to pick one text column per row and
 * turns literal backslash-n pairs into line breaks, so the language must be set before loading.
 * Getters fall back to the id as text, an empty string, a blank object or null when an id is
 * missing.
 */
using Script.Data.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Sfs2X.Entities.Data;
using Script.Data.DNData;

public class LocalizationData
{
    /// <summary>
    /// Backing field for the singleton; it stays null until Instance is first read.
    /// </summary>
    private static LocalizationData instance = null;
    /// <summary>
    /// Creates the instance on first read, and the constructor immediately loads the in-game words
    /// for whatever Globals.curLanguage holds at that moment. The table dictionaries stay empty
    /// until SetDataLoad runs.
    /// </summary>
    public static LocalizationData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationData();
            }
            return instance;
        }
    }

    public static class ID_WORD
    {
        public const int 중복된_영웅이있습니다 = 83130;
        public const int 부족보너스_미적용 = 85200;
        public const int 속성보너스_미적용 = 85201;
    }

#region Variable
    /// <summary>
    /// Keeps the last TextAsset loaded by Load_InWord; it is reassigned on every call to Load.
    /// </summary>
    private TextAsset table = null;

    /// <summary>
    /// Name-table text for the current language, read by GetWord. SetNameDataLoad clears and
    /// refills it.
    /// </summary>
    private Dictionary<int, string> wordDic = new Dictionary<int, string>();
    /// <summary>
    /// Shared by two loaders: SetMSGDataLoad clears and fills it, and SetMisstionDataLoad then adds
    /// to it without clearing. Message and mission ids therefore share one key space, and an id
    /// present in both tables makes the second Add throw.
    /// </summary>
    private Dictionary<int, string> stringDic = new Dictionary<int, string>();
    private Dictionary<int, SkillWord> skillWordDic = new Dictionary<int, SkillWord>();
    private Dictionary<int, Word> heroWordDic = new Dictionary<int, Word>();
    private Dictionary<int, ToolTipWord> toolTipWordDic = new Dictionary<int, ToolTipWord>();
    private Dictionary<int, DiaryWord> diaryWordDic = new Dictionary<int, DiaryWord>();
    private Dictionary<int, PopupData> PopupWordDic = new Dictionary<int, PopupData>();
    private Dictionary<int, string> inWordDic = new Dictionary<int, string>();
    /// <summary>
    /// Holds, for selected name ids, the text in five languages in the order Korean, English,
    /// Taiwan, Thailand, Indonesia. It is never cleared and only filled for ids not yet present, so
    /// it keeps the first load across language changes.
    /// </summary>
    private Dictionary<int, string[]> exceptionWord = new Dictionary<int, string[]>();
    /// <summary>
    /// Server-text table entries for the current language, read by GetServerKeyWord.
    /// </summary>
    private Dictionary<int, string> serverDic = new Dictionary<int, string>();

    /// <summary>
    /// Page count per diary group: slot 0 is group 1, slot 6 is group 7. It is zeroed and recounted
    /// by SetDiaryDataLoad.
    /// </summary>
    public int[] diaryFinalPage = new int[7];

    /// <summary>
    /// Raised by ChangeLanguage after the dictionaries have been reloaded, so subscribers read text
    /// that is already in the new language.
    /// </summary>
    public static System.Action ChangeLocalizationEvent;
#endregion

#region Constructure
    /// <summary>
    /// Loads only the CSV words. The SQLite-backed tables need a later SetDataLoad or
    /// ChangeLanguage call.
    /// </summary>
    public LocalizationData()
    {
        Load();
    }
    public void Init()
    {

    }
#endregion

#region Language Function

    /// <summary>
    /// Looks up the CSV-loaded word. A missing id comes back as its own digits, for example 50
    /// gives "50", so a gap shows on screen rather than throwing.
    /// </summary>
    public string GetInWord(int index)
    {
        if (inWordDic.ContainsKey(index) == false)
        {
            return index.ToString();
        }
        return inWordDic[index];
    }

    /// <summary>
    /// Same fallback as GetInWord: a missing id returns the id as text. Ids come from the name
    /// table loaded by SetNameDataLoad.
    /// </summary>
    public string GetWord(int index)
    {
        if (wordDic.ContainsKey(index) == false)
        {
            return index.ToString();
        }
        return wordDic[index];
    }
    /// <summary>
    /// Unlike the word getters, a missing id yields an empty string. Ids come from the merged
    /// message and mission entries.
    /// </summary>
    public string GetString(int index)
    {
        if (stringDic.ContainsKey(index)) {
            string temp = stringDic[index];
            // Each "#0" in the text is replaced by the player's nickname wrapped in a color markup
            // tag. This reads GameDataManager's user info, which must already exist whenever a
            // string holding "#0" is requested.
            if (temp.Contains("#0"))
            {
                temp = temp.Replace("#0", string.Format("[FFE400]{0}[-]", GameDataManager.Instance.userInfo.NicName));
            }
            return temp;
        }
        return string.Empty;
    }

        /// <summary>
        /// Finds a diary page by a linear scan over all entries, not by key. The first entry whose
        /// group and page both match wins, and no match gives an empty string.
        /// </summary>
        public string GetDiaryWord(int group, int page)
    {
        var enu = diaryWordDic.GetEnumerator();
        while (enu.MoveNext())
        {
            DiaryWord data = enu.Current.Value;
            if (data.groupIndex == group && data.pageNumber == page)
            {
                return data.content;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the stored PopupData when present. Otherwise it returns a fresh object whose info is
    /// the id as text and whose other fields keep their defaults, so callers never get null.
    /// </summary>
    public PopupData GetPopupWord(int index)
    {
        if (PopupWordDic.ContainsKey(index)) {
           return PopupWordDic[index];
        }
        PopupData popupData = new PopupData();
        popupData.info = index.ToString();
        return popupData;
    }

    /// <summary>
    /// Reads the five-language array filled by SetNameDataLoad, with the column chosen from the
    /// upper-cased language code rather than from Globals.curLanguage. "KR" maps to 0, "US" to 1,
    /// "TW" to 2, "TH" to 3 and "ID" to 4. Any other code keeps the initial 1 and gets English, for
    /// example a code "jp" becomes "JP" and reads column 1.
    /// </summary>
    public string GetExceptionWord(int index)
    {
        int count = 1;
        var compareString = Globals.GetLanguageCode().ToUpper();
        switch (compareString)
        {
            case "KR":
                count = 0;
                break;
            case "US":
                count = 1;
                break;
            case "TW":
                count = 2;
                break;
            case "TH":
                count = 3;
                break;
            case "ID":
                count = 4;
                break;
        }
        // The dictionary indexer throws KeyNotFoundException when the index was not stored by
        // SetNameDataLoad, so only ids captured there can be asked for.
        return exceptionWord[index][count];
    }
        
    /// <summary>
    /// The language is written first because Load and every table loader read Globals.curLanguage.
    /// With isTable false, only the CSV words are reloaded, and the table dictionaries keep the
    /// previous language's text until SetDataLoad runs.
    /// </summary>
    public void ChangeLanguage(LanguageType type, bool isTable = true)
    {
        Globals.curLanguage = type;
        Load();
        if(isTable)
        {
            SetDataLoad();
        }
        // The event fires whether or not the tables were reloaded.
        if (ChangeLocalizationEvent != null)
        {
            ChangeLocalizationEvent();
        }
    }
#endregion

#region Load & Clear
    /// <summary>
    /// Reloads only the in-game word CSV. The table loaders are separate and run through
    /// SetDataLoad.
    /// </summary>
    private void Load()
    {
        Load_InWord();
    }
    /// <summary>
    /// A missing id returns a new empty SkillWord rather than null, so callers can read its fields
    /// without a null check.
    /// </summary>
    public SkillWord GetSkillWord(int index)
    {
        if (skillWordDic.ContainsKey(index) == false) {
            return new SkillWord();
        }
        return skillWordDic[index];
    }

    /// <summary>
    /// Unlike GetSkillWord, a missing hero id returns null, and callers must check for it.
    /// </summary>
    public Word GetHeroWord(int index)
    {
        if (heroWordDic.ContainsKey(index))
            return heroWordDic[index];
        return null;
    }

    /// <summary>
    /// A missing tooltip group returns null.
    /// </summary>
    public ToolTipWord GetToolTipWord(int index)
    {
        if (toolTipWordDic.ContainsKey(index))
            return toolTipWordDic[index];
        return null;
    }

    /// <summary>
    /// A missing id gives an empty string.
    /// </summary>
    public string GetServerKeyWord(int index)
    {
        if (serverDic.ContainsKey(index)) {
            return serverDic[index];
        }
        return string.Empty;
    }

    /// <summary>
    /// Reads the CSV from Resources and picks one column per row by language. A language not listed
    /// in the switch falls back to the Korean "text" column.
    /// </summary>
    private void Load_InWord()
    {
        table = Resources.Load("Data/T_String_InWord") as TextAsset;

        if (table != null)
        {
            CSVReader reader = new CSVReader(table.text);
            // The clear happens only when the resource was found. If the load fails, the previous
            // words stay in place.
            inWordDic.Clear();

            reader.ReadHeader();

            while (reader.Read())
            {
                int id = reader.GetInt("id");
                string text;
                switch (Globals.curLanguage)
                {
                    case LanguageType.Korean:
                        text = reader.GetString("text");
                     break;
                    case LanguageType.English:
                        text = reader.GetString("text_en");
                        break;
                    case LanguageType.China:
                        text = reader.GetString("text_cn");
                        break;
                    case LanguageType.Taiwan:
                        text = reader.GetString("text_tw");
                        break;
                    case LanguageType.Thailand:
                        text = reader.GetString("text_th");
                        break;
                    case LanguageType.Indonesia:
                        text = reader.GetString("text_id");
                        break;
                    case LanguageType.Japan:
                        text = reader.GetString("text_jp");
                        break;
                    default:
                        text = reader.GetString("text");
                        break;
                }
                // The replace turns the two characters backslash and n into a real newline. Add
                // throws if the CSV repeats an id.
                inWordDic.Add(id, text.Replace("\\n", "\n"));
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// The order matters: SetMSGDataLoad clears stringDic before SetMisstionDataLoad appends to it.
    /// SetNameDataLoad checks HeroDataHelper's hero dictionary, so only heroes already present
    /// there get five-language copies.
    /// </summary>
    public void SetDataLoad()
    {
        SetHeroDataLoad();
        SetMSGDataLoad();
        SetMisstionDataLoad();
        SetNameDataLoad();
        SetPopupDataLoad();
        SetSkillDataLoad();
        SetDiaryDataLoad();
        SetTooltipDataLoad();
        SetLanguageDataLoad();
    }

    /// <summary>
    /// Each loader returns early and leaves its dictionary untouched when ReadTable gives null. A
    /// table that reads as empty clears the dictionary and leaves it empty.
    /// </summary>
    private void SetHeroDataLoad()
    {
        List<LanguageHeroData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageHeroData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (heroWordDic == null)
        {
            heroWordDic = new Dictionary<int, Word>();
        }
        heroWordDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            Word temp = new Word();

            temp.index = rowDataList[i].id;
            // There is no default case. For a language not listed, the Word is still added with
            // info left unset.
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.info = rowDataList[i].text.Replace("\\n", "\n");
                    break;
                case LanguageType.English:
                    temp.info = rowDataList[i].text_en.Replace("\\n", "\n");
                    break;
                case LanguageType.China:
                    temp.info = rowDataList[i].text_cn.Replace("\\n", "\n");
                    break;
                case LanguageType.Taiwan:
                    temp.info = rowDataList[i].text_tw.Replace("\\n", "\n");
                    break;
                case LanguageType.Thailand:
                    temp.info = rowDataList[i].text_th.Replace("\\n", "\n");
                    break;
                case LanguageType.Indonesia:
                    temp.info = rowDataList[i].text_id.Replace("\\n", "\n");
                    break;
                case LanguageType.Japan:
                    temp.info = rowDataList[i].text_jp.Replace("\\n", "\n");
                    break;
            }
            heroWordDic.Add(temp.index, temp);
        }
    }

    private void SetMSGDataLoad()
    {
        List<LanguageMSGData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageMSGData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (stringDic == null)
        {
            stringDic = new Dictionary<int, string>();
        }
        stringDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;

            // For a language not listed in the switch, a row adds nothing, so GetString then
            // returns an empty string for that id.
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text.Replace("\\n", "\n"));
                    break;
                case LanguageType.English:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_en.Replace("\\n", "\n"));
                    break;
                case LanguageType.China:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_cn.Replace("\\n", "\n"));
                    break;
                case LanguageType.Taiwan:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_tw.Replace("\\n", "\n"));
                    break;
                case LanguageType.Thailand:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_th.Replace("\\n", "\n"));
                    break;
                case LanguageType.Indonesia:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_id.Replace("\\n", "\n"));
                    break;
                case LanguageType.Japan:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_jp.Replace("\\n", "\n"));
                    break;
            }
        }
    }

    private void SetMisstionDataLoad()
    {
        List<LanguageMissionData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageMissionData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        // No Clear here: mission rows are appended to the message rows that SetMSGDataLoad just
        // loaded.
        if (stringDic == null)
        {
            stringDic = new Dictionary<int, string>();
        }

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;

            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text.Replace("\\n", "\n"));
                    break;
                case LanguageType.English:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_en.Replace("\\n", "\n"));
                    break;
                case LanguageType.China:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_cn.Replace("\\n", "\n"));
                    break;
                case LanguageType.Taiwan:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_tw.Replace("\\n", "\n"));
                    break;
                case LanguageType.Thailand:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_th.Replace("\\n", "\n"));
                    break;
                case LanguageType.Indonesia:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_id.Replace("\\n", "\n"));
                    break;
                case LanguageType.Japan:
                    stringDic.Add(rowDataList[i].id, rowDataList[i].text_jp.Replace("\\n", "\n"));
                    break;
            }
        }
    }

    private void SetNameDataLoad()
    {
        List<LanguageNameData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageNameData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (wordDic == null)
        {
            wordDic = new Dictionary<int, string>();
        }
        wordDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;

            // Fixed ids and every id that is also a hero key get copies in all five languages,
            // whatever the current language is. GetExceptionWord can then show them in a language
            // chosen by language code.
            if (rowDataList[i].id == 85155 || rowDataList[i].id == 85156 || rowDataList[i].id == 85157
            || rowDataList[i].id == 84951 || HeroDataHelper.Instance.heroDic.ContainsKey(rowDataList[i].id) || rowDataList[i].id == 84950 || rowDataList[i].id == 84948)
            {
                // The guard keeps the first stored copy. Later calls after a language change do
                // not overwrite it, and duplicate rows cannot throw here.
                if (exceptionWord.ContainsKey(rowDataList[i].id) == false)
                {
                    string[] data = new string[5];
                    data[0] = rowDataList[i].text.Replace("\\n", "\n");
                    data[1] = rowDataList[i].text_en.Replace("\\n", "\n");
                    data[2] = rowDataList[i].text_tw.Replace("\\n", "\n");
                    data[3] = rowDataList[i].text_th.Replace("\\n", "\n");
                    data[4] = rowDataList[i].text_id.Replace("\\n", "\n");
                    exceptionWord.Add(rowDataList[i].id, data);
                }
            }
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text.Replace("\\n", "\n"));
                    break;
                case LanguageType.English:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_en.Replace("\\n", "\n"));
                    break;
                case LanguageType.China:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_cn.Replace("\\n", "\n"));
                    break;
                case LanguageType.Taiwan:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_tw.Replace("\\n", "\n"));
                    break;
                case LanguageType.Thailand:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_th.Replace("\\n", "\n"));
                    break;
                case LanguageType.Indonesia:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_id.Replace("\\n", "\n"));
                    break;
                case LanguageType.Japan:
                    wordDic.Add(rowDataList[i].id, rowDataList[i].text_jp.Replace("\\n", "\n"));
                    break;
            }
        }
    }

    private void SetPopupDataLoad()
    {
        List<LanguagePopupData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguagePopupData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (PopupWordDic == null)
        {
            PopupWordDic = new Dictionary<int, PopupData>();
        }
        PopupWordDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            PopupData temp = new PopupData();

            temp.id = rowDataList[i].id;
            // Title and body are chosen by two separate switches on the same language. Titles keep
            // literal backslash-n pairs because only the body text is converted.
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.title = rowDataList[i].title;
                    break;
                case LanguageType.English:
                    temp.title = rowDataList[i].title_en;
                    break;
                case LanguageType.China:
                    temp.title = rowDataList[i].title_cn;
                    break;
                case LanguageType.Taiwan:
                    temp.title = rowDataList[i].title_tw;
                    break;
                case LanguageType.Thailand:
                    temp.title = rowDataList[i].title_th;
                    break;
                case LanguageType.Indonesia:
                    temp.title = rowDataList[i].title_id;
                    break;
                case LanguageType.Japan:
                    temp.title = rowDataList[i].title_jp;
                    break;
            }
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.info = rowDataList[i].text.Replace("\\n", "\n");
                    break;
                case LanguageType.English:
                    temp.info = rowDataList[i].text_en.Replace("\\n", "\n");
                    break;
                case LanguageType.China:
                    temp.info = rowDataList[i].text_cn.Replace("\\n", "\n");
                    break;
                case LanguageType.Taiwan:
                    temp.info = rowDataList[i].text_tw.Replace("\\n", "\n");
                    break;
                case LanguageType.Thailand:
                    temp.info = rowDataList[i].text_th.Replace("\\n", "\n");
                    break;
                case LanguageType.Indonesia:
                    temp.info = rowDataList[i].text_id.Replace("\\n", "\n");
                    break;
                case LanguageType.Japan:
                    temp.info = rowDataList[i].text_jp.Replace("\\n", "\n");
                    break;
            }
            temp.move = rowDataList[i].move;
            // Pivot value 1 centres the popup; every other value, including 0, aligns it to the
            // top.
            if (rowDataList[i].pivot == 1)
            {
                temp.pivot = UIWidget.Pivot.Center;
            }
            else
            {
                temp.pivot = UIWidget.Pivot.Top;
            }
            PopupWordDic.Add(temp.id, temp);
        }
    }

    private void SetSkillDataLoad()
    {
        List<LanguageSkillData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageSkillData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if(skillWordDic == null)
        {
            skillWordDic = new Dictionary<int, SkillWord>();
        }
        skillWordDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            SkillWord temp = new SkillWord();

            temp.index = rowDataList[i].id;
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.Title = rowDataList[i].name;
                    break;
                case LanguageType.English:
                    temp.Title = rowDataList[i].name_en;
                    break;
                case LanguageType.China:
                    temp.Title = rowDataList[i].name_cn;
                    break;
                case LanguageType.Taiwan:
                    temp.Title = rowDataList[i].name_tw;
                    break;
                case LanguageType.Thailand:
                    temp.Title = rowDataList[i].name_th;
                    break;
                case LanguageType.Indonesia:
                    temp.Title = rowDataList[i].name_id;
                    break;
                case LanguageType.Japan:
                    temp.Title = rowDataList[i].name_jp;
                    break;
            }
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.info = rowDataList[i].text.Replace("\\n", "\n");
                    break;
                case LanguageType.English:
                    temp.info = rowDataList[i].text_en.Replace("\\n", "\n");
                    break;
                case LanguageType.China:
                    temp.info = rowDataList[i].text_cn.Replace("\\n", "\n");
                    break;
                case LanguageType.Taiwan:
                    temp.info = rowDataList[i].text_tw.Replace("\\n", "\n");
                    break;
                case LanguageType.Thailand:
                    temp.info = rowDataList[i].text_th.Replace("\\n", "\n");
                    break;
                case LanguageType.Indonesia:
                    temp.info = rowDataList[i].text_id.Replace("\\n", "\n");
                    break;
                case LanguageType.Japan:
                    temp.info = rowDataList[i].text_jp.Replace("\\n", "\n");
                    break;
            }
            // tagCount counts each nonzero tag column, so it ranges from 0 to 2. tag1 is cast
            // straight to SkillTag.
            if (rowDataList[i].tag1 != 0)
            {
                temp.tagCount++;
                temp.tag1 = (SkillTag)rowDataList[i].tag1;
            }
            // tag2 is mapped by hand: 1 becomes Curse and 2 becomes BuffDuration. Any other
            // nonzero value still raises tagCount but leaves tag2 at its default.
            if (rowDataList[i].tag2 != 0)
            {
                temp.tagCount++;
                if (rowDataList[i].tag2 == 1)
                {
                    temp.tag2 = SkillTag.Curse;
                }
                else if (rowDataList[i].tag2 == 2)
                {
                    temp.tag2 = SkillTag.BuffDuration;
                }
            }
            skillWordDic.Add(temp.index, temp);
        }
    }

    private void SetDiaryDataLoad()
    {
        List<LanguageDiaryData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageDiaryData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (diaryWordDic == null)
        {
            diaryWordDic = new Dictionary<int, DiaryWord>();
        }
        diaryWordDic.Clear();
        // Page counts are reset here because they are rebuilt by counting rows below, not read
        // from the table.
        for (int i = 0; i < diaryFinalPage.Length; i++)
        {
            diaryFinalPage[i] = 0;
        }

        DiaryWord temp = null;

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            temp = new DiaryWord();

            temp.index = rowDataList[i].id;
            temp.groupIndex = rowDataList[i].group_no;
            temp.pageNumber = rowDataList[i].page;
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    temp.content = rowDataList[i].text.Replace("\\n", "\n");
                    break;
                case LanguageType.English:
                    temp.content = rowDataList[i].text_en.Replace("\\n", "\n");
                    break;
                case LanguageType.China:
                    temp.content = rowDataList[i].text_cn.Replace("\\n", "\n");
                    break;
                case LanguageType.Taiwan:
                    temp.content = rowDataList[i].text_tw.Replace("\\n", "\n");
                    break;
                case LanguageType.Thailand:
                    temp.content = rowDataList[i].text_th.Replace("\\n", "\n");
                    break;
                case LanguageType.Indonesia:
                    temp.content = rowDataList[i].text_id.Replace("\\n", "\n");
                    break;
                case LanguageType.Japan:
                    temp.content = rowDataList[i].text_jp.Replace("\\n", "\n");
                    break;
            }
            // Counts one page per row in its group. group_no must lie from 1 to 7, or the index
            // falls outside the seven-slot array. For example, three rows with group_no 2 leave
            // diaryFinalPage[1] at 3.
            diaryFinalPage[(temp.groupIndex - 1)]++;
            diaryWordDic.Add(temp.index, temp);
        }
    }

    /// <summary>
    /// Tooltip rows form groups read in table order. A row with a nonzero list_index starts a new
    /// group of that many lines keyed by group_no, and the rows after it fill the remaining slots.
    /// Each group has to begin with such a row, and its rows must be contiguous.
    /// </summary>
    private void SetTooltipDataLoad()
    {
        List<LanguageTooltipData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageTooltipData>();
        if (rowDataList == null)
        {
            return;
        }
        int nCount = rowDataList.Count;

        if (toolTipWordDic == null)
        {
            toolTipWordDic = new Dictionary<int, ToolTipWord>();
        }
        toolTipWordDic.Clear();

        // Position of the next slot in the current group. It resets to 0 only when a group is
        // completed.
        int listCount = 0;
        ToolTipWord temp = null;

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            if (rowDataList[i].list_index != 0)
            {
                temp = new ToolTipWord();
                temp.index = rowDataList[i].group_no;
                temp.info = new string[rowDataList[i].list_index];
                temp.count = rowDataList[i].list_index;
            }
            // Lines before the last one are stored and the position advances. The row that lands
            // on slot count-1 takes the else path, which finishes the group. For example, with
            // list_index 3, rows one and two fill slots 0 and 1, and row three fills slot 2 and
            // adds the group. With list_index 1, the first row both fills and adds it.
            if (listCount < (temp.count - 1))
            {
                switch (Globals.curLanguage)
                {
                    case LanguageType.Korean:
                        temp.info[listCount] = rowDataList[i].text.Replace("\\n", "\n");
                        break;
                    case LanguageType.English:
                        temp.info[listCount] = rowDataList[i].text_en.Replace("\\n", "\n");
                        break;
                    case LanguageType.China:
                        temp.info[listCount] = rowDataList[i].text_cn.Replace("\\n", "\n");
                        break;
                    case LanguageType.Taiwan:
                        temp.info[listCount] = rowDataList[i].text_tw.Replace("\\n", "\n");
                        break;
                    case LanguageType.Thailand:
                        temp.info[listCount] = rowDataList[i].text_th.Replace("\\n", "\n");
                        break;
                    case LanguageType.Indonesia:
                        temp.info[listCount] = rowDataList[i].text_id.Replace("\\n", "\n");
                        break;
                    case LanguageType.Japan:
                        temp.info[listCount] = rowDataList[i].text_jp.Replace("\\n", "\n");
                        break;
                }
                listCount++;
            }
            else
            {
                switch (Globals.curLanguage)
                {
                    case LanguageType.Korean:
                        temp.info[listCount] = rowDataList[i].text.Replace("\\n", "\n");
                        break;
                    case LanguageType.English:
                        temp.info[listCount] = rowDataList[i].text_en.Replace("\\n", "\n");
                        break;
                    case LanguageType.China:
                        temp.info[listCount] = rowDataList[i].text_cn.Replace("\\n", "\n");
                        break;
                    case LanguageType.Taiwan:
                        temp.info[listCount] = rowDataList[i].text_tw.Replace("\\n", "\n");
                        break;
                    case LanguageType.Thailand:
                        temp.info[listCount] = rowDataList[i].text_th.Replace("\\n", "\n");
                        break;
                    case LanguageType.Indonesia:
                        temp.info[listCount] = rowDataList[i].text_id.Replace("\\n", "\n");
                        break;
                    case LanguageType.Japan:
                        temp.info[listCount] = rowDataList[i].text_jp.Replace("\\n", "\n");
                        break;
                }
                listCount = 0;
                // Add throws if two groups share a group_no.
                toolTipWordDic.Add(temp.index, temp);
            }
        }
    }

    private void SetLanguageDataLoad()
    {
        List<LanguageData> rowDataList = SQLiteManager.Instance.GameDatabase.ReadTable<LanguageData>();
        if (rowDataList == null)
        {
            return;
        }

        int nCount = rowDataList.Count;

        if (serverDic == null)
        {
            serverDic = new Dictionary<int, string>();
        }
        serverDic.Clear();

        for (int i = 0; i < nCount; i++)
        {
            if (rowDataList[i] == null)
                continue;
            switch (Globals.curLanguage)
            {
                case LanguageType.Korean:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text.Replace("\\n", "\n"));
                    break;
                case LanguageType.English:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_en.Replace("\\n", "\n"));
                    break;
                case LanguageType.China:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_cn.Replace("\\n", "\n"));
                    break;
                case LanguageType.Taiwan:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_tw.Replace("\\n", "\n"));
                    break;
                case LanguageType.Thailand:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_th.Replace("\\n", "\n"));
                    break;
                case LanguageType.Indonesia:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_id.Replace("\\n", "\n"));
                    break;
                case LanguageType.Japan:
                    serverDic.Add(rowDataList[i].id, rowDataList[i].text_jp.Replace("\\n", "\n"));
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Shows the user a response to a failed server call, chosen by protocol and return code.
    /// Waiting state and the spinner are cleared first, so the screen is unblocked on every path.
    /// </summary>
    public void GetSeverErrorToString(Protocol code, ReturnCode result)
    {
        NetworkManager.Instance.isStay = false;
        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

        // Checked before any protocol. A busy server drops both connections and, once confirmed,
        // returns to the intro for any request.
        if (result == ReturnCode.SERVER_IS_BUSY)
        {
            NetworkManager.Instance.LoginServerConnector.Disconnect();
            NetworkManager.Instance.GameServerConnector.Disconnect();
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(GetInWord(1), GetInWord(50), UIWidget.Pivot.Center, () =>
            {
                GameManager.Instance.GoIntro();
            });
            return;
        }
        else if (code == Protocol.NOTICE_MESSAGE && result == ReturnCode.DUPLICATION_LOGIN)
        {
            NetworkManager.Instance.LoginServerConnector.Disconnect();
            NetworkManager.Instance.GameServerConnector.Disconnect();
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(GetInWord(1), GetInWord(51), UIWidget.Pivot.Center, () =>
            {
                LoginManager.Instance.Logout();
            });
            return;
        }
        else if (result == ReturnCode.NOT_FOUND_FRIEND)
        {
            BasisPopupUIManager.Instance.checkWindow.ShowPopup(result.ToString(), true);
        }
        else if (code == Protocol.UseCouponCode)
        {
            //Coupon message
            var text = string.Format("{0}({1})", GetWord(85357), result.getValue());
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("Error", text, UIWidget.Pivot.Center, null);
            return;
        }
        else if(code == Protocol.UserNameChange)
        {
            if(result == ReturnCode.ALREADY_EXIST)
            {
                var text = GetWord(85356);
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("Error", text, UIWidget.Pivot.Center, null);
                return;
            }
        }
        else if (code == Protocol.StartWorldBossBattle)
        {
            // The local boss HP is set to 0 before the message, so the client treats the boss as
            // no longer in progress.
            if (result == ReturnCode.NOT_PROGRESS)
            {
                GameManager.Instance.dungeonInfo.curBossHP = 0;
                BasisPopupUIManager.Instance.ShowMessagePopup(83069);
                return;
            }
        }
        else if (code == Protocol.StartChapterOccupation)
        {
            // Neither chapter occupation branch returns, so the final result chain also runs for
            // these codes.
            if (result == ReturnCode.CHANGE_CHAPTER_OCCUPATION_INFO)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85067);
                WorldMapUIManager.Instance.worldMapWindow.goWorldMap();
            }
        }
        else if (code == Protocol.EndChapterOccupation)
        {
            if (result == ReturnCode.CHANGE_CHAPTER_OCCUPATION_INFO)
            {
                // The stored date is cleared and a result message is left for the town screen to
                // show after the move to the world map.
                HeroOccupationDataHelper.Instance.lastOccupationDate = null;
                HeroOccupationDataHelper.Instance.occupationResultMsg = instance.GetWord(85068);
                BattleUIManager.Instance.goTown(OnUIType.WorldMap);
            }
        }

        else if (code == Protocol.EnterDungeon)
        {
            if (result == ReturnCode.NOTENOUGHT_TICKET)
            {
                // The ticket message depends on which in-game mode the player is in: stage mode
                // gets one message, every other mode another.
                if(Extensions.InGameType == E_InGameType.Stage)
                {
                    BasisPopupUIManager.Instance.ShowMessagePopup(83006);
                }
                else
                {
                    BasisPopupUIManager.Instance.ShowMessagePopup(83041);
                }
                return;
            }
            else if (result == ReturnCode.NOT_APPROPRIATE_DATA)
            {
                // Inside a battle the player is sent back to the world map with no popup. Outside
                // a battle, the code-formatted error is shown instead.
                if(BattleUIManager.IsInatance)
                {
                    BattleUIManager.Instance.GoWorldmap();
                    return;
                }
                else
                {
                    BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("Error", string.Format("{0}\n(e{1}_{2})",result.ToString(), code.GetCommend(), result.getValue()), UIWidget.Pivot.Center, null);
                    return;
                }
            }
        }
        else if (code == Protocol.ConquerStage)
        {
            if (result == ReturnCode.NOT_AVAILABLE_YET)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83040);
                return;
            }
            else if (result == ReturnCode.NOT_ENOUGHT_GRADE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83040);
                return;
            }
            else if (result == ReturnCode.NOTENOUGHT_TICKET)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83007);
                return;
            }

        }

        else if (code == Protocol.HeroUpgrade)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83036);
                return;
            }
        }
        else if (code == Protocol.HeroTranscend)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83036);
                return;
            }
        }
        else if (code == Protocol.HeroEvolute)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83036);
                return;
            }
        }
        else if (code == Protocol.ConquerInfinityTower)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83036);
                return;
            }
        }
        else if (code == Protocol.EquipUpgrade)
        {
            // The pause flag is reset for every EquipUpgrade error, not only the resource one.
            GameManager.Instance.pauseBack = false;
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83036);
                return;
            }
        }
        else if (code == Protocol.EquipEvolute)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83058);
                return;
            }
        }
        else if (code == Protocol.GetBattleRanking)
        {
            if (result == ReturnCode.NOT_PROGRESS)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83067);
                return;
            }
        }
        else if (code == Protocol.ShopListReset)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RUBY)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83050);
                return;
            }
        }
        else if (code == Protocol.ShopBuyProduct)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RUBY)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83050);
                return;
            }
        }
        else if (code == Protocol.GetLoginBonusReward)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83050);
                return;
            }
        }
        else if (code == Protocol.GetGuildBuffInfo)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83050);
                return;
            }
        }
        else if (code == Protocol.UpgradeGuildBuff)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83050);
                return;
            }
        }
        else if (code == Protocol.WorldBossInfo)
        {
            if (result == ReturnCode.NOT_PROGRESS)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83069);
                return;
            }
        }
        else if (code == Protocol.EndWorldBossBattle)
        {
            if (result == ReturnCode.NOT_PROGRESS)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83069);
                return;
            }
        }
        else if (code == Protocol.GetPlayTimeBonus)
        {
            if (result == ReturnCode.NOT_POSSIBLE_ANYMORE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83069);
                return;
            }
        }
        else if (code == Protocol.CreateGuild)
        {
            if (result == ReturnCode.NOT_ENOUGHT_RESOURCE)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83082);
                return;
            }
        }
        else if(code == Protocol.SendGuildJoinRequest)
        {
            if(result == ReturnCode.NOT_AVAILABLE_YET)
            {
                // Remaining wait equals the last guild exit time plus the rejoin limit in seconds,
                // minus the current time. For example, an exit at 10:00 with a 3600-second limit
                // and a current time of 10:30 gives 30 minutes, formatted into the popup text's
                // {0} slot.
                DateTime time = GameDataManager.Instance.TimeDateList[GameDateKey.LAST_GUILD_EXIT_DATE.getCode()].AddSeconds(BasisType.GUILD_REJOIN_LIMIT_TIME.GetInt());
                TimeSpan remain = time - GameKeyManager.Instance.CurTime;
                PopupData popupData = GetPopupWord(83079);
                string msg = string.Format(popupData.info, remain.GetTimeSpanToString());
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, msg, popupData.pivot);
                return;
            }
            else if(result == ReturnCode.NOT_POSSIBLE_JOIN_MEMBER)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83099);
                return;
            }
        }
        else if(code == Protocol.RespondToGuildRequest)
        {
            if(result == ReturnCode.NOT_POSSIBLE_JOIN_MEMBER)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83099);
                return;
            }
        }
        else if(code == Protocol.PartyRoomJoin)
        {
            if(result == ReturnCode.NOT_PROGRESS)
            {
                PopupData popupData = GetPopupWord(84958);
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, popupData.info, UIWidget.Pivot.Center, null);
                return;
            }
        }
        else if (code == Protocol.ManageGuildMember)
        {
            if(result == ReturnCode.NOT_AVAILABLE_YET)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(90009);
                return;
            }
        }
        else if(code == Protocol.EndGuildDungeon)
        {
            // Handled only when the guild change means the player has left. The guild name fills
            // the popup text.
            if (result == ReturnCode.GUILD_INFO_CHANGED && GuildData.Instance.isExit.Value)
            {
                PopupData popupData = GetPopupWord(83098);
                string msg = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, msg, popupData.pivot, () =>
                {
                    // The callback is set before sending so that the CancelDungeon response takes
                    // the player to town.
                    Protocol.ServerCallbackEvent = BattleUIManager.Instance.GoTown;
                    Protocol.CancelDungeon.Send(null);
                });
                return;
            }
        }
        // Generic handling by return code. It is reached by every case above that did not return,
        // including a protocol branch whose result did not match.
        if (result == ReturnCode.FAILED)
        {
            PopupData popupData = GetPopupWord(83065);
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, string.Format("{0}({1})", popupData.info, code.GetCommend()), UIWidget.Pivot.Center, null);
        }
        else if (result == ReturnCode.ENEMY_ALREADY_BATTLE)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83066);
        }
        else if (result == ReturnCode.NOT_FOUND_ENEMY)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83068);
        }
        else if (result == ReturnCode.MAX_HERO_COUNT)
        {
            // Full inventories open a window for the matching inventory kind: heroes, pets or
            // equipment.
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindowInven(InvenType.Hero);
        }
        else if (result == ReturnCode.MAX_PET_COUNT)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindowInven(InvenType.Pet);
        }
        else if (result == ReturnCode.MAX_EQUIPMENT_COUNT)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindowInven(InvenType.Equip);
        }
        else if (result == ReturnCode.PET_MAX_GROWTH)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85069);
        }
        else if (result == ReturnCode.NOT_ENOUGHT_SLOT)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85173);
        }
        else
        {
            // Last resort: shows the result name with the protocol command and the numeric value.
            // For example, a command "12" and a value 5 give the line "(e12_5)" under the result
            // name.
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("Error",string.Format("{0}\n(e{1}_{2})",result.ToString(), code.GetCommend(), result.getValue()), UIWidget.Pivot.Center, null);
        }
    }
}
