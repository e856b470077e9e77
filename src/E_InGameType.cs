/// <summary>
/// In-game modes valued 0 to 12; None, Story, Normal, Battle and Adventure all alias Stage, so each
/// equals 0.
/// </summary>
public enum E_InGameType
{
    Stage = 0,
    Daily = 1,
    Siege = 2,
    GuildBattle = 3,
    GuildDungeon = 4,
    WorldBoss = 5,
    PVP_3v3 = 6,
    PVP_5v5 = 7,
    Weekly = 8,
    PVPFriendly = 9,
    InfiniteTower = 10, // 무한의 탑
    OpenWorld = 11, // 오픈월드
    Occupation = 12, // 점령전
    None = Stage,
    Story = Stage,
    Normal = Stage,
    Battle = Stage,
    Adventure = Stage,
}
