/*
 * Lists every system level-up reward in a CUIListView. Init wires the view's item and count
 * callbacks. ShowWindow activates and localizes the popup, loads the level list and rebuilds the
 * view, which uses OnGetLevelCount for the size and OnUpdateLevel to fill each slot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI.UserInfo{
	public class LevelupRewardPopup : MonoBehaviour {

		public CUIListView	levelListView;

		private List<SystemLevelUp>		levelList;

        private LocalizeHelper localHelper;

        public void Init()
		{
			levelListView.OnUpdateItem = OnUpdateLevel;
			levelListView.OnGetItemCount = OnGetLevelCount;

            localHelper = this.GetComponent<LocalizeHelper>();
        }
		
		public void ShowWindow()
		{
			gameObject.SetActive (true);
			localHelper.Localize();
			// This must run before Invalidate, because both list callbacks read levelList, which
			// is null until it is loaded.
			LoadListData ();
			Invalidate ();
		}


        public void HideWindow()
		{		
			gameObject.SetActive (false);		
		}

		//읽어드릴 데이터값
		private void LoadListData()
		{
			levelList						= SystemLevelUpData.Instance.GetAllSystemLevelUp ();
		}
		
		//리스트뷰 업데이트
		private void Invalidate()
		{
			levelListView.Init (true);
		}
		
		//항목이 업데이트
		private void OnUpdateLevel(int index, GameObject go)
		{
			LevelupRewardHelper helper = go.GetComponent<LevelupRewardHelper> ();
			helper.RenewSlot (levelList [index]);
		}
		
		//최대개수얻기
		private int OnGetLevelCount()
		{
			return levelList.Count;
		}

		public void CloseButtonClick()
		{		
			HideWindow ();
			BaseUIManager<UserInfoUIManager>.Instance.DestoryUI();
		}

	}

}
