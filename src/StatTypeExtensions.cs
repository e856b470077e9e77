using Script.Data.Enum;

/// <summary>
/// StatTypeExtensions (풀 이름 Stat Type Extensions) 
/// 스탯, 요일, 버프, 디버프 관련 로컬라이즈 문자열을 제공하는 클래스
/// </summary>
public static class StatTypeExtensions
{
    /// <summary>
    /// 요일 이름 가져오기 함수
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="week">요일 객체</param>
    /// <returns>(string) 현재 언어의 요일 이름</returns>
    public static string GetWeek(System.DayOfWeek week)
    {
        // Any value outside Sunday..Saturday falls to the default and yields an empty string
        // rather than throwing.
        switch (week)
        {
            default: return string.Empty;
            case System.DayOfWeek.Sunday  : return GetString(84288);
            case System.DayOfWeek.Monday  : return GetString(84289);
            case System.DayOfWeek.Tuesday : return GetString(84290);
            case System.DayOfWeek.Wednesday : return GetString(84291);
            case System.DayOfWeek.Thursday : return GetString(84292);
            case System.DayOfWeek.Friday : return GetString(84293);
            case System.DayOfWeek.Saturday : return GetString(84294);
        }
    }

    /// <summary>
    /// Localization 타입 코드 번호 설정
    /// </summary>
    private static readonly int LOCAL_COIN_CHAPTER_1        = 72101;
    /// <summary>
    /// Chapter coin codes run consecutively from 72101 to 72107; adding a chapter means adding both
    /// a constant and a case below.
    /// </summary>
    private static readonly int LOCAL_COIN_CHAPTER_2        = 72102;
    private static readonly int LOCAL_COIN_CHAPTER_3        = 72103;
    private static readonly int LOCAL_COIN_CHAPTER_4        = 72104;
    private static readonly int LOCAL_COIN_CHAPTER_5        = 72105;
    private static readonly int LOCAL_COIN_CHAPTER_6        = 72106;
    private static readonly int LOCAL_COIN_CHAPTER_7        = 72107;
    private static readonly int LOCAL_HERO_LEVELUP_POINT    = 72108;
    private static readonly int LOCAL_SYSTEM_LEVELUP_POINT  = 72109;
    private static readonly int LOCAL_HP                    = 72110;
    private static readonly int LOCAL_DEX                   = 72111;
    private static readonly int LOCAL_ATT                   = 72112;
    private static readonly int LOCAL_HIT                   = 72113;
    private static readonly int LOCAL_AVOID                 = 72114;
    private static readonly int LOCAL_SPEED                 = 72115;
    private static readonly int LOCAL_ELEMENT               = 72116;

    /// <summary>
    /// 인덱스에 해당하는 스탯 타입 가져오기
    /// </summary>
    /// <param name="index">스탯 인덱스</param>
    /// <returns>(E_StatType) 인덱스에 해당하는 스탯 타입, 해당 없으면 None</returns>
    public static E_StatType GetStatFromIndex(int index)
    {
        // Index order here (HP, Att, Dex, Hit, Avoid, Speed, ...) matches the label order used in
        // StringExtension.ToStringStat; indices outside 0..11 return None.
        switch (index)
        {
            default: return E_StatType.None;
            case 0: return E_StatType.HP;
            case 1: return E_StatType.Att;
            case 2: return E_StatType.Dex;
            case 3: return E_StatType.Hit;
            case 4: return E_StatType.Avoid;
            case 5: return E_StatType.Speed;
            case 6: return E_StatType.AttackSpeed;
            case 7: return E_StatType.MoveSpeed;
            case 8: return E_StatType.CooltimeReduction;
            case 9: return E_StatType.DebuffReduction;
            case 10: return E_StatType.SkillAttack;
            case 11: return E_StatType.Element;
        }
    }

    /// <summary>
    /// 스탯 타입 약자, 긴글 화면 단어 가져오기(해당 단어 로컬라이즈 접근)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 타입</param>
    /// <returns>(string) 스탯 타입에 해당하는 현재 언어 단어 출력</returns>
    public static string ToString(E_StatType st)
    {
        // Stat types without a case, including None, return an empty string, so callers building
        // formatted text get a leading blank instead of an error.
        switch (st)
        {
            default: return string.Empty;
            case E_StatType.Att  : return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT);
            case E_StatType.Avoid: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID);
            case E_StatType.CooltimeReduction: return LocalizationData.Instance.GetWord(90039);
            case E_StatType.DebuffReduction: return LocalizationData.Instance.GetWord(90040);
            case E_StatType.Dex: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF);
            case E_StatType.Element: return LocalizationData.Instance.GetWord(90038);
            case E_StatType.Hit: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT);
            case E_StatType.HP: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP);
            case E_StatType.MoveSpeed: return LocalizationData.Instance.GetWord(90041);
            case E_StatType.SkillAttack: return LocalizationData.Instance.GetWord(90042);
            case E_StatType.Speed: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED);
            case E_StatType.AttackSpeed: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATTACK_SPEED);
        }
    }

    /// <summary>
    /// 스탯 타입, 컨텐츠 약자 가져오기(해당 단어 로컬라이즈 접근), 
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="rt">전체 단어(스탯) 종류 box</param>
    /// <param name="st">전체 단어(스탯) 종류</param>
    /// <returns>(string) 단어 종류에 해당하는 현재 언어 스탯, 컨텐츠 단어 출력</returns>
    public static string ToString(this E_RepuType rt, E_StatType st)
    {

        // For Stat, only the six base stats and Element have words; other stat types fall through
        // to the empty string at the end.
        if (rt == E_RepuType.Stat)
        {
            switch (st)
            {
                case E_StatType.Att: return LocalizationData.Instance.GetWord(LOCAL_ATT);
                case E_StatType.Avoid: return LocalizationData.Instance.GetWord(LOCAL_AVOID);
                case E_StatType.Dex: return LocalizationData.Instance.GetWord(LOCAL_DEX);
                case E_StatType.Element: return LocalizationData.Instance.GetWord(LOCAL_ELEMENT);
                case E_StatType.Hit: return LocalizationData.Instance.GetWord(LOCAL_HIT);
                case E_StatType.HP: return LocalizationData.Instance.GetWord(LOCAL_HP);
                case E_StatType.Speed: return LocalizationData.Instance.GetWord(LOCAL_SPEED);
            }
        }
        else
        {
            // When rt is not Stat, st is ignored entirely and the word depends on rt alone.
            switch (rt)
            {
                case E_RepuType.GetCoinChapter1: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_1);
                case E_RepuType.GetCoinChapter2: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_2);
                case E_RepuType.GetCoinChapter3: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_3);
                case E_RepuType.GetCoinChapter4: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_4);
                case E_RepuType.GetCoinChapter5: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_5);
                case E_RepuType.GetCoinChapter6: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_6);
                case E_RepuType.GetCoinChapter7: return LocalizationData.Instance.GetWord(LOCAL_COIN_CHAPTER_7);
                case E_RepuType.HeroLevelUpPoint: return LocalizationData.Instance.GetWord(LOCAL_HERO_LEVELUP_POINT);
                case E_RepuType.SystemLevelUpPoint: return LocalizationData.Instance.GetWord(LOCAL_SYSTEM_LEVELUP_POINT);
            }
        }
        // Reached for any unmatched combination of rt and st.
        return string.Empty;
    }

    /// <summary>
    /// 스탯 종류 문자열 변경(UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 + 퍼센테이지 형식</returns>
    public static string ToString(E_StatType st, float value)
    {
        // The value is a fraction shown as a percent with one decimal: 0.1234 becomes
        // Round(123.4)/10 = 12.3, printed "12.3%". The trailing placeholder is always empty, so
        // the result ends in a space.
        return string.Format("{0} {1:0.0}% {2}", ToString(st), (UnityEngine.Mathf.Round(value * 1000) / 10), string.Empty);
    }

    public static string ToString(E_StatType st, float value, float option)
    {
        // Both value and option use the same fraction-to-percent rounding, e.g. 0.05 and 0.025
        // give "5.0% + 2.5%" (Mathf.Round rounds 2.5 to the even 2, so 0.025 shows 2.0% when it
        // lands exactly on .5).
        return string.Format("{0} {1:0.0}% + {2:0.0}%", ToString(st), (UnityEngine.Mathf.Round(value * 1000) / 10), (UnityEngine.Mathf.Round(option * 1000) / 10));
    }

    private static string UpStr()
    {
        return string.Empty;
    }

    /// <summary>
    /// Returns the element-restriction word for attack elements only; None or any other element
    /// yields an empty string.
    /// </summary>
    private static string ElementLimit(E_ElementType element)
    {
        switch (element)
        {
            case E_ElementType.Att_Fire: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIMIT_FIRE);
            case E_ElementType.Att_Ice: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIMIT_WATER);
            case E_ElementType.Att_Nature: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIMIT_NATURE);
            case E_ElementType.Att_Light: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIMIT_LIGHT);
            case E_ElementType.Att_Dark: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ELEMENT_LIMIT_DARK);
        }
        return string.Empty;
    }

    /// <summary>
    /// transcend indexes leaderValue directly, so it must be within that array's bounds. The value
    /// is shown as a whole percent: 0.15 gives "15%".
    /// </summary>
    public static string ToStringLeaderBuff(this HeroInfoData data, int transcend)
    {
        // Without an element restriction the element word is omitted and the format has one fewer
        // slot.
        if (data.leaderBuffElement == E_ElementType.None)
        {
            return string.Format("{0} {1}% {2}", ToString(data.eLeaderType), (UnityEngine.Mathf.Round(data.leaderValue[transcend] * 100)), UpStr());
        }

        return string.Format("{0} {1} {2}% {3}",
            ElementLimit(data.leaderBuffElement),
            ToString(data.eLeaderType),
            UnityEngine.Mathf.Round(data.leaderValue[transcend] * 100),
            UpStr());
    }

    /// <summary>
    /// index must be valid for buffElement, options and values alike, since all three are read at
    /// the same position.
    /// </summary>
    public static string ToStringSetEquipment(this SetOptionInfoData data, int index)
    {
        if(data.buffElement[index] == E_ElementType.None)
        {
            return string.Format("{0} {1}% {2}", ToString(data.options[index]), (UnityEngine.Mathf.Round(data.values[index] * 100)), UpStr());
        }

        return string.Format("{0} {1} {2}% {3}",
            ElementLimit(data.buffElement[index]),
            ToString(data.options[index]),
            UnityEngine.Mathf.Round(data.values[index] * 100),
            UpStr());
    }

    /// <summary>
    /// 스탯 종류 단어 변경(UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 + % 형식</returns>
    public static string ToStringMultiply100(this E_StatType st, float value, bool color = true)
    {
        // The colored form wraps the text in an NGUI color tag from GetStatTypeColor and closes it
        // with [-]; for stats without a color the prefix is empty but the closing [-] is still
        // emitted.
        if (color)
        {
            // Whole percent, no decimals: 0.256 gives Round(25.6) = 26, shown "26%".
            return string.Format("{0}{1} {2}% {3}[-]", GetStatTypeColor(st), ToString(st), UnityEngine.Mathf.Round(value * 100), string.Empty);
        }
        
        return string.Format("{0} {1}% {2}", ToString(st), UnityEngine.Mathf.Round(value * 100), string.Empty);
    }

    private static readonly string ATT_STAT_COLOR   = "[FF5E00]";
    private static readonly string DEX_STAT_COLOR   = "[00D8FF]";
    private static readonly string HIT_STAT_COLOR   = "[ABF200]";
    private static readonly string HP_STAT_COLOR    = "[FFBB00]";
    private static readonly string AVOID_STAT_COLOR = "[A566FF]";
    private static readonly string SPEED_STAT_COLOR = "[F361DC]";
    
    /// <summary>
    /// Only the six base stats have colors; every other stat returns an empty string.
    /// </summary>
    public static string GetStatTypeColor(E_StatType st)
    {
        if(st == E_StatType.Att)
        {
            return ATT_STAT_COLOR;
        }
        if (st == E_StatType.Dex)
        {
            return DEX_STAT_COLOR;
        }
        if (st == E_StatType.Hit)
        {
            return HIT_STAT_COLOR;
        }
        if (st == E_StatType.HP)
        {
            return HP_STAT_COLOR;
        }
        if (st == E_StatType.Avoid)
        {
            return AVOID_STAT_COLOR;
        }
        if(st == E_StatType.Speed)
        {
            return SPEED_STAT_COLOR;
        }
        return string.Empty;
    }
    /// <summary>
    /// 스탯 종류 문자열 변경(UI) 2줄 출력
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 형식</returns>
    public static string ToStringWithUpMark(this E_StatType st, float value, bool twoLine = false)
    {
        if (twoLine)
        {
            // The two-line variant differs only by a newline between the name and the value.
            return string.Format("[FFBF80]{0}[-]\n[AAFF00]{1}% ▲[-]", ToString(st), (UnityEngine.Mathf.Round(value * 1000) / 10));
        }
        return string.Format("[FFBF80]{0}[-] [AAFF00]{1}% ▲[-]", ToString(st), (UnityEngine.Mathf.Round(value * 1000) / 10));
    }

    /// <summary>
    /// 스탯 종류 문자열 변경(UI) UpLevel
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값 A</param>
    /// <param name="value2">스탯 종류에 따른 스탯 값 B</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 형식</returns>
    public static string ToStringLevelUp(E_StatType st, float value, float value2)
    {
        // Shows before and after values as one-decimal percents, e.g. 0.1 and 0.125 give "10%" and
        // "12.5%" (the format has no fixed decimals, so 10.0 prints as 10).
        return string.Format("[FFBF80]{0}[-] [AAFF00]{1}%[-] [FFFFFF]▶[-] [AAFF00]{2}%[-]", ToString(st), (UnityEngine.Mathf.Round(value * 1000) / 10), (UnityEngine.Mathf.Round(value2 * 1000) / 10));
    }

    /// <summary>
    /// 스탯 종류 문자열, 스탯 종류에 따른 쌓인 스탯 값 반환 (UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 형식</returns>
    public static string ToStringNotPer(this E_StatType st, float value)
    {
        // {1:0} rounds the float to a whole number for display rather than as a percent.
        return string.Format("{0} {1:0} {2}", ToString(st), value, string.Empty);
    }

    /// <summary>
    /// 스탯 종류 문자열, 스탯 종류에 따른 쌓인 스탯 값 반환 (UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="value">스탯 종류에 따른 스탯 값</param>
    /// <returns>(string) 스탯 종류 글 형식, 스탯 종류에 따른 쌓인 스탯 값 형식</returns>
    public static string ToStringNotPer(this E_StatType st, int value)
    {
        return string.Format("{0} {1} {2}", ToString(st), value, string.Empty);
    }

    /// <summary>
    /// 스탯 종류 획득 코인 문자열 형식 반환(UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="rt">단어 종류</param>
    /// <param name="st">단어 종류의 세부 스탯</param>
    /// <param name="value">스탯 값</param>
    /// <returns>(string) 현재 세부 스탯 종류 글 형식, 스탯 값을 포함한 형식</returns>
    public static string ToString(E_RepuType rt, E_StatType st, float value)
    {
        // The localized word is itself used as the format string, so it must contain at most a {0}
        // slot; any other brace in the word makes string.Format throw.
        return string.Format(ToString(rt, st), value);
    }

    /// <summary>
    /// 스탯 단어, 수치를 포함한 스탯단어 반환(UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <param name="stat">스탯 종류의 값을 포함하는 객체</param>
    /// <returns>(string) 스탯 단어의 글 형식과 쌓인 스탯 값 포함 형식</returns>
    public static string ToStringWithStat(E_StatType st ,Stat stat)
    {
        // Stays 0 for stat types other than the six base stats, so those print as "name 0".
        float value = 0;

        switch (st)
        {
            // Each stat is truncated to int before display, so 12.9 shows as 12 rather than
            // rounding up.
            case E_StatType.HP: value = (int)stat.hp; break;
            case E_StatType.Att: value = (int)stat.att; break;
            case E_StatType.Dex: value = (int)stat.dex; break;
            case E_StatType.Hit: value = (int)stat.hit; break;
            case E_StatType.Avoid: value = (int)stat.avoid; break;
            case E_StatType.Speed: value = (int)stat.speed; break;
        }

        return string.Format("{0} {1:0}", ToString(st), value);
    }

    /// <summary>
    /// 버프 애니매이션 on/off 여부 확인(Effect, Anim on 여부 확인)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 종류</param>
    /// <returns>(bool) on/off </returns>
    public static bool IsAnimBuff(E_StatType st)
    {
        // HP is deliberately absent: only these five stat buffs report an animation.
        switch (st)
        {
            case E_StatType.Att:
            case E_StatType.Avoid:
            case E_StatType.Dex:
            case E_StatType.Hit:
            case E_StatType.Speed:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 디버프 애니매이션 on/off 여부 확인
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="dt">디버프 종류 타입</param>
    /// <returns>(bool) on/off </returns>
    public static bool IsAnimDebuff(DebuffType dt)
    {
        // Jump, KnockBack and Pull have names in GetDebuffName but return false here.
        switch (dt)
        {
            case DebuffType.AirBind:
            case DebuffType.Bleeding:
            case DebuffType.Burn:
            case DebuffType.IceBind:
            case DebuffType.LandBind:
            case DebuffType.Paralyze:
            case DebuffType.Petrification:
            case DebuffType.Poison:
            case DebuffType.Shock:
            case DebuffType.Sleep:
            case DebuffType.Stun:
                return true;
        }
        return false;
    }

    public static string GetBuffName(E_StatType st)
    {
        // The second slot is always empty, so the name is followed by a single space.
        return string.Format("{0} {1}", ToString(st), string.Empty);
    }

    public static string GetCurseName(E_StatType st)
    {
        return string.Format("{0} {1}", ToString(st), GetString(20206));
    }
    
    public static string GetDebuffName(this DebuffType dt)
    {
        switch(dt)
        {
            case DebuffType.AirBind:		return GetString(90083);
            case DebuffType.Bleeding:		return GetString(90084);
            case DebuffType.Burn:		    return GetString(90085);
            case DebuffType.IceBind:		return GetString(90086);
            case DebuffType.Jump:		    return GetString(90087);
            case DebuffType.KnockBack:	    return GetString(90088);
            case DebuffType.LandBind:	    return GetString(90089);
            case DebuffType.Paralyze:	    return GetString(90090);
            case DebuffType.Petrification:	return GetString(90091);
            case DebuffType.Poison:		    return GetString(90092);
            case DebuffType.Pull:		    return GetString(90093);
            case DebuffType.Shock:		    return GetString(90094);
            case DebuffType.Sleep:		    return GetString(90095);
            case DebuffType.Stun:		    return GetString(90096);
            default:                        return string.Empty;
        }
    }

    /// <summary>
    /// 단어 가져오는 함수
    /// </summary>
    /// <remarks>
    /// 매개변수로 제공되는 int형 단어 Index를 실시간으로 단어로 변환하여 리턴 해주는 함수
    /// </remarks>
    /// <param name="localIndex">실시간으로 LocalizationData.Instance.GetWord(localIndex)로 가져와서 값을 리턴하기 때문에 재확인 필요</param>
    /// <returns>단어(string)</returns>
    private static string GetString(int localIndex)
    {
        return LocalizationData.Instance.GetWord(localIndex);
    }
}
