/*
 * Root of the user info UI. Init finds the main window and four popups by child name, initializes
 * all of them except the nickname popup, and registers DestoryEvent with GameManager. Closing any
 * part calls DestoryUI, which goes through GameManager.BackUI.
 */
using UnityEngine;
using UI.UserInfo;

public class UserInfoUIManager : BaseUIManager<UserInfoUIManager>, IBaseUI {

	public UserInfoWindow userInfoWindow;
    public NicknameChangePopup nicknameChangePopup;
    public LevelupRewardPopup levelupRewardPopup;
	public ReputationPopup reputationPopup;
	public GoodsPopup goodsPopup;

	public void Init()
	{

		userInfoWindow = transform.Find ("UserInfoWindow").GetComponent<UserInfoWindow> ();
        nicknameChangePopup = transform.Find("NicknameChangePopup").GetComponent<NicknameChangePopup>();
        levelupRewardPopup = transform.Find("LevelupRewardPopup").GetComponent<LevelupRewardPopup>();
		reputationPopup = transform.Find("ReputationPopup").GetComponent<ReputationPopup>();
		goodsPopup = transform.Find("GoodsPopup").GetComponent<GoodsPopup>();

        userInfoWindow.Init();
		reputationPopup.Init ();
        levelupRewardPopup.Init();
		goodsPopup.Init ();

        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent, false);
    }

    public void DestoryUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void DestoryEvent()
    {
        // Clearing _instance before destroying keeps the singleton field from referring to the
        // destroyed manager.
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        // Forwards the explicit interface member to the class's own DestroyForNextScene.
        DestroyForNextScene();
    }
}
