using Script.Data.Enum;

/// <summary>
/// StringExtension (풀 이름 String Extension)
/// 스탯 이름, 스탯 값 문자열을 제공하는 클래스
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// 스탯 명 가져오기(해당 단어 로컬라이즈 접근)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것 
    /// </remarks>
    /// <param name="st">스탯 타입 매개변수</param>
    /// <returns>(string) 스탯 타입에 해당하는 현재 언어 단어 출력</returns>
    public static string GetStatName(E_StatType st)
    {
        // Only the six base stats have names; every other type returns an empty string.
        switch (st)
        {
            default: return string.Empty;
            case E_StatType.HP: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP);
            case E_StatType.Dex: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF);
            case E_StatType.Att: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT);
            case E_StatType.Speed: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED);
            case E_StatType.Avoid: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID);
            case E_StatType.Hit: return LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT);
        }
    }

    /// <summary>
    /// Hero 스탯 타입 문자열 추가 함수(UI)
    /// </summary>
    /// <remarks>
    /// 각 호출마다 문자열 비교 과정을 거치기 때문에 캐싱처리 후 사용할 것
    /// </remarks>
    /// <param name="nameLab">UILabel 타입 스탯 명 배열 지원</param>
    /// <param name="statLab">UILabel 타입 스탯 배열 지원</param>
    /// <param name="hero">Hero타입 히어로 내부 스탯 Set형식</param>
    public static void ToStringStat(UILabel[] nameLab, UILabel[] statLab, Hero hero)
    {
        // Both arrays need at least six labels, in the order HP, Att, Dex, Hit, Avoid, Speed.
        nameLab[0].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP);
        nameLab[1].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT);
        nameLab[2].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF);
        nameLab[3].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT);
        nameLab[4].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID);
        nameLab[5].text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED);

        statLab[0].text = hero.basicHp.ToString("0");
        statLab[1].text = hero.basicAtt.ToString("0");
        statLab[2].text = hero.basicDex.ToString("0");
        statLab[3].text = hero.basicHit.ToString("0");
        statLab[4].text = hero.basicAvoid.ToString("0");
        statLab[5].text = hero.basicSpeed.ToString("0");

    }

    /// <summary>
    /// Pet 스탯 타입
    /// </summary>
    /// <param name="nameLab">UILabel 타입 스탯 명 배열 지원</param>
    /// <param name="statLab">UILabel 타입 스탯 배열 지원</param>
    /// <param name="pet">Pet타입 내부 스탯 Set형식</param>
    public static void ToStringStat(UILabel[] nameLab, UILabel[] statLab, Pet pet)
    {
        // Only the first name label is set, holding both the Att word and its value; statLab is
        // not touched.
        nameLab[0].text = string.Format("[E5CFB8FF]{0}:[-] [FFD400FF]{1}[-]", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT), pet.basicAtt.ToString("0"));
    }
}
