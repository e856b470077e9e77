/*
 * Shows the guild message board as a paged list. Invalidate loads page 0 from the server, NextPage
 * appends later pages, and local writes and deletes edit the same list without reloading. After
 * each reply boardList refers to the list held by GuildData, so inserts and removals here change
 * that shared list too. ViewInit redraws after every local change, and the manager flag decides
 * whether rows render in manager mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class GuildBoardTab : MonoBehaviour
{
	#region FIELD
	private LocalizeHelper localHelper;	
	
	public CUIListView boardListView;
	private const int MaxMessageCount = 100;
	
	private UIInput inputInp;
	
	// 게시판 관리버튼
	private GameObject managerButtonObj;
	
	// 현재 페이지
	private int curPage;
	
	private GameObject managerObj;
	private bool onManager;
	
	private bool isInit;
	
	private List<GuildBoardData> boardList = new List<GuildBoardData>();
	#endregion
	
	private bool isNextPage = true;
	
	#region CUSTOM_METHOD
	public void Init()
	{
		// Init can be called many times, including from Invalidate, but looks up the children and
		// wires the list callbacks only once.
		if(isInit) { return; }
		isInit = true;
		
		inputInp = transform.Find("Input").GetComponent<UIInput>();
		
		managerButtonObj = transform.Find("ManagerButton").gameObject;
		
		managerObj = transform.Find("Manager").gameObject;
		
		boardListView.OnUpdateItem = OnUpdateBoard;
		boardListView.OnGetItemCount = OnGetBoardCount;
		
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	
	// 창(자식 오브젝트) 숨김
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void OnUpdateBoard(int index, GameObject go)
	{
		BoardHelper helper = go.GetComponent<BoardHelper>();
		// Only the last row gets a true flag, and only while the server reports more pages: with
		// 10 rows and isNextPage true, row 9 gets true and rows 0 to 8 get false.
		helper.Init(boardList[index], (isNextPage ? index == boardList.Count - 1 : false), onManager);
	}
	
	// UI 게시물 리스트 갯수 반환
	public int OnGetBoardCount()
	{
		return boardList.Count;
	}
	
	// 게시판 갱신
	public void Invalidate()
	{
		Init();
		gameObject.SetActive(true);
		
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		
		managerButtonObj.SetActive(GuildData.Instance.guildInfoData.isMaster);
		managerObj.SetActive(onManager);
		// A reload always starts from page 0 and passes true to SetGuildBoardInfo, where NextPage
		// passes false.
		curPage = 0;
		
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("1", curPage);
		
		Protocol.GetGuildBoardList.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				// A zero byte under key "2" means there are no further pages, which also stops
				// NextPage from sending.
				isNextPage = sfsObj.GetByte("2") == 0 ? false : true;
				GuildData.Instance.SetGuildBoardInfo(sfsObj.GetSFSArray("1"), true);
				boardList = GuildData.Instance.guildBoardData;
				boardListView.Init();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 다음 페이지
	public void NextPage()
	{
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}

		if(!isNextPage) {
			return;
		}
		
		// The page number is advanced only once the request succeeds.
		int nextPage = curPage + 1;
		
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("1", nextPage);
		
		Protocol.GetGuildBoardList.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				curPage = nextPage;
				isNextPage = sfsObj.GetByte("2") == 0 ? false : true;
				GuildData.Instance.SetGuildBoardInfo(sfsObj.GetSFSArray("1"), false);
				boardList = GuildData.Instance.guildBoardData;
				boardListView.Refresh();
				// Focus moves to index curPage * 10 - 1, so after page 1 loads it lands on row 9.
				boardListView.SetFocus(curPage * 10 - 1);
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 관리 버튼
	public void ManagerButtonClick()
	{
		// Switching manager mode on or off rebuilds the rows so each BoardHelper receives the new
		// onManager value.
		managerObj.SetActive(true);
		onManager = true;
		ViewInit();
	}
	
	// 완료 버튼
	public void ConfirmButton()
	{
		managerObj.SetActive(false);
		onManager = false;
		ViewInit();
	}
	
	// 메시지 보내기 버튼
	public void WriteButtonClick()
	{
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		inputInp.isSelected = true;
	}
	
	// 에디트 박스 제출
	public void Submit()
	{
		if(inputInp.value == string.Empty) {
			return;
		}
		
		// Length is counted in bytes of the platform default encoding, not in characters, and must
		// be 2 to 60, so a character that encodes to several bytes counts several times.
		int textLength = System.Text.Encoding.Default.GetBytes(inputInp.value).Length;
		if(textLength < 2 || textLength > 60) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83100);
			return;
		}

		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutUtfString("1", inputInp.value);
		
		Protocol.WriteToGuildBoard.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				WriteToGuildBoardComplete();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 메시지 작성 성공 후 처리
	private void WriteToGuildBoardComplete()
	{
		// The new post is built locally from the writer's name, leader hero, current time and text
		// and put at the top, so the board is not reloaded.
		GuildBoardData data = new GuildBoardData();
		data.name = GameDataManager.Instance.userInfo.NicName;
		data.leaderHeroId = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
		data.date = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
		data.text = inputInp.value;
		boardList.Insert(0, data);
		ViewInit();
		inputInp.isSelected = false;
		// The input is cleared only after its value has been copied into the new post.
		inputInp.value = string.Empty;
	}
	
	// 게시물 삭제
	public void RemoveGuildBoard(int id)
	{
		int count = boardList.Count;
		for(int i = 0; i < count; i++) {
			// Only the first post with a matching id is removed; if none matches, the list is
			// unchanged but the view still redraws.
			if(boardList[i].id.Equals(id)) {
				boardList.RemoveAt(i);
				break;
			}
		}
		
		ViewInit();
	}
	
	private void ViewInit()
	{
		// Six or more rows refresh the existing view; fewer rows rebuild it through Init.
		if(OnGetBoardCount() >= 6) {
			boardListView.Refresh();
		} else {
			boardListView.Init();
		}
	}
	#endregion
}
