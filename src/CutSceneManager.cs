/*
 * Plays authored cut scenes, each described by a CutSceneSlot. Awake gathers the children of
 * "Bases", "Cameras" and "Events" into arrays by index and hides the bases and cameras; a slot
 * then picks a base, a camera and a USSequencer event by index. PlayCutScene checks the slot's
 * seen flag in PlayerPrefs and runs C_PlayCutScene. That coroutine suspends gameplay, fades out,
 * swaps in the scene objects and plays the event until it ends or Stop is called. It then fades
 * back, restores gameplay and handles the replay or scene-end follow-up. The Move To Timeline
 * region holds small public actions: sounds, object toggles, talk lines and fades.
 */
using UnityEngine;
using System.Collections;
using WellFired;

public class CutSceneManager : MonoBehaviour
{
    #region Instance
    public static CutSceneManager Instance = null;
    #endregion

    public UnityEngine.GameObject[] objectList;

    public CutSceneSlot[] cutSceneSlot;

    public CutSceneTalkHelper[] talkList;

    private Transform cachedTran;
    private USSequencer[] events;
    private GameObject[] cameras;
    private GameObject[] bases;
    private int curCutSceneIndex;
    private bool stop;

    private readonly Vector3 EFFECT_OFFSET = new Vector3(0, 0.5f, 0);

    private void OnDestroy()
    {
        Instance = null;
    }

    void Awake()
    {
        Instance = this;
        cachedTran = this.transform;

        // Children must be named "0", "1" and so on up to childCount - 1. A gap in the names makes
        // Find return null, and the .gameObject access then throws.
        var basesTran = cachedTran.Find("Bases");
        if (basesTran != null)
        {
            bases = new GameObject[basesTran.childCount];
            for (int i = 0; i < basesTran.childCount; i++)
                bases[i] = basesTran.Find(i.ToString()).gameObject;
        }

        var camerasTran = cachedTran.Find("Cameras");
        if (camerasTran != null)
        {
            cameras = new GameObject[camerasTran.childCount];
            for (int i = 0; i < camerasTran.childCount; i++)
                cameras[i] = camerasTran.Find(i.ToString()).gameObject;
        }

        var eventsTran = cachedTran.Find("Events");
        if (eventsTran != null)
        {
            events = new USSequencer[eventsTran.childCount];
            for (int i = 0; i < eventsTran.childCount; i++)
                events[i] = eventsTran.Find(i.ToString()).GetComponent<USSequencer>();
        }

        #region Object Setting

        // Bases and cameras start hidden; CutSceneFadeEvent turns on only the ones a slot names.
        if(cameras != null)
        {
            for (int i = 0; i < cameras.Length; i++)
                cameras[i].SetActive(false);
        }

        if(bases != null)
        {
            for (int i = 0; i < bases.Length; i++)
                bases[i].SetActive(false);
        }
        
        #endregion
    }

    public void PlayCutScene(int slotIndex, bool isReply = false, bool isNoCheck = false)
    {
        // An index at or past the end returns early. The SoundManager call runs even when the slot
        // is then skipped. A slot plays when its seen flag is absent, or always when isReply or
        // isNoCheck is set; isReply is passed on as the replay flag.
        if (slotIndex >= cutSceneSlot.Length)
            return;

        NonCreateSingleton<SoundManager>.Instance.Play();

        var css = cutSceneSlot[slotIndex];
        if (CheckCutSceneEnable(css) || isReply || isNoCheck)
            StartCoroutine(C_PlayCutScene(slotIndex, isReply));
    }

    public void Stop()
    {
        stop = true;
    }

    public bool IsCutSceneAfterMonsterCreate(int slotIndex)
    {
        var css = cutSceneSlot[slotIndex];
        return css.startAfterMonsterCreate;
    }

    public IEnumerator C_PlayCutScene(int slotIndex, bool isReplay = false)
    {
        var slot = cutSceneSlot[slotIndex];

        // The seen flag is written before anything plays, so an interrupted scene still counts as
        // seen; CheckCutSceneEnable only tests whether the key exists.
        if (!string.IsNullOrEmpty(slot.prefsName))
            PlayerPrefs.SetInt(slot.prefsName, 1);

        CutSceneEvent(true, slot, isReplay);

        yield return StartCoroutine(CutSceneFade(true, slot, isReplay));

        // The music here and the friend hero added after the scene apply only to the
        // start-of-scene cut scene during the Adventure_Mode_2 tutorial step.
        if (slot.startType == CutSceneStartType.SceneStart && Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
        {
            NonCreateSingleton<SoundManager>.Instance.PlayBGM("cutscene_bgm");
        }

        PlayEvent(slot.eventIndex);

        float timer = 0;
        // The wait length is the sequence duration divided by its playback rate, so 12 s at rate 2
        // waits 6 s. The loop adds scaled Time.deltaTime, so the wait stops advancing while
        // PauseCurCutScene holds the time scale at 0.
        float duration = GetDuration(slot.eventIndex);

        // stop is reset just before the wait, so a Stop call made earlier, during the opening
        // fade, is discarded. A Stop during the wait ends it on the next frame.
        stop = false;

        while(timer < duration)
        {
            yield return null;
            timer += Time.deltaTime;

            if (stop)
                break;
        }

        // However the wait ends, the sequencer is stopped and the talk window hidden before the
        // closing fade.
        StopEvent(slot.eventIndex);

        BaseUIManager<TalkUIManager>.Instance.inGameTalkWindow.HideWindow();

        yield return StartCoroutine(CutSceneFade(false, slot, isReplay));

        CutSceneEvent(false, slot, isReplay);

        if (slot.startType == CutSceneStartType.SceneStart && Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
        {
            HeroSimpleData data = new HeroSimpleData(10014, 5, 0);
            NonCreateSingleton<GameManager>.Instance.friendData = data;
            NonCreateSingleton<HeroManager>.Instance.CreateFriend(NonCreateSingleton<HeroManager>.Instance.GetMainHeroTran(), 1000, 3, true);
        }

        #region Post Process

        //컷씬 후 타운씬으로 바로 이동
        if (isReplay)
        {
            // A replay goes to the town scene instead of resuming. If the player has a guild,
            // guild info is fetched first and the town loads only on success; on failure only the
            // server error text is looked up and no scene loads.
            Globals.OnUItype = OnUIType.Diary;
            
            if(GuildData.Instance.hasGuild)
            {
                Protocol.GetMyGuildInfo.Send(null, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        var data = sfsObject.GetSFSObject("1");

                        GuildData.Instance.SetGuildInfo(data);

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
        else if(slot.startType == CutSceneStartType.SceneEnd)
        {
            // After a scene-end cut scene, the stage result is sent with true.
            BattleUIManager.Instance.stageClearWindow.SendGameResult(true);
        }

        #endregion
    }

    void SetActiveBase(int index, bool active)
    {
        // An index at or past the end of the array is ignored.
        if (index >= bases.Length)
            return;

        bases[index].SetActive(active);
    }

    void SetActiveCamera(int index, bool active)
    {
        if (index >= cameras.Length)
            return;

        cameras[index].SetActive(active);
    }

    void PlayEvent(int index)
    {
        if (index >= events.Length)
            return;

        // Records the index so that PauseCurCutScene and ContinueCurCutScene act on the playing
        // sequencer.
        curCutSceneIndex = index;

        var eve = events[index];
        eve.Play();
    }

    void StopEvent(int index)
    {
        var eve = events[index];
        eve.Stop();

        // Re-enables the AudioListener on the main camera object once the sequencer stops.
        CameraManager.Instance.GetComponent<AudioListener>().enabled = true;
    }

    #region CutScene Control

    public void PauseCurCutScene()
    {
        // The sequencer is paused explicitly, and with time scale 0 the wait loop in
        // C_PlayCutScene stops advancing. ContinueCurCutScene sets the scale back to 1 and resumes
        // with Play.
        Extensions.ChangeTimeScale(0);
        events[curCutSceneIndex].Pause();
    }

    public void ContinueCurCutScene()
    {
        Extensions.ChangeTimeScale(1);
        events[curCutSceneIndex].Play();
    }

    #endregion

    /// <summary>
    /// Takes about 1.3 s before returning: fade out over 0.3 s (an instant cut on replay), wait 0.3
    /// s, swap the cut-scene state, wait 1 s, then start a 0.3 s fade in that is not awaited.
    /// WaitForSeconds uses scaled time, which CutSceneEvent sets to 1 before the opening fade.
    /// </summary>
    IEnumerator CutSceneFade(bool isStart, CutSceneSlot slot, bool isReply)
    {
        #region FadeOut

        if(isReply)
            BasisPopupUIManager.Instance.fadeWindow.OnFadeDirectly();
        else
            BasisPopupUIManager.Instance.fadeWindow.StartFade(0.3f, true);

        yield return new WaitForSeconds(0.3f);

        CutSceneFadeEvent(isStart, slot, isReply);

        #endregion

        yield return new WaitForSeconds(1);

        #region FadeIn

        BasisPopupUIManager.Instance.fadeWindow.StartFade(0.3f, false);

        #endregion
    }

    void CutSceneEvent(bool isStart, CutSceneSlot slot, bool isReply = false)
    {
        if(isStart)
        {
            // A non-replay cut scene that does not open the scene freezes gameplay: heroes are
            // reset, monsters hidden, all AI stopped and the HUD turned off. Heroes and pets are
            // also hidden when heroHide is set.
            if (!isReply && slot.startType != CutSceneStartType.SceneStart)
            {
                HeroManager.Instance.ResetRendererAllHero();
                HeroManager.Instance.ResetMotionAllHero();

                MonsterGenerator.Instance.SetActiveAllMonster(false);

                if (slot.heroHide)
                {
                    HeroManager.Instance.SetActiveAllPlayer(false);
                    PetManager.Instance.SetActivePet(false);
                    HeroManager.Instance.InactiveAllPlayerEffect();
                }

                MonsterGenerator.Instance.SetActiveAllMonsterAI(false);
                HeroManager.Instance.SetActiveAllPlayerAI(false);
                PetManager.Instance.SetActivePetAI(false);

                HeroManager.Instance.MotionClearAllPlayer();

                HUDManager.instance.SetActiveHUDManager(false);
            }

            // These steps run for every cut scene, replay or not.
            Globals.curCutSceneProgress = true;

            if (slot.enableSkip)
                BaseUIManager<PopupUIManager>.Instance.skipWindow.ShowWindow();

            Extensions.ChangeTimeScale(1, true);
        }
        else
        {
            // The end mirrors the start. Monster AI returns only when EnableMonsterAI is set and
            // the stage is in Battle. Heroes and pets get their AI back in Battle; otherwise
            // HeroMoveStart is called.
            if (!isReply && slot.startType != CutSceneStartType.SceneStart)
            {
                MonsterGenerator.Instance.SetActiveAllMonster(true);

                if (slot.heroHide)
                {
                    HeroManager.Instance.SetActiveAllPlayer(true);
                    PetManager.Instance.SetActivePet(true);
                }

                if (slot.EnableMonsterAI)
                {
                    if(SceneManager.Instance.stageState == StageState.Battle)
                        MonsterGenerator.Instance.SetActiveAllMonsterAI(true);
                }

                if(SceneManager.Instance.stageState == StageState.Battle)
                {
                    HeroManager.Instance.SetActiveAllPlayerAI(true);
                    PetManager.Instance.SetActivePetAI(true);
                }
                else
                {
                    HeroManager.Instance.HeroMoveStart();
                }

                HUDManager.instance.SetActiveHUDManager(true);

                NonCreateSingleton<GameManager>.Instance.RenewGameSpeed(false);
            }

            // Every cut-scene camera is turned off, not only the slot's.
            OffAllCutSceneCamera();

            Globals.curCutSceneProgress = false;

            BaseUIManager<TalkUIManager>.Instance.DestroyUI();

            if (slot.enableSkip)
                BaseUIManager<PopupUIManager>.Instance.skipWindow.HideWindow();
        }
    }

    void CutSceneFadeEvent(bool isStart, CutSceneSlot slot, bool isReply)
    {
        // Runs between the fade out and the fade in. It turns the slot's base and camera on or off
        // and hides or restores chat; for non-replays it also swaps the battle window, the main
        // camera, the HUD lock and the monster HUDs.
        if (isStart)
        {
            #region CutScene Progress State

            SetActiveBase(slot.baseIndex, true);
            SetActiveCamera(slot.cameraIndex, true);

            BaseUIManager<ChatUIManager>.Instance.chatWindow.HideWindow();
            if (!isReply)
            {
                BattleUIManager.Instance.battleWindow.HideWindow();
                CameraManager.Instance.cachedCam.enabled = false;

                HeroManager.Instance.SetActiveHUDLock(false);

                if (MonsterGenerator.Instance != null)
                    MonsterGenerator.Instance.SetActiveAllMonsterHUD(false);
            }
            #endregion
        }
        else
        {
            #region Inverted CutScene progress state

            SetActiveBase(slot.baseIndex, false);
            SetActiveCamera(slot.cameraIndex, false);

            BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
            if (!isReply)
            {
                BattleUIManager.Instance.battleWindow.ShowWindow();
                CameraManager.Instance.cachedCam.enabled = true;

                HeroManager.Instance.SetActiveHUDLock(true);

                if (MonsterGenerator.Instance != null)
                    MonsterGenerator.Instance.SetActiveAllMonsterHUD(true);
            }

            #endregion
        }
    }

    float GetDuration(int index)
    {
        var eve = events[index];
        return eve.Duration / eve.PlaybackRate;
    }

    void OffAllCutSceneCamera()
    {
        for(int i = 0; i < cameras.Length; i++)
            cameras[i].SetActive(false);
    }

    /// <summary>
    /// True when prefsName is empty, so such slots play every time, or when its key has not been
    /// written yet.
    /// </summary>
    bool CheckCutSceneEnable(CutSceneSlot css)
    {
        if (!string.IsNullOrEmpty(css.prefsName))
        {
            if (PlayerPrefs.HasKey(css.prefsName))
                return false;
            else
                return true;
        }
        else
            return true;
    }

    #region Interface

    public bool CheckStartCutScene()
    {
        for (int i = 0; i < cutSceneSlot.Length; i++)
        {
            var css = cutSceneSlot[i];
            if (css.startType == CutSceneStartType.SceneStart && CheckCutSceneEnable(css))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first SceneStart slot without checking the seen flag. It returns 0 when there is
    /// none, which looks the same as slot 0, so CheckStartCutScene should confirm that an unseen
    /// one exists.
    /// </summary>
    public int GetSlotIndexOfStartCutScene()
    {
        for (int i = 0; i < cutSceneSlot.Length; i++)
        {
            var css = cutSceneSlot[i];
            if (css.startType == CutSceneStartType.SceneStart)
                return i;
        }

        return 0;
    }

    public bool CheckEndCutScene()
    {
        for (int i = 0; i < cutSceneSlot.Length; i++)
        {
            var css = cutSceneSlot[i];
            if (css.startType == CutSceneStartType.SceneEnd && CheckCutSceneEnable(css))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Every SceneEnd slot is passed to PlayCutScene, which applies its own seen check; if several
    /// slots pass, their coroutines run side by side.
    /// </summary>
    public void PlayEndCutScene()
    {
        for (int i = 0; i < cutSceneSlot.Length; i++)
        {
            var css = cutSceneSlot[i];
            if (css.startType == CutSceneStartType.SceneEnd)
                PlayCutScene(i);
        }
    }

    #region Move To Timeline
    public void PlaySound(string soundName)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect(soundName);
    }

    public void DeactiveObject(int index)
    {
        // Indexes at or past the end of objectList are ignored.
        if (index >= objectList.Length)
            return;

        objectList[index].SetActive(false);
    }

    public void ActiveObject(int index)
    {
        if (index >= objectList.Length)
            return;

        objectList[index].SetActive(true);
    }

    public void DeactiveObjectWithPortal(int index)
    {
        if (index >= objectList.Length)
            return;

        // The portal effect spawns half a unit above the object just before the object is hidden.
        NonCreateSingleton<EffectManager>.Instance.InstantiateEffect("Portal", objectList[index].transform.position + EFFECT_OFFSET, 0, 2);
        objectList[index].SetActive(false);
    }

    public void PlayTalk(int index)
    {
        if (index >= talkList.Length)
            return;

        // The sound name is the talk's messageIndex as text, so 305 plays "305"; the window
        // receives the whole helper entry.
        NonCreateSingleton<SoundManager>.Instance.PlayCutSceneSound(talkList[index].messageIndex.ToString());
        BaseUIManager<TalkUIManager>.Instance.inGameTalkWindow.ShowWindow(talkList[index], true);
    }

    public void StartFlash(float duration)
    {
        BasisPopupUIManager.Instance.fadeWindow.StartFlash(duration);
    }

    public void FinishFlash(float duration)
    {
        BasisPopupUIManager.Instance.fadeWindow.FinishFlash(duration);
    }

    public void FadeIn(float duration)
    {
        // FadeIn passes true and FadeOut passes false, the same flags CutSceneFade uses for its
        // opening and closing fades.
        BasisPopupUIManager.Instance.fadeWindow.StartFade(duration, true);
    }

    public void FadeOut(float duration)
    {
        BasisPopupUIManager.Instance.fadeWindow.StartFade(duration, false);
    }
    #endregion

    #endregion
}
