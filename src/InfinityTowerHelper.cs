/*
 * Drives one floor entry in the infinite tower list. Init turns the zero-based list index into a
 * one-based floor id, looks up that floor's dungeon, and fills the title, the three reward icons,
 * the clear mark and any fight point requirement. The static infinitySelectId is shared by every
 * entry, so a rebuilt list checks only the toggle of the selected floor. SelectButton updates that
 * shared id and passes the dungeon to the tower window. StartButtonClick destroys the town UI,
 * stores the dungeon on GameManager and loads its map.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class InfinityTowerHelper : MonoBehaviour
{
    bool isAwake = false;

    DungeonInfo dungeonInfo;

    GameObject clearObj;
    UILabel level;
    UIToggle toggle;
    UI.Helper.RewardIconHelper[] rewardHelper = new UI.Helper.RewardIconHelper[3];
    UILabel fightPointLab;

    int curIndex;

    public static int infinitySelectId = 1;

    LocalizeHelper localHelper;

    /// <summary>
    /// Init can call Awake before Unity does, so the isAwake flag keeps the child lookups and
    /// localization from running twice.
    /// </summary>
    void Awake()
    {
        if (isAwake)
        {
            return;
        }

        isAwake = true;

        clearObj = transform.Find("Clear").gameObject;
        level = transform.Find("Title/Label").GetComponent<UILabel>();
        toggle = transform.Find("Toggle").GetComponent<UIToggle>();

        for (int i = 0; i < 3; i++)
        {
            rewardHelper[i] = transform.Find(string.Format("Reward{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
        }

        fightPointLab = transform.Find("Title/FightPoint").GetComponent<UILabel>();

        clearObj.SetActive(false);
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Init(int index, int curLevel)
    {
        if (!isAwake)
        {
            Awake();
        }

        // Index 0 becomes floor 1, which is the key used in dungeonInfiniteDic and in the title
        // format.
        curIndex = index + 1;
        dungeonInfo = DungeonDataHelper.Instance.dungeonInfiniteDic[curIndex];
        level.text = string.Format(localHelper.GetWord(0), curIndex);
        toggle.Set(InfinityTowerHelper.infinitySelectId == curIndex);
        Invalidate_Reward();

        // Entries below curLevel show the clear mark; with curLevel 3, indices 0 to 2 (floors 1 to
        // 3) are marked.
        clearObj.SetActive(index < curLevel);


        if (dungeonInfo.limitFightPoint > 0)
        {
            fightPointLab.text = string.Format("[FF7F00]{0}[-] [FFD400]{1}[-]", localHelper.GetWord(1), dungeonInfo.limitFightPoint);
        }
        else
        {
            fightPointLab.text = string.Empty;
        }
    }

    void Invalidate_Reward()
    {
        // Icons 0 and 1 show the first two entries of reward group 0, and icon 2 shows the first
        // entry of reward group 1.
        Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.InfinityTower, dungeonInfo.ID, 0);
        rewardHelper[0].Invalidate(reward.rewardData[0], 0);
        rewardHelper[1].Invalidate(reward.rewardData[1], 0);

        Reward reward1 = RewardDataHelper.Instance.GetReward(RewardCategoryType.InfinityTower, dungeonInfo.ID, 1);
        rewardHelper[2].Invalidate(reward1.rewardData[0], 0);
    }

    public void SelectButton()
    {
        // Returns early when this floor is already selected, so the tower info is not pushed
        // again.
        if (this.toggle.value)
        {
            return;
        }

        InfinityTowerHelper.infinitySelectId = this.curIndex;
        this.toggle.Set(true);

        InfinityUIManager.Instance.infinityWindow.SetTowerInfo(this.dungeonInfo);
    }

    public void StartButtonClick()
    {
        UnityEngine.Object.Destroy(TownUIManager.Instance.gameObject);

        GameManager.Instance.dungeonInfo = dungeonInfo;
        // Group is one-based while MonsterGroupType.index is zero-based, so Group 1 becomes index
        // 0.
        MonsterGroupType.index = dungeonInfo.Group - 1;
        LoadingManager.Load(dungeonInfo.Map);
    }
}
