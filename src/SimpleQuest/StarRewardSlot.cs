using Script.Data;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

namespace SimpleQuest
{
	/// <summary>
	/// The world map's chapter star gauge and its three star rewards; a reward can be taken once the
	/// chapter's stars reach its count.
	/// </summary>
	public class StarRewardSlot : MonoBehaviour
	{
		private bool isInit;
		private UILabel starLab;
		private UISlider starSdr;
		private RewardIconHelper[] rewardHelper = new RewardIconHelper[3];
		private UILabel[] needStarLab = new UILabel[3];
		private GameObject[] getBtnObj = new GameObject[3];
		private WorldMap[] worldMaps = new WorldMap[3];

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

		/// <summary>
		/// mapID is the zero-based chapter; the last tier's star count fills the gauge.
		/// </summary>
		public void Invalidate(int mapID, BalanceType balance)
		{
			Init();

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

		/// <summary>
		/// _index is the tier from the button's parameter; the reply's "1" holds the reward.
		/// </summary>
		public void GetRewardButton(string _index)
		{
			WorldMap world = worldMaps[int.Parse(_index)];

			ISFSObject sendData = SFSObject.NewInstance();
			sendData.PutInt("1", world.id);
			Protocol.GetChpaterClearReward.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (isSuccess)
				{
					world.isGetItem = true;
					if (sfsObject.ContainsKey("1"))
					{
						GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"));
						data.Renew();
						data.ShowRewardPopup();
					}
					Invalidate(world.chapter - 1, world.balance);
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
	}
}
