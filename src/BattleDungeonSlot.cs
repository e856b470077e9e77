/*
 * Builds the dungeon objective panel for the current in-game mode. Init runs the lookups through
 * Awake and hides the whole panel for modes outside a fixed set. Otherwise it turns on the wave
 * tracker, kill counter, timer and title only where the DungeonInfo mode and dungeon type call for
 * them. After that, callers move the waves forward through Invalidate_Wave and write the kill and
 * time text through the public labels.
 */
using UnityEngine;
using UI.InGame;
using Script.Data.Enum;

public class BattleDungeonSlot : MonoBehaviour
{
    GameObject waveObj;
    GameObject killObj;
    GameObject timeObj;
    GameObject titleObj;

    public UILabel killLab;
    public UILabel timeLab;
    UILabel titleLab;
    UISprite titleSpr;

    LocalizeHelper localHelper;

    WaveUI[] waveUI = new WaveUI[6];

    /// <summary>
    /// Lets Awake do its lookups only once, even though Init calls it again.
    /// </summary>
    bool awake;

    /// <summary>
    /// Holds the references for one of the six wave markers. Because it is a struct stored in an
    /// array, Init must be called on the array element itself so the references stay in the array.
    /// </summary>
    struct WaveUI
    {
        public GameObject cachedObj;
        GameObject onObj;
        UILabel countLab;
        UISprite checkSpr;

        public void Init(Transform t)
        {
            cachedObj = t.gameObject;
            onObj = t.Find("On").gameObject;
            countLab = t.Find("Label").GetComponent<UILabel>();
            checkSpr = t.Find("Check").GetComponent<UISprite>();
        }

        /// <summary>
        /// State 0 marks the current wave, 1 a wave still to come and -1 a finished wave. Any other
        /// value leaves the marker as it is.
        /// </summary>
        public void Invalidate(int state)
        {
            // on -> 다음 wave
            if (state == 0)
            {
                onObj.SetActive(true);
                countLab.enabled = true;
                checkSpr.enabled = false;
            }
            // hold -> 올 wave
            else if (state == 1)
            {
                onObj.SetActive(false);
                countLab.enabled = true;
                checkSpr.enabled = false;
            }
            // complete -> 체크
            else if (state == -1)
            {
                onObj.SetActive(false);
                countLab.enabled = false;
                checkSpr.enabled = true;
            }
        }
    }

    void Awake()
    {
        if (awake)
            return;

        awake = true;

        Transform t = transform;

        waveObj = t.Find("Wave").gameObject;
        killObj = t.Find("Kill").gameObject;
        timeObj = t.Find("Time").gameObject;
        titleObj = t.Find("Title").gameObject;

        killLab = t.Find("Kill/Label").GetComponent<UILabel>();
        timeLab = t.Find("Time/Label").GetComponent<UILabel>();

        titleLab = t.Find("Title/Label").GetComponent<UILabel>();
        titleSpr = t.Find("Title").GetComponent<UISprite>();

        // The hierarchy needs children named Wave/0 to Wave/5. If one is missing, Find returns
        // null and Init throws a NullReferenceException.
        for (int i=0;i<6;i++)
        {
            waveUI[i].Init(t.Find(string.Format("Wave/{0}", i)));
        }

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void Init()
    {
        // Calling Awake here lets Init work even when it runs before Unity has woken this
        // component.
        Awake();

        DungeonInfo info = GameManager.Instance.dungeonInfo;
        E_InGameType InGameType = Extensions.InGameType;

        // Modes outside IsEnable hide the whole panel and skip all of its parts.
        if (IsEnable(InGameType))
        {
            gameObject.SetActive(true);

            Init_Wave(info);
            Init_Kill(info);
            Init_Time(info);
            Init_Title(info);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    bool IsEnable(E_InGameType type)
    {
        switch(type)
        {
            case E_InGameType.Siege:
            case E_InGameType.GuildDungeon:
            case E_InGameType.WorldBoss:
            case E_InGameType.PVP_3v3:
            case E_InGameType.Weekly:
            case E_InGameType.PVPFriendly:
            case E_InGameType.InfiniteTower:
            case E_InGameType.Occupation:
                return true;
        }
        return false;
    }

    void Init_Wave(DungeonInfo di)
    {
        if (OnWave(di))
        {
            waveObj.SetActive(true);
        }
    }

    public void Invalidate_Wave(int wave, bool isStart = false)
    {
        // With isStart set, wave is read as the total wave count. Markers below that count are
        // shown and the rest hidden, and wave is reset to 0 so the first marker becomes current.
        // For example, (3, true) shows markers 0 to 2, with marker 0 on.
        if (isStart)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i < wave)
                    waveUI[i].cachedObj.SetActive(true);
                else
                    waveUI[i].cachedObj.SetActive(false);
            }
            wave = 0;
        }

        // Without isStart, wave is the zero-based current wave. Earlier markers get a check and
        // later markers are set to wait, hidden ones included. For example, wave 2 checks markers
        // 0 and 1.
        for (int i = 0; i < 6; i++)
        {
            if (i == wave)
                waveUI[i].Invalidate(0);
            else if (i > wave)
                waveUI[i].Invalidate(1);
            else if (i < wave)
                waveUI[i].Invalidate(-1);
        }
    }

    /// <summary>
    /// Only Weekly dungeons of type EndureWave or GuardNPC show the wave tracker.
    /// </summary>
    bool OnWave(DungeonInfo di)
    {
        return di.IngameType == E_InGameType.Weekly &&
            (di.DungeonType == E_DungeonType.EndureWave || di.DungeonType == E_DungeonType.GuardNPC);
    }

    void Init_Kill(DungeonInfo di)
    {
        if (OnKill(di))
        {
            killObj.SetActive(true);
            // The counter starts at zero out of CountMonster, so 20 monsters show "0/20".
            killLab.text = string.Format("0/{0}", di.CountMonster);
        }
    }

    bool OnKill(DungeonInfo di)
    {
        return di.IngameType == E_InGameType.Weekly &&
            di.DungeonType == E_DungeonType.TimeAttack;
    }

    void Init_Time(DungeonInfo di)
    {
        if (OnTime(di))
        {
            timeObj.SetActive(true);

            timeLab.text = "00:00";
        }
    }

    bool OnTime(DungeonInfo di)
    {
        // The listed modes always show the timer. Weekly shows it only for its four timed dungeon
        // types.
        if (di.IngameType == E_InGameType.WorldBoss
            || di.IngameType == E_InGameType.GuildDungeon
            || di.IngameType == E_InGameType.InfiniteTower
            || di.IngameType == E_InGameType.Siege
            || di.IngameType == E_InGameType.PVP_3v3
            || di.IngameType == E_InGameType.Occupation
            || di.IngameType == E_InGameType.PVPFriendly
            || di.IngameType == E_InGameType.GuildDungeon)
        {
            return true;
        }
        else if (di.IngameType == E_InGameType.Weekly)
        {
            if (di.DungeonType == E_DungeonType.AttackWave ||
                di.DungeonType == E_DungeonType.HoldTime ||
                di.DungeonType == E_DungeonType.GetCoin ||
                di.DungeonType == E_DungeonType.TimeAttack)
            {
                return true;
            }
        }
        return false;
    }

    void Init_Title(DungeonInfo di)
    {
        if (OnTitle(di))
        {
            titleObj.SetActive(true);

            // Each dungeon type picks its own localized format by word index and fills it with
            // Time, the NPC name, or Time and CountMonster. Any other dungeon type leaves the
            // title text unchanged.
            switch (di.DungeonType)
            {
                case E_DungeonType.AttackWave:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(5), di.Time);
                    }
                    break;
                case E_DungeonType.EndureWave:
                    {
                        titleLab.text = localHelper.GetWord(6);
                    }
                    break;
                case E_DungeonType.GetCoin:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(7), di.Time);
                    }
                    break;
                case E_DungeonType.GuardNPC:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(8), di.NPCname);
                    }
                    break;
                case E_DungeonType.HoldTime:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(9), di.Time);
                    }
                    break;
                case E_DungeonType.KillBoss:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(13), di.Time);
                    }
                    break;
                case E_DungeonType.TimeAttack:
                    {
                        titleLab.text = string.Format(localHelper.GetWord(10), di.Time, di.CountMonster);
                    }
                    break;
            }
            // The title background is 300 by 80 when shown alone and 300 by 100 when a kill or
            // wave row also shows, as in a Weekly TimeAttack dungeon.
            if (!OnKill(di) && !OnWave(di))
            {
                titleSpr.SetDimensions(300, 80);
            }
            else
            {
                titleSpr.SetDimensions(300, 100);
            }
        }
    }

    /// <summary>
    /// The title is hidden in WorldBoss, GuildDungeon and Siege, and whenever Globals.IsBattle
    /// returns true.
    /// </summary>
    bool OnTitle(DungeonInfo di)
    {
        return !(di.IngameType == E_InGameType.WorldBoss
            || di.IngameType == E_InGameType.GuildDungeon || di.IngameType == E_InGameType.Siege || Globals.IsBattle());
    }
}
