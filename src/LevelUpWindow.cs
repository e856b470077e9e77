/*
 * Shows the account level-up popup. The first use caches the seal particle effect, title label and
 * reward slots and localizes them. ShowWindow restarts the effect, writes the level into the
 * title, plays the level-up sound and activates the window. It also fires per-level side effects:
 * a first-time event for levels up to 20, a notice popup at levels 3 and 6, and an achievement
 * unlock from level 5 up. Confirming goes through LevelUpUIManager, which destroys the whole UI
 * rather than hiding it.
 */
using UnityEngine;

public class LevelUpWindow : MonoBehaviour
{
    //Seal Effect
    private ParticleSystemHelper effectHelper;

    //Level Up
    private bool awake;
    private LocalizeHelper localHelper;

    private UILabel titleLab;
    private UIGrid sortGrid;
    private GameObject[] rewardObj = new GameObject[4];
    private UI.Helper.RewardIconHelper[] rewardIcon = new UI.Helper.RewardIconHelper[4];
    private UILabel reputationLab;

    /// <summary>
    /// Describes one reward: the item constructor sets isItem with an index, amount and mail flag,
    /// and the other constructor sets only a reputation index with isItem false.
    /// </summary>
    public class LevelUpReward
    {
        public bool isItem;
        public int itemIndex;
        public int itemAmount;
        public int reputationIndex;
        public bool isMail;

        public LevelUpReward(int _itemIndex, int _itemAmount, bool _isMail = false)
        {
            isItem = true;
            itemIndex = _itemIndex;
            itemAmount = _itemAmount;
            isMail = _isMail;
        }
        public LevelUpReward(int _reputationIndex)
        {
            isItem = false;
            reputationIndex = _reputationIndex;
        }
    }

    private void Awake()
    {
        // The awake flag lets Init and ShowWindow call Awake by hand without repeating the lookups
        // when Unity also calls it.
        if (awake)
            return;
        awake = true;

        effectHelper = transform.Find("Window/Effect").GetComponent<ParticleSystemHelper>();
        effectHelper.Init();
        Awake_LevelUp();
    }
    public void Init()
    {
        if (!awake)
            Awake();

        HideWindow();
    }
    public void ShowWindow(int level)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        Awake();

        // Switching the effect off and then on restarts the seal effect on each show.
        effectHelper.gameObject.SetActive(false);
        effectHelper.gameObject.SetActive(true);

        Awake();
        Invalidate_LevelUp(level);

        // Each of levels 1 to 20 sends its own first-time event name; for example, level 7 sends
        // AccountLv7.
        if (level <= 20)
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(string.Format("AccountLv{0}", level));

        if (level == 3)
            BaseUIManager<PopupUIManager>.Instance.levelUpNotiPopup.ShowPopup(0);
        else if (level == 6)
            BaseUIManager<PopupUIManager>.Instance.levelUpNotiPopup.ShowPopup(0);

        // This runs at every level of 5 or more, so the same unlock is requested again on each
        // later level-up.
        if(level >= 5)
            NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
    }
    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    //Level Up
    private void Awake_LevelUp()
    {
        Transform tr = transform;
        titleLab = tr.Find("Window/Back_Window/Title/Label").GetComponent<UILabel>();
        sortGrid = tr.Find("Window/Back_Window/Reward").GetComponent<UIGrid>();

        for (int i = 0; i < 4; i++)
        {
            rewardObj[i] = tr.Find(string.Format("Window/Back_Window/Reward/{0}", i)).gameObject;
            // Slots 0 to 2 are reward icons, while slot 3 has only a reputation text label.
            if (i != 3)
                rewardIcon[i] = tr.Find(string.Format("Window/Back_Window/Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
            else
                reputationLab = tr.Find("Window/Back_Window/Reward/3/Label").GetComponent<UILabel>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }
    private void Invalidate_LevelUp(int level)
    {
        // Variable word 0 follows the coloured level; level 12, for example, gives
        // "[fff000]Lv.12[-] " plus that word. GetWord returns an empty string when no word 0 is
        // configured.
        titleLab.text = string.Format("[fff000]Lv.{0}[-] {1}", level, localHelper.GetWord(0));

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_SystemLevelUp");

        gameObject.SetActive(true);
    }

    public void ConfiremButtonClick()
    {
        CloseEvent();
    }

    private void CloseEvent()
    {
        // Closing destroys the manager's GameObject and clears its instance, so the next level-up
        // needs a fresh UI.
        LevelUpUIManager.Instance.DestroyUI();
    }
}
