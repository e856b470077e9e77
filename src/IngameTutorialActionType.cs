/// <summary>
/// Values start at 1, so an unassigned field holds 0, which matches no member. Values are explicit,
/// and renumbering changes what any stored number means.
/// </summary>
public enum IngameTutorialActionType
{
    SetActiveCameraFollow = 1, // 카메라 Follow 모드 Active 처리
    TransformCamera = 2, // 지정 Transform 으로 카메라 트랜스폼 변경
    MoveAllHero = 3, // 지정 Transform으로 모든 히어로 이동
    MentHero = 4, // 지정 Transform 히어로 대사
    /// <summary>
    /// HoldTime (5) and PauseTime (32) are separate members. The existing comment ties only
    /// PauseTime to ReleaseTime.
    /// </summary>
    HoldTime = 5, // 인게임 시간 일시정지
    RotateCamera = 6, // 카메라 회전
    CreateMonster = 7, // 몬스터 생성
    CameraEvent = 8, // 카메라 이벤트
    StartBattle = 9, // 전투 시작 처리
    SetActiveShield = 10, // 쉴드 처리
    SetActiveTouch = 11, // 전장에서 터치로 히어로 이동 가능/불가능 처리
    SetActiveTooltip = 12, // 전장에서 터치 이동 툴팁 띄우기
    SelectIcon = 13,
    SelectMove = 14, // 히어로 강제 이동
    MentMonster = 15, // 지정 Transform 몬스터 대사
    FadeIn = 16,
    RotateAllHero = 17, // 전체 히어로 회전
    SetCameraEffect = 18, // 카메라 이펙트 처리
    PlayCutScene = 19, // 컷씬 플레이
    GoLobby = 20, // 로비로 이동
    PlayMovie = 21, // 무비 플레이
    SetActiveMask = 22,
    SelectDrag = 23, // 강제 드래그/드랍
    SelectMoveAll = 24, // 강제 전체 이동
    TutorialEnd = 25, // 인게임 튜토리얼 파트 완료
    SetSkillUse = 26, // 스킬 사용 제한 풀기
    SetSpeedUp = 27, // 2배속 사용 설정
    SetCameraRange = 28, // 카메라 최대 멀어지기 
    ShowIndicate = 29, // 인디케이터 강제 표시
    SelectHero = 30, // 히어로 강제 선택
    SelectSkill = 31, // 스킬 강제 선택
    PauseTime = 32,
    ReleaseTime = 33, // PauseTime 일때 원상 복구
}
