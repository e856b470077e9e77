using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data;

/// <summary>
/// Plays the fishing cutscene once after the scene loads, then loads the lobby town, either after a
/// fixed wait or when skipped.
/// </summary>
public class FishCutSceneInit : MonoBehaviour
{
    public WellFired.USSequencer mainCutscene;
    public bool onFishCutScene = false;
    
    public  static FishCutSceneInit Instance = null;
	public void Start ()
	{
        // GoLobby clears Instance, so it is only set while this cutscene scene runs.
        Instance = this;
        StartCoroutine(C_Start());
	}

    private IEnumerator C_Start()
    {
        // A one-second pause comes before the loading UI is removed and playback starts.
        yield return new WaitForSeconds(1.0f);
        LoadingUIManager.Instance.DestoryUI();
        BaseUIManager<PopupUIManager>.Instance.skipWindow.ShowWindow();
        onFishCutScene = true;
        mainCutscene.Play();
        // The 66-second wait is fixed and is not read from the sequence length.
        yield return new WaitForSeconds(66);
        onFishCutScene = false;
        GoLobby();
    }

    public void Skip()
    {
        
        mainCutscene.Stop();
        GoLobby();
    }

    public void GoLobby()
    {
        Instance = null;

        // Guild members refresh their guild info before the lobby loads; if that request fails, no
        // scene load happens.
        if (GuildData.Instance.hasGuild)
        {
            Protocol.GetMyGuildInfo.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    var sfsData = sfsObject.GetSFSObject("1");
                    GuildData.Instance.SetGuildInfo(sfsData);
                    LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic);
                    Globals.isTown = true;
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });

        }
        else {
            LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic);
            Globals.isTown = true;
        }
    }
}
