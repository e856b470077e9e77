/*
 * Popup that shows appearance windows for two open-world bosses and starts single or party entry
 * into the chosen dungeon. ShowWindow registers CloseEvent with GameManager, then fills both time
 * labels. The click handlers write the dungeon id into Globals.openWorldDungeonIndex. They then
 * call GoSingle, which sends a room-join request, or GoParty, which opens the party search window.
 * CloseEvent refreshes the top-menu notice and destroys the whole open-world UI through
 * OpenworldUIManager.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class OpenworldWindow : MonoBehaviour 
{
	private UILabel bossTimeLab, bossTimeLab1;	// 보스 출현 시간 라벨
	LocalizeHelper localHelper;

	public void Init()
	{
		Transform trans = transform;
		
		bossTimeLab = trans.Find("Grid/0/Boss/Time").GetComponent<UILabel>();
		bossTimeLab1 = trans.Find("Grid/1/Boss/Time").GetComponent<UILabel>();


		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();	
	}
	
	
	public void ShowWindow()
	{
		// Clears the top-menu notice while the popup is open; CloseEvent sets it back with
		// UIType.Openworld.
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		SoundManager.Instance.PlayEffect("Sound_Popup");
		// CloseEvent is registered before the window becomes visible; it is the only shown path
		// that destroys the UI.
		GameManager.Instance.AddUI(CloseEvent);
		gameObject.SetActive(true);

		Invalidate1();
		Invalidate2();
	}

	private void Invalidate1()
	{
		int overTime = 0;
		bool flag = false;
		
		DungeonMonsterInfoData monsterInfoData;
		
		// appearTime is counted in minutes from midnight, and overTime is the length of the window
		// in minutes.
		int appearTime = DungeonMonsterDataHelper.Instance.GetIntendedOpenWorldApperTime(out overTime, out flag, out monsterInfoData, Globals.openWorldDungeon[0]);
		
		int hour = appearTime / 60;
		int min = appearTime - hour * 60;
		
		int bigboss_hour = hour;
		// The end time is start plus overTime, with whole hours carried over: appearTime 605 gives
		// 10:05, and overTime 70 gives 75 minutes, which is a carry of 1, so the label reads 10:05
		// ~ 11:15.
		int bigboss_min = min + overTime;
		int temp = bigboss_min / 60;
		bigboss_min -= temp * 60;
		
		bossTimeLab.text = string.Format("{0} {1:00}:{2:00} ~ {3:00}:{4:00}", 
		                                 	localHelper.GetWord(0),
		                                 	hour, min, 
		                                 	bigboss_hour + temp, bigboss_min);
	}

	private void Invalidate2()
	{
		int overTime = 0;
		bool flag = false;
		
		DungeonMonsterInfoData monsterInfoData;
		
		// Same calculation as Invalidate1, but for the second dungeon entry and the second label.
		int appearTime = DungeonMonsterDataHelper.Instance.GetIntendedOpenWorldApperTime(out overTime, out flag, out monsterInfoData, Globals.openWorldDungeon[1]);
		
		int hour = appearTime / 60;
		int min = appearTime - hour * 60;
		
		int bigboss_hour = hour;
		int bigboss_min = min + overTime;
		int temp = bigboss_min / 60;
		bigboss_min -= temp * 60;
		
		bossTimeLab1.text = string.Format("{0} {1:00}:{2:00} ~ {3:00}:{4:00}", 
		                                 localHelper.GetWord(0),
		                                 hour, min, 
		                                 bigboss_hour + temp, bigboss_min);
	}

	
	private void CloseEvent()
	{
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Openworld);
		OpenworldUIManager.Instance.DestroyUI();
	}
	
	/*	Boss버튼 3. 싱글 모드 버튼 클릭시 이벤트	*/
	private void GoSingle()
	{
		GameManager.Instance.BackUI();
		//  씬 이동 코드
		
		SFSObject sendData = SFSObject.NewInstance();
		// Keys "1" to "3" carry the dungeon id, the leader hero id and the start zone, as the
		// inline notes state.
		sendData.PutInt("1", Globals.openWorldDungeonIndex); // dungeonId
		sendData.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID); // heroNetId
		
		// Zone 1 is used unless a start zone was saved in PlayerPrefs under a key per dungeon id.
		int startZoneIndex = 1;
		
		if (PlayerPrefs.HasKey(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex)) == true)
			startZoneIndex = PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex));
		
		sendData.PutShort("3", (short)startZoneIndex); // position
		
		MultiManager.Instance.selectedHeroNetId = (int) GameDataManager.Instance.userInfo.LeaderID;
		// Both values are set before the join request is sent, so they reflect the zone and hero
		// in that request.
		OpenWorldGateHelper.curMoveSceneNo = DungeonMonsterSpawnDataHelper.Instance.GetSceneNoFromZoneIndexOfHeroSpawn(startZoneIndex);
		
		Protocol.DungeonRoomJoin.Send(sendData, 0);	
	}

	/*	Boss버튼 4 파티모드 버튼 클릭시 이벤트		*/
	private void GoParty()
	{
		GameManager.Instance.BackUI();
		PartyUIManager.Instance.SearchWindow.ShowWindow();
	}
	/*	Boss버튼 1. x 버튼 클릭시 이벤트		*/
	public void CloseButtonClick()
	{
		GameManager.Instance.BackUI();
	}
	/*	Boss버튼 Help 클릭시 이벤트		*/
	public void HelpButtonClick()
	{
		PopupUIManager.Instance.helpWindow.ShowPopup(73045);
	}

	public void SingleButtonClick(string _index)
	{
		// int.Parse throws on text that is not a number. Values other than 0 or 1 leave the
		// previously chosen dungeon id in place.
		int index = int.Parse(_index);
		if (index == 0) 
		{
			Globals.openWorldDungeonIndex = 58001;
			
		}
		else if( index == 1)
		{
			Globals.openWorldDungeonIndex = 58003;
		}			
		GoSingle();
	}
	
	public void PartyButtonClick(string _index)
	{
		// Same index-to-dungeon mapping as SingleButtonClick; only the follow-up differs.
		int index = int.Parse(_index);
		if (index == 0) 
		{
			Globals.openWorldDungeonIndex = 58001;
			
		}
		else if( index == 1)
		{
			Globals.openWorldDungeonIndex = 58003;
		}		
		GoParty();

	}
	
}
