using Script.Data;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

namespace SimpleQuest
{
	// The world map's chapter star gauge and its three star rewards; a reward can be taken once the
	// chapter's stars reach its count.
	public class StarRewardSlot : MonoBehaviour
	{
		private bool isInit;
		private UILabel starLab;
		private UISlider starSdr;
		private RewardIconHelper[] rewardHelper = new RewardIconHelper[3];
		private UILabel[] needStarLab = new UILabel[3];
		private GameObject[] getBtnObj = new GameObject[3];
		private WorldMap[] worldMaps = new WorldMap[3];
		private int mapID;
		private BalanceType balance;

		private void Init()
		{
			if (isInit)
				return;
			isInit = true;

			Transform t = transform;
			starLab = t.Find("Star/Label").GetComponent<UILabel>();
			starSdr = t.Find("Gauge").GetComponent<UISlider>();
			for (int i = 0; i < 3; i++)
			{
				rewardHelper[i] = t.Find(string.Format("Reward{0}", i)).GetComponent<RewardIconHelper>();
				needStarLab[i] = t.Find(string.Format("Reward{0}/Star", i)).GetComponent<UILabel>();
				getBtnObj[i] = t.Find(string.Format("Reward{0}/GetButton", i)).gameObject;
			}
		}

		// mapID is the zero-based chapter; the last tier's star count fills the gauge.
		public void Invalidate(int mapID, BalanceType balance)
		{
			Init();
			this.mapID = mapID;
			this.balance = balance;

			int star = StageDataHelper.Instance.GetTotalStarByChapter(balance, mapID + 1);
			for (int i = 0; i < 3; i++)
			{
				worldMaps[i] = WorldMapDataHelper.Instance.GetWorldMapInfo(balance, mapID + 1, i);
				rewardHelper[i].Invalidate(worldMaps[i].reward);
				rewardHelper[i].Invalidate_Mask(worldMaps[i].isGetItem);
				needStarLab[i].text = worldMaps[i].getStar.ToString();
				getBtnObj[i].SetActive(!worldMaps[i].isGetItem && star >= worldMaps[i].getStar);
			}

			int maxStar = worldMaps[2].getStar;
			starLab.text = string.Format("{0}/{1}", star, maxStar);
			starSdr.value = Mathf.Clamp01((float)star / maxStar);
		}

		// _index is the tier (0 to 2) whose GetButton was pressed; 99 names the tier by its row id, and
		// the reply's "1" is the reward paid.
		public void GetButtonClick(string _index)
		{
			WorldMap worldMap = worldMaps[int.Parse(_index)];
			ISFSObject sendData = SFSObject.NewInstance();
			sendData.PutInt("1", worldMap.id);
			Protocol.GetChpaterClearReward.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (!isSuccess)
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
					return;
				}

				GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"));
				data.Renew();
				data.ShowRewardPopup();
				worldMap.isGetItem = true;
				Invalidate(mapID, balance);
			});
		}
	}
}
