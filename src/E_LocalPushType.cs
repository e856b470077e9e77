/// <summary>
/// Values start at 1, so zero matches no push type.
/// </summary>
public enum E_LocalPushType
{
    ENERGE_MAX = 1,     // 스테이지 에너지만 Max 상태일때
    HONER_MAX = 2,      // 일일던전 차감 명예포인트로만 Max 상태일 때
}
