using System.Collections.Generic;

namespace SealServerCommon.DataWraper.BattleInfo
{
    // A PvP ranking page: the player's rank and, per listed player, name, leader hero, rank,
    // title and battle point.
    public class BattleRankingResultDataObject
    {
        public int MyRank;
        public List<string> Names = new List<string>();
        public List<int> LeaderHeroBaseIds = new List<int>();
        public List<int> Ranks = new List<int>();
        public List<int> TitleIds = new List<int>();
        public List<int> BattelPoints = new List<int>();
    }
}
