/*
 * Shows a fixed ten-row list of guild levels and their buff values, built from GuildBuffHelper
 * rows through the list view callbacks.
 */
using UnityEngine;
using Script.Data.Enum;

public class GuildBuffWindow : MonoBehaviour
{
	#region FIELD
	private bool awake;
	private LocalizeHelper localHelper;
	
	public CUIListView buffListView;
	#endregion
	
	#region MONOBEHAVIOUR_METHOD
	private void Awake()
	{
		awake = true;
		Awake_GuildBuff();
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}	
	#endregion
	
	#region CUSTOM_METHOD
	public void Init()
	{
		if(!awake) { Awake(); }	
		HideWindow();
	}
	
	// 창(자식 오브젝트) 보여줌
	public void ShowWindow()
	{
		gameObject.SetActive(true);
		
		buffListView.Init();
		
		// Row i shows level i + 1, so level - 1 is the current level's row: for level 7 the focus
		// goes to row 6, while levels up to 5 leave the default position.
		if(GuildData.Instance.guildInfoData.level > 5) {
			buffListView.SetFocus(GuildData.Instance.guildInfoData.level - 1);
		}
	}
	
	// 창(자식 오브젝트) 숨김
	public void HideWindow()
	{
		gameObject.SetActive(false);
	}
	#endregion
	
	#region TOP_BUTTON_ACTION
	// 창 닫기 버튼 이벤트
	public void CloseButtonClick()
	{
		HideWindow();
	}
	
	// 창 설명 버튼 이벤트
	public void HelpButtonClick()
	{
	}
	#endregion
	
	#region BUFF_ACTION
	// 버프 초기화
	private void Awake_GuildBuff()
	{
		buffListView.OnUpdateItem = OnUpdateItem;
		buffListView.OnGetItemCount = OnGetItemCount;
	}
	
	// 버프 리스트
	public void OnUpdateItem(int index, GameObject go)
	{
		GuildBuffHelper helper = go.GetComponent<GuildBuffHelper>();
		// Row index 0 is shown as level 1 with GUILD_MAX_LEVEL looked up at level 1, and even
		// indices turn on the slot background.
		helper.Init(index + 1, BasisType.GUILD_MAX_LEVEL.GetInt(index + 1), index % 2 == 0);
	}
	
	// UI 버프 리스트 갯수 반환
	public int OnGetItemCount()
	{
		return 10;
	}
	#endregion
}
