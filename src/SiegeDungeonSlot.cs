/*
 * Drives one siege dungeon entry, using the dungeon selected by dungeonIndex. Invalidate fills in
 * the name, ticket cost, up to three rewards and a lock mask. The enter button checks the leader
 * hero's fight point before asking the server to start matching. Init runs lazily from Invalidate,
 * so Invalidate must run before RewardButtonClick, which relies on the cached reward object. On a
 * successful match reply, the game type and dungeon are stored on GameManager and the window's
 * matching popup opens.
 */
using UnityEngine;
using static Protocol;
using UI.Helper;

public class SiegeDungeonSlot : MonoBehaviour
{
    public int dungeonIndex;
    public int dungeonLevel;

    private UILabel nameLab;
    private UISliderExtention gaugeSli;
    private UILabel gaugeLab;
    private UILabel enterCostLab;

    private GameObject rewardObj;
    /// <summary>
    /// Fixed at three entries, matching the three child icons Init looks up and the three reward
    /// entries Invalidate reads.
    /// </summary>
    private RewardIconHelper[] rewardHelper = new RewardIconHelper[3];

    private GameObject maskObj;
    private UILabel maskLab;

    private LocalizeHelper localHelper;
    private bool init = false;
    private void Init()
    {
        if (init)
        {
            return;
        }
        init = true;
        Transform baseWindow = transform;
        nameLab = baseWindow.Find("Back/Name").GetComponent<UILabel>();
        gaugeSli = baseWindow.Find("Back/Gauge/Bar").GetComponent<UISliderExtention>();
        gaugeLab = baseWindow.Find("Back/Gauge/Label").GetComponent<UILabel>();
        enterCostLab = baseWindow.Find("EnterButton/Cost").GetComponent<UILabel>();

        rewardObj = baseWindow.Find("Back/Reward").gameObject;
        maskObj = baseWindow.Find("Mask").gameObject;
        maskLab = baseWindow.Find("Mask/Label").GetComponent<UILabel>();
        for (int ix = 0; ix < 3; ++ix)
        {
            rewardHelper[ix] = baseWindow.Find(string.Format("Back/Reward/{0}", ix)).GetComponent<RewardIconHelper>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invalidate()
    {
        Init();

        DungeonInfo tempDungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[dungeonIndex];
        nameLab.text = LocalizationData.Instance.GetWord(tempDungeonInfo.ID);
        enterCostLab.text = string.Format("x{0}", tempDungeonInfo.Ticket);

        // Only reward group 0 of the dungeon is shown; a rewardId of 0 marks an empty entry and
        // hides its icon.
        Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Dungeon, tempDungeonInfo.ID, 0);
        for (int ix = 0; ix < 3; ++ix)
        {
            if (reward.rewardData[ix].rewardId != 0)
            {
                rewardHelper[ix].gameObject.SetActive(true);
                rewardHelper[ix].Invalidate(reward.rewardData[ix], 0);
            }
            else
            {
                rewardHelper[ix].gameObject.SetActive(false);
            }
        }

        maskLab.text = string.Format(localHelper.GetWord(0), GetStageLimit().GetStageName());
        // The mask covers the slot while the required stage for this dungeon is above the user's
        // CurrentMaxStage; for example, a limit of 30 with CurrentMaxStage 25 shows it, and a
        // CurrentMaxStage of 30 hides it.
        maskObj.SetActive(GetStageLimit() > GameDataManager.Instance.userInfo.CurrentMaxStage);
    }

    private int GetStageLimit()
    {
        return Script.Data.Enum.BasisType.CONTENTS_OPEN_LEVEL.GetInt(dungeonIndex);
    }

    private int GetFightPointLimit()
    {
        return Script.Data.Enum.BasisType.SIEGE_OPEN_FIGHTPOINT.GetInt(dungeonIndex);
    }

    public void RewardButtonClick()
    {
        rewardObj.SetActive(!rewardObj.activeSelf);
    }

    public void EnterButtonClick()
    {
        // A leader whose fight point, truncated to int, is below the required value gets the limit
        // popup with the required amount, and no request is sent.
        if ((int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).FightPoint < GetFightPointLimit())
        {
            BaseUIManager<SiegeUIManager>.Instance.siegeWindow.fightPointPopup.ShowPopup(GetFightPointLimit());
            return;
        }
        NetworkManager.OnSFSEvent tempMethod = (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                GameManager.Instance.GameType = Script.Data.Enum.E_GameType.Dungeon;
                GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[dungeonIndex];
                BaseUIManager<SiegeUIManager>.Instance.siegeWindow.matchingPopup.ShowPopup();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        };

        Sfs2X.Entities.Data.SFSObject sendData = Sfs2X.Entities.Data.SFSObject.NewInstance();
        // Request keys "1" and "2" carry the dungeon index and the leader hero's ID.
        sendData.PutInt("1", dungeonIndex);
        sendData.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID);
        
        Protocol.SiegeMatch.Send(sendData, tempMethod);
    }
}
