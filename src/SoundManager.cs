/*
 * Plays all game audio from one persistent object. Background music uses a single looping source
 * that is picked from the active scene's name after each level load. Cut scene voice uses its own
 * source. Effects draw from a fixed pool of 32 sources that is re-sorted by last play time, so
 * idle and older slots are reused first. Clips load by name from the "sound.unity3d" asset bundle,
 * and the intro track loads from Resources. OptionManager flags gate each kind of sound, and one
 * delayed effect at a time can be scheduled and is cancelled on scene change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : NonCreateSingleton<SoundManager>
{
    /// <summary>
    /// PlayBGM replaces this source's clip. StopBGM and RenewBGM only set its volume to 0 or 0.7
    /// and leave it playing.
    /// </summary>
    private AudioSource bgmAudioSource;
    /// <summary>
    /// PlayBGM records this even when the BGM option is off, so MuteBGM(false) can later start the
    /// same track.
    /// </summary>
    private string playedBGMName = string.Empty;
    public bool isMuteBGM = false;
    public bool isMuteEffect = false;
    /// <summary>
    /// This one-shot flag makes the next scene load keep the current music; OnLevelWasLoaded clears
    /// it after skipping the change once.
    /// </summary>
    public bool soundChangeBlockWhenLevelLoaded = false;

    /// <summary>
    /// The pool is allocated once at this size, so at most 32 effects sound at once; a new effect
    /// requested while every slot is busy is dropped.
    /// </summary>
    private readonly int MAX_EFX_SOUND_COUNT = 32;

    private AudioSource cutsceneSource;
    /// <summary>
    /// PlayEffect re-sorts this list, so an index into it is only valid until the next new-slot
    /// play.
    /// </summary>
    private List<EfxAudioSource> efxAudioSources;

    /// <summary>
    /// Effect clips are cached by name and loaded from the bundle on first use. EfxSoundRelease
    /// empties this cache, so later plays reload the clip.
    /// </summary>
    private Dictionary<string, AudioClip> efxSoundDic;
    private Dictionary<string, AudioClip> bgmSoundDic;

    /// <summary>
    /// Every source is created here, so the public methods rely on Awake having run before they are
    /// called.
    /// </summary>
    private void Awake()
    {
        bgmSoundDic = new Dictionary<string, AudioClip>();
        bgmAudioSource = gameObject.AddComponent<AudioSource>();
        bgmAudioSource.playOnAwake = false;
        bgmAudioSource.loop = true;
        InitCutSceneSound();
        InitEfxSound();
    }

    /// <summary>
    /// During the in-game tutorial both the pending delayed sound and the music are left alone.
    /// Otherwise the pending delayed sound is cancelled, and then either the block flag is used up
    /// or Play picks the track for the new scene.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (Globals.isIngameTutorial)
            return;

        StopDelaySound();
        if (soundChangeBlockWhenLevelLoaded)
        {
            soundChangeBlockWhenLevelLoaded = false;
            return;
        }

        Play();
    }

    private void InitCutSceneSound()
    {
        cutsceneSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Only runs when the voice option is on. It stops whatever the cut scene source is playing
    /// before loading the new clip, and if the asset is missing nothing plays.
    /// </summary>
    public void PlayCutSceneSound(string soundName)
    {
        if (!OptionManager.Instance.VoiceVolume)
            return;

        cutsceneSource.Stop();
        if (cutsceneSource.clip != null)
            cutsceneSource.clip.UnloadAudioData();

        AudioClip audioClip = AssetBundleManager.Instance.LoadAsset<AudioClip>("sound.unity3d", soundName);
        if (audioClip != null)
            cutsceneSource.PlayOneShot(audioClip);
    }

    public void StopCutSceneSound()
    {
        cutsceneSource.Stop();
    }

    private void InitEfxSound()
    {
        efxAudioSources = new List<EfxAudioSource>(MAX_EFX_SOUND_COUNT);
        efxSoundDic = new Dictionary<string, AudioClip>();
        for (int i = 0; i < MAX_EFX_SOUND_COUNT; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            EfxAudioSource efx = new EfxAudioSource(source, string.Empty);
            efxAudioSources.Add(efx);
        }
    }

    /// <summary>
    /// Each slot that holds a clip has its audio data unloaded and its name cleared, so
    /// ContainEffect can no longer match it by name. The slot keeps its clip reference until
    /// PlayEffect gives it another one.
    /// </summary>
    public void EfxSoundRelease()
    {
        for (int i = 0; i < efxAudioSources.Count; i++)
        {
            if (efxAudioSources[i].source.clip != null)
            {
                efxAudioSources[i].soundName = string.Empty;
                efxAudioSources[i].source.clip.UnloadAudioData();
            }
        }
        efxSoundDic.Clear();
    }

    /// <summary>
    /// Finds an idle slot that last played this name, so a repeated sound reuses its old slot
    /// instead of taking a fresh one. A slot still playing the sound is not matched, so overlapping
    /// plays of the same sound take separate slots. Returns -1 when there is no match.
    /// </summary>
    private int ContainEffect(string soundName)
    {
        for (int i = 0; i < efxAudioSources.Count; i++)
        {
            if (efxAudioSources[i].soundName == soundName && !efxAudioSources[i].source.isPlaying)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the clip length in seconds without playing it. It loads and caches the clip on first
    /// use and returns 0 when the asset cannot be loaded.
    /// </summary>
    public float PlayEffectTime(string soundName)
    {
        if (!efxSoundDic.ContainsKey(soundName))
        {
            bool isSuccess = AddEfxSoundClip(soundName);
            if (isSuccess)
            {
                return efxSoundDic[soundName].length;
            }
            else
            {
                return 0.0f;
            }
        }
        else
        {
            return efxSoundDic[soundName].length;
        }
    }

    public void PlayEffectRepeat(string soundName, int repeatCount, float repeatInterval)
    {
        StartCoroutine(C_PlayEffectRepeat(soundName, repeatCount, repeatInterval));
    }

    /// <summary>
    /// Example: repeatCount 3 with interval 0.5 plays at 0, 0.5 and 1.0 s, and the coroutine ends
    /// at 1.5 s; a count of 0 or less plays nothing. Each repeat goes through PlayEffect, so the
    /// option gates are checked again every time.
    /// </summary>
    private IEnumerator C_PlayEffectRepeat(string soundName, int repeatCount, float repeatInterval)
    {
        for (int i = 0; i < repeatCount; i++)
        {
            PlayEffect(soundName);
            yield return new WaitForSeconds(repeatInterval);
        }
    }

    /// <summary>
    /// Returns at once for a null or empty name. The isVoice argument chooses whether the voice
    /// option or the sound option gates the call, and only that one is checked. volume and isLoop
    /// go straight to the chosen slot.
    /// </summary>
    public void PlayEffect(string soundName, float volume = 1f, bool isTimeScale = false, bool isLoop = false, bool isVoice = false)
    {
        if (string.IsNullOrEmpty(soundName))
            return;

        if (!isVoice && !OptionManager.Instance.SoundVolume)
            return;

        if (isVoice && !OptionManager.Instance.VoiceVolume)
            return;

        // If the clip cannot be loaded, nothing is cached and the call returns, so each later call
        // tries the bundle again.
        if (!efxSoundDic.ContainsKey(soundName))
        {
            bool isSuccess = AddEfxSoundClip(soundName);
            if (isSuccess == false)
                return;
        }

        int slot = ContainEffect(soundName);
        if (slot == -1)
        {
            // Otherwise the first idle slot in list order is used. Because the list is kept in
            // ascending lastPlayTime order, looping slots (lastPlayTime infinity) come last and
            // the least recently used slots come first. If all 32 are playing, the loop ends
            // without playing anything.
            for (int i = 0; i < MAX_EFX_SOUND_COUNT; i++)
            {
                if (!efxAudioSources[i].source.isPlaying)
                {
                    efxAudioSources[i].Play(efxSoundDic[soundName], soundName, volume, isTimeScale, isLoop);
                    // Sorting right after the play moves the slot just stamped with the current
                    // time, or with infinity when looping, toward the back. Reusing a slot through
                    // ContainEffect does not re-sort.
                    efxAudioSources.Sort(EfxAudioSourceComparer.instance);
                    break;
                }
            }
        }
        else
        {
            efxAudioSources[slot].Play(efxSoundDic[soundName], soundName, volume, isTimeScale, isLoop);
        }
    }

    /// <summary>
    /// Stops only the first playing slot with this name, so other copies of the sound keep playing.
    /// </summary>
    public void StopEffect(string soundName)
    {
        EfxAudioSource efx;
        for (int i = 0; i < efxAudioSources.Count; i++)
        {
            efx = efxAudioSources[i];
            if (efx.soundName.Equals(soundName) && efx.source.isPlaying)
            {
                efx.Stop();
                break;
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so both callers check ContainsKey first. A null
    /// result is never cached.
    /// </summary>
    private bool AddEfxSoundClip(string soundName)
    {
        AudioClip audioClip = AssetBundleManager.Instance.LoadAsset<AudioClip>("sound.unity3d", soundName);

        if (audioClip != null)
        {
            efxSoundDic.Add(soundName, audioClip);
            return true;
        }
        return false;
    }

    /// <summary>
    /// This only flips the option flag, which PlayEffect reads for non-voice effects.
    /// </summary>
    public void MuteEfxSound(bool isMute)
    {
        OptionManager.Instance.SoundVolume = !isMute;
    }

    /// <summary>
    /// For each slot started with isTimeScale, this sets pitch to the current Time.timeScale (for
    /// example, 2 gives pitch 2). Call it after changing the time scale, because pitch is otherwise
    /// set only when a slot starts.
    /// </summary>
    public void ChangeEfxSoundSpeed()
    {
        for (int i = 0; i < MAX_EFX_SOUND_COUNT; i++)
        {
            efxAudioSources[i].ChangeSpeed();
        }
    }

    /// <summary>
    /// Maps the active scene's name to a track. "loadscene" and unlisted names leave the current
    /// music as it is. Cases that pass true restart their track even if it is already playing. The
    /// lobby, intro, open world and guild town tracks carry on unbroken between scenes that share a
    /// track.
    /// </summary>
    public void Play()
    {
        var sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName.Equals("loadscene"))
            return;

        switch (sceneName)
        {
            case "Intro":
                PlayBGM("BGM_Intro");
                break;
            case "guildtown_RE":
                PlayBGM("BGM_GuildTower");
                break;
            case "Lobby":
            case "Lobby_Town_RE":
                PlayBGM("BGM_Lobby");
                break;
            case "Fish":
                PlayBGM("Fishing_bgm", false);
                break;
            case "Chapter1_OpenWorld":
            case "openworld_Lv1":
            case "openworld_Lv2":
            case "openworld_Lv3":
            case "openworld_Lv4":
                PlayBGM("BGM_OpenWorld");
                break;
            case "openworld00_1":
            case "openworld00_2":
            case "openworld00_3":
            case "openworld00_4":
                PlayBGM("BGM_OpenWorld1");
                break;
            case "Chapter1":
                PlayBGM("BGM_Chapter1", true);
                break;
            case "Chapter2":
                PlayBGM("BGM_Chapter2", true);
                break;
            case "Chapter3":
                PlayBGM("BGM_Chapter3", true);
                break;
            case "Chapter4":
                PlayBGM("BGM_Chapter4", true);
                break;
            case "Chapter5":
                PlayBGM("BGM_Chapter5", true);
                break;
            case "Chapter6":
                PlayBGM("BGM_Chapter6", true);
                break;
            case "Chapter7":
                PlayBGM("BGM_Chapter7", true);
                break;
            case "Battle3":
            case "Battle6":
            case "FriendBattle":
                PlayBGM("BGM_Combat", true);
                break;
            case "WeeK_AttackWave":
            case "WeeK_EndureWave":
            case "WeeK_GetCoin":
            case "WeeK_GuardNPC":
            case "WeeK_HoldTime":
            case "WeeK_KillBoss":
            case "WeeK_TimeAttack":
                PlayBGM("BGM_Week", true);
                break;
            case "Infinite_AttackWave":
                PlayBGM("BGM_InfinityTower", true);
                break;
            case "SiegeAttack":
            case "GuildDungeon_Lv1":
            case "GuildDungeon_Lv2":
            case "GuildDungeon_Lv3":
                PlayBGM("BGM_Siege", true);
                break;
            case "World_Ome":
            case "GuildBattle":
                PlayBGM("BGM_WorldBoss", true);
                break;
            case "Dungeon_DarkLab":
            case "Dungeon_IceStone":
            case "Dungeon_Shrine":
            case "Dungeon_SkyTower":
                PlayBGM("BGM_DailyDungeon", true);
                break;
        }
    }

    /// <summary>
    /// Chapter numbers 1 to 7 choose the chapter track without forcing a restart; any other number
    /// leaves the music unchanged.
    /// </summary>
    public void PlayForWorldMap()
    {
        switch (GameManager.Instance.stage.chapterNum)
        {
            case 1:
                PlayBGM("BGM_Chapter1", false);
                break;
            case 2:
                PlayBGM("BGM_Chapter2", false);
                break;
            case 3:
                PlayBGM("BGM_Chapter3", false);
                break;
            case 4:
                PlayBGM("BGM_Chapter4", false);
                break;
            case 5:
                PlayBGM("BGM_Chapter5", false);
                break;
            case 6:
                PlayBGM("BGM_Chapter6", false);
                break;
            case 7:
                PlayBGM("BGM_Chapter7", false);
                break;
        }
    }

    /// <summary>
    /// The result is cached even when the load returns null. PlayBGM does not read this dictionary.
    /// </summary>
    public void LoadBgmAsset(string soundName)
    {
        if (!bgmSoundDic.ContainsKey(soundName))
        {
            var bgmClip = AssetBundleManager.Instance.LoadAsset<AudioClip>("sound.unity3d", soundName);
            bgmSoundDic.Add(soundName, bgmClip);
        }
    }

    /// <summary>
    /// Returns early when the same track is already playing and no restart is forced. Otherwise it
    /// stops and unloads the old clip and records the new name. With the BGM option off it stops
    /// there and leaves the source silent. If the new clip fails to load, the source stays stopped
    /// with its old clip still assigned.
    /// </summary>
    public void PlayBGM(string soundName, bool mustPlay = false)
    {
        if (!mustPlay && bgmAudioSource.isPlaying && playedBGMName == soundName)
            return;

        if (bgmAudioSource != null)
        {
            bgmAudioSource.Stop();
            if (bgmAudioSource.clip != null)
                bgmAudioSource.clip.UnloadAudioData();
        }
        playedBGMName = soundName;

        if (!OptionManager.Instance.BGMVolume)
            return;

        AudioClip chapterClip;
        if (soundName == "BGM_Intro")
        {
            chapterClip = Resources.Load<AudioClip>(string.Format("Sound/{0}", soundName));
        }
        else
        {
            chapterClip = AssetBundleManager.Instance.LoadAsset<AudioClip>("sound.unity3d", soundName);
        }

        if (chapterClip != null)
        {
            bgmAudioSource.clip = chapterClip;
            // Playback always starts at volume 0.7, the same level RenewBGM restores.
            bgmAudioSource.volume = 0.7f;
            bgmAudioSource.Play();
        }
    }

    public void SetBGMLoop(bool loop)
    {
        bgmAudioSource.loop = loop;
    }

    /// <summary>
    /// The source keeps playing at zero volume. A later non-forced PlayBGM of the same name
    /// therefore returns early and leaves it silent until RenewBGM runs.
    /// </summary>
    public void StopBGM()
    {
        bgmAudioSource.volume = 0.0f;
    }

    public void RenewBGM()
    {
        bgmAudioSource.volume = 0.7f;
    }

    /// <summary>
    /// Fades the volume from 1 to 0 over one second. The timer grows by deltaTime / duration each
    /// frame, so at 0.5 s the volume is 0.5, and the final assignment leaves it at exactly 0 after
    /// the loop's last frame.
    /// </summary>
    private IEnumerator C_StopBGM()
    {
        float timer = 0.0f;
        const float duration = 1.0f;
        float invDuration = 1f / duration;
        while (timer < 1.0f)
        {
            bgmAudioSource.volume = 1.0f - timer;
            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        bgmAudioSource.volume = 0.0f;
    }

    /// <summary>
    /// Unmuting calls PlayBGM without forcing a restart. Because muteBGM stopped the source, the
    /// same-name early exit is not taken and the recorded track loads again, as long as the BGM
    /// option is on.
    /// </summary>
    public void MuteBGM(bool isMute)
    {
        if (isMute)
        {
            muteBGM();
        }
        else
        {
            PlayBGM(playedBGMName);
        }
    }

    private void muteBGM()
    {
        bgmAudioSource.Stop();
        // Clearing the clip means the next PlayBGM finds no clip to unload.
        bgmAudioSource.clip = null;
    }

    // Delay Sound

    private bool onDelaySound = false;

    /// <summary>
    /// Only one delayed sound can be pending at a time. Calls made while one is waiting are
    /// ignored, not queued, until it plays or StopDelaySound cancels it.
    /// </summary>
    public void PlayDelaySound(string soundName, float delay)
    {
        if (onDelaySound)
            return;

        onDelaySound = true;

        delaySoundEnum = C_PlayDelaySound(soundName, delay);
        StartCoroutine(delaySoundEnum);
    }

    /// <summary>
    /// Clears the pending flag and stops the coroutine. The coroutine also calls this itself after
    /// playing, so that the next PlayDelaySound is accepted.
    /// </summary>
    public void StopDelaySound()
    {
        if (!onDelaySound)
            return;

        onDelaySound = false;

        if (delaySoundEnum != null)
        {
            StopCoroutine(delaySoundEnum);
            delaySoundEnum = null;
        }
    }

    /// <summary>
    /// The started enumerator is kept so that StopCoroutine can stop exactly this coroutine.
    /// </summary>
    private IEnumerator delaySoundEnum = null;

    /// <summary>
    /// After the wait, PlayEffect runs with default volume, no time scale, no loop and no voice
    /// flag, so the sound option can still silence it.
    /// </summary>
    private IEnumerator C_PlayDelaySound(string soundName, float delay)
    {
        yield return new WaitForSeconds(delay);

        PlayEffect(soundName);
        StopDelaySound();
    }
}

/// <summary>
/// One pooled effect slot. It wraps an AudioSource together with the name of its last clip and the
/// time used to order the pool.
/// </summary>
public class EfxAudioSource
{
    public string soundName;
    public AudioSource source;
    /// <summary>
    /// Set to Time.time at each start or stop, and to positive infinity while a looping play runs,
    /// so the comparer keeps active loops at the end of the pool.
    /// </summary>
    public float lastPlayTime;
    public bool useTimeScale;

    /// <summary>
    /// The constructor resets the shared source to a non-looping, unit-volume, unit-pitch state
    /// with no clip, so every slot starts out the same.
    /// </summary>
    public EfxAudioSource(AudioSource source, string name)
    {
        soundName = name;
        this.source = source;
        source.clip = null;
        source.playOnAwake = false;
        source.volume = 1f;
        source.pitch = 1f;
        source.loop = false;
        lastPlayTime = 0f;
    }

    /// <summary>
    /// The source is stopped first, so a slot can be taken over even mid-play. Pitch follows
    /// Time.timeScale only when isTimeScale is set, and ChangeSpeed uses that same flag later.
    /// </summary>
    public void Play(AudioClip clip, string soundName, float volume, bool isTimeScale, bool isLoop)
    {
        source.Stop();
        this.soundName = soundName;
        source.clip = clip;
        source.volume = volume;
        source.pitch = isTimeScale ? Time.timeScale : 1f;
        source.loop = isLoop;
        lastPlayTime = isLoop ? float.PositiveInfinity : Time.time;
        useTimeScale = isTimeScale;
        source.Play();
    }

    /// <summary>
    /// Stamping the current time lets a stopped looping slot move forward from the back of the pool
    /// on the next sort.
    /// </summary>
    public void Stop()
    {
        lastPlayTime = Time.time;
        source.Stop();
    }

    /// <summary>
    /// Replays the slot's current clip with a new volume and pitch mode. It keeps the name and loop
    /// setting but always stamps the current time, even for a looping clip.
    /// </summary>
    public void Play(float volume, bool isTimeScale)
    {
        source.Stop();
        source.volume = volume;
        source.pitch = isTimeScale ? Time.timeScale : 1f;
        lastPlayTime = Time.time;
        useTimeScale = isTimeScale;
        source.Play();
    }

    public void ChangeSpeed()
    {
        if (useTimeScale)
            source.pitch = Time.timeScale;
    }
}

/// <summary>
/// Orders slots by ascending lastPlayTime, with infinity greater than any finite time. Equal times
/// compare as 0, and List.Sort does not keep such slots in their previous order.
/// </summary>
public class EfxAudioSourceComparer : IComparer<EfxAudioSource>
{
    public static IComparer<EfxAudioSource> instance = new EfxAudioSourceComparer();

    public int Compare(EfxAudioSource x, EfxAudioSource y)
    {
        if (x.lastPlayTime < y.lastPlayTime)
            return -1;
        else if (x.lastPlayTime > y.lastPlayTime)
            return 1;
        else
            return 0;
    }
}

/// <summary>
/// String constants for clip names. Several equal the literals that SoundManager.Play and
/// PlayForWorldMap pass to PlayBGM, so renaming a clip means changing both.
/// </summary>
public class SoundClipName
{
    public const string BGM_INTRO = "BGM_Intro";
    public const string BGM_CHAPTER1 = "BGM_Chapter1";
    public const string BGM_CHAPTER2 = "BGM_Chapter2";
    public const string BGM_CHAPTER3 = "BGM_Chapter3";
    public const string BGM_CHAPTER4 = "BGM_Chapter4";
    public const string BGM_CHAPTER5 = "BGM_Chapter5";
    public const string BGM_CHAPTER6 = "BGM_Chapter6";
    public const string BGM_CHAPTER7 = "BGM_Chapter7";
    public const string BGM_LOBBY = "BGM_Lobby";
    public const string BGM_ADVENTURE = "BGM_Adventure";
    public const string BGM_COMBAT = "BGM_Combat";
    public const string BGM_FISH = "Fishing_bgm";
    public const string BGM_INFINITYTOWER = "BGM_InfinityTower";
    public const string BGM_SIEGE = "BGM_Siege";
    public const string BGM_WORLDBOSS = "BGM_WorldBoss";
    public const string BGM_OPENWORLD = "BGM_OpenWorld";
    public const string BGM_OPENWORLD1 = "BGM_OpenWorld1";
    public const string BGM_WEEK = "BGM_Week";
    public const string BGM_DAILYDUNGEON = "BGM_DailyDungeon";
    public const string BGM_TUTORIAL = "BGM_Tuto";
    public const string BGM_GUILDTOWER = "BGM_GuildTower";
    public const string BGM_DAILYSPECIAL = "BGM_DailySpecial";
    public const string BGM_BOSS = "BGM_Boss";


    public const string SOUND_BUTTON0 = "Sound_Button0";
    public const string SOUND_CARD = "Card_Sound";
    public const string SOUND_DAMAGE = "40100";
    public const string SOUND_DIE = "Sound_Die";
    public const string SOUND_OBTAIN = "Sound_Obtain";
    public const string SOUND_SYSTEMLEVELUP = "Sound_SystemLevelUp";
    public const string SOUND_DUNGEON_CLEAR = "Sound_DungeonResult_Clear";
    public const string SOUND_BOSSWARRING = "Sound_BossWarring";
    public const string SOUND_SCROLL = "Sound_Scroll";
    public const string SOUND_DICE_WALK = "Sound_Dice_Walk";
    public const string SOUND_LOBBYBUFF_GAGE = "Sound_LobbyBuff_gage";
    public const string SOUND_LOBBYBUFF = "Sound_LobbyBuff";
    public const string SOUND_READY = "Sound_Ready";
    public const string SOUND_START = "Sound_Start";
    public const string SOUND_BATTLE_WIN = "Sound_Battle_Win";
    public const string SOUND_BATTLE_LOSE = "Sound_Battle_Lose";
    public const string SOUND_POPUP = "Sound_Popup";
    public const string SOUND_POPUP_WARRING = "Sound_Popup_Warring";
    public const string SOUND_LOGIN = "Sound_login";
    public const string SOUND_COIN = "Sound_Coin";
    public const string SOUND_NOTICE = "Sound_Notice";
    public const string SOUND_DECOMPOSE = "Sound_Decompose";
    public const string SOUND_DUNGEONRESULT_FAIL = "Sound_DungeonResult_Fail";
    public const string SOUND_SCREENCHANGE = "Sound_ScreenChange";
    public const string SOUND_RESULT_GET = "Sound_Result_Get";
    public const string SOUND_UPGRADE = "Sound_Upgrade";
    public const string SOUND_FISHING_START = "Fishing_start";
    public const string SOUND_FISHING_WAVE = "Fishing_wave";
    public const string SOUND_TALK = "Sound_talk";
    public const string SOUND_SUMMON = "Summon_sound";

    public const string CUTSCENE_IMAGECUT = "cutscene_imagecut";
    public const string CUTSCENE_BOOK = "cutscene_book";
    public const string CUTSCENE_BAG = "cutscene_bag";
    public const string CUTSCENE_WALKING = "cutscene_walking";
    public const string CUTSCENE_HAPPY = "cutscene_happy";

    public const string EFFECT_SUMMON_GATE = "Effect_summon";
    public const string EFFECT_HERO_CLICK = "Effect_HeroClick";
    public const string EFFECT_HERO_EQUIP = "Effect_HeroEquip";
    public const string EFFECT_EQUIP_CLICK = "Effect_EquipClick";
    public const string EFFECT_EQUIP_UPGRADE = "Effect_EquipUpgrade";
    public const string EFFECT_EQUIP_SYNTHESIS = "Effect_EquipNext";
    public const string EFFECT_SUMMON = "Effect_HeroSummon";
    public const string EFFECT_FISH_SUCCESS = "Effect_FishFirework";
    public const string EFFECT_STAGE_SWEEP = "Effect_FastClear";
    public const string EFFECT_TRANSCEND = "Effect_HeroSuper";
    public const string EFFECT_HERO_UPGRADE = "Effect_HeroUpgrade";
    public const string EFFECT_LEVEL_TRANSCEND = "Effect_HeroLevel";
    public const string EFFECT_HERO_EVOLUTION = "Effect_HeroNext";
    public const string EFFECT_SKILL_SUCCESS = "Effect_SkillSuccess";
    public const string EFFECT_SKILL_FAIL = "Effect_SkillFail";
}
