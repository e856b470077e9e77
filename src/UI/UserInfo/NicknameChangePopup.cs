/*
 * Lets the player request a new nickname, subject to a 12-hour cooldown since the last change.
 * ShowPopup chooses between the input panel and a countdown panel. ConfirmButtonClick validates
 * the typed name locally and only then sends it through Protocol.UserNameChange. Cancel returns to
 * the user info window, while Close tears down the whole user info UI.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace UI.UserInfo{
	public class NicknameChangePopup : MonoBehaviour {

		public UIInput		nameInp;

		private GameObject onObj;
		private GameObject offObj;
		private GameObject maskObj;
		private UILabel timerLab;

        private LocalizeHelper localHelper;

        /// <summary>
        /// Children are cached and the text is localized once here in Awake, so UserInfoUIManager
        /// does not need to call an Init on this popup.
        /// </summary>
        private void Awake()
        {
			var trans = transform;
            nameInp = trans.Find("Window/Main/On/Input").GetComponent<UIInput>();
            onObj = trans.Find("Window/Main/On").gameObject;
            offObj = trans.Find("Window/Main/Off").gameObject;
            maskObj = trans.Find("Window/Button/ConfirmButton/Mask").gameObject;
            timerLab = trans.Find("Window/Main/Off/Label").GetComponent<UILabel>();
            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

		
		public void ShowPopup()
		{
            NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false);
			gameObject.SetActive (true);
            var now = DateTime.Now;
            var timer = GameDataManager.Instance.userInfo.LastNameChangeDate.AddHours(12d);
            // Example: a last change at 10:00 and a current time of 15:30 give a timer of 22:00
            // and a leftTime of 6h30m. This is shown as 6 and 30 with the localized hour and
            // minute words, and seconds are dropped.
            if (now < timer)
            {

                TimeSpan leftTime = timer - now;
                timerLab.text = string.Format("{0} : {1}{2} {3}{4}", LocalizationData.Instance.GetWord(90233), leftTime.Hours,
                    LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR), leftTime.Minutes, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
                onObj.SetActive(false);
                offObj.SetActive(true);
            }
            else
            {
                onObj.SetActive(true);
                offObj.SetActive(false);
            }
		}

		public void HidePopup()
		{
			gameObject.SetActive (false);
		}

		public void CloseButtonClick()
		{		
			HidePopup ();
			BaseUIManager<UserInfoUIManager>.Instance.DestoryUI();
		}
		
		public void CancelButtonClick()
		{		
			HidePopup ();
			BaseUIManager<UserInfoUIManager>.Instance.userInfoWindow.ShowWindow();
		}

		public void ConfirmButtonClick()
		{
            // Checks run in order, and the first failure returns without sending: an unchanged
            // name, a bad word, disallowed characters, then a length outside 2 to 12.
            if (GameDataManager.Instance.userInfo.NicName.Equals(nameInp.value))
            {
                return;
            }
            else if (BadwordData.Instance.IsBadWord(nameInp.value))
            {
                return;
            }

            else if (!nameInp.value.IsCanLanguage())
            {
                Debug.LogError("특문 및 공백이 포함되어있음");
                return;
            }
            else if (!nameInp.value.IsRangeString(2, 12))
            {
                Debug.LogError("글자 범위 벗어남");
                return;
            }

    
			SFSObject sfsData = SFSObject.NewInstance ();
			sfsData.PutUtfString("26", nameInp.value);
			Protocol.UserNameChange.Send(sfsData);
		}
		
		
	}
}
