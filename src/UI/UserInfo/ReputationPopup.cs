/*
 * Shows the sorted reputation list in a CUIListView once reputation data is loaded. ShowWindow
 * hands LoadData a callback that plays the sound, activates the popup, fills the list and
 * localizes it, and it then registers closeEvent with GameManager. CloseButtonClick goes through
 * GameManager.BackUI, and this class hides itself in closeEvent.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using System.Collections.Generic;

namespace UI.UserInfo{
	public class ReputationPopup : MonoBehaviour {

		public CUIListView	reputationListView;

		private List<Reputation>	reputationList;

        private LocalizeHelper localHelper;

        public void Init()
		{
			reputationListView.OnUpdateItem = OnUpdateReputation;
			reputationListView.OnGetItemCount = OnGetReputationCount;

            localHelper = this.GetComponent<LocalizeHelper>();
        }
		
		public void ShowWindow()
		{
            ReputationDataHelper.Instance.LoadData(() =>
            {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false);
                gameObject.SetActive(true);
                RenewWindow();
                localHelper.Localize();
            });

            // This is registered right after LoadData returns, whether or not its callback has run
            // yet.
            NonCreateSingleton<GameManager>.Instance.AddUI(closeEvent, false);
        }

		public void HideWindow()
		{		
			gameObject.SetActive (false);		

        }
		public void RenewWindow()
		{
			LoadListData ();
			Invalidate ();
		}
		//읽어드릴 데이터값
		private void LoadListData()
		{
			reputationList 						= ReputationDataHelper.Instance.GetAllReputationList ();
			// Sorts the returned list in place with the shared ReputationSort comparer, so the
			// indexes passed to OnUpdateReputation follow that order.
			reputationList.Sort(ReputationSort.instance);
		}
		
		//리스트뷰 업데이트
		private void Invalidate()
		{
			reputationListView.Init (true);
		}
		
		//항목이 업데이트
		private void OnUpdateReputation(int index, GameObject go)
		{
			ReputationHelper helper = go.GetComponent<ReputationHelper> ();
			helper.RenewSlot (reputationList [index]);
		}
		
		//최대개수얻기
		private int OnGetReputationCount()
		{
			return reputationList.Count;
		}

		public void CloseButtonClick()
		{
            NonCreateSingleton<GameManager>.Instance.BackUI(true);
        }
        
        private void closeEvent()
        {
            HideWindow();
        }
        
	}

}
