/*
 * Fills the in-game buff description panel with six collection rows and ten system rows. Each row
 * is a small plain helper that caches its labels from a numbered child under CollectionBuff/Grid
 * or SystemBuff/Grid. Invalidate builds the helpers on its first call through Init, then has every
 * row redraw from its data source. Collection rows read CombinationBuffDataHelper.buffValue by row
 * index. Each system row maps its index to one buff kind and hides itself when that buff is
 * absent, and the system grid is then repositioned.
 */
using System;
using UnityEngine;

namespace UI.InGame
{
    public class BuffDescSlot : MonoBehaviour
    {
        /// <summary>
        /// Row showing one collection stat. Its row index serves as the stat index for both the
        /// name lookup and the buffValue lookup.
        /// </summary>
        private class CollectionBuffHelper
        {
            private UILabel statLab;
            private UILabel valueLab;

            public void Init(Transform t)
            {
                statLab = t.Find("Stat").GetComponent<UILabel>();
                valueLab = t.Find("Value").GetComponent<UILabel>();
            }

            /// <summary>
            /// Receives index 0 to 5 from Invalidate, so buffValue needs an entry at each of those
            /// indices.
            /// </summary>
            public void Invaildate(int index)
            {
                statLab.text = index.GetStatName();
                valueLab.text = CombinationBuffDataHelper.Instance.buffValue[index].ToString();
            }
        }

        /// <summary>
        /// Row for one system buff. Invalidate picks the buff kind from the row index, and each Set
        /// method writes the type, stat and value labels and decides whether the row is shown.
        /// </summary>
        private class SystemBuffHelper
        {
            private GameObject slotObj;
            private UILabel typeLab;
            private UILabel statLab;
            private UILabel valueLab;

            public void Init(Transform t)
            {
                slotObj = t.gameObject;
                typeLab = t.Find("Type").GetComponent<UILabel>();
                statLab = t.Find("Stat").GetComponent<UILabel>();
                valueLab = t.Find("Value").GetComponent<UILabel>();
            }

            public void Invalidate(int index)
            {
                // The row index to buff kind mapping is fixed: 0 leader, 1 pet, 2 reputation, 3
                // class team, 4 element team, 5 guild, 6 couple, 7 best friend, 8 Mento, 9
                // competition. An index outside 0 to 9 leaves the row unchanged.
                switch (index)
                {
                    case 0:
                        SetLeaderBuff();
                        break;
                    case 1:
                        SetPetBuff();
                        break;
                    case 2:
                        SetReputationBuff();
                        break;
                    case 3:
                        SetClassTeamBuff();
                        break;
                    case 4:
                        SetElementTeamBuff();
                        break;
                    case 5:
                        SetGuildBuff();
                        break;
                    case 6:
                        SetFriendShipBuff(FriendType.Couple);
                        break;
                    case 7:
                        SetFriendShipBuff(FriendType.BestFriend);
                        break;
                    case 8:
                        SetFriendShipBuff(FriendType.Mento);
                        break;
                    case 9:
                        SetFriendShipBuff(FriendType.Competition);
                        break;

                }
            }

            /// <summary>
            /// This row is never hidden. It looks up the hero by the user's LeaderID and shows the
            /// leader value times 100 with one decimal, so 0.125 becomes 12.5.
            /// </summary>
            private void SetLeaderBuff()
            {
                typeLab.text = "리더 버프";
                Hero leaderHero = HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID);

                statLab.text = StatTypeExtensions.ToString(leaderHero.Data.eLeaderType);
                valueLab.text = string.Format("{0:0.0}", leaderHero.GetLeaderValue() * 100f);
                slotObj.SetActive(true);
            }


            private void SetPetBuff()
            {
                typeLab.text = "펫 버프";
                Pet pet = GameDataManager.Instance.userInfo.GetTeamInfo().pet;
                // Hidden when the team has no pet. Otherwise the pet's passive skill, looked up in
                // skillDic, supplies the stat and a ratio shown times 100 with one decimal.
                if (pet != null)
                {
                    SkillInfo passiveSkill = SkillDataManager.Instance.skillDic[(int)pet.Data.passiveSkill];
                    statLab.text = StatTypeExtensions.ToString(passiveSkill.buffType);
                    valueLab.text = string.Format("{0:0.0}", passiveSkill.curDamage * 100f);
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }

            private void SetReputationBuff()
            {
                typeLab.text = "명성 버프";
                Reputation reputation = ReputationDataHelper.Instance.GetReputation((int)GameDataManager.Instance.userInfo.ReputationID);
                // A null reputation for the stored ReputationID hides the row. Otherwise the stat
                // name combines the reputation type and the buff type.
                if (reputation != null)
                {
                    statLab.text = StatTypeExtensions.ToString(reputation.reputationType, reputation.buffType);
                    valueLab.text = string.Format("{0:0.0}", reputation.GetBuffValue() * 100f);
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }

            private void SetClassTeamBuff()
            {
                typeLab.text = "팀직업 버프";

                // A classBuff of 0 means there is no class team buff, and the row is hidden. Any
                // other value is a key into teamBuffDic, and curBuffValue is shown as stored,
                // without the times-100 scaling used by the rows above.
                if (TeamBuffDataHelper.Instance.classBuff != 0)
                {
                    TeamBuff teamBuff = TeamBuffDataHelper.Instance.teamBuffDic[TeamBuffDataHelper.Instance.classBuff];
                    statLab.text = StatTypeExtensions.ToString(teamBuff.buffType);
                    valueLab.text = teamBuff.curBuffValue.ToString();
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }

            private void SetElementTeamBuff()
            {
                typeLab.text = "팀속성 버프";

                // Same rule as the class row, keyed by atrributeBuff instead.
                if (TeamBuffDataHelper.Instance.atrributeBuff != 0)
                {
                    TeamBuff teamBuff = TeamBuffDataHelper.Instance.teamBuffDic[TeamBuffDataHelper.Instance.atrributeBuff];
                    statLab.text = StatTypeExtensions.ToString(teamBuff.buffType);
                    valueLab.text = teamBuff.curBuffValue.ToString();
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }

            private void SetGuildBuff()
            {
                typeLab.text = "길드 버프";

                // Shown only when the user has a guild. The stat is fixed to Hp, and the value is
                // the GUILD_MAX_LEVEL basis entry read with the guild level.
                if (GuildData.Instance.hasGuild)
                {
                    int guildLvl = GuildData.Instance.guildInfoData.level;
                    statLab.text = Globals.ToStringForBuffSkill(BuffSkillType.Hp);
                    valueLab.text = ((Script.Data.Enum.BasisType.GUILD_MAX_LEVEL).GetInt(guildLvl)).ToString();
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }

            private void SetFriendShipBuff(FriendType ft)
            {
                // Each friendship kind has a fixed label and a fixed stat: couple shows Att, best
                // friend Hp, Mento Dex and competition Hit.
                switch (ft)
                {
                    case FriendType.Couple:
                        typeLab.text = "커플 버프";
                        statLab.text = Globals.ToStringForBuffSkill(BuffSkillType.Att);
                        break;
                    case FriendType.BestFriend:
                        typeLab.text = "절친 버프";
                        statLab.text = Globals.ToStringForBuffSkill(BuffSkillType.Hp);
                        break;
                    case FriendType.Mento:
                        typeLab.text = "멘토 버프";
                        statLab.text = Globals.ToStringForBuffSkill(BuffSkillType.Dex);
                        break;
                    case FriendType.Competition:
                        typeLab.text = "경쟁자 버프";
                        statLab.text = Globals.ToStringForBuffSkill(BuffSkillType.Hit);
                        break;
                }

                // The labels are written even when no special friend of this kind exists, but the
                // row is then hidden. Only a present entry shows its buff value, with one decimal.
                if (FriendShipDataHelper.Instance.specialFriend.ContainsKey(ft))
                {
                    valueLab.text = string.Format("{0:0.0}", FriendShipDataHelper.Instance.GetSpecailFriendBuff(ft));
                    slotObj.SetActive(true);
                }
                else
                    slotObj.SetActive(false);
            }
        }


        /// <summary>
        /// 버프 슬롯 목록
        /// </summary>
        private CollectionBuffHelper[] collectionBuff = new CollectionBuffHelper[6];
        /// <summary>
        /// Must equal both the number of cases in SystemBuffHelper.Invalidate and the number of
        /// numbered children under SystemBuff/Grid.
        /// </summary>
        private readonly int _systemBuffCnt = 10; // 시스템에서 관리하는 버프 갯수
        private SystemBuffHelper[] systemBuff;
        private UIGrid systemBuffGrid;

        /// <summary>
        /// Makes Init build the helpers only once, on the first Invalidate, however often
        /// Invalidate runs afterwards.
        /// </summary>
        private bool _init;
        
        private void Init()
        {
            if (_init) return;
            _init = true;

            Transform thisTransform = transform;
            for (int i = 0; i < 6; ++i)
            {
                collectionBuff[i] = new CollectionBuffHelper();
                collectionBuff[i].Init(thisTransform.Find(string.Format("CollectionBuff/Grid/{0}", i)));
            }

            systemBuff = new SystemBuffHelper[_systemBuffCnt];
            for (int i = 0; i < _systemBuffCnt; ++i)
            {
                systemBuff[i] = new SystemBuffHelper();
                systemBuff[i].Init(thisTransform.Find(string.Format("SystemBuff/Grid/{0}", i)));
            }

            systemBuffGrid = thisTransform.Find("SystemBuff/Grid").GetComponent<UIGrid>();
        }

        /// <summary>
        /// 도감, 시스템 버프 정보 갱신
        /// </summary>
        public void Invalidate()
        {
            Init();
            for (int i = 0; i < 6; ++i)
            {
                collectionBuff[i].Invaildate(i);
            }
            for (int i = 0; i < _systemBuffCnt; ++i)
            {
                systemBuff[i].Invalidate(i);
            }
            // The grid is re-enabled and repositioned after the rows change their visibility, so
            // its layout is redone for the current rows.
            systemBuffGrid.enabled = true;
            systemBuffGrid.Reposition();
        }
    }
}
