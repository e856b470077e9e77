/*
 * Plays a chain of camera events from CameraEventData, one at a time. GameEvent starts the first
 * ID in the list and keeps the rest, and CameraManager calls NextEvent when that step ends, which
 * starts the next. The fields are shared across the chain, which stops when the list is empty or
 * an ID is unknown.
 */
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;

public class CameraEventManager : NonCreateSingleton<CameraEventManager>
{
	CameraEventInfo eventInfo = null;
	bool systemPause = false;
	List<int> NextEventID = null;
	string EventName = null;

	public void GameEvent(List<int> EventID, string mEventName = "")
	{
		if(EventID == null || EventID.Count == 0) return;

		if(!CameraEventData.Instance.EventDic.ContainsKey(EventID[0])) return;
		eventInfo = CameraEventData.Instance.EventDic[EventID[0]];
		// Removes the ID from the caller's own list, and that same list is kept as the remaining
		// chain.
		EventID.RemoveAt(0);
		NextEventID = EventID;
		EventName = mEventName;
	
		Transform followTarget = null;

		switch(eventInfo.Target)
		{
		case E_EventTarget.Player: 
			followTarget = HeroManager.Instance.GetMainHeroTran(true, true);

			break;
		case E_EventTarget.Boss: 
			followTarget = GameObject.FindWithTag("Boss").transform;
			break;
		case E_EventTarget.Center: 
			followTarget = GameObject.FindWithTag("Center").transform;
			break;
		}

		// Hero and monster movement stays stopped until NextEvent runs for this step.
		if(eventInfo.SystemStop)
		{
			systemPause = true;
			HeroManager.Instance.SetHeroAndMonsterMovement(false);
		}

		switch(eventInfo.EventType)
		{
		case E_EventType.Init:
            // && binds before ||, so raw values are used in open world or in that tutorial part;
            // otherwise stage offsets are added.
            if (Extensions.InGameType == E_InGameType.OpenWorld || Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
			{
				CameraManager.Instance.Play_CameraInit(followTarget, eventInfo.StartDistance, eventInfo.StartRotation, eventInfo.StartOffset, eventInfo.Delay, NextEvent, EventName);
			}
			else
			{
				CameraManager.Instance.Play_CameraInit(followTarget,
					eventInfo.StartDistance + CameraManager.STAGE_START_EVENT_DISTANCE_OFFSET,
					eventInfo.StartRotation + CameraManager.STAGE_START_EVENT_ROTATION_OFFSET,
					eventInfo.StartOffset, eventInfo.Delay, NextEvent, EventName);
			}
			break;
		case E_EventType.Camera:
			CameraManager.Instance.SetFixTarget(!eventInfo.canChangeHeroFocus);
			CameraManager.Instance.Play_CameraRotate(followTarget, eventInfo.StartDistance, eventInfo.StartRotation, eventInfo.StartOffset, eventInfo.EndDistance, eventInfo.EndRotation, eventInfo.PlayTime, eventInfo.EaseType, eventInfo.Delay, eventInfo.IsChangePostion, NextEvent, EventName );
			break;
		}
	}

	private void NextEvent(string mEventName)
	{
		// Ignores completions reported under another event name, so only the active chain
		// advances.
		if(!EventName.Equals(mEventName)) return; 

		if(systemPause)
		{
			systemPause = false;
			HeroManager.Instance.SetHeroAndMonsterMovement(true);
		}
		GameEvent(NextEventID, mEventName);
	}
}
