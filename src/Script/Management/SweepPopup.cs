using System.Collections;
using Script.Data;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Script.Management
{
	// Sweeps a three-star stage one or five times with sweep tickets and shows each run's rewards
	// row by row.
	public class SweepPopup : MonoBehaviour
	{
		/// <summary>
		/// One row per run, up to five, found under the children Grid/0 to Grid/4.
		/// </summary>
		private SweepSlotHelper[] slotHelper = new SweepSlotHelper[5];
		private bool isInit;

		private void Init()
		{
			if (isInit)
				return;
			isInit = true;

			for (int i = 0; i < slotHelper.Length; i++)
				slotHelper[i] = transform.Find(string.Format("Grid/{0}", i)).GetComponent<SweepSlotHelper>();
		}

		// The reply holds "1" one entry per run, each with its rewards under "1", and "2" the
		// changed goods.
		public void ShowPopup(Stage data, int count)
		{
			Init();

			ISFSObject sendData = SFSObject.NewInstance();
			sendData.PutInt("1", data.ID);
			// count is sent as a byte; the class comment puts it at one or five.
			sendData.PutByte("2", (byte)count);
			Protocol.ConquerStage.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (!isSuccess)
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
					return;
				}

				GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("2"));
				// The changed goods are applied before any row is drawn.
				updateData.Renew();

				// The clear count rises by the runs asked for, not by the number of entries
				// returned.
				data.ClearNum += count;

				NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
				NonCreateSingleton<GameManager>.Instance.AddUI(Hide);
				gameObject.SetActive(true);

				ISFSArray runs = sfsObject.GetSFSArray("1");
				for (int i = 0; i < slotHelper.Length; i++)
				{
					// Rows past the returned run count are hidden.
					slotHelper[i].gameObject.SetActive(i < runs.Count);
					if (i >= runs.Count)
						continue;

					slotHelper[i].Invalidate(i + 1, EventData.GetRewards(runs.GetSFSObject(i).GetSFSArray("1")));
				}

				// Rows animate one after another, 0.3 seconds apart; the fifth starts 1.2 seconds
				// after the first.
				StartCoroutine(C_AnimateSlots(runs.Count));
				BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.Invalidate_StageInfo();
			});
		}

		private IEnumerator C_AnimateSlots(int count)
		{
			for (int i = 0; i < count; i++)
			{
				slotHelper[i].AnimateReward();
				yield return new WaitForSeconds(0.3f);
			}
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
