/*
 * Main user info panel. Init caches the labels, the leader hero icon and five spoon sprites.
 * ShowWindow plays the popup sound, activates the panel, localizes it when a LocalizeHelper is
 * present and refreshes everything from GameDataManager and VIPDataHelper. Its buttons switch to
 * UserInfoUIManager's level reward, goods or reputation popups, or leave for the ruby shop.
 */
using UnityEngine;

public class UserInfoWindow : MonoBehaviour {
	
	private UnitIconSlot heroIcon;
	private UILabel userNameLab;
	private UILabel userLevelLab;
	private UILabel nickNameLab;
	private UILabel spoonLab;

	private UISprite[] spoonSpr = new UISprite[5];

    private LocalizeHelper localHelper;

	public void Init () {

		Transform tr = transform;
		heroIcon 		= tr.Find ("Window/Hero").GetComponent<UnitIconSlot> ();
		userNameLab 	= tr.Find ("Window/UserName").GetComponent<UILabel> ();
		userLevelLab	= tr.Find ("Window/UserLevel").GetComponent<UILabel> ();
		nickNameLab 	= tr.Find ("Window/NickName").GetComponent <UILabel> ();
        spoonLab        = tr.Find ("Window/Back/Inner2/Back/Inner4/Label").GetComponent<UILabel>();

        for (int i=0; i<5; ++i) {
			spoonSpr[i] = tr.Find(string.Format("Window/Spoon/{0}",i)).GetComponent<UISprite>();
		}

        localHelper = this.GetComponent<LocalizeHelper>();
    }
	
	public void ShowWindow()
	{
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false);
        gameObject.SetActive (true);
        if (localHelper != null)
        {
            localHelper.Localize();
        }

        Invalidate ();
	}
	
	public void HideWindow()
	{		
		gameObject.SetActive (false);		
       

    }
	
	private void Invalidate()
	{
		// LeaderID is cast to int for the hero lookup. The user name label shows the server
		// account key, while the nickname label shows NicName.
		heroIcon.InvalidateHero (HeroDataHelper.Instance.GetHero ((int)GameDataManager.Instance.userInfo.LeaderID));
		userNameLab.text 	= Globals.ServerAccountKey;
		userLevelLab.text	= GameDataManager.Instance.userInfo.Level.ToString ();
		nickNameLab.text	= GameDataManager.Instance.userInfo.NicName;

		VIP vip = VIPDataHelper.Instance.GetCurVIP ();		
		// Example: VIP level 3 gives the localized word 0 followed by Lv3, and the same level
		// drives the five spoon sprites.
		spoonLab.text 		= string.Format("{0} Lv{1}",localHelper.GetWord(0),vip.level);
		Extensions.SetSpoonSprite (spoonSpr, vip.level);
	}

	public void CloseButtonClick()
	{		
		HideWindow ();
        BaseUIManager<UserInfoUIManager>.Instance.DestoryUI();
	}

	public void LevelRewardButtonClick()
	{
		HideWindow ();
		BaseUIManager<UserInfoUIManager>.Instance.levelupRewardPopup.ShowWindow ();
	}

	public void ChangeReputationButtonClick()
	{
		// Unlike the other buttons, this one leaves the window active, so the reputation popup
		// opens over it.
		BaseUIManager<UserInfoUIManager>.Instance.reputationPopup.ShowWindow ();
	}

	public void GoodsButtonClick()
	{
		HideWindow ();
		BaseUIManager<UserInfoUIManager>.Instance.goodsPopup.ShowWindow ();

	}


	public void GoSpoonButton()
	{
		Extensions.DestroyUIForGoShortcut ();
		BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow (ShopType.Sponser);
	}

}
