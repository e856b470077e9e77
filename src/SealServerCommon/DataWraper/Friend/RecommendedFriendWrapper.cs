namespace SealServerCommon.DataWraper.Friend
{
    // A player offered as a friend, as FriendSearchWindow shows one.
    public class RecommendedFriendWrapper
    {
        public int LeaderHeroId;
        public int TitleId;
        public string Name;
        public int BattlePoint;
    }
}
