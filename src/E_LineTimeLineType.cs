/// <summary>
/// Byte-backed, so values must fit in 0 to 255. Value 2 is unassigned.
/// </summary>
public enum E_LineTimeLineType : byte
{
    /// <summary>
    /// 스테이지 결과화면 랭킹
    /// {0} : 순위
    /// </summary>
    TOP_RESULT = 1,
    /// <summary>
    /// pvp 승리
    /// {0} : 닉네임
    /// </summary>
    PVP_WIN = 3,
    /// <summary>
    /// 길드 승급
    /// {0} : 닉네임
    /// {1} : 길드명
    /// </summary>
    GRADE_UP = 4,
}
