/*
 * Shows sponsor rewards for one selected level, with levels grouped into five-level grades that
 * the arrows cycle through. Invalidate splits the level into a grade and a tab position, relabels
 * the tabs, loads that level's special and daily rewards, and sets the two button masks from the
 * player's VIP level and claim state. Tab and arrow buttons change the level and then have the
 * ruby shop window redraw its gauge, which reads _selectedLevel. The reward buttons send a server
 * request and, on success, apply the update, record the claim and redraw.
 */
using UnityEngine;
using UI.Helper;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

namespace UI.Shop
{
    public class SponserSlot : MonoBehaviour
    {
        //==================================================
        // enum, struct

        //==================================================
        // delegate, event

        //==================================================
        // public

        public int _selectedLevel
        { get; set; }

        //==================================================
        // private

        #region member
        UILabel levelLab;
        UILabel nextLab;
        UISliderExtention gaugeSli;
        UILabel progressLab;
        UILabel leftLab;
        UILabel centerLab;
        UILabel rightLab;

        GameObject specialButtonMask;
        GameObject dailyButtonMask;
        #endregion

        bool _init;
        /// <summary>
        /// grade is the zero-based block of five levels, and count is the one-based position inside
        /// it.
        /// </summary>
        int grade;
        int count;
        int heroCount;

        SponsorBonusSlot[] bonusSlot = new SponsorBonusSlot[2];
        TabButtonHelper[] tabButton = new TabButtonHelper[6];
        RewardIconHelper[] specialReward = new RewardIconHelper[4];
        RewardIconHelper[] dailyReward = new RewardIconHelper[2];
        UILabel[] specialDesc = new UILabel[4];
        UILabel[] dailyDesc = new UILabel[2];
        string[] gradeName = new string[4];
        /// <summary>
        /// First level of each grade, used by the arrow buttons to jump to a grade's first tab.
        /// </summary>
        int[] gradeLevel = new int[] {1, 6, 11, 16 };
        LocalizeHelper localHelper;
        //==================================================
        // MonoBehaviour Event

        //==================================================
        // as member func

        void Init()
        {
            if (_init) { return; }
            _init = true;

            var tr = transform;
            for (int i = 0; i < 5; i++)
            {
                tabButton[i] = tr.Find(string.Format("SpoonTab/{0}", i)).GetComponent<TabButtonHelper>();
            }

            leftLab = tr.Find("Left").GetComponent<UILabel>();
            centerLab = tr.Find("Center").GetComponent<UILabel>();
            rightLab = tr.Find("Right").GetComponent<UILabel>();

            for (int i = 0; i < 4; i++)
            {
                specialReward[i] = tr.Find(string.Format("SpecialReward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
                specialDesc[i] = tr.Find(string.Format("SpecialReward/Desc{0}", i)).GetComponent<UILabel>();
            }

            for (int i = 0; i < 2; i++)
            {
                dailyReward[i] = tr.Find(string.Format("DailyReward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
                dailyDesc[i] = tr.Find(string.Format("DailyReward/Desc{0}", i)).GetComponent<UILabel>();
            }

            specialButtonMask = tr.Find("SpecialReward/Button/Mask").gameObject;
            dailyButtonMask = tr.Find("DailyReward/Button/Mask").gameObject;

            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();

            for (int i = 0; i < 4; i++)
            {
                // Builds range labels, e.g. i = 1 covers levels 6 to 10 and i = 3 covers 16 to 20.
                gradeName[i] = string.Format("{0} Lv.{1} ~ {0} Lv.{2}", localHelper.GetWord(0), i * 5 + 1, i * 5 + 5);
            }
        }

        public void Invalidate(int level)
        {
            Init();

            // Level 0 is treated as 1 so the grade arithmetic below never goes negative.
            if (level == 0) { level = 1; }
            _selectedLevel = level;
            // Level 7 gives grade 1 and count 2; level 10 gives grade 2 and count 0, corrected to
            // grade 1 and count 5, so multiples of five stay on the last tab of their own grade.
            grade = level / 5;
            count = level % 5;
            if (count == 0)
            {
                grade--;
                count = 5;
            }

            // Tab i stands for level grade*5 + i + 1, and only the selected level's tab is
            // enabled; for level 7 the tabs read 6 to 10 and the second is active.
            for (int i = 0; i < 5; i++)
            {
                tabButton[i].Enable(i == count - 1);
                tabButton[i].SetSpoonSpr(grade * 5 + (i + 1));
                tabButton[i].ChangeTabName(string.Format("{0}Lv.{1}", localHelper.GetWord(0), grade * 5 + (i + 1)));
            }


            // The special reward record needs at least four entries and the daily one at least
            // two; each description is the localized word for the reward's id.
            var specialSelectReward = RewardDataHelper.Instance.GetReward(RewardCategoryType.VIPAchieve, level, 0);
            for (int i = 0; i < 4; i++)
            {
                specialReward[i].Invalidate(specialSelectReward.rewardData[i], 0);
                specialDesc[i].text = LocalizationData.Instance.GetWord(specialSelectReward.rewardData[i].RewardId);
            }

            var dailySelectReward = RewardDataHelper.Instance.GetReward(RewardCategoryType.VIPDaily, level, 0);
            for (int i = 0; i < 2; i++)
            {
                dailyReward[i].Invalidate(dailySelectReward.rewardData[i], 0);
                dailyDesc[i].text = LocalizationData.Instance.GetWord(dailySelectReward.rewardData[i].RewardId);
            }


            var vip = VIPDataHelper.Instance.GetCurVIP();
            // The special mask is shown when the selected level is above the player's or its
            // reward is already claimed. The daily mask is hidden only when the selected level
            // equals the player's and today's reward is unclaimed.
            if (vip.level >= level)
            {
                if (NonCreateSingleton<GameManager>.Instance.IsCompleteSpoonReward(level))
                {
                    specialButtonMask.SetActive(true);
                }
                else
                {
                    specialButtonMask.SetActive(false);
                }

                if (vip.level == level)
                {
                    if (NonCreateSingleton<GameManager>.Instance.IsCompleteDailySpoonReward())
                    {
                        dailyButtonMask.SetActive(true);
                    }
                    else
                    {
                        dailyButtonMask.SetActive(false);
                    }
                }
                else
                {
                    dailyButtonMask.SetActive(true);
                }
            }
            else
            {
                dailyButtonMask.SetActive(true);
                specialButtonMask.SetActive(true);
            }
        }

        public void TabButtonClick(string _index)
        {
            var index = int.Parse(_index);
            // Clicking the enabled tab does nothing; otherwise the level becomes grade*5 + index +
            // 1, e.g. index 3 in grade 2 gives level 14.
            if (tabButton[index].IsActive()) { return; }
            Invalidate(grade * 5 + (index + 1));
            // Runs after Invalidate so the gauge reads the new _selectedLevel.
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.InvaileateSpoon();
        }

        public void LeftButton()
        {
            // Left from grade 0 wraps to the last grade, jumping to level 16.
            var g = grade - 1 == -1 ? 3 : grade - 1;
            Invalidate(gradeLevel[g]);
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.InvaileateSpoon();
        }

        public void RightButton()
        {
            // Right from grade 3 wraps to grade 0, jumping to level 1.
            var g = grade + 1 == 4 ? 0 : grade + 1;
            Invalidate(gradeLevel[g]);
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.InvaileateSpoon();
        }

        public void SpecialRewardButton()
        {
            var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.VIPAchieve, _selectedLevel, 0);
            // Returns before any request if the rewards would not fit in the inventory; the level
            // goes to the server as one byte under key "1".
            if (!reward.CheckInvenSpace()) { return; }

            SFSObject parameter = new SFSObject();
            parameter.PutByte("1", (byte)_selectedLevel);
            Protocol.GetSpoonReward.Send(parameter, (isSuccess, sfsObject, code, result) => 
            {
                // On failure nothing changes and the masks stay as they were.
                if (isSuccess)
                {
                    if (_selectedLevel <= 5)
                    {
                        // The analytics event fires only for levels 1 to 5.
                        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(string.Format("GetSpoonLevel{0}Package", _selectedLevel));
                    }

                    // The reply's "1" object holds the update. It is applied and shown as a reward
                    // popup, and then the claim is recorded and Invalidate redraws the masks.
                    var gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    gameUpdateData.Renew(false);
                    gameUpdateData.ShowRewardPopup(false);

                    NonCreateSingleton<GameManager>.Instance.SetCompleteSpoonReward(_selectedLevel);
                    Invalidate(_selectedLevel);
                }
            });
        }

        public void DailyRewardButton()
        {
            // The request carries no parameters; _selectedLevel is used only in the event name and
            // the redraw.
            Protocol.GetSpoonDailyReward.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    if (_selectedLevel <= 5)
                    {
                        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(string.Format("GetSpoonLevel{0}DailyCompensation", _selectedLevel));
                    }

                    var gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    gameUpdateData.Renew(false);
                    gameUpdateData.ShowRewardPopup(false);

                    NonCreateSingleton<GameManager>.Instance.SetCompleteDailySpoonReward(true);
                    Invalidate(_selectedLevel);
                }
            });
        }

        public void GoRubyShop()
        {
            // Switches the shared window to the RubyShop tab through ShowWindow, which also plays
            // the popup sound and requests product data again.
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.RubyShop);
        }
    }
}
