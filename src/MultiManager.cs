/*
 * Keeps shared-room state for networked play in one singleton. In the guild or town room, a
 * MultiCharacter record per user id drives spawning, moving, status poses and removal of player
 * objects. In the multi dungeon, heroes, pets and monsters are found by short network index, so
 * SFS packets become movement, animations, effects, damage, dots and AI changes. Attacks go out as
 * a check packet and then a damage packet, in one shared byte layout. FixedUpdate throttles
 * outgoing sends. In the open world, monsters come from a seeded random table, and data arriving
 * during loading is buffered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System;
using System.Linq;

public class MultiManager : NonCreateSingleton<MultiManager>
{
    /// <summary>
    /// Open-world record per monster network id: the scene of its spawn zone and whether it is an
    /// open-world boss. ContainMonsterContFromNetworkId uses it to decide whether that index may be
    /// looked up from the current scene.
    /// </summary>
    private struct SceneNoInfo
    {
        public int sceneNo;
        public bool isBoss;

        public SceneNoInfo(int sceneNo, bool isBoss)
        {
            this.sceneNo = sceneNo;
            this.isBoss = isBoss;
        }
    }
    /// <summary>
    /// Time.time after which FixedUpdate may send the next position batch. It is pushed forward by
    /// MOVE_SEND_INTERVAL each time it fires.
    /// </summary>
    float moveSendTimer;

    /// <summary>
    /// Sent as the second field of GuildTownAttack. This class only reads it, so callers set it
    /// before attacking.
    /// </summary>
    public byte attackIndex = 0;

    /// <summary>
    /// Guild and town room records keyed by user id, including the local user's own entry. The
    /// first enter call creates the table, so methods that index it directly assume an enter has
    /// already happened.
    /// </summary>
    Dictionary<int, MultiCharacter> multiCharDatas;
    /// <summary>
    /// True while the local hero lies in a bed. SendStatus sets it and passes it to
    /// CameraManager.SetCameraUpdateLock.
    /// </summary>
    public bool isSleep = false;

    /// <summary>
    /// Last status byte sent through SendStatus.
    /// </summary>
    byte heroStatus = 0;

    /// <summary>
    /// UI camera under the UI root. It is found on the first sleep toggle and then reused to switch
    /// which layers receive input.
    /// </summary>
    UICamera curCamera;

    /// <summary>
    /// Once true, FixedUpdate, SendDungeonHeroPos, ProcessSendAttack and C_CreateEffect stop
    /// sending or spawning. Init resets it to false.
    /// </summary>
    public bool gameCompleted
    {
        get;
        set;
    }

    static int cnt = 0;



    /// <summary>
    /// Creature indexes that died in this dungeon. InitMultiDungeon creates the list, so
    /// AddDieMonsterIndex needs Init to have run first.
    /// </summary>
    List<short> dieMonsterIndexList;

    /// <summary>
    /// Both counters are reset only by InitMultiDungeon.
    /// </summary>
    int totalOpenWorldCount;
    public int totalRealCount;
    /// <summary>
    /// Resets the manager for a new session. It clears the completion flag, every dungeon lookup
    /// table and the dead-monster list. It also marks the open world as not started, so attack
    /// packets and AI states are buffered again until wasStartedOpenWorld is set.
    /// </summary>
    public void Init()
    {
        gameCompleted = false;
        dungeonHeroDic.Clear();
        dungeonPetDic.Clear();
        InitMultiDungeon();
        Init_OpenWorld();
    }

    /// <summary>
    /// Seconds between outgoing position batches, so at most five batches per second.
    /// </summary>
    readonly float MOVE_SEND_INTERVAL = 0.2f;
    /// <summary>
    /// Runs every physics step but does work only once per MOVE_SEND_INTERVAL, and only inside a
    /// multi dungeon. Position and siege ping sends need a playing scene and an unfinished game.
    /// The open-world party refresh does not need either, and RenewOpenWorldPartyInfo adds its own
    /// three-second throttle.
    /// </summary>
    void FixedUpdate()
    {
        if (Globals.IsMultiDungeon && Time.time > moveSendTimer)
        {
            moveSendTimer = Time.time + MOVE_SEND_INTERVAL;
            if (SceneManager.Instance != null && SceneManager.Instance.isPlaying && !gameCompleted)
            {
                SendDungeonHeroPos();
                if (Extensions.InGameType == E_InGameType.Siege)
                {
                    // SendDungeonMonsterPing is throttled again by PING_INTERVAL, so this sends
                    // only every five seconds.
                    SendDungeonMonsterPing();
                }
            }

            if (isInOpenWorld && wasStartedOpenWorld)
            {
                RenewOpenWorldPartyInfo();
            }
        }
    }

    public Dictionary<int, MultiCharacter> MultiCharDatas
    {
        get
        {
            return multiCharDatas;
        }
    }

    /// <summary>
    /// Paired with SHORT_ONE as the attack-cancel flag in each dungeon position entry.
    /// </summary>
    short SHORT_ZERO = 0;

    public int accumHp = 0;

    /// <summary>
    /// Registers the local user in the room before anything is spawned. It builds a MultiCharacter
    /// from the account, guild and VIP data and attaches the controller already in the scene. The
    /// record goes in under the user's id. Dictionary.Add throws if that id is already stored, so
    /// this runs once per room entry.
    /// </summary>
    public void GuildTownEnterMine(MultiController mc)
    {
        if (multiCharDatas == null)
        {
            multiCharDatas = new Dictionary<int, MultiCharacter>();
        }

        var m = new MultiCharacter();
        m.id = GameDataManager.Instance.userInfo.ID;
        m.name = GameDataManager.Instance.userInfo.NicName;
        m.level = GameDataManager.Instance.userInfo.Level;
        m.titleId = (int)GameDataManager.Instance.userInfo.ReputationID;
        m.guildName = GuildData.Instance.guildInfoData.name;
        m.heroNetId = (int)GameDataManager.Instance.userInfo.LeaderID;
        m.sponserLevel = (byte)VIPDataHelper.Instance.GetCurVIP().level;
        m.actingState = ePlayerStatus.NORAML;

        m.controller = mc;
        multiCharDatas.Add(m.id, m);
    }

    /// <summary>
    /// Replaces the local user's current object with the leader hero's prefab. The spawn position
    /// comes from the current controller, which is destroyed together with its HUD. Without a
    /// controller, it comes from the x, y, z that GuildTownExit saved in the record. The new
    /// controller is written back into the record, so a later call finds and replaces this object.
    /// </summary>
    public void CreateHeroMine(MultiCharacter m)
    {
        Vector3 pos = Vector3.zero;
        if (m.controller != null)
        {
            pos = m.controller.transform.position;
            m.controller.GetComponent<TownHUDController>().RemoveHUD();
            UnityEngine.Object.Destroy(m.controller.gameObject);
        }
        else
        {
            pos = new Vector3(m.x, m.y, m.z);
        }

        Hero h = HeroDataHelper.Instance.GetHero(m.heroNetId);
        if (h == null)
        {
            return;
        }
        // The bundle name is built from the hero's bundle id; for example, bundleID 3 loads
        // player3.unity3d. The prefab name comes from the hero itself.
        GameObject part = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", h.Data.bundleID), h.GetPrefab());
        GameObject go = (GameObject)Instantiate(part, pos, Quaternion.identity);
        PlayerController pc = go.GetComponent<PlayerController>();
        pc.navAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
        // Town characters are shown at three quarters of their prefab scale.
        go.transform.localScale *= 0.75f;
        // The agent is disabled while the transform is moved and then enabled again. This way the
        // NavMeshAgent starts from the new position rather than from the instantiation spot.
        pc.navAgent.enabled = false;
        pc.transform.position = pos;
        pc.navAgent.enabled = true;

        pc.SetActiveGreenRing(false);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveAI(true);
        pc.SetActiveDust(true);
        pc.SetActiveSelectCircle(true);
        pc.SetAllyType(AllyType.Ally);
        pc.mc = m;

        MultiController mc = go.GetComponent<MultiController>();
        // Mine marks the local user's object; CreateMultiPlayer uses Other for remote users.
        mc.SetMultiUnitType(MultiUnitType.Mine);

        m.controller = mc;

        pc.InitHero(h);

        TownHUDController thc = go.AddComponent<TownHUDController>();
        thc.Init(TownHUDType.Player);

        string guildName = string.Format("{0}{1}", LocalizationData.Instance.GetWord(90109), m.guildName);
        // The title comes from the live account data rather than from the record's titleId.
        thc.SetTitle((int)GameDataManager.Instance.userInfo.ReputationID);
        thc.SetName(m.guildName, m.name, (int)pc.hero.curGrade, (int)pc.hero.curTranscend, m.sponserLevel);
        pc.townhudCont = thc;

        CameraManager.Instance.SetTarget(go.transform);

        GuildTownInit.Instance.myHeroCont = pc;
    }

    /// <summary>
    /// Handles the room snapshot. Key 3 holds one entry per user: name, guild name and a packed
    /// byte block. Each entry overwrites the record for its id but keeps the old controller, so
    /// CreateMultiPlayer can reuse its position and destroy the stale object. After merging, every
    /// user other than the local one is rebuilt.
    /// </summary>
    public void GuildTownEnter(SFSObject sfsObject)
    {
        if (multiCharDatas == null)
        {
            multiCharDatas = new Dictionary<int, MultiCharacter>();
        }

		int userId = sfsObject.GetInt("1");
		string guildName = sfsObject.GetUtfString("2");

		if (sfsObject.ContainsKey("3"))
		{
			ISFSArray array = sfsObject.GetSFSArray("3");
			for (int i = 0; i < array.Count; i++)
			{
				ISFSObject data = array.GetSFSObject(i);

				string name = data.GetUtfString("1");
				string gName = data.GetUtfString("2");
				// Packed block order: int id, int hero id, three shorts of position in hundredths,
				// int level, int title id, int network hero id, then one byte each for transcend,
				// acting state, VIP level, bed index and equip grade. The reads must keep this
				// order. For example, a short of 1234 becomes 12.34.
				ByteArray bytes = data.GetByteArray("3");
				int id = bytes.ReadInt();
				int heroId = bytes.ReadInt();
				float x = (float)bytes.ReadShort() * 0.01f;
				float y = (float)bytes.ReadShort() * 0.01f;
				float z = (float)bytes.ReadShort() * 0.01f;
				int level = bytes.ReadInt();
				int titleId = bytes.ReadInt();
				int netHeroId = bytes.ReadInt();
				byte curTrans = bytes.ReadByte();
				byte actingState = bytes.ReadByte();
				byte sponserLevel = bytes.ReadByte();
				byte bedIndex = bytes.ReadByte();
				int equipGrade = bytes.ReadByte();

				MultiCharacter mc = new MultiCharacter();
				mc.id = id;
				mc.name = name;
				mc.heroId = heroId;
				mc.x = x;
				mc.y = y;
				mc.z = z;
				mc.level = level;
				mc.titleId = titleId;
				mc.heroNetId = netHeroId;
				mc.guildName = gName;
				mc.curTrans = curTrans;
				mc.actingState = (ePlayerStatus)actingState;
				mc.sponserLevel = sponserLevel;
				mc.bedIndex = bedIndex;
				mc.equipGrade = equipGrade;

				// An existing user keeps its controller, so its old object is replaced rather than
				// left behind.
				if (multiCharDatas.ContainsKey(id))
				{
					mc.controller = multiCharDatas[id].controller;
					multiCharDatas[id] = mc;
				}
				else
				{
					multiCharDatas.Add(id, mc);
				}
			}
		}

        CreateMultiPlayerAll();
    }

    /// <summary>
    /// Rebuilds every stored user except the local one, whose object CreateHeroMine handles.
    /// </summary>
    private void CreateMultiPlayerAll()
    {
        foreach (var charData in multiCharDatas)
        {
            if (charData.Key == GameDataManager.Instance.userInfo.ID)
            {
                continue;
            }

            CreateMultiPlayer(charData.Value);
        }
    }

    /// <summary>
    /// Spawns or respawns a remote user's hero with the same placement steps as CreateHeroMine. It
    /// loads the hero through GetEnemy with the record's hero id and transcend level. After
    /// InitHero it restores the pose that matches actingState: the fishing rod, or the bed at
    /// bedIndex. It also applies the equip grade effect, so a user who joins while fishing or
    /// sleeping is shown that way at once.
    /// </summary>
    public void CreateMultiPlayer(MultiCharacter m)
    {
        Vector3 pos = Vector3.zero;
        if (m.controller != null)
        {
            pos = m.controller.transform.position;
            m.controller.GetComponent<TownHUDController>().RemoveHUD();
            UnityEngine.Object.Destroy(m.controller.gameObject);
        }
        else
        {
            pos = new Vector3(m.x, m.y, m.z);
        }

        Hero h = HeroDataHelper.Instance.GetEnemy(m.heroId);
        if (h == null)
        {
            return;
        }

        // Copies the received transcend level onto the loaded hero before that hero is used to
        // build the object and its name plate.
        h.curTranscend = m.curTrans;
        GameObject part = AssetBundleManager.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", h.Data.bundleID), h.GetPrefab());
        GameObject go = (GameObject)Instantiate(part, pos, Quaternion.identity);
        PlayerController pc = go.GetComponent<PlayerController>();
        pc.navAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
        go.transform.localScale *= 0.75f;
        pc.navAgent.enabled = false;
        pc.transform.position = pos;
        pc.SetActiveGreenRing(false);
        pc.ChangeOutlineWidth(0.008f);

        pc.navAgent.enabled = true;

        pc.SetActiveAI(true);
        pc.SetActiveDust(true);
        pc.SetAllyType(AllyType.Ally);
        pc.mc = m;

        MultiController mc = go.GetComponent<MultiController>();
        // Other marks a remote user. GuildTownExit destroys and removes these without isClear.
        mc.SetMultiUnitType(MultiUnitType.Other);

        m.controller = mc;

        pc.InitHero(h);

        if (m.actingState == ePlayerStatus.FISHING)
        {
            pc.SetFishingStick();
        }
        else if (m.actingState == ePlayerStatus.SLEEP)
        {
            pc.SetBed(m.bedIndex);
        }

        TownHUDController thc = go.AddComponent<TownHUDController>();
        thc.Init(TownHUDType.Player);

        thc.SetTitle(m.titleId);
        thc.SetName(m.guildName, m.name, (int)pc.hero.curGrade, (int)pc.hero.curTranscend, (int)m.sponserLevel);
        pc.townhudCont = thc;

        pc.RenewEquipEffect(m.equipGrade);
    }

    /// <summary>
    /// Leaves the room as the local user. It trims the room to the local record, closes the guild
    /// town UI if it exists, then loads the Lobby scene.
    /// </summary>
    public void SendGuildTownExit()
    {
        GuildTownExit();

        if (BaseUIManager<GuildTownUIManager>.IsInstance)
        {
            BaseUIManager<GuildTownUIManager>.Instance.DestroyUI();
        }

        LoadingManager.Load("Lobby", LoaingType.Basic);
    }

    /// <summary>
    /// Has two exit modes. With isClear, every record is dropped and the server is told the user
    /// left, through the town or guild exit protocol chosen by the current scene name. Nothing is
    /// sent if the record table was never created. Without isClear, remote users' objects are
    /// destroyed and removed. The local record stays and gets its current position copied into x,
    /// y, z, so a later CreateHeroMine without a controller respawns the hero where it stood.
    /// </summary>
    public void GuildTownExit(bool isClear = false)
    {
        if (isClear)
        {
            if (multiCharDatas != null)
            {
                multiCharDatas.Clear();

                if(Extensions.IsCurrentScene("Lobby_Town_RE"))
                {
                    Protocol.ExitTownRoomUser.Send(null);
                }
                else
                {
                    Protocol.ExitGuildRoomUser.Send(null);
                }
            }
        }
        else
        {
            if (multiCharDatas != null)
            {
                // The matches are copied into an array first, because OnExitGuildUser removes
                // entries and a dictionary cannot change while it is being enumerated.
                KeyValuePair<int, MultiCharacter>[] charData =
                    multiCharDatas.Where(m => !m.Value.controller.IsMine()).ToArray();

                foreach (var item in charData)
                {
                    OnExitGuildUser(item.Key);
                    // OnExitGuildUser skips id 0 without removing it, so this Remove still drops
                    // such a record. For any other id, the key is already gone.
                    multiCharDatas.Remove(item.Key);
                }

                if (multiCharDatas.ContainsKey(GameDataManager.Instance.userInfo.ID))
                {

                    var d = multiCharDatas[GameDataManager.Instance.userInfo.ID];
                    if (d != null && d.controller != null)
                    {
                        multiCharDatas[GameDataManager.Instance.userInfo.ID].x = d.controller.transform.position.x;
                        multiCharDatas[GameDataManager.Instance.userInfo.ID].y = d.controller.transform.position.y;
                        multiCharDatas[GameDataManager.Instance.userInfo.ID].z = d.controller.transform.position.z;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops all records without destroying any object and without telling the server.
    /// </summary>
    public void ClearMultiChar()
    {
        if (multiCharDatas != null)
        {
            multiCharDatas.Clear();
        }
    }

    /// <summary>
    /// Keys are unique, so at most one id is collected, and this acts like OnExitGuildUser(id) when
    /// the id exists. The list keeps OnExitGuildUser, which removes entries, out of the
    /// enumeration.
    /// </summary>
    public void ClearMultiChar(int id)
    {
        if (multiCharDatas != null)
        {
            List<int> ids = new List<int>();
            foreach (var item in multiCharDatas)
            {
                if (item.Key == id)
                {
                    ids.Add(item.Key);
                }
            }

            for (int i = 0; i < ids.Count; i++)
            {
                OnExitGuildUser(ids[i]);
            }

        }
    }

    //서버로 이동정보 전송
    public void SendMoveData(Vector3 position)
    {
        ISFSObject sfsObject = new SFSObject();
        sfsObject.PutInt("1", GameDataManager.Instance.userInfo.ID);

        // The position is sent in hundredths as shorts; for example, x = 12.345 becomes 1234. The
        // cast truncates toward zero, and a short holds only values within about ±327.67.
        short[] pos = new short[3];
        pos[0] = (short)(position.x * 100);
        pos[1] = (short)(position.y * 100);
        pos[2] = (short)(position.z * 100);
        sfsObject.PutShortArray("2", pos);

        // The scene name picks the protocol: the town room in Lobby_Town_RE, the guild room
        // otherwise. GuildTownExit uses the same rule.
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
        {
            Protocol.MoveTownRoomUser.Send(sfsObject);
        }
        else
        {
            Protocol.MoveGuildRoomUser.Send(sfsObject);
        }
    }

    //다른 유저 이동
    public void OnGuildUserMove(SFSObject sfsObject)
    {
        // The first field is the sender's user id. Moves from users without a record are ignored.
        int id = sfsObject.GetInt("1");
        if (!multiCharDatas.ContainsKey(id))
        {
            return;
        }

        short[] pos = sfsObject.GetShortArray("2");
        // Undoes the hundredths encoding used by SendMoveData.
        Vector3 position = new Vector3(pos[0] * 0.01f, pos[1] * 0.01f, pos[2] * 0.01f);
        multiCharDatas[id].controller.Move(position);
    }

    //다른 유저 입장
    public void OnJoinGuildUser(SFSObject sfsObject)
    {
        // Single-user version of a GuildTownEnter entry, wrapped under key 1, with the same packed
        // byte order. The record is added with Dictionary.Add, which throws if this id is already
        // stored, and the hero is spawned right away.
        ISFSObject data = sfsObject.GetSFSObject("1");
        string name = data.GetUtfString("1");
        string gName = data.GetUtfString("2");
        ByteArray bytes = data.GetByteArray("3");
        int id = bytes.ReadInt();
        int heroId = bytes.ReadInt();
        float x = (float)bytes.ReadShort() * 0.01f;
        float y = (float)bytes.ReadShort() * 0.01f;
        float z = (float)bytes.ReadShort() * 0.01f;
        int level = bytes.ReadInt();
        int titleId = bytes.ReadInt();
        int netHeroId = bytes.ReadInt();
        byte curTrans = bytes.ReadByte();
        byte actingState = bytes.ReadByte();
        byte sponserLevel = bytes.ReadByte();
        byte bedIndex = bytes.ReadByte();
        int equipGrade = bytes.ReadByte();

        MultiCharacter mc = new MultiCharacter();
        mc.id = id;
        mc.name = name;
        mc.heroId = heroId;
        mc.x = x;
        mc.y = y;
        mc.z = z;
        mc.level = level;
        mc.titleId = titleId;
        mc.heroNetId = netHeroId;
        mc.guildName = gName;
        mc.curTrans = curTrans;
        mc.actingState = (ePlayerStatus)actingState;
        mc.sponserLevel = sponserLevel;
        mc.bedIndex = bedIndex;
        mc.equipGrade = equipGrade;

        multiCharDatas.Add(id, mc);
        CreateMultiPlayer(mc);

        // If the visit window is showing this user, it is reopened with the same data so that it
        // reflects the user now being in the room.
        if (BaseUIManager<VisitUIManager>.IsInstance)
        {
            var data1 = BaseUIManager<VisitUIManager>.Instance.visitWindow.data;
            if (data1.uid == id)
            {
                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(data1, true);
            }
        }
    }

    //다른 유저 퇴장
    public void OnExitGuildUser(int id)
    {
        // Id 0 is treated as no user.
        if (id == 0)
        {
            return;
        }

        if (!multiCharDatas.ContainsKey(id))
        {
            return;
        }


        multiCharDatas[id].controller.GetComponent<TownHUDController>().RemoveHUD();

        // When the controller sits under a parent, the object two levels up is destroyed, which
        // takes the controller with it. Otherwise the controller's own object is destroyed.
        if (multiCharDatas[id].controller.transform.parent != null)
            GameObject.Destroy(multiCharDatas[id].controller.transform.parent.parent.gameObject);
        else
            GameObject.Destroy(multiCharDatas[id].controller.gameObject);

        multiCharDatas.Remove(id);

        // Refreshes the visit window when it shows the user who left, as OnJoinGuildUser does on
        // entry.
        if (BaseUIManager<VisitUIManager>.IsInstance)
        {
            var data = BaseUIManager<VisitUIManager>.Instance.visitWindow.data;
            if (data.uid == id)
            {
                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(data, true);
            }
        }
    }

    /// <summary>
    /// Sends a training attack with the skill id and the current attackIndex byte.
    /// </summary>
    public void GuildTownAttack(int skillId)
    {
        ISFSObject sfsObject = SFSObject.NewInstance();
        sfsObject.PutInt("1", skillId);
        sfsObject.PutByte("2", attackIndex);

        Protocol.AttackTrainingRabbit.Send(sfsObject);
    }

    /// <summary>
    /// Builds the damage record from the raw bytes and plays it on the attacking user's controller.
    /// gtd.userId must already be in multiCharDatas; otherwise the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public void OnGuildTownAttack(ByteArray array)
    {
        GuildTownDamage gtd = new GuildTownDamage(array);

        multiCharDatas[gtd.userId].controller.Attack(gtd);
    }

    /// <summary>
    /// Like the fishing handlers below, this indexes the table directly, so the user must already
    /// be in the room.
    /// </summary>
    public void OnEmoticon(int id, byte emoticonId)
    {
        multiCharDatas[id].controller.ShowEmoticon(emoticonId);
    }

    public void OnStartFishing(int id)
    {
        multiCharDatas[id].controller.StartFishing();
    }

    public void OnEndFishing(int id)
    {
        multiCharDatas[id].controller.EndFishing();
    }

    /// <summary>
    /// Sends the local status change. Without bedIndex, only the status byte goes out and nothing
    /// changes locally. Index 0 means getting up: input reaches the UI layer again, chat is hidden
    /// and the camera is unlocked. Any other index means lying in that bed: UI input is limited to
    /// Summon and SleepUI, chat is shown and the camera is locked. In both cases SetStatus then
    /// applies the status to the local record before the packet is sent.
    /// </summary>
    public void SendStatus(byte staus, byte? bedIndex = null)
    {
        heroStatus = staus;

        ISFSObject sfsObject = SFSObject.NewInstance();
        sfsObject.PutByte("1", staus);

        if (bedIndex != null)
        {
            var index = (byte)bedIndex;
            sfsObject.PutByte("2", index);
            if(index == 0)
            {
                isSleep = false;
                if (curCamera == null)
                {
                    // Found by name under the UI root and cached for later toggles.
                    curCamera = UIBase.UIROOT.transform.Find("Camera").GetComponent<UICamera>();
                }
                curCamera.eventReceiverMask = LayerMask.GetMask("Summon", "SleepUI", "UI");
                BaseUIManager<ChatUIManager>.Instance.chatWindow.SetActive(false);
                CameraManager.Instance.SetCameraUpdateLock(isSleep);
                MultiManager.Instance.SetStatus(GameDataManager.Instance.userInfo.ID, (ePlayerStatus)staus, (int)index);
            }
            else
            {
                isSleep = true;
                if (curCamera == null)
                {
                    curCamera = UIBase.UIROOT.transform.Find("Camera").GetComponent<UICamera>();
                }
                curCamera.eventReceiverMask = LayerMask.GetMask("Summon", "SleepUI");
                BaseUIManager<ChatUIManager>.Instance.chatWindow.SetActive(true);
                CameraManager.Instance.SetCameraUpdateLock(isSleep);
                MultiManager.Instance.SetStatus(GameDataManager.Instance.userInfo.ID, (ePlayerStatus)staus, (int)index);
            }
        }

        Protocol.ChangeRoomHeroStatus.Send(sfsObject);
    }

    /// <summary>
    /// Applies a status to a stored user and its object. NORAML ends fishing and sleep and clears
    /// the enter-contents mark. FISHING plays the catch. SLEEP lies in the bed at bedIndex.
    /// ENTER_CONTENTS reuses bedIndex as the value shown on the HUD. ATTACK only updates the
    /// record.
    /// </summary>
    public void SetStatus(int id, ePlayerStatus status, int bedIndex)
    {
        multiCharDatas[id].actingState = status;
        switch (status)
        {
            case ePlayerStatus.NORAML:
                multiCharDatas[id].controller.EndFishing();
                multiCharDatas[id].controller.EndSleep();
                multiCharDatas[id].controller.GetComponent<TownHUDController>().SetEnterContent(false, 0);
                break;
            case ePlayerStatus.ATTACK:
                break;
            case ePlayerStatus.FISHING:
                multiCharDatas[id].controller.FishingGetItem();
                break;
            case ePlayerStatus.SLEEP:
                multiCharDatas[id].controller.StartSleep(bedIndex);
                break;
            case ePlayerStatus.ENTER_CONTENTS:
                multiCharDatas[id].controller.GetComponent<TownHUDController>().SetEnterContent(true, bedIndex);
                break;
        }
    }


    /* MultiDungeon 위치 전송 및 HP의 연동처리 --------------------------------------*/
    public PlayerController MyHeroCont { get; private set; }
    /// <summary>
    /// Dungeon lookup tables keyed by short network index: heroes and pets by userHeroDungeonIndex,
    /// monsters by creatureIndex, plus monster scene info for the open world. Packets carry only
    /// these indexes, so the receive handlers find units here.
    /// </summary>
    Dictionary<short, PlayerController> dungeonHeroDic = new Dictionary<short, PlayerController>();
    Dictionary<short, PetController> dungeonPetDic = new Dictionary<short, PetController>();
    Dictionary<short, MonsterController> dungeonMonsterDic = new Dictionary<short, MonsterController>();
    Dictionary<short, SceneNoInfo> dungeonMonsterSceneNoDic = new Dictionary<short, SceneNoInfo>();

    /// <summary>
    /// Attack-cancel value in position entries; OnDungeonHeroMove compares it with 1.
    /// </summary>
    readonly short SHORT_ONE = 1;

    /// <summary>
    /// AI states received before the open world starts. CreateInitialMonsterInOpenWorld applies
    /// them.
    /// </summary>
    public List<OpenWorldMonsterAI> openWorldMonsterData = new List<OpenWorldMonsterAI>();
    /// <summary>
    /// Attack packets received while loading. ApplyDamageDataInLoading replays them.
    /// </summary>
    public List<SFSObject> openWorldDamageDataInLoading = new List<SFSObject>();
    /// <summary>
    /// Every rolled spawn point with its monster id, used to find the nearest monster position.
    /// </summary>
    public List<OpenWorldMonsterPosition> openWorldMonsterPos = new List<OpenWorldMonsterPosition>();

    /// <summary>
    /// ReceiveBossMeterData fills and sorts this list.
    /// </summary>
    public List<BossMeterData> bossMeterList = new List<BossMeterData>();

    /// <summary>
    /// Clears all dungeon lookups and creates a fresh dead-monster list. It also forgets the local
    /// hero controller until AddDungeonHero registers one again.
    /// </summary>
    void InitMultiDungeon()
    {
        dungeonHeroDic.Clear();
        dungeonPetDic.Clear();
        dungeonMonsterDic.Clear();
        dungeonMonsterSceneNoDic.Clear();
        dieMonsterIndexList = new List<short>();
        MyHeroCont = null;

        totalOpenWorldCount = 0;
        totalRealCount = 0;
    }

    /// <summary>
    /// Uses Dictionary.Add, so a network id can be registered only once until InitMultiDungeon
    /// clears the table.
    /// </summary>
    void AddMonsterSceneNo(short networkdId, int sceneId, bool isBoss)
    {
        dungeonMonsterSceneNoDic.Add(networkdId, new SceneNoInfo(sceneId, isBoss));
    }

    /// <summary>
    /// Decides whether a monster index counts as present. In the open world it needs a scene
    /// record: bosses count from any scene, while other monsters count only when their scene equals
    /// OpenWorldGateHelper.curMoveSceneNo. Elsewhere it is a plain dictionary check. Callers test
    /// this before GetMonsterContFromNetworkId, which returns null for an index that has no
    /// controller.
    /// </summary>
    bool ContainMonsterContFromNetworkId(short networkId)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            if (dungeonMonsterSceneNoDic.ContainsKey(networkId))
            {
                SceneNoInfo info = dungeonMonsterSceneNoDic[networkId];
                if (info.isBoss)
                {
                    return true;
                }
                else if (OpenWorldGateHelper.curMoveSceneNo == info.sceneNo)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return dungeonMonsterDic.ContainsKey(networkId);
        }
    }


    /// <summary>
    /// Returns null rather than throwing when the index has no controller.
    /// </summary>
    MonsterController GetMonsterContFromNetworkId(short networkId)
    {
        if (dungeonMonsterDic.ContainsKey(networkId))
        {
            return dungeonMonsterDic[networkId];
        }
        return null;
    }
    /// <summary>
    /// Registers a hero under its dungeon index; a second registration with the same index is
    /// ignored. The locally owned hero also becomes MyHeroCont, which PlayAnimation and
    /// CreateEffect use for the battle-zone check.
    /// </summary>
    public void AddDungeonHero(PlayerController pc)
    {
        if (!dungeonHeroDic.ContainsKey(pc.hero.userHeroDungeonIndex))
        {
            dungeonHeroDic.Add(pc.hero.userHeroDungeonIndex, pc);
            if (pc.IsNetworkMine)
            {
                MyHeroCont = pc;
            }
        }
    }

    public void RemoveDungeonHero(short networkId)
    {
        if (dungeonHeroDic.ContainsKey(networkId))
        {
            dungeonHeroDic.Remove(networkId);
        }
    }

    /// <summary>
    /// Finds the first hero whose owner uid matches and asks it to leave. The dictionary entry is
    /// not removed here.
    /// </summary>
    public void RemoveDungeonHeroFromUID(int uid)
    {
        Dictionary<short, PlayerController>.Enumerator it = dungeonHeroDic.GetEnumerator();
        while (it.MoveNext())
        {
            PlayerController player = it.Current.Value;
            if (player.hero.uidOfMaster == uid)
            {
                player.ExitHeroInMultiDungeon();
                return;
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first hero owned by uid, or null.
    /// </summary>
    public PlayerController GetDungeonHeroFromUID(int uid)
    {
        Dictionary<short, PlayerController>.Enumerator it = dungeonHeroDic.GetEnumerator();
        while (it.MoveNext())
        {
            PlayerController player = it.Current.Value;
            if (uid == player.hero.uidOfMaster)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// The first registration per index wins, as for heroes.
    /// </summary>
    public void AddDungeonPet(PetController pc)
    {
        if (!dungeonPetDic.ContainsKey(pc.pet.userHeroDungeonIndex))
        {
            dungeonPetDic.Add(pc.pet.userHeroDungeonIndex, pc);
        }
    }

    public void AddDungeonMonster(MonsterController mc)
    {
        if (!dungeonMonsterDic.ContainsKey(mc.monster.creatureIndex))
        {
            dungeonMonsterDic.Add(mc.monster.creatureIndex, mc);
        }
    }

    public void RemoveDungeonMonster(short creatureIndex)
    {
        if (dungeonMonsterDic.ContainsKey(creatureIndex))
        {
            dungeonMonsterDic.Remove(creatureIndex);
        }
    }

    /// <summary>
    /// Keeps each index only once.
    /// </summary>
    public void AddDieMonsterIndex(short creatureIndex)
    {
        if (!dieMonsterIndexList.Contains(creatureIndex))
        {
            dieMonsterIndexList.Add(creatureIndex);
        }
    }

    public bool ContainDieMonsterIndex(short creatureIndex)
    {
        //기존 multidungeon에서는 monsterAI만 실행돼면 멀쩡한데 openworld는 플레이어가 놀러가면다시 살아나니 개별 체크
        return dieMonsterIndexList.Contains(creatureIndex);
    }
    /// <summary>
    /// A user can own several heroes here, so every hero with a matching uid gets the stat and
    /// recomputes its final stats.
    /// </summary>
    public void ChangeHeroStat(ChangeAddedStatData data)
    {
        Dictionary<short, PlayerController>.Enumerator it = dungeonHeroDic.GetEnumerator();
        PlayerController pc;
        while (it.MoveNext())
        {
            pc = it.Current.Value;
            if (pc.hero.uidOfMaster == data.uid)
            {
                pc.hero.SetFixedAddedStat(data.stat);
                pc.hero.RenewFinalStat();
            }
        }
    }
    //지름 0.2m 이내면 송수신 하지 않는다 (왕복 길이 0.4m)

    void SendDungeonHeroPos(bool isAttackCancel = false)
    {
        // Nothing is sent outside a multi dungeon or once the game is complete.
        if (!Globals.IsMultiDungeon || gameCompleted)
        {
            return;
        }

        // Each entry is five shorts: dungeon index, x, y and z in hundredths, and the
        // attack-cancel flag. Only heroes that are alive, owned by this client, and have a
        // DeltaSqrDist above Globals.MULTIDUGEON_POS_EPSILON get an entry.
        SFSObject dataObj = SFSObject.NewInstance();
        SFSArray array = new SFSArray();

        for (int i = 0; i < HeroManager.Instance.playerList.Count; i++)
        {
            PlayerController pc = HeroManager.Instance.playerList[i];
            if (pc == null || pc.IsDie)
            {
                continue;
            }

            if (!pc.IsNetworkMine)
            {
                continue;
            }

            if (pc.DeltaSqrDist() > Globals.MULTIDUGEON_POS_EPSILON)
            {
                Vector3 pos = pc.cachedTran.position;
                Vector3 eulerAngle = pc.cachedTran.rotation.eulerAngles;
                short[] playerData = new short[] {
                    pc.hero.userHeroDungeonIndex,
                    (short)(pos.x * 100), (short)(pos.y * 100), (short)(pos.z * 100),
                    (pc.AttackCancel ? SHORT_ONE : SHORT_ZERO)
                };
                // The cancel flag is sent once and then cleared. lastSendPos records what was
                // sent, so the next DeltaSqrDist measures from it.
                pc.AttackCancel = false;
                pc.hero.lastSendPos = pos;
                array.AddShortArray(playerData);

                // The send sits inside the loop, so each packet carries every entry collected so
                // far. With two heroes that moved, the first packet holds one entry and the second
                // holds both.
                dataObj.PutSFSArray("1", array);
                if (isAttackCancel)
                {
                    // Key 2 is set only when isAttackCancel is passed; FixedUpdate calls with the
                    // default false.
                    dataObj.PutBool("2", true);
                }
                Protocol.DungeonRoomMove.Send(dataObj);
            }
        }
    }

    /// <summary>
    /// Applies a batch of remote hero positions. Before the open world has started, the positions
    /// only update GameManager's last-sent record. After that, each hero moves right away unless it
    /// is rushing or using a skill; in that case the move is handed to its motion controller. A
    /// hero in a normal attack moves only when the entry's cancel flag is 1. An index with no hero
    /// ends the whole batch, so the later entries in that packet are not applied.
    /// </summary>
    public void OnDungeonHeroMove(SFSObject obj)
    {
        if (!Globals.IsMultiDungeon)
        {
            return;
        }

        ISFSArray array = obj.GetSFSArray("1");
        for (int i = 0; i < array.Count; i++)
        {
            short[] playerData = array.GetShortArray(i);
            // Decodes hundredths; for example, 1234 becomes 12.34.
            Vector3 pos = new Vector3(playerData[1] * 0.01f, playerData[2] * 0.01f, playerData[3] * 0.01f);

            //ChangeRoom Hero데이터 겹침으로 인한 잠깐 버그 처리 
            if (Extensions.InGameType == E_InGameType.OpenWorld && !wasStartedOpenWorld)
            {
                GameManager.Instance.RenewLastSendPositionOfHero(playerData[0], pos);
            }
            else
            {
                if (!dungeonHeroDic.ContainsKey(playerData[0]))
                {
                    return;
                }

                PlayerController pc = dungeonHeroDic[playerData[0]];
                if (!pc.motionCont.rushOn && !pc.motionCont.isSkilling)
                {
                    if (pc.motionCont.isAttacking)
                    {
                        if (playerData[4] == 1)
                        {
                            dungeonHeroDic[playerData[0]].MoveInMultiDungeon(pos);
                        }
                    }
                    else
                    {
                        dungeonHeroDic[playerData[0]].MoveInMultiDungeon(pos);
                    }
                }
                else
                {
                    dungeonHeroDic[playerData[0]].motionCont.StartMoveInMultiDungeon(pos);
                }
            }
        }
    }

    /// <summary>
    /// Entry point for the local client's attacks; only attackers owned by this client are sent.
    /// Projectile and rush attacks send one announce packet now, and the hit is reported later
    /// through SendPostAttackDamage. Other attack and combo skills run SendPreAttack. Assist skills
    /// run SendAssistSkill. Other skill types send nothing.
    /// </summary>
    public void ProcessSendAttack(BaseController attacker, SkillInfo si, BaseController targetCont, Transform pivotTran = null)
    {
        if (!Globals.IsMultiDungeon || gameCompleted)
        {
            return;
        }

        if (!attacker.IsNetworkMine)
        {
            return;
        }

        if (si.skillType == SkillType.Attack || si.skillType == SkillType.Combo)
        {
            if (si.attackSkillType == AttackSkillType.Projectile || si.attackSkillType == AttackSkillType.Rush)
            {
                SendPostAttack(attacker, si, targetCont);
            }
            else
            {
                StartCoroutine(SendPreAttack(attacker, si, targetCont, pivotTran));
            }
        }
        else if (si.skillType == SkillType.Assist)
        {
            StartCoroutine(SendAssistSkill(attacker, si));
        }
    }


    /// <summary>
    /// Encodes the direction of an attack as the first byte of each packet: 0 user to user, 1 user
    /// to monster, 2 monster to user, 3 monster to monster. Pets count as users when a defender is
    /// given. Without a defender, siege and open world map a player attacker to 1 and anything else
    /// to 2, and friendly PVP maps to 0. GetBaseContByNetworkIndex reads this byte back to choose
    /// between the hero and monster tables.
    /// </summary>
    byte GetAttackType(BaseController attacker, BaseController defender)
    {
        if (defender != null)
        {
            if ((attacker.contType == ControllerType.Player || attacker.contType == ControllerType.Pet) &&
                defender.contType == ControllerType.Player)//유저 -> 유저
            {
                return (byte)0;
            }

            if ((attacker.contType == ControllerType.Player || attacker.contType == ControllerType.Pet) &&
                defender.contType == ControllerType.Monster)//유저 -> 몬스터
            {
                return (byte)1;
            }

            if (attacker.contType == ControllerType.Monster &&
                defender.contType == ControllerType.Player)//몬스터 -> 유저
            {
                return (byte)2;
            }

            if (attacker.contType == ControllerType.Monster &&
                defender.contType == ControllerType.Monster)//몬스터 -> 몬스터
            {
                return (byte)3;
            }
        }
        else
        {
            E_InGameType inGameType = GameManager.Instance.dungeonInfo.IngameType;
            if (inGameType == E_InGameType.Siege || inGameType == E_InGameType.OpenWorld)
            {
                if (attacker.contType == ControllerType.Player)//유저 -> 몬스터
                    return (byte)1;
                return (byte)2;
            }
            else if (inGameType == E_InGameType.PVPFriendly)
            {
                return (byte)0;
            }
        }

        return (byte)0;
    }

    /// <summary>
    /// Sends the two halves of a melee-style attack. The first packet has isCheck true and names
    /// the chosen defender, so other clients can start the animation. After the collider delay,
    /// this client measures the hit box and sends a second packet with isCheck false that lists
    /// every index inside it. A NextSkill attack also sends the pivot position under cp. An Attack
    /// skill with a follow-up then spawns its helper at the defender.
    /// </summary>
    IEnumerator SendPreAttack(BaseController attacker, SkillInfo si, BaseController defender, Transform pivotTran = null)
    {
        Vector3 pos = attacker.cachedTran.position;
        float deg = attacker.cachedTran.rotation.eulerAngles.y;
        // Stream layout shared by all attack packets: byte direction, short attacker index, bool
        // isCheck, int skill index, three shorts of position in hundredths, short yaw in tenths of
        // a degree, byte target count, then one short per target. For example, a yaw of 123.45 is
        // written as 1234.
        ByteArray attackStream = new ByteArray();
        attackStream.WriteByte(GetAttackType(attacker, defender));
        attackStream.WriteShort(attacker.GetNetworkIndex());
        attackStream.WriteBool(true);
        attackStream.WriteInt(si.index);
        attackStream.WriteShort((short)(pos.x * 100));
        attackStream.WriteShort((short)(pos.y * 100));
        attackStream.WriteShort((short)(pos.z * 100));
        attackStream.WriteShort((short)(deg * 10));
        attackStream.WriteByte((byte)1);
        attackStream.WriteShort(defender.GetNetworkIndex());

        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", attackStream);
        Protocol.DungeonRoomAttack.Send(sfs);

        // Skills wait their own collider delay, or the pet move duration for pet skills. Plain
        // attacks wait hold time plus collider delay, scaled by the attack speed value; for
        // example, (0.3 + 0.2) * 1.5 = 0.75 seconds.
        float colliderDelay = 0.0f;
        if (si.isSkill)
        {
            if (si.attackSkillType == AttackSkillType.Pet)
            {
                colliderDelay = Globals.PET_ATTACK_MOVE_DURATION;
            }
            else
            {
                colliderDelay = si.colliderDelay;
            }
        }
        else
        {
            colliderDelay = (si.holdTime + si.colliderDelay) * attacker.GetAttackSpeed();
        }

        yield return new WaitForSeconds(colliderDelay);

        // The attacker may have been destroyed or killed during the wait; in that case no damage
        // packet is sent.
        if (attacker == null || attacker.IsDie)
        {
            yield break;
        }

        Vector3 center;
        // The hit box is centered at colliderPos in the space of the defender for Target and Pet
        // skills, of pivotTran for NextSkill, and of the attacker otherwise.
        if (si.attackSkillType == AttackSkillType.Target || si.attackSkillType == AttackSkillType.Pet)
        {
            center = defender.cachedTran.TransformPoint(si.colliderPos);
        }
        else if (si.attackSkillType == AttackSkillType.NextSkill)
        {
            center = pivotTran.TransformPoint(si.colliderPos);
        }
        else
        {
            center = attacker.cachedTran.TransformPoint(si.colliderPos);
        }
        Vector3 size = si.colliderSize;

        // Border boxes grow with the attacker's scale on x and z.
        if (si.attackSkillType == AttackSkillType.Border)
        {
            size.x = size.x * attacker.cachedTran.localScale.x;
            size.z = size.z * attacker.cachedTran.localScale.z;
        }

        List<short> damagedList = new List<short>();
        GetDamagedHeroList(attacker, center, size, damagedList);

        // Position and yaw are read again, so the damage packet shows where the attacker is after
        // the wait.
        pos = attacker.cachedTran.position;
        deg = attacker.cachedTran.rotation.eulerAngles.y;
        attackStream = new ByteArray();
        attackStream.WriteByte(GetAttackType(attacker, defender));
        attackStream.WriteShort(attacker.GetNetworkIndex());
        attackStream.WriteBool(false);
        attackStream.WriteInt(si.index);
        attackStream.WriteShort((short)(pos.x * 100));
        attackStream.WriteShort((short)(pos.y * 100));
        attackStream.WriteShort((short)(pos.z * 100));
        attackStream.WriteShort((short)(deg * 10));
        attackStream.WriteByte((byte)damagedList.Count);
        for (int i = 0; i < damagedList.Count; i++)
        {
            attackStream.WriteShort(damagedList[i]);
        }

        sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", attackStream);
        if (si.attackSkillType == AttackSkillType.NextSkill)
        {
            var byteVec = new ByteArray();
            byteVec.WriteShort((short)(pivotTran.position.x * 100));
            byteVec.WriteShort((short)(pivotTran.position.y * 100));
            byteVec.WriteShort((short)(pivotTran.position.z * 100));
            sfs.PutByteArray("cp", byteVec);
        }
        Protocol.DungeonRoomAttack.Send(sfs);

        // The follow-up skill from nextSkillIndex has its prefab loaded from effect.unity3d and is
        // played from the defender's position through NextSkillHelper. A missing prefab skips it.
        if (si.skillType == SkillType.Attack)
        {
            AttackSkillInfo asi = si as AttackSkillInfo;
            if (asi.nextSkillIndex != 0)
            {
                AttackSkillInfo nextSkillInfo = SkillDataManager.Instance.GetSkill(asi.nextSkillIndex, 1) as AttackSkillInfo;

                GameObject nextSkillHelperPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", nextSkillInfo.prefabName);
                if (nextSkillHelperPrefab != null)
                {
                    GameObject go = nextSkillHelperPrefab.Spawn(defender.cachedTran.position);

                    NextSkillHelper nextSkillHelper = go.GetComponent<NextSkillHelper>();
                    nextSkillHelper.PlayNextSkill(attacker, nextSkillInfo);
                }
            }
        }
    }

    //SkillType.Projectile, SkillType.Rush
    void SendPostAttack(BaseController attacker, SkillInfo asi, BaseController defender)
    {
        // Announce-only packet: isCheck is true and the target count is 0, so receivers play the
        // wind-up without applying any hit.
        Vector3 pos = attacker.cachedTran.position;
        float deg = attacker.cachedTran.rotation.eulerAngles.y;
        ByteArray attackStream = new ByteArray();
        attackStream.WriteByte(GetAttackType(attacker, defender));
        attackStream.WriteShort(attacker.GetNetworkIndex());
        attackStream.WriteBool(true);
        attackStream.WriteInt(asi.index);
        attackStream.WriteShort((short)(pos.x * 100));
        attackStream.WriteShort((short)(pos.y * 100));
        attackStream.WriteShort((short)(pos.z * 100));
        attackStream.WriteShort((short)(deg * 10));
        attackStream.WriteByte((byte)0);

        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", attackStream);
        Protocol.DungeonRoomAttack.Send(sfs);
    }

    /// <summary>
    /// Reports a projectile or rush hit that this client found later. The packet has isCheck false
    /// and one defender, with the collider position under cp in hundredths; receivers pass that
    /// position on to the debuff.
    /// </summary>
    public void SendPostAttackDamage(BaseController attacker, SkillInfo asi, BaseController defender, Vector3 colliderPos)
    {
        Vector3 pos = attacker.cachedTran.position;
        float deg = attacker.cachedTran.rotation.eulerAngles.y;
        ByteArray attackStream = new ByteArray();
        attackStream.WriteByte(GetAttackType(attacker, defender));
        attackStream.WriteShort(attacker.GetNetworkIndex());
        attackStream.WriteBool(false);
        attackStream.WriteInt(asi.index);
        attackStream.WriteShort((short)(pos.x * 100));
        attackStream.WriteShort((short)(pos.y * 100));
        attackStream.WriteShort((short)(pos.z * 100));
        attackStream.WriteShort((short)(deg * 10));
        attackStream.WriteByte((byte)1);
        attackStream.WriteShort(defender.GetNetworkIndex());

        var byteVec = new ByteArray();
        byteVec.WriteShort((short)(colliderPos.x * 100));
        byteVec.WriteShort((short)(colliderPos.y * 100));
        byteVec.WriteShort((short)(colliderPos.z * 100));
        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", attackStream);
        sfs.PutByteArray("cp", byteVec);
        Protocol.DungeonRoomAttack.Send(sfs);
    }

    /// <summary>
    /// Assist skills use direction byte 0. The first packet (isCheck true) names the first target
    /// picked by the motion controller. After one frame, if the assister still lives, a second
    /// packet lists all targets. GetAssistTargetList must return at least one target, because index
    /// 0 is read.
    /// </summary>
    IEnumerator SendAssistSkill(BaseController assister, SkillInfo si)
    {
        AssistSkillInfo asi = si as AssistSkillInfo;
        List<BaseController> targetList = assister.GetMotionCont().GetAssistTargetList(asi);

        Vector3 pos = assister.cachedTran.position;
        float deg = assister.cachedTran.rotation.eulerAngles.y;
        ByteArray assistStream = new ByteArray();
        assistStream.WriteByte((byte)0);
        assistStream.WriteShort(assister.GetNetworkIndex());
        assistStream.WriteBool(true);
        assistStream.WriteInt(si.index);
        assistStream.WriteShort((short)(pos.x * 100));
        assistStream.WriteShort((short)(pos.y * 100));
        assistStream.WriteShort((short)(pos.z * 100));
        assistStream.WriteShort((short)(deg * 10));
        assistStream.WriteByte((byte)1);
        assistStream.WriteShort(targetList[0].GetNetworkIndex());

        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", assistStream);
        Protocol.DungeonRoomAttack.Send(sfs);

        yield return null;

        if (assister == null || assister.IsDie)
        {
            yield break;
        }

        pos = assister.cachedTran.position;
        deg = assister.cachedTran.rotation.eulerAngles.y;
        assistStream = new ByteArray();
        assistStream.WriteByte((byte)0);
        assistStream.WriteShort(assister.GetNetworkIndex());
        assistStream.WriteBool(false);
        assistStream.WriteInt(si.index);
        assistStream.WriteShort((short)(pos.x * 100));
        assistStream.WriteShort((short)(pos.y * 100));
        assistStream.WriteShort((short)(pos.z * 100));
        assistStream.WriteShort((short)(deg * 10));
        assistStream.WriteByte((byte)targetList.Count);
        for (int i = 0; i < targetList.Count; i++)
        {
            assistStream.WriteShort(targetList[i].GetNetworkIndex());
        }

        sfs = SFSObject.NewInstance();
        sfs.PutByteArray("1", assistStream);
        Protocol.DungeonRoomAttack.Send(sfs);
    }



    /// <summary>
    /// Fills damagedList with the network indexes of units inside the hit box. In friendly PVP it
    /// checks heroes on a different ally side. Elsewhere, a player attacker checks monsters other
    /// than towers, and a monster attacker checks all heroes. Dead units and indexes already in the
    /// list are skipped. Other attacker types, such as pets outside PVP, leave the list empty.
    /// </summary>
    void GetDamagedHeroList(BaseController attacker, Vector3 center, Vector3 size, List<short> damagedList)
    {
        var inGameType = GameManager.Instance.dungeonInfo.IngameType;
        if (inGameType == E_InGameType.PVPFriendly)
        {
            Dictionary<short, PlayerController>.Enumerator it = dungeonHeroDic.GetEnumerator();
            while (it.MoveNext())
            {
                PlayerController player = it.Current.Value;
                if (player == null || player.IsDie)
                {
                    continue;
                }
                if (player.GetAllyType() == attacker.GetAllyType())
                {
                    continue;
                }
                if (damagedList.Contains(it.Current.Key))
                {
                    continue;
                }

                if (CheckInBound(player, center, size))
                {
                    damagedList.Add(it.Current.Key);
                }
            }
        }
        else
        {
            if (attacker.contType == ControllerType.Player)
            {
                Dictionary<short, MonsterController>.Enumerator it = dungeonMonsterDic.GetEnumerator();
                while (it.MoveNext())
                {
                    MonsterController monster = it.Current.Value;
                    if (monster.monsterType == MonsterType.Tower)
                    {
                        continue;
                    }
                    if (monster == null || monster.IsDie)
                    {
                        continue;
                    }
                    if (damagedList.Contains(it.Current.Key))
                    {
                        continue;
                    }

                    if (CheckInBound(monster, center, size))
                    {
                        damagedList.Add(it.Current.Key);
                    }
                }
            }
            else if (attacker.contType == ControllerType.Monster)
            {
                Dictionary<short, PlayerController>.Enumerator it = dungeonHeroDic.GetEnumerator();
                while (it.MoveNext())
                {
                    PlayerController player = it.Current.Value;
                    if (player == null || player.IsDie)
                    {
                        continue;
                    }
                    if (damagedList.Contains(it.Current.Key))
                    {
                        continue;
                    }

                    if (CheckInBound(player, center, size))
                    {
                        damagedList.Add(it.Current.Key);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Axis-aligned test on x and z only. The box is widened by the defender's collider size times
    /// its scale, and the defender's position must lie inside it. Example: a box width of 2 plus a
    /// collider width of 1 at scale 1 gives a half width of 1.5, so with center x at 10 the
    /// position must lie between 8.5 and 11.5. Rotation and height are ignored.
    /// </summary>
    bool CheckInBound(BaseController defender, Vector3 center, Vector3 size)
    {
        Vector3 pos = defender.cachedTran.position;
        Vector3 curSize = size;

        curSize.x += defender.cachedCol.size.x * defender.cachedTran.localScale.x;
        curSize.z += defender.cachedCol.size.z * defender.cachedTran.localScale.z;

        float hWidth = (curSize.x) * 0.5f;
        float hHeight = (curSize.z) * 0.5f;

        bool isIn = true;
        if (pos.x < center.x - hWidth || pos.x > center.x + hWidth)
        {
            isIn = false;
        }
        if (pos.z < center.z - hHeight || pos.z > center.z + hHeight)
        {
            isIn = false;
        }
        return isIn;
    }

    //PlayerController 또는 MonsterController
    public void ProcessReceiveAttack(SFSObject obj, bool instantly = false)
    {
        if (!Globals.IsMultiDungeon)
        {
            return;
        }
        // While the open world is still loading, the packet is stored, and
        // ApplyDamageDataInLoading replays it later with instantly set.
        if (isInOpenWorld && !wasStartedOpenWorld)
        {
            openWorldDamageDataInLoading.Add(obj);
            return;
        }

        // Reads the layout written by the send methods. In check packets each target is only an
        // index. Otherwise each target is followed by a state byte, a hit count, and that many
        // pairs of a hit type byte and an int damage; the send methods here do not write these
        // fields.
        ByteArray arr = obj.GetByteArray("1");
        byte type = arr.ReadByte();
        short index = arr.ReadShort();
        bool isCheck = arr.ReadBool();
        int skillIndex = arr.ReadInt();

        Vector3 pos = new Vector3();
        pos.x = arr.ReadShort() * 0.01f;
        pos.y = arr.ReadShort() * 0.01f;
        pos.z = arr.ReadShort() * 0.01f;
        // Yaw comes back in tenths of a degree; for example, 1234 becomes 123.4.
        float deg = arr.ReadShort() * 0.1f;

        byte damageLen = arr.ReadByte();
        MultiDungeonDamage[] damage = new MultiDungeonDamage[damageLen];
        for (int i = 0; i < damage.Length; i++)
        {
            short targetIndex = arr.ReadShort();
            if (isCheck)
            {
                damage[i] = new MultiDungeonDamage(targetIndex);
            }
            else
            {
                byte dmgType = arr.ReadByte();
                byte hitLen = arr.ReadByte();
                damage[i] = new MultiDungeonDamage(targetIndex, dmgType, hitLen, skillIndex);
                for (int j = 0; j < hitLen; j++)
                {
                    damage[i].type[j] = arr.ReadByte();
                    damage[i].damage[j] = arr.ReadInt();
                }
            }
        }

        // Direction byte 0 or 1 means the attacker is a hero or pet. An unknown attacker drops the
        // packet.
        BaseController attacker = GetBaseContByNetworkIndex(index, type, true);
        if (attacker == null)
        {
            return;
        }
        // skillDic is indexed directly, so an unknown skill index throws KeyNotFoundException.
        SkillInfo si = SkillDataManager.Instance.skillDic[skillIndex];
        // An optional sHP value is applied to the attacker as a heal before the attack is handled.
        if (obj.ContainsKey("sHP"))
        {
            var shp = obj.GetInt("sHP");
            attacker.ApplyHeal(shp, false);
        }

        if (si.skillType == SkillType.Attack || si.skillType == SkillType.Combo)
        {
            // For projectile and rush skills, a packet with targets is the hit and goes straight
            // to damage. A packet without targets is the wind-up, which is skipped on replay.
            if (si.attackSkillType == AttackSkillType.Projectile || si.attackSkillType == AttackSkillType.Rush)
            {
                //명중처리
                if (damage.Length > 0)
                {
                    Vector3 colliderPos = Vector3.zero;
                    if (obj.ContainsKey("cp"))
                    {
                        var byteVec = obj.GetByteArray("cp");
                        colliderPos.x = byteVec.ReadShort() * 0.01f;
                        colliderPos.y = byteVec.ReadShort() * 0.01f;
                        colliderPos.z = byteVec.ReadShort() * 0.01f;
                    }

                    ReceivePostAttackDamage(attacker, si, damage, colliderPos, type, instantly);
                }
                else
                {
                    if (instantly)
                    {
                        return;
                    }

                    //간지나는 기모으기모션
                    ReceivePostAttack(attacker, si, deg, type);
                }
            }
            else
            {
                // A pet skill with targets makes the pet play it. An enemy pet first points its
                // main hero's AI at the first target.
                if (!instantly)
                {
                    if (si.attackSkillType == AttackSkillType.Pet && damage.Length > 0)
                    {
                        PetController cont = attacker as PetController;
                        if (cont.GetAllyType() == AllyType.Enemy)
                        {
                            cont.petAi.mainHeroCont.playerAi.target = GetBaseContByNetworkIndex(damage[0].networkIndex, type, false);
                        }
                        cont.petAi.PlaySkill();
                    }
                }

                Vector3 colliderPos = Vector3.zero;
                if (obj.ContainsKey("cp"))
                {
                    var byteVec = obj.GetByteArray("cp");
                    colliderPos.x = byteVec.ReadShort() * 0.01f;
                    colliderPos.y = byteVec.ReadShort() * 0.01f;
                    colliderPos.z = byteVec.ReadShort() * 0.01f;
                }
                ReceivePreAttack(attacker, si, damage, type, instantly, isCheck, colliderPos);
            }
        }
        else if (si.skillType == SkillType.Assist)
        {
            ReceiveAssistSkill(attacker, si, damage, type, instantly, isCheck);
        }
    }


    /// <summary>
    /// Handles the non-projectile attack packets. When instantly is true nothing runs, so replayed
    /// pre-attacks neither animate nor deal damage. A check packet plays the motion unless the
    /// skill is a chain, spawns effects, and turns the attacker toward the first target; NextSkill
    /// check packets do none of this. A damage packet with targets applies damage at a collider
    /// position computed here, except for NextSkill, which keeps the cp position from the packet.
    /// </summary>
    void ReceivePreAttack(BaseController attacker, SkillInfo si, MultiDungeonDamage[] damage, byte directionType, bool instantly, bool isCheck, Vector3 colliderPos)
    {
        int number = 0;
        bool isSkill = GetIsSkillAndNumber(attacker, si.index, out number);
        bool isCombo = si.skillType == SkillType.Combo;

        if (!instantly)
        {
            if (si.attackSkillType != AttackSkillType.NextSkill)
            {
                if (isCheck)
                {
                    if (!si.isChain)
                    {
                        attacker.GetMotionCont().PlayActionInMultiDungeon(number, si, isSkill);
                        PlayAnimation(attacker, isSkill, number, isCombo);
                    }

                    if (si.skillType == SkillType.Combo)
                    {
                        ComboInfo combo = attacker.GetComboInfo();
                        StartCoroutine(C_CreateEffectOnCombo(attacker, si, damage, combo, directionType));
                    }
                    else
                    {
                        // Plain attacks delay the effect by hold time times the attack speed
                        // value; skills spawn it at once.
                        CreateEffect(si, attacker, damage, directionType,
                            isSkill ? 0.0f : si.holdTime * attacker.GetAttackSpeed());
                    }

                    // damage[0] is read without a guard, so check packets must carry at least one
                    // target; SendPreAttack always writes one.
                    BaseController defender = GetBaseContByNetworkIndex(damage[0].networkIndex, directionType, false);
                    if (defender != null)
                    {
                        LookAtTarget(attacker.GetMotionCont(), defender.cachedTran);
                    }
                }
            }

            if (!isCheck)
            {
                if (damage.Length > 0)
                {
                    if (si.attackSkillType != AttackSkillType.NextSkill)
                    {
                        colliderPos = GetColliderPos(attacker, si, damage, directionType);
                    }
                    ApplyDamage(si, isSkill, attacker, damage, colliderPos, directionType);
                }
            }
        }
    }

    /// <summary>
    /// Wind-up for projectile and rush attacks. It plays the motion, turns a remote attacker to the
    /// sent yaw, and spawns the effect without targets. Rush attacks also start moving.
    /// </summary>
    void ReceivePostAttack(BaseController attacker, SkillInfo si, float d, byte directionType)
    {
        int number = 0;
        bool isSkill = GetIsSkillAndNumber(attacker, si.index, out number);
        bool isCombo = si.skillType == SkillType.Combo;

        if (!si.isChain)
        {
            attacker.GetMotionCont().PlayActionInMultiDungeon(number, si, isSkill);
            LookRotation(attacker, d);
            PlayAnimation(attacker, isSkill, number, isCombo);
        }

        if (si.skillType == SkillType.Combo)
        {
            ComboInfo combo = attacker.GetComboInfo();
            StartCoroutine(C_CreateEffectOnCombo(attacker, si, null, combo, directionType));
        }
        else
        {
            CreateEffect(si, attacker, null, directionType,
                isSkill ? 0.0f : si.holdTime * attacker.GetAttackSpeed());
        }

        if (si.attackSkillType == AttackSkillType.Rush)
        {
            attacker.GetMotionCont().StartRushInMultiDungeon(attacker, si);
        }
    }

    /// <summary>
    /// Spreads one effect per combo input over the skill's hold time. For example, a hold time of
    /// 1.2 with 4 inputs spawns an effect every 0.3 seconds.
    /// </summary>
    IEnumerator C_CreateEffectOnCombo(BaseController attacker, SkillInfo si, MultiDungeonDamage[] damage, ComboInfo combo, byte directionType)
    {
        float interval = si.holdTime / combo.inputs.Length;
        for (int i = 0, cnt = combo.inputs.Length; i < cnt; i++)
        {
            CreateEffect(si, attacker, damage, directionType, 0);
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Applies a projectile or rush hit. instantly is not used here, so replayed hits still deal
    /// damage.
    /// </summary>
    void ReceivePostAttackDamage(BaseController attacker, SkillInfo si, MultiDungeonDamage[] damage, Vector3 colliderPos, byte directionType, bool instantly = false)
    {
        int number = 0;
        bool isSkill = GetIsSkillAndNumber(attacker, si.index, out number);
        ApplyDamage(si, isSkill, attacker, damage, colliderPos, directionType);
    }

    /// <summary>
    /// Unless replaying, a check packet animates the assister and turns it toward the first target.
    /// The effect packet runs even on replay: heals apply each target's first hit value, and other
    /// assists apply the buff using the assister's status. Unknown targets are skipped.
    /// </summary>
    void ReceiveAssistSkill(BaseController assister, SkillInfo si, MultiDungeonDamage[] damage, byte directionType, bool instantly, bool isCheck)
    {
        AssistSkillInfo asi = si as AssistSkillInfo;
        int number = 0;
        bool isSkill = GetIsSkillAndNumber(assister, si.index, out number);
        if (!instantly)
        {
            if (isCheck)
            {
                assister.GetMotionCont().PlayActionInMultiDungeon(number, si, isSkill);
                PlayAnimation(assister, isSkill, number);

                BaseController target = GetBaseContByNetworkIndex(damage[0].networkIndex, directionType, false);
                if (target != null)
                {
                    LookAtTarget(assister.GetMotionCont(), target.cachedTran);
                }
            }
        }

        if (!isCheck)
        {
            for (int i = 0; i < damage.Length; i++)
            {
                BaseController target = GetBaseContByNetworkIndex(damage[i].networkIndex, directionType, false);
                if (target == null)
                {
                    continue;
                }

                if (si.assistSkillType == AssistSkillType.Heal)
                {
                    target.ApplyHeal(damage[i].damage[0], true);
                }
                else
                {
                    target.ApplyAssitSkillInMultiDungeon(assister.GetStatus(), asi);
                }
            }
        }
    }

    /// <summary>
    /// Border and Spawn skills hit around colliderPos relative to the attacker. Target and Pet
    /// skills hit at the first target's position, and that target must resolve to a controller.
    /// Other types return the origin.
    /// </summary>
    Vector3 GetColliderPos(BaseController attacker, SkillInfo si, MultiDungeonDamage[] damage, byte directionType)
    {
        if (si.attackSkillType == AttackSkillType.Border || si.attackSkillType == AttackSkillType.Spawn)
        {
            return attacker.cachedTran.TransformPoint(si.colliderPos);
        }
        else if (si.attackSkillType == AttackSkillType.Target || si.attackSkillType == AttackSkillType.Pet)
        {
            if (damage != null)
            {
                return GetBaseContByNetworkIndex(damage[0].networkIndex, directionType, false).cachedTran.position;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Adds the skill's aggro points through HeroManager during battle, and through
    /// MonsterGenerator otherwise. Skills with no aggro do nothing.
    /// </summary>
    void ApplyAggro(BaseController assister, SkillInfo si)
    {
        if (si.aggroPoint > 0)
        {
            if (Globals.IsBattle())
            {
                HeroManager.Instance.ApplyAggro(assister.GetPlayerIndex(), si.aggroPoint, assister.GetAllyType());
            }
            else
            {
                MonsterGenerator.Instance.ApplyAggro(assister.GetPlayerIndex(), si.aggroPoint);
            }
        }
    }

    /// <summary>
    /// Skips an attacker that is rushing. When battle zones are in use, it also skips any attacker
    /// outside the local hero's zone, which needs MyHeroCont to be set. A combo plays
    /// ComboManager's current combo, and a skill plays its slot number. A plain attack plays at 1
    /// divided by the attack speed value; for example, a value of 2 gives half speed, which matches
    /// the longer delays in SendPreAttack.
    /// </summary>
    void PlayAnimation(BaseController attacker, bool isSkill, int number, bool isCombo = false)
    {
        if (attacker == null || attacker.GetMotionCont().rushOn)
        {
            return;
        }
        if (GameManager.Instance.UseBattleZone)
        {
            if (attacker.BattleZoneIndex != MyHeroCont.BattleZoneIndex)
            {
                return;
            }
        }
        if (isCombo)
        {
            attacker.GetMotionCont().Stop_Move();
            attacker.GetAnimationCont().PlayAnimation_Combo(ComboManager.Instance.curData);
        }
        else if (isSkill)
        {
            attacker.GetMotionCont().Stop_Move();
            attacker.GetAnimationCont().PlayAnimation_Skill(number);
        }
        else
        {
            attacker.GetAnimationCont().PlayAnimation_Attack(number, 1.0f / attacker.GetAttackSpeed());
        }
    }

    /// <summary>
    /// With effects switched off in options, only projectile and rush effects still spawn, and for
    /// players only the local client's own; every other effect is skipped. With battle zones in
    /// use, effects from other zones are skipped as well.
    /// </summary>
    void CreateEffect(SkillInfo si, BaseController attacker, MultiDungeonDamage[] damage, byte directionType, float additionalDelay = 0.0f)
    {
        if (!NonCreateSingleton<OptionManager>.Instance.ShowEffect)
        {
            if (si.attackSkillType == AttackSkillType.Projectile || si.attackSkillType == AttackSkillType.Rush)
            {
                if (attacker.contType != ControllerType.Player || attacker.IsNetworkMine)
                {
                    //pass
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        if (GameManager.Instance.UseBattleZone)
        {
            if (attacker.BattleZoneIndex != MyHeroCont.BattleZoneIndex)
            {
                return;
            }
        }
        StartCoroutine(C_CreateEffect(si, attacker, damage, directionType, additionalDelay));
    }

    /// <summary>
    /// After the delay, this stops if the dungeon ended in the meantime. Target skills spawn at the
    /// first target and need at least one damage entry. Spawn and Projectile skills spawn from the
    /// attacker. Assist skills and other attack types spawn nothing here.
    /// </summary>
    IEnumerator C_CreateEffect(SkillInfo si, BaseController attacker, MultiDungeonDamage[] damage, byte directionType, float additionalDelay)
    {
        yield return new WaitForSeconds(additionalDelay);
        if (!Globals.IsMultiDungeon || gameCompleted)
        {
            yield break;
        }
        if (si.skillType == SkillType.Attack || si.skillType == SkillType.Combo)
        {
            SkillDataHelper data;
            if (si.attackSkillType == AttackSkillType.Target)
            {
                if (damage.Length > 0)
                {
                    data = new SkillDataHelper();
                    data.cont = attacker;
                    data.sourceTran = attacker.cachedTran;
                    BaseController target = GetBaseContByNetworkIndex(damage[0].networkIndex, directionType, false);
                    if (target == null)
                    {
                        yield break;
                    }
                    data.targetTran = target.cachedTran;
                    data.skillIndex = si.index;

                    SceneManager.Instance.InstantiateSkill(data, data.targetTran, si.offset, false, false);
                }
            }
            else if (si.attackSkillType == AttackSkillType.Spawn || si.attackSkillType == AttackSkillType.Projectile)
            {
                data = new SkillDataHelper();
                data.cont = attacker;
                data.sourceTran = attacker.cachedTran;
                data.targetTran = null;
                data.skillIndex = si.index;

                SceneManager.Instance.InstantiateSkill(data, attacker.cachedTran, si.offset, false, false);
            }
        }
    }

    /// <summary>
    /// Ignores a missing motion controller.
    /// </summary>
    void LookAtTarget(MotionController attacker, Transform targetTran)
    {
        if (attacker == null)
        {
            return;
        }
        attacker.LookAt(targetTran.position);
    }

    /// <summary>
    /// Only attackers not owned by this client are turned to the received yaw; pitch and roll are
    /// kept.
    /// </summary>
    void LookRotation(BaseController attacker, float d)
    {
        if (!attacker.IsNetworkMine)
        {
            Vector3 rot = attacker.cachedTran.rotation.eulerAngles;
            rot.y = d;
            attacker.SetLookDest(rot);
        }
    }
    /// <summary>
    /// Summarizes all hits: 2 as soon as any hit type is 1, else 1 if any hit type is 0, else 0.
    /// For example, types {0, 3} give 1, and {3, 0, 1} give 2.
    /// </summary>
    int GetDamageEffectType(MultiDungeonDamage[] damage)
    {
        int result = 0;
        for (int i = 0; i < damage.Length; i++)
        {
            for (int j = 0; j < damage[i].type.Length; j++)
            {
                if (damage[i].type[j] == 1)
                {
                    return 2;
                }
                else if (damage[i].type[j] == 0)
                {
                    result = 1;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Applies received damage to every listed defender. In the open world, the local attacker's
    /// own non-combo hits shake the camera: effect 96994 for a result of 1, and effect 96995 plus
    /// the focus overlay for a result of 2. Each defender may get a debuff before the damage
    /// numbers are applied. A Die state records a monster as dead and then calls Die on the unit.
    /// </summary>
    void ApplyDamage(SkillInfo si, bool isSkill, BaseController attacker, MultiDungeonDamage[] damage, Vector3 colliderPos, byte directionType)
    {
        if (isInOpenWorld && !wasStartedOpenWorld)
        {
            return;
        }
        //카메라 위치 보정
        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            if (attacker.IsNetworkMine)
            {
                if (si.skillType != SkillType.Combo)
                {
                    var atkEffect = GetDamageEffectType(damage);

                    if (atkEffect == 1)
                    {
                        var cameraEffectInfo = CameraEffectData.Instance.GetCameraEffect(96994);
                        CameraManager.Instance.StartCameraEffect(cameraEffectInfo);
                    }
                    else if (atkEffect == 2)
                    {
                        var cameraEffectInfo = CameraEffectData.Instance.GetCameraEffect(96995);
                        BattleUIManager.Instance.cameraEffectWindow.ShowEffect(BattleCameraEffectType.Focus);
                        CameraManager.Instance.StartCameraEffect(cameraEffectInfo);
                    }
                }
            }
        }

        for (int i = 0; i < damage.Length; i++)
        {
            BaseController defender = GetBaseContByNetworkIndex(damage[i].networkIndex, directionType, false);
            if (defender == null)
            {
                continue;
            }
            DebuffType debuff = damage[i].state.ToEnum<DebuffType>();

            // A debuff starts only when the defender can take debuffs and is not mid-skill. The
            // state must also be a real debuff, not Null, Die or Immune.
            if (defender.IsDebuffable() && !defender.GetMotionCont().isSkilling &&
                debuff != DebuffType.Null && debuff != DebuffType.Die && debuff != DebuffType.Immune)
            {
                defender.GetDebuffCont().StartDebuffInMultiDungeon(si, attacker.GetStatus(), colliderPos);
            }

            defender.GetDamageCont().DamageProcessInMultiDungeon(si, damage[i].type, damage[i].damage,
                defender.GetPlayerIndex(), attacker.IsNetworkMine);

            if (debuff == DebuffType.Die)
            {
                if (defender.contType == ControllerType.Monster)
                {
                    short networkId = (defender as MonsterController).monster.creatureIndex;
                    AddDieMonsterIndex(networkId);
                }
                defender.Die(null, false);
            }

        }
    }

    /// <summary>
    /// Finds the slot the skill came from. Chain skills report false with slot 0. Non-pets check
    /// their three attack slots first, which return false with that slot. Then seven skill slots
    /// are checked, which return true with that slot; for example, a skill in slot 4 gives true and
    /// 4. No match gives false and 0.
    /// </summary>
    bool GetIsSkillAndNumber(BaseController cont, int skillIndex, out int number)
    {
        number = 0;
        if (SkillDataManager.Instance.skillDic[skillIndex].isChain)
        {
            return false;
        }

        if (cont.GetControllerType() != ControllerType.Pet)
        {
            for (int i = 0; i < 3; i++)
            {
                if (skillIndex == cont.GetAttack(i).index)
                {
                    number = i;
                    return false;
                }
            }
        }

        for (int i = 0; i < 7; i++)
        {
            SkillInfo si = cont.GetSkill(i);
            if (si == null)
            {
                continue;
            }
            if (skillIndex == cont.GetSkill(i).index)
            {
                number = i;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Maps the direction byte to the table to search: the attacker is a hero or pet for 0 and 1,
    /// and the defender is for 0 and 2. For example, type 2 (monster to user) looks the attacker up
    /// among monsters and the defender among heroes.
    /// </summary>
    BaseController GetBaseContByNetworkIndex(short index, byte directionType, bool isAttacker = false)
    {
        if (isAttacker)
        {
            return GetBaseContByNetworkIndex(index, directionType == 0 || directionType == 1);
        }
        return GetBaseContByNetworkIndex(index, directionType == 0 || directionType == 2);
    }

    /// <summary>
    /// Heroes take precedence over pets that have the same index. Monster lookups go through the
    /// open-world scene filter.
    /// </summary>
    BaseController GetBaseContByNetworkIndex(short index, bool isHero)
    {
        if (isHero)
        {
            if (dungeonHeroDic.ContainsKey(index))
            {
                return dungeonHeroDic[index];
            }
            else if (dungeonPetDic.ContainsKey(index))
            {
                return dungeonPetDic[index];
            }
        }
        else
        {
            if (ContainMonsterContFromNetworkId(index))
            {
                return GetMonsterContFromNetworkId(index);
            }
        }
        return null;
    }

    /// <summary>
    /// Dot packet layout: a byte count, then for each entry a byte that is 1 for the hero side, a
    /// short index, a byte damage type, a byte state and an int damage. Every entry is decoded
    /// before any is applied. A Die state kills the unit after its damage is applied.
    /// </summary>
    public void ProcessReceiveDot(SFSObject obj)
    {
        if (!Globals.IsMultiDungeon)
        {
            return;
        }

        ByteArray arr = obj.GetByteArray("1");
        MultiDungeonDotDamage[] damage = new MultiDungeonDotDamage[arr.ReadByte()];
        for (int i = 0; i < damage.Length; i++)
        {
            bool isHero = arr.ReadByte() == 1;
            short index = arr.ReadShort();
            byte type = arr.ReadByte();
            byte dotState = arr.ReadByte();
            int damageValue = arr.ReadInt();
            damage[i] = new MultiDungeonDotDamage(index, type, dotState, damageValue, isHero);
        }

        for (int i = 0; i < damage.Length; i++)
        {
            BaseController defender = GetBaseContByNetworkIndex(damage[i].networkIndex, damage[i].isHero);
            if (defender == null)
            {
                continue;
            }
            DebuffType debuff = damage[i].state.ToEnum<DebuffType>();
            defender.ApplyDotDamageInMultiDungeon(damage[i].type, damage[i].damage);
            if (debuff == DebuffType.Die)
            {
                defender.Die(null, false);
            }
        }
    }


    /// <summary>
    /// Seconds between siege pings.
    /// </summary>
    readonly float PING_INTERVAL = 5.0f;
    /// <summary>
    /// Sends an empty AI broadcast at most once per PING_INTERVAL. pingTimer starts at 0, so the
    /// first call sends.
    /// </summary>
    void SendDungeonMonsterPing()
    {
        if (Time.time > pingTimer)
        {
            pingTimer = Time.time + PING_INTERVAL;
            Protocol.DungeonRoomAIBroadcast.Send();
        }
    }

    /// <summary>
    /// Tells other clients that a monster changed target: int skill index, short creature index,
    /// short target index.
    /// </summary>
    public void SendMonsterTargetChange(int skillIndex, short creatureIndex, short targetNetworkIndex)
    {
        SFSObject sfs = SFSObject.NewInstance();
        ByteArray arr = new ByteArray();
        arr.WriteInt(skillIndex);
        arr.WriteShort(creatureIndex);
        arr.WriteShort(targetNetworkIndex);
        sfs.PutByteArray("1", arr);
        Protocol.DungeonRoomAIBroadcast.Send(sfs);
    }

    /// <summary>
    /// Applies a target change only to monsters not owned by this client, and only toward a living
    /// hero or pet. The skill's range is passed along.
    /// </summary>
    public void ReceiveMonsterTargetChange(int skillIndex, short creatureIndex, short targetNetworkIndex)
    {
        if (!ContainMonsterContFromNetworkId(creatureIndex))
        {
            return;
        }

        MonsterController monster = GetMonsterContFromNetworkId(creatureIndex);
        BaseController target = GetBaseContByNetworkIndex(targetNetworkIndex, true);
        SkillInfo skill = SkillDataManager.Instance.skillDic[skillIndex];
        if (!monster.IsNetworkMine && target != null && !target.IsDie)
        {
            monster.motionCont.ChangeTargetInMultiDungeon(target, skill.range);
        }
    }

    #region 오픈월드
    /// <summary>
    /// Time after which the next siege ping may go out.
    /// </summary>
    float pingTimer;

    public OpenWorldAutoMovePoint openworldAutoMove;

    /// <summary>
    /// Marks the open world as not started, so attack packets and AI states are buffered until the
    /// flag is set again.
    /// </summary>
    void Init_OpenWorld()
    {
        wasStartedOpenWorld = false;
    }

    public int selectedHeroNetId
    {
        get;
        set;
    }

    public bool isInOpenWorld
    {
        get;
        set;
    }
    public int openWorldRoomId
    {
        get;
        set;
    }

    /// <summary>
    /// Current position in the shared random table; each GetRandomValue call advances it by one.
    /// </summary>
    public int curRandomSeed
    {
        get;
        set;
    }

    /// <summary>
    /// False during loading. While false, attack packets, AI states and hero positions are stored
    /// instead of applied.
    /// </summary>
    public bool wasStartedOpenWorld
    {
        get;
        set;
    }

    /// <summary>
    /// realtimeSinceStartup at the last reset of monster data. It is used to age buffered respawn
    /// timers.
    /// </summary>
    public float monsterDataReceivedTime
    {
        get;
        private set;
    }

    public MonsterController openworldStageBoss
    {
        get;
        set;
    }

    public bool openworldReviveInstantly
    {
        get;
        set;
    }

    public int openworldTotalSegel
    {
        get;
        set;
    }

    public int openworldTotalRuby
    {
        get;
        set;
    }

    public int openworldTotalPoint
    {
        get;
        set;
    }

    public int firstRandomSeed
    {
        get;
        set;
    }

    /// <summary>
    /// Starts a fresh open-world data load. It stamps the receive time and clears the buffered AI
    /// states, attack packets and spawn points. isClear also resets the running reward totals, so
    /// passing false keeps them across the reload.
    /// </summary>
    public void InitMonsterDataInOpenWorld(bool isClear = true)
    {
        monsterDataReceivedTime = Time.realtimeSinceStartup;
        openWorldMonsterData.Clear();
        openWorldDamageDataInLoading.Clear();
        openWorldMonsterPos.Clear();
        if (isClear)
        {
            openworldTotalSegel = 0;
            openworldTotalRuby = 0;
            openworldTotalPoint = 0;
            openworldTotalRewards.Clear();
        }
    }

    public List<BaseSimpleData> openworldTotalRewards = new List<BaseSimpleData>();

    /// <summary>
    /// Adds rewards to the running totals. Segel, Ruby and OpenWorldPoint go into counters, and
    /// other rewards merge by RewardId into openworldTotalRewards. Every reward is also added to
    /// the battle window slot, which is refreshed once at the end. The inventory slot is refreshed
    /// only while it is shown.
    /// </summary>
    public void AddOpenWorldReward(RewardSimpleData[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            var r = rewards[i];
            if (r.type == RewardDataType.Segel)
            {
                openworldTotalSegel += r.count;
            }
            else if (r.type == RewardDataType.Ruby)
            {
                openworldTotalRuby += r.count;
            }
            else if (r.type == RewardDataType.OpenWorldPoint)
            {
                openworldTotalPoint += r.count;
            }
            else
            {
                var same = openworldTotalRewards.Find(x => (x as RewardSimpleData).RewardId == r.RewardId);
                if (same != null)
                {
                    (same as RewardSimpleData).count += r.count;
                }
                else
                {
                    openworldTotalRewards.Add(r);
                }
            }

            BattleUIManager.Instance.battleWindow.openWorldSlot.rewardSlot.AddReward(r.Name, r.count);
        }

        BattleUIManager.Instance.battleWindow.openWorldSlot.InvaildateNew();

        if (BattleUIManager.Instance.dungeonQuestWindow.invenSlot.show)
        {
            BattleUIManager.Instance.dungeonQuestWindow.invenSlot.Invalidate();
        }
    }
    /// <summary>
    /// Builds the open-world monsters from the spawn tables and the shared random sequence. For
    /// each monster slot it rolls the monster, then x, then z, so the order of GetRandomValue calls
    /// must stay the same for a given seed to yield the same layout. The index counts every slot,
    /// including slots in other scenes that are only recorded, so the numbering does not depend on
    /// the current scene. Buffered AI states are applied afterwards.
    /// </summary>
    public void CreateInitialMonsterInOpenWorld()
    {
        short index = 0;
        List<DungeonMonsterSpawnInfoData> spawnInfo = DungeonMonsterSpawnDataHelper.Instance.GetDungeonMonsterSpawnListFromDungeonIndex(Globals.openWorldDungeonIndex);
        for (int i = 0; i < spawnInfo.Count; i++)
        {
            DungeonMonsterSpawnInfoData spawn = spawnInfo[i];
            if (spawn.spawnType != MultiDungeonZoneType.MonsterSpawn)
            {
                continue;
            }
            for (int k = 0; k < spawn.monsterCount; k++)
            {
                List<DungeonMonsterInfoData> monsterInfoList = DungeonMonsterDataHelper.Instance.GetDungeonMonsterListFromDungeonIndexAndZone(spawn.dungeonId, spawn.zoneId);
                // A zone with no monsters ends the whole build, including the AI step below.
                if (monsterInfoList.Count == 0)
                {
                    return;
                }
                int randIdx = GetRandomValue(0, monsterInfoList.Count - 1);
                DungeonMonsterInfoData monsterInfo = monsterInfoList[randIdx];
                int x = GetRandomValue(spawn.topX, spawn.bottomX);
                int z = GetRandomValue(spawn.topZ, spawn.bottomZ);
                // Spawn tables use thousandths; for example, 12500 becomes 12.5.
                Vector3 pos = new Vector3(x * 0.001f, spawn.spawnY * 0.001f, z * 0.001f);
                openWorldMonsterPos.Add(new OpenWorldMonsterPosition(monsterInfo.monsterIndex, pos));

                int sceneNo = DungeonMonsterSpawnDataHelper.Instance.GetSceneNoFromZoneIndexOfMonsterSpawn(spawn.zoneId);
                Monster m = MonsterDataHelper.Instance.monsterDic[monsterInfo.monsterIndex].DeepCopy();
                // Every slot gets scene info, even when it is not built here, so bosses in other
                // scenes still pass ContainMonsterContFromNetworkId.
                AddMonsterSceneNo(index, sceneNo, m.IsOpenWorldBoss);
                if (OpenWorldGateHelper.curMoveSceneNo == sceneNo)
                {
                    m.creatureIndex = index;
                    MonsterGenerator.Instance.CreateMonsterInOpenWorld(m,
                        monsterInfo, pos, index, spawn.zoneId, sceneNo);
                    // Bosses start dead. They are revived below only when buffered AI data says
                    // they are not waiting to respawn.
                    if (m.IsOpenWorldBoss)
                    {
                        GetMonsterContFromNetworkId(index).Die(null, true);
                    }
                }
                index++;

            }
        }

        //트윈에서 시간 나와서 보정
        int delta = (int)(Time.realtimeSinceStartup - monsterDataReceivedTime);
        // delta counts whole seconds; for example, 4.7 seconds of loading truncates to 4, which
        // ApplyMonsterAIData subtracts from respawn timers.
        for (int i = 0; i < openWorldMonsterData.Count; i++)
        {
            OpenWorldMonsterAI ai = openWorldMonsterData[i];
            if (!ContainMonsterContFromNetworkId(ai.creatureIndex))
            {
                continue;
            }

            MonsterController monster = GetMonsterContFromNetworkId(ai.creatureIndex);
            if (monster.IsOpenWorldBoss)
            {
                if (ai.state != MonsterAIState.RespawnWait)
                {
                    monster.damageCont.FullRecover();
                    CreateBossInOpenWorld(ai.creatureIndex);
                    ApplyMonsterAIData(ai, delta);
                }
            }
            else
            {
                ApplyMonsterAIData(ai, delta);
            }
        }
    }

    /// <summary>
    /// Replays attack packets stored during loading with instantly true, which skips animations and
    /// wind-ups; projectile, rush and assist effects are still applied. This must run after
    /// wasStartedOpenWorld is set. Before that, ProcessReceiveAttack would append each packet back
    /// onto this same list.
    /// </summary>
    public void ApplyDamageDataInLoading()
    {
        for (int i = 0; i < openWorldDamageDataInLoading.Count; i++)
        {
            ProcessReceiveAttack(openWorldDamageDataInLoading[i], true);
        }
    }

    /// <summary>
    /// After the open world starts, this moves a known monster to the state at x and z. Before
    /// that, it stores the state as loading data, whose HP is not applied later.
    /// </summary>
    public void RenewMonsterAI(short creatureIndex, float x, float z, MonsterAIState state)
    {
        if (wasStartedOpenWorld)
        {
            if (!ContainMonsterContFromNetworkId(creatureIndex))
            {
                return;
            }

            MonsterController monster = GetMonsterContFromNetworkId(creatureIndex);
            if (monster != null)
            {
                monster.ChangeMonsterAIState(new Vector3(x, 0, z), state, false);
            }
        }
        else
        {
            OpenWorldMonsterAI ai = new OpenWorldMonsterAI();
            ai.Init(creatureIndex, state, new Vector3(x, 0, z), true);
            openWorldMonsterData.Add(ai);
        }
    }

    /// <summary>
    /// Reads the shared table at curRandomSeed, wrapping with modulo past the end. For example,
    /// seed 105 in a 100-entry table reads entry 5.
    /// </summary>
    int RandomValue()
    {
        int[] randomTable = RandomTableDataHelper.Instance.randomArr;
        int length = randomTable.Length;
        if (length > curRandomSeed)
        {
            return randomTable[curRandomSeed];
        }
        return randomTable[curRandomSeed % length];
    }

    /// <summary>
    /// Returns a value in the inclusive range between start and end, given in either order, then
    /// advances the seed. For start 3, end 7 and a table value of 12: 3 + 12 % 5 = 5.
    /// </summary>
    public int GetRandomValue(int start, int end)
    {
        int ret = 0;
        if (start < end)
            ret = start + RandomValue() % (end - start + 1);
        else
            ret = end + RandomValue() % (start - end + 1);

        curRandomSeed++;
        return ret;
    }

    /// <summary>
    /// Kills the monster. An OpenWorldBoss also becomes openworldStageBoss and has its boss meter
    /// slot hidden.
    /// </summary>
    public void RemoveBossInOpenWorld(short creatureIndex)
    {
        if (!ContainMonsterContFromNetworkId(creatureIndex))
        {
            return;
        }

        MonsterController monster = GetMonsterContFromNetworkId(creatureIndex);
        monster.Die(null, true);
        if (monster.monsterType == MonsterType.OpenWorldBoss)
        {
            openworldStageBoss = monster;
            BattleUIManager.Instance.dungeonQuestWindow.bossMeterList.HideSlot();
        }
    }

    /// <summary>
    /// Revives the monster. An OpenWorldBoss also becomes openworldStageBoss, plays its appear
    /// animation and shows its boss meter slot.
    /// </summary>
    public void CreateBossInOpenWorld(short creatureIndex)
    {
        if (!ContainMonsterContFromNetworkId(creatureIndex))
        {
            return;
        }

        MonsterController monster = GetMonsterContFromNetworkId(creatureIndex);
        monster.Revive();
        if (monster.monsterType == MonsterType.OpenWorldBoss)
        {
            openworldStageBoss = monster;
            monster.animCont.PlayAnimation_Appear();
            BattleUIManager.Instance.dungeonQuestWindow.bossMeterList.ShowSlot();
        }
    }

    /// <summary>
    /// Decodes one AI entry: short index and byte state. For RespawnWait an int respawn duration
    /// follows; otherwise x and z in hundredths follow, then an int current HP.
    /// </summary>
    public void SetMonsterAIData(ByteArray monster, OpenWorldMonsterAI data)
    {
        short monsterIndex = monster.ReadShort();
        MonsterAIState state = monster.ReadByte().ToEnum<MonsterAIState>();
        if (state == MonsterAIState.RespawnWait)
        {
            int duration = monster.ReadInt();
            data.Init(monsterIndex, state, duration);
        }
        else
        {
            float x = monster.ReadShort() * 0.01f;
            float z = monster.ReadShort() * 0.01f;
            Vector3 dest = new Vector3(x, 0, z);
            int curHp = monster.ReadInt();
            data.Init(monsterIndex, state, dest, false, curHp);
        }
    }

    /// <summary>
    /// RespawnWait kills the monster and schedules it to regenerate after the remaining time; for
    /// example, a 30-second duration after 4 seconds of loading waits 26. Other states move the
    /// monster to the state's position. HP is set only for data that was not buffered during
    /// loading.
    /// </summary>
    public void ApplyMonsterAIData(OpenWorldMonsterAI ai, int delta = 0)
    {
        if (!ContainMonsterContFromNetworkId(ai.creatureIndex))
        {
            return;
        }

        MonsterController cont = GetMonsterContFromNetworkId(ai.creatureIndex);
        if (ai.state == MonsterAIState.RespawnWait)
        {
            cont.Die(null, true);
            MonsterGenerator.Instance.RegenMonsterInOpenWorld(cont, ai.regenDuration - delta);
        }
        else
        {
            cont.ChangeMonsterAIState(ai.pos, ai.state, true);
            if (!ai.isLoadingData)
            {
                cont.damageCont.SetCurrentHP(ai.curHp);
            }
        }
    }

    /// <summary>
    /// Returns the nearest recorded spawn point of that monster id by squared distance, or curPos
    /// when none is recorded.
    /// </summary>
    public Vector3 GetPositionOfMonster(int monsterId, Vector3 curPos)
    {
        Vector3 ret = curPos;
        float min = float.PositiveInfinity;
        float cur;
        for (int i = 0; i < openWorldMonsterPos.Count; i++)
        {
            OpenWorldMonsterPosition data = openWorldMonsterPos[i];
            if (data.monsterId == monsterId)
            {
                cur = (data.position - curPos).sqrMagnitude;
                if (cur < min)
                {
                    min = cur;
                    ret = data.position;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Same nearest-point search, matching by monster type instead of id.
    /// </summary>
    public Vector3 GetPositionOfMonsterType(MonsterType type, Vector3 curPos)
    {
        Vector3 ret = curPos;
        float min = float.PositiveInfinity;
        float cur;
        for (int i = 0; i < openWorldMonsterPos.Count; i++)
        {
            OpenWorldMonsterPosition data = openWorldMonsterPos[i];
            if (data.type == type)
            {
                cur = (data.position - curPos).sqrMagnitude;
                if (cur < min)
                {
                    min = cur;
                    ret = data.position;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Requests boss meter data. On success the list is rebuilt and sorted, and the UI is
    /// refreshed. A failed request leaves the old list in place. A reply without key 1 leaves the
    /// list empty and the UI unrefreshed.
    /// </summary>
    public void ReceiveBossMeterData()
    {
        Protocol.DungeonRoomBossMeter.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                bossMeterList.Clear();
                if (sfsObject.ContainsKey("1"))
                {
                    ISFSArray arr = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < arr.Count; i++)
                    {
                        bossMeterList.Add(new BossMeterData(arr.GetSFSObject(i)));
                    }
                    bossMeterList.Sort(BossMeterDataSort.Instance);
                    BattleUIManager.Instance.dungeonQuestWindow.bossMeterList.Invalidate();
                }
            }
        });
    }

    readonly float OPENWORLD_PARTY_RENEW_INTERVAL = 3.0f;

    float openworldPartyRenewTimer;

    /// <summary>
    /// Requests party and minimap data at most once every OPENWORLD_PARTY_RENEW_INTERVAL seconds,
    /// unless mustRenew is set. The reply is used only while MyHeroCont is set. Key 1 redraws
    /// minimap markers from positions in hundredths, with draw type 2 for elite monsters and 1 for
    /// others. Key 2 refreshes the party hero slots.
    /// </summary>
    public void RenewOpenWorldPartyInfo(bool mustRenew = false)
    {
        if (mustRenew || Time.time > openworldPartyRenewTimer)
        {
            openworldPartyRenewTimer = Time.time + OPENWORLD_PARTY_RENEW_INTERVAL;
            Protocol.DungeonRoomPartyMemberInfo.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (MyHeroCont != null)
                {
                    BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.RemoveAllOtherScene();
                    if (sfsObject.ContainsKey("1"))
                    {
                        ISFSArray arr = sfsObject.GetSFSArray("1");
                        for (int i = 0; i < arr.Count; i++)
                        {
                            ISFSObject obj = arr.GetSFSObject(i);
                            MonsterType type = obj.GetByte("1").ToEnum<MonsterType>();
                            short x = obj.GetShort("2");
                            short z = obj.GetShort("3");
                            SimpleDrawMinimap simple = new SimpleDrawMinimap((DrawMinimapType)(type == MonsterType.EliteMonster ? 2 : 1), new Vector3(x * 0.01f, 0, z * 0.01f));
                            BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.AddDrawItem(simple);
                        }

                    }

                    if (sfsObject.ContainsKey("2"))
                    {
                        ISFSArray arr = sfsObject.GetSFSArray("2");
                        BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.Invalidate_Party(arr);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Changed only through SetActiveInParty.
    /// </summary>
    public bool IsInParty
    {
        get;
        private set;
    }

    public List<PartyUserInfo> partyMember = new List<PartyUserInfo>();

    /// <summary>
    /// Updates HP for the member with this uid. A different hero id also sets heroChange and
    /// records the new id. Unknown uids are ignored.
    /// </summary>
    public void RenewPartyInfoCurHp(int uid, int heroId, int curHp, int maxHp)
    {
        for (int i = 0; i < partyMember.Count; i++)
        {
            var member = partyMember[i];
            if (member.uid == uid)
            {
                if (member.heroIndex != heroId)
                {
                    member.heroChange = true;
                    member.heroIndex = heroId;
                }
                member.curHp = curHp;
                member.maxHp = maxHp;
                return;
            }
        }
    }

    /// <summary>
    /// Returns the first member with the uid, or null.
    /// </summary>
    public PartyUserInfo GetPartyUserInfo(int uid)
    {
        for (int i = 0; i < partyMember.Count; i++)
        {
            var member = partyMember[i];
            if (member.uid == uid)
            {
                return member;
            }
        }
        return null;
    }
    public void SetActiveInParty(bool active)
    {
        IsInParty = active;
    }

    /// <summary>
    /// Adds without a duplicate check; RemovePartyMember removes only the first match.
    /// </summary>
    public void AddPartyMember(PartyUserInfo member)
    {
        partyMember.Add(member);
    }

    /// <summary>
    /// Stores the hero's ID on the first member with the uid, without setting heroChange.
    /// </summary>
    public void RenewPartyHero(int uid, Hero h)
    {
        for (int i = 0; i < partyMember.Count; i++)
        {
            var member = partyMember[i];
            if (member.uid == uid)
            {
                member.heroIndex = (int)h.ID;
                break;
            }
        }
    }

    public void RemovePartyMember(int uid)
    {
        for (int i = 0; i < partyMember.Count; i++)
        {
            if (partyMember[i].uid == uid)
            {
                partyMember.RemoveAt(i);
                break;
            }
        }
    }

    public bool ContainUidInParty(int uid)
    {
        for (int i = 0; i < partyMember.Count; i++)
        {
            if (partyMember[i].uid == uid)
            {
                return true;
            }
        }
        return false;
    }

    public void ClearPartyMember()
    {
        partyMember.Clear();
    }
    #endregion

}
