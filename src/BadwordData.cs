/*
 * Keeps a list of regex patterns read from a CSV text asset, and uses it to test names and to mask
 * matching text. Init must run before IsBadWord or ReplceBedWord, because it creates the list
 * those methods loop over. Instance always hands back the same object, so one Init serves all
 * callers.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Text;


public class BadwordData
{
    #region Static var

    private static BadwordData instance = null;

    #endregion

    #region Var

    public List<String> badwordDic;

    #endregion

    #region Public function

    public BadwordData()
    {
    }

    public static BadwordData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BadwordData();
            }
            return instance;
        }
    }

    public void Init()
    {
        badwordDic = new List<String>();

        this.Load();
    }

    #endregion

    #region Private function

    /// <summary>
    /// Loads the T_badword asset from the text.unity3d bundle and adds the STRING column of each
    /// row. ReadHeader has to come first so that column name can be resolved.
    /// </summary>
    void Load()
    {
        TextAsset csv = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<TextAsset>("text.unity3d", "T_badword");

        CSVReader dialogScript = new CSVReader(csv.text);

        badwordDic.Clear();

        dialogScript.ReadHeader();

        while (dialogScript.Read())
        {
            badwordDic.Add(dialogScript.GetString("STRING"));
        }
    }

    Boolean IsHangle(char c)
    {
        return (44032 <= c) && (c <= 55215);
    }

    Boolean IsNumber(char c)
    {
        UnicodeCategory uc = System.Char.GetUnicodeCategory(c);
        return uc == UnicodeCategory.DecimalDigitNumber;
    }

    Boolean IsSpace(char c)
    {
        UnicodeCategory uc = System.Char.GetUnicodeCategory(c);
        return uc == UnicodeCategory.SpaceSeparator;
    }

    public Boolean IsBadWord(string name, bool onlyHangleAndNumber = false)
    {
        // Each entry is used as a case-insensitive regex pattern, so the first match returns true
        // without testing the rest.
        int count = badwordDic.Count;

        for (int i=0; i< count; i++)
        {
            if (Regex.IsMatch(name, badwordDic[i], RegexOptions.IgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Every matching pattern is replaced with two hearts in list order, so later patterns run on
    /// text that earlier ones have already masked. Emoticon codes come back untouched.
    /// </summary>
    public string ReplceBedWord(string text)
    {
        if (IsEmoticon(text))
            return text;

        int count = badwordDic.Count;

        for (int i = 0; i < count; i++)
        {
            if (Regex.IsMatch(text, badwordDic[i], RegexOptions.IgnoreCase))
            {
                text = Regex.Replace(text, badwordDic[i], "♡♡", RegexOptions.IgnoreCase);
            }
        }

        return text;
    }

    /// <summary>
    /// True only for a slash followed by text that parses as an integer from 0 to 19: "/7" passes,
    /// while "/20" and "/ab" fail.
    /// </summary>
    bool IsEmoticon(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        if (!text.StartsWith("/"))
            return false;

        int index = 0;
        Boolean isTrue = int.TryParse(text.Remove(0, 1), out index);

        if (isTrue)
        {
            if (index < 0 || index > 19)
                isTrue = false;
        }

        return isTrue;
    }
    #endregion
}
