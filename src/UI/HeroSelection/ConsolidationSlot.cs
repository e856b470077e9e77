/*
 * Strengthens a hero by spending upgrade stones of six kinds together with Shekel. The add and
 * subtract buttons change the per-kind counts in addUpgradeStone. StoneInvaildate then rebuilds
 * the pending cost, the combined experience (mixPoint), the before/after strength labels and the
 * gauge from those counts. The confirm button sends the non-zero counts. On success it applies the
 * reply to the hero, clears the counts and, when the strength level changed, shows a before/after
 * stat popup built from a deep copy taken before the update. The counts persist across Invalidate
 * calls and are cleared only by ResetUpgradeStone, by OnDisable or after a successful upgrade.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;


using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace UI.HeroSelection
{
    public class ConsolidationSlot : MonoBehaviour
    {
        /// <summary>
        /// One row of the result popup. The second label takes the value before the upgrade and the
        /// third takes the value after it, both rounded to whole numbers.
        /// </summary>
        public class StatDescSlot
        {
            private UILabel nameLab;
            private UILabel statLab;
            private UILabel plusLab;

            public void Init(Transform t)
            {
                nameLab = t.Find("Name").GetComponent<UILabel>();
                statLab = t.Find("Stat").GetComponent<UILabel>();
                plusLab = t.Find("Plus").GetComponent<UILabel>();
            }

            public void Invalidate(E_StatType stat, float totalValue, float plusValue)
            {
                nameLab.text = StatTypeExtensions.ToString(stat);
                statLab.text = string.Format("{0:0}", totalValue);
                plusLab.text = string.Format("{0:0}", plusValue);
            }
        }

        private UILabel[] upgradeStoneLab = new UILabel[6];
        private UILabel beforeLab;
        private UILabel afterLab;
        private UILabel goldLab;

        private UISlider gaugeSli;
        private UILabel progressLab;

        /// <summary>
        /// Stones picked per kind, indexed 0 to 5. Kind i maps to stone item id
        /// HERO_UPGRADE_STONE.GetInt(i + 1).
        /// </summary>
        private int[] addUpgradeStone = new int[6];
        private System.Action<bool> CallBack;     //돌파 재료 선택 Callback.

        private StatDescSlot[] statDesc = new StatDescSlot[6];
        /// <summary>
        /// Current strength experience plus the experience of the picked stones, kept within 0 to
        /// MaxUpradeExp by StoneInvaildate.
        /// </summary>
        private int mixPoint;
        /// <summary>
        /// Total Shekel cost of the picked stones after the event multiplier.
        /// </summary>
        private int mGold;
        private int[] Gold = new int[5];

        private bool isAddStone;

        private bool _init;
        private LocalizeHelper localHelper;

        private GameObject resultPopupObj;
        private UILabel baseTitleLab;
        private UILabel nextTitleLab;

        private GameObject buttonMaskObj;

        public Hero hero { get; set; }

        EventData HeroEvent;

        private void Init()
        {
            if (_init) return;
            _init = true;

            Transform t = transform;

            beforeLab = t.Find("Bottom/Strength/Before").GetComponent<UILabel>();
            afterLab = t.Find("Bottom/Strength/After").GetComponent<UILabel>();
            goldLab = t.Find("Bottom/Gold/AntiGold").GetComponent<UILabel>();

            gaugeSli = t.Find("Bottom/GaugeBack/Gauge").GetComponent<UISlider>();
            progressLab = t.Find("Bottom/GaugeBack/Progress").GetComponent<UILabel>();

            for (int i = 0; i < 6; i++)
            {
                upgradeStoneLab[i] = t.Find(string.Format("Grid/{0}/Count/Label", i)).GetComponent<UILabel>();
                statDesc[i] = new StatDescSlot();
                statDesc[i].Init(t.Find(string.Format("ResultPopup/StatInfo/{0}", i)));
            }

            resultPopupObj = t.Find("ResultPopup").gameObject;
            baseTitleLab = t.Find("ResultPopup/BaseTitle").GetComponent<UILabel>();
            nextTitleLab = t.Find("ResultPopup/NextTitle").GetComponent<UILabel>();

            buttonMaskObj = t.Find("Bottom/ConsolidationButton/Mask").gameObject;

            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

        /// <summary>
        /// Binds the hero and resets the labels, then StoneInvaildate overwrites them from any
        /// stone counts still pending.
        /// </summary>
        public void Invalidate(Hero mHero)
        {
            Init();

            HeroEvent = EventDataHelper.Instance.GetEventData(GameEventType.Hero_Upgrade);

            hero = mHero;
            beforeLab.text = string.Format("+{0}", mHero.curStrength);
            afterLab.text = string.Format("+{0}", mHero.curStrength);
            goldLab.text = "0";
            gaugeSli.value = ((int)hero.totalStrengthExp).GetStrengthGage();
            progressLab.text = string.Format("{0}%", gaugeSli.value * 100);
            StoneInvaildate();
        }

        /// <summary>
        /// Recomputes every total from scratch on each call, so adding or removing one stone never
        /// drifts. isAddStone ends true if any kind has a count.
        /// </summary>
        private void StoneInvaildate()
        {
            mGold = 0;
            mixPoint = 0;
            isAddStone = false;
            for (int i = 0; i < 6; i++)
            {
                if (addUpgradeStone[i] > 0)
                {
                    // A picked kind shows the owned count followed by the pending amount in red,
                    // such as "12(-3)".
                    upgradeStoneLab[i].text = string.Format("{0}[FF0000](-{1})[-]", ItemDataHelper.Instance.GetItem(BasisType.HERO_UPGRADE_STONE.GetInt(1 + i)), addUpgradeStone[i]);
                    mixPoint += addUpgradeStone[i] * BasisType.HERO_UPGRADE_STONE_EXP.GetInt(BasisType.HERO_UPGRADE_STONE.GetInt(1 + i));

                    int Price = addUpgradeStone[i] * BasisType.HERO_UPGRADE_STONE_USE_PRICE.GetInt((int)hero.curGrade);
                    // Each kind's cost is multiplied by the event factor and truncated separately
                    // before being summed.
                    int CalGold = (int)((Price * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Upgrade)));
                    mGold += CalGold;
                    isAddStone = true;
                }
                else
                {
                    upgradeStoneLab[i].text = ItemDataHelper.Instance.GetItem(BasisType.HERO_UPGRADE_STONE.GetInt(1 + i)).ToString();
                }
            }
            // With nothing picked, the confirm button stays masked.
            buttonMaskObj.SetActive(!isAddStone);

            // For example, a current 150 exp plus stones worth 120 gives 270, unless MaxUpradeExp
            // is lower.
            mixPoint = Mathf.Clamp(mixPoint + (int)hero.totalStrengthExp, 0, hero.MaxUpradeExp);
            goldLab.text = mGold.ToString();
            beforeLab.text = string.Format("+{0}", hero.curStrength);
            // The after level is integer division by the per-level exp for the hero's grade. With
            // 100 exp per level, 270 shows "+2".
            afterLab.text = string.Format("+{0}", mixPoint / BasisType.HERO_UPGRADE_EXP.GetInt((int)hero.curGrade));

            if (mixPoint >= hero.MaxUpradeExp)
            {
                gaugeSli.value = 1f;
            }
            else
            {
                // Below the cap the gauge shows progress inside the current level, so 270 with 100
                // per level gives 0.7, shown as "70%". At the cap it is pinned full.
                gaugeSli.value = ((float)(mixPoint % BasisType.HERO_UPGRADE_EXP.GetInt((int)hero.curGrade))) / (float)BasisType.HERO_UPGRADE_EXP.GetInt((int)hero.curGrade);
            }
            progressLab.text = string.Format("{0:0.#}%", gaugeSli.value * 100);
        }

        public void SelectHeroStuff(Hero mHero, System.Action<bool> callback = null)
        {
            CallBack = callback;
            mGold = 0;
            mGold = (int)(mGold * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Upgrade));
            Debug.Log(string.Format("MixPoint = {0}", mixPoint));

            goldLab.text = mGold.ToString();

            mixPoint = Mathf.Clamp(mixPoint + (int)hero.totalStrengthExp, 0, 500);
            beforeLab.text = string.Format("+{0}", hero.curStrength);
            afterLab.text = string.Format("+{0}", mixPoint / 100);

            gaugeSli.value = mixPoint.GetStrengthGage();
            progressLab.text = string.Format("{0}%", gaugeSli.value * 100);
            Debug.Log(string.Format("result MixPoint = {0}", mixPoint));
        }

        /// <summary>
        /// Does nothing unless at least one stone is picked. Only kinds with a count above zero go
        /// into the array, each as an item id in "1" and a count in "2".
        /// </summary>
        public void ConsolidationHeroButtonClilck()
        {
            if (!isAddStone) return;

            SFSObject sendObj = SFSObject.NewInstance();
            sendObj.PutInt("1", (int)hero.NetID);

            SFSArray stoneArray = new SFSArray();
            for(int i =0; i < 6; i++)
            {
                if(addUpgradeStone[i] > 0)
                {
                    SFSObject tmpObj = new SFSObject();
                    tmpObj.PutInt("1", BasisType.HERO_UPGRADE_STONE.GetInt(i+1));
                    tmpObj.PutInt("2", addUpgradeStone[i]);
                    stoneArray.AddSFSObject(tmpObj);
                }
            }
            sendObj.PutSFSArray("2", stoneArray);

            // Records the fight point before the request so ShowFightPointChange can show the
            // difference after the upgrade.
            GameDataManager.Instance.SaveBeforeFightPoint();

            Protocol.HeroUpgrade.Send(sendObj, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Upgrade");
                    // The copy is taken before any change so the result popup can compare old and
                    // new stats.
                    Hero baseStat = hero.DeepCopy();
                    GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    data.Renew(false);
                    // The new level is worked out from the local mixPoint, while the total exp
                    // comes from the reply. This must run before ResetUpgradeStone, which
                    // recomputes mixPoint from the new total.
                    hero.curStrength = mixPoint / BasisType.HERO_UPGRADE_EXP.GetInt((int)hero.curGrade);
                    hero.totalStrengthExp = sfsObject.GetInt("2");
                    hero.RenewBasicStat();

                    MissionDataHelper.Instance.AddMission(MissionID.StrengthHero, 1);
                    if(hero.curStrength == 5)
                    {
                        MissionDataHelper.Instance.AddMission(MissionID.HeroMaxStrength, 1, true);
                        NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
                    }
                    BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero = hero;

                    if (BaseUIManager<HeroUIManager>.IsInstance)
                        BaseUIManager<HeroUIManager>.Instance.window.HeroRefrash(false);

                    BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invaildate_Protfile();
                    GameDataManager.Instance.ShowFightPointChange();
                    QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroUpgrade);

                    // Clearing the counts here also re-runs StoneInvaildate, so the labels and
                    // gauge start from the upgraded hero.
                    ResetUpgradeStone();

                    // The stat popup opens only outside the UI tutorial and only when the strength
                    // level actually changed. Its rows are filled once the obtain window's
                    // callback runs.
                    if (!Globals.isUITutorial && (int)baseStat.curStrength != (int)hero.curStrength)
                    {
                        BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Upgrade, hero, (int)hero.curGrade, () =>
                        {
                            baseTitleLab.text = string.Format(LocalizationData.Instance.GetWord(110103), baseStat.curStrength);
                            nextTitleLab.text = string.Format(LocalizationData.Instance.GetWord(110103), hero.curStrength);
                            statDesc[0].Invalidate(E_StatType.HP, baseStat.basicHp, hero.basicHp);
                            statDesc[1].Invalidate(E_StatType.Att, baseStat.basicAtt, hero.basicAtt);
                            statDesc[2].Invalidate(E_StatType.Dex, baseStat.basicDex, hero.basicDex);
                            statDesc[3].Invalidate(E_StatType.Hit, baseStat.basicHit, hero.basicHit);
                            statDesc[4].Invalidate(E_StatType.Avoid, baseStat.basicAvoid, hero.basicAvoid);
                            statDesc[5].Invalidate(E_StatType.Speed, baseStat.basicSpeed, hero.basicSpeed);

                            resultPopupObj.SetActive(true);
                        });
                    }

                    if (Globals.isUITutorialWaitObtain)
                    {
                        Globals.isUITutorialWaitObtain = false;
                    }
                }
            });
        }

        /// <summary>
        /// The index string comes from the button and is parsed as the stone kind, 0 to 5. Removing
        /// at zero is ignored.
        /// </summary>
        public void SubUpgradeStone(string index)
        {
            int Num = int.Parse(index);
            if (addUpgradeStone[Num] <= 0) return;

            --addUpgradeStone[Num];
            StoneInvaildate();
        }

        public void AddUpgradeStone(string index)
        {
            int Num = int.Parse(index);
            bool isMax = false;

            AddStone(Num, out isMax);
        }

        /// <summary>
        /// isMax turns true at the first blocking rule: hero already at max strength, mixPoint at
        /// the cap, 999 of this kind picked, no owned stone left beyond those picked, or not enough
        /// Shekel for the current total plus one more stone.
        /// </summary>
        private void AddStone(int num, out bool isMax)
        {
            if (hero.isMaxStrength)
            {
                isMax = true;
                return;
            }

            if (mixPoint >= hero.MaxUpradeExp)
            {
                isMax = true;
                return;
            }

            if (addUpgradeStone[num] == 999)
            {
                isMax = true;
                return;
            }
            if (ItemDataHelper.Instance.GetItem(BasisType.HERO_UPGRADE_STONE.GetInt(1 + num)) <= addUpgradeStone[num])
            {
                isMax = true;
                return;
            }

            // The extra stone's price is truncated on its own, so this check can differ slightly
            // from the per-kind total StoneInvaildate later builds.
            int CalGold = mGold + (int)(BasisType.HERO_UPGRADE_STONE_USE_PRICE.GetInt((int)hero.curGrade) * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Upgrade));
            if (!GameDataManager.Instance.HaveGoodsPointAndShowPopup(GoodsPointType.Shekel, CalGold))
            {
                isMax = true;
                return;
            }

            // The count rises only after every check passes, and the totals are rebuilt at once so
            // the next check sees the new mixPoint and mGold.
            ++addUpgradeStone[num];
            StoneInvaildate();
            isMax = false;
        }

        public void AddMaxUpgradeStone(string index)
        {
            int Num = int.Parse(index);
            bool isMax = false;

            // Adds one stone at a time, up to 999 tries, and stops at the first refusal. A refill
            // therefore halts at whichever limit it reaches first: exp cap, stock, 999 or Shekel.
            for (int i = 0; i < 999; i++)
            {
                AddStone(Num, out isMax);
                if (isMax)
                    break;
            }
        }

        public void ResetUpgradeStone()
        {
            for (int i = 0; i < 6; i++)
                addUpgradeStone[i] = 0;

            StoneInvaildate();
        }

        /// <summary>
        /// Only the counts are cleared here, with no label refresh; the next Invalidate rebuilds
        /// the display through StoneInvaildate.
        /// </summary>
        public void OnDisable()
        {
            for (int i = 0; i < 6; i++)
                addUpgradeStone[i] = 0;
        }

        public void HideResultButton()
        {
            resultPopupObj.SetActive(false);
        }

        public void ItemIconButtonClick(string _index)
        {
            int Num = int.Parse(_index);
            // The button index is zero-based, while the item lookup expects kind + 1.
            BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.HeroUpgradeStone, Num + 1), false);
        }
    }
}
