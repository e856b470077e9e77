/*
 * Runs the sky cut scene and hands off when it ends. Start clears the loading UI, shows the skip
 * window, turns off the camera manager and plays the sequencer, then Sky waits duration seconds
 * and calls EndCutScene. Stop ends early through the same path. In diary mode the end loads the
 * town lobby, first refreshing guild info when the player has a guild. Otherwise it restores the
 * stage-select view behind a fade, or behind a loading screen and activity indicator on low
 * devices.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using WellFired;

public class SkyCutSceneManager : MonoBehaviour
{
    public static SkyCutSceneManager Instance = null;
    public USSequencer sequencer;
    /// <summary>
    /// Seconds that Sky waits after the sequencer starts before it calls EndCutScene; the value is
    /// set here and not read from the sequencer.
    /// </summary>
    public float duration;

    private void Start()
    {
        Instance = this;
        LoadingUIManager.Instance.DestoryUI();
        BaseUIManager<PopupUIManager>.Instance.skipWindow.ShowWindow();
        // Only the two end coroutines turn the camera manager back on; the diary path leaves it
        // off and loads another scene instead.
        CameraManager.Instance.enabled = false;
        sequencer.Play();
        StartCoroutine(Sky());
    }

    private IEnumerator Sky()
    {
        yield return new WaitForSeconds(duration);
        EndCutScene();
    }

    private void EndCutScene()
    {
        BaseUIManager<PopupUIManager>.Instance.skipWindow.HideWindow();
        if (Globals.skyCutSceneIsDiary)
        {
            Globals.OnUItype = OnUIType.Diary;
            if (GuildData.Instance.hasGuild)
            {
                // On failure the error code is only turned into text, so no scene loads and
                // Globals.isTown stays unchanged.
                Protocol.GetMyGuildInfo.Send(null, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // The guild data is read from the sub-object stored under the key "1" in
                        // the server reply.
                        ISFSObject guildObj = sfsObject.GetSFSObject("1");
                        GuildData.Instance.SetGuildInfo(guildObj);
                        LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
                        Globals.isTown = true;
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                });
            }
            else
            {
                LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
                Globals.isTown = true;
            }
        }
        else if (Globals.isLowDevice)
            StartCoroutine(C_EndCutSceneByLoading());
        else
            StartCoroutine(C_EndCutScene());
    }

    private IEnumerator C_EndCutScene()
    {
        // Timeline: a 0.3 s fade starts, and at 0.5 s, while the screen is covered, the camera and
        // stage objects are switched. At 1.0 s the fade back starts and the cut scene object is
        // hidden.
        BasisPopupUIManager.Instance.fadeWindow.StartFade(0.3f, true);
        yield return new WaitForSeconds(0.5f);
        CameraManager.Instance.enabled = true;
        StageSelect.Instance.SetObjForSkyCutScene();
        yield return new WaitForSeconds(0.5f);
        BasisPopupUIManager.Instance.fadeWindow.StartFade(0.3f, false);
        StageSelect.Instance.cutSceneObj.SetActive(false);
    }

    private IEnumerator C_EndCutSceneByLoading()
    {
        // The low-device path uses the native activity indicator and the basic loading screen
        // instead of the fade window, and it ends after the same two 0.5 s waits.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
        Handheld.StartActivityIndicator();
        LoadingUIManager.Instance.ShowLoading(LoaingType.Basic);
        yield return new WaitForSeconds(0.5f);
        CameraManager.Instance.enabled = true;
        StageSelect.Instance.SetObjForSkyCutScene();
        yield return new WaitForSeconds(0.5f);
        StageSelect.Instance.cutSceneObj.SetActive(false);
        Handheld.StopActivityIndicator();
        LoadingUIManager.Instance.DestoryUI();
    }

    public void Stop()
    {
        sequencer.Stop();
        // This cancels the pending Sky coroutine, so EndCutScene does not run a second time when
        // the timer runs out.
        StopAllCoroutines();
        EndCutScene();
    }
}
