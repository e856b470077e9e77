using UnityEngine;

public enum CurveAutoTangentModes
{
	None,       // 커브 핸들 없음
	Smooth,     // 자연 커브 핸들
	Flatten,    // y타입 커브 핸들
	RightLinear,    // 앞선 포인트 사이에서 직선 보간
	RightConstant,  // 다음 포인트와 동일
	LeftLinear,     // 이전 포인트와 동일
	LeftConstant,   // 이전 포인트와 동일
	BothLinear,     // 직선 보간
	BothConstant,   // 전 포인트 보간
    /// <summary>
    /// Count is 9, the number of modes above, so keep it last.
    /// </summary>
    Count,
}
