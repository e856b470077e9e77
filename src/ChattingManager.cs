/*
 * Keeps the client's chat state. AddChatList drops messages from blocked senders and sorts the
 * rest into per-type lists, newest first, trimmed near MAX_CHAT_LIST. It also records nickname and
 * id pairs and raises EventRenewChat so views can redraw. The Input methods send outgoing text
 * through separate Protocol entries. The block list lives in chatBlockDic: InitBlock loads it from
 * PlayerPrefs, each change writes it back, and AddChatList reads it, so InitBlock should run
 * before messages arrive. The link methods issue integer ids for Hero, Pet and Equipment objects
 * from one shared counter.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class ChattingManager : NonCreateSingleton<ChattingManager>
{
    /// <summary>
    /// A list is trimmed before an insert only when it already holds more than this, so each list
    /// tops out at 51 entries. At Count 51, index 50 (the oldest) is removed and the new message
    /// goes in front, which gives 51 again.
    /// </summary>
    public const int MAX_CHAT_LIST = 50;

    //chatWindow
    public string wisperNicName;
    public int channel;

    public bool isJoin;
    public bool isSecretRoom;
    public ChatTab chatTab;
    public bool isNewWisper;

    //chatPopup
    public List<ChatInfo> allChatList = new List<ChatInfo>();
    /// <summary>
    /// Each list keeps the newest message at index 0. townChatList receives only System messages,
    /// while channelChatList receives both Channel and System ones.
    /// </summary>
    public List<ChatInfo> townChatList = new List<ChatInfo>();
    public List<ChatInfo> channelChatList = new List<ChatInfo>();
    public List<ChatInfo> wisperChatList = new List<ChatInfo>();
    public List<ChatInfo> guildChatList = new List<ChatInfo>();
    public List<ChatInfo> partyChatList = new List<ChatInfo>();
    public List<ChatInfo> openworldChatList = new List<ChatInfo>();

    /// <summary>
    /// Two-way map between nickname and user id, filled from every accepted chat message; the first
    /// pairing seen for a name or an id is the one kept.
    /// </summary>
    public Dictionary<string, int> NicNameDic = new Dictionary<string, int>();
    public Dictionary<int, string> UserIdDic = new Dictionary<int, string>();

    /// <summary>
    /// Blocked users keyed by user id; AddChatList returns at once for any message whose userId is
    /// a key here.
    /// </summary>
    public Dictionary<int, ChatBlock> chatBlockDic = new Dictionary<int, ChatBlock>();
	
	//link
	int linkCount = 0;
	/// <summary>
	/// Ids come from linkCount, which all three maps share, so an id is unique across heroes, pets
	/// and equipment. Looking up an id from another map throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, Hero> heroLink = new Dictionary<int, Hero>();
	Dictionary<int, Pet> petLink = new Dictionary<int, Pet>();
	Dictionary<int, Equipment> equipLink = new Dictionary<int, Equipment>();

    #region UserName To UserID

    public void AddNicName(string nicName, int userId)
    {
        // Id 0 is never stored; IsUserId returns 0 for names it does not know.
        if (userId == 0)
            return;

        // Existing entries are not overwritten, so if a nickname comes back with a different id,
        // the old id stays.
        if (!NicNameDic.ContainsKey(nicName))
            NicNameDic.Add(nicName, userId);

        if (!UserIdDic.ContainsKey(userId))
            UserIdDic.Add(userId, nicName);
    }

    /// <summary>
    /// Returns the recorded id, or 0 when the name never appeared in an accepted message.
    /// </summary>
    public int IsUserId(string nicName)
    {
        if (NicNameDic.ContainsKey(nicName))
            return NicNameDic[nicName];

        return 0;
    }

    #endregion

    #region 채팅 리스트 이벤트
    static public int Count = 0;

    public delegate void eventRenewChat();
    public event eventRenewChat EventRenewChat;

    #endregion

    #region 채팅 리스트 관리

    /// <summary>
    /// 채팅 리스트
    /// </summary>
    public void AddChatList(ChatInfo ci)
    {
        //블럭 체크
        if (chatBlockDic.ContainsKey(ci.userId))
            return;

        // Non-System text goes through the bad-word filter unless it splits into exactly seven '#'
        // fields starting with PARTY. Such party notices keep their raw fields.
        if (ci.type != ChatType.System)
        {
            var split = ci.text.Split('#');

            if (split.Length != 7 || !split[0].Equals("PARTY"))
                ci.text = BadwordData.Instance.ReplceBedWord(ci.text);
        }

        if (ci.type == ChatType.Channel)
        {
            if (channelChatList.Count > MAX_CHAT_LIST)
                channelChatList.RemoveAt(MAX_CHAT_LIST);

            var split = ci.text.Split('#');

            // A Channel party notice is rebuilt: its six fields fill the template fetched by key
            // 85084, and a localized tag goes in front. For example, "PARTY#a#7#b#c#d#e" gets the
            // tag for key 50001 when Globals.openWorldDungeon[0] is 7, and the tag for key 50011
            // otherwise.
            if (split.Length == 7 && split[0].Equals("PARTY"))
            {
                string party = string.Format(LocalizationData.Instance.GetWord(85084)
                    , split[1]
                    , split[2]
                    , split[3]
                    , split[4]
                    , split[5]
                    , split[6]);

                // A split[2] that does not parse as an int is treated as not matching.
                int dungeonId;
                if (int.TryParse(split[2], out dungeonId) && dungeonId == Globals.openWorldDungeon[0])
                    party = string.Format("[{0}]{1}", LocalizationData.Instance.GetWord(50001), party);
                else
                    party = string.Format("[{0}]{1}", LocalizationData.Instance.GetWord(50011), party);

                ci.text = party;
            }

            channelChatList.Insert(0, ci);
        }
        else if (ci.type == ChatType.Wisper)
        {
            if (wisperChatList.Count > MAX_CHAT_LIST)
                wisperChatList.RemoveAt(MAX_CHAT_LIST);

            wisperChatList.Insert(0, ci);
        }
        else if (ci.type == ChatType.Guild)
        {
            if (guildChatList.Count > MAX_CHAT_LIST)
                guildChatList.RemoveAt(MAX_CHAT_LIST);

            guildChatList.Insert(0, ci);
        }
        else if (ci.type == ChatType.Party)
        {
            if (partyChatList.Count > MAX_CHAT_LIST)
                partyChatList.RemoveAt(MAX_CHAT_LIST);

            partyChatList.Insert(0, ci);
        }
        else if(ci.type == ChatType.OpenWorld)
        {
            if (openworldChatList.Count > MAX_CHAT_LIST)
                openworldChatList.RemoveAt(MAX_CHAT_LIST);

            openworldChatList.Insert(0, ci);
        }
        else if (ci.type == ChatType.System)
        {
            // With the option off, System messages are dropped entirely: they reach no list,
            // including allChatList, and EventRenewChat does not fire.
            if (!NonCreateSingleton<OptionManager>.Instance.OnSystemMessage)
                return;

            if (townChatList.Count > MAX_CHAT_LIST)
                townChatList.RemoveAt(MAX_CHAT_LIST);

            townChatList.Insert(0, ci);

            if (channelChatList.Count > MAX_CHAT_LIST)
                channelChatList.RemoveAt(MAX_CHAT_LIST);

            channelChatList.Insert(0, ci);
        }

        // Every message that gets this far, of any type, also goes into allChatList.
        if (allChatList.Count > MAX_CHAT_LIST)
            allChatList.RemoveAt(MAX_CHAT_LIST);

        allChatList.Insert(0, ci);

        // Nicknames are learned from received messages here; a userId of 0 is ignored by
        // AddNicName.
        AddNicName(ci.nickname, ci.userId);

        // Listeners run synchronously, once per accepted message, after all lists are updated.
        if (EventRenewChat != null)
            EventRenewChat();
    }

    #endregion

    #region Message 전송

    /// <summary>
    /// Each sender puts the text under key "1" of a new SFSObject; the four methods differ only in
    /// the Protocol entry used.
    /// </summary>
    public void InputTownChat(string text)
    {
        SFSObject outObj = SFSObject.NewInstance();
        outObj.PutUtfString("1", text);
        Protocol.SendRoomChatting.Send(outObj);
    }

    public void InputChat(string text)
    {
        SFSObject outObj = SFSObject.NewInstance();
        outObj.PutUtfString("1", text);
        Protocol.SendChattingMessage.Send(outObj);
    }

    public void InputGuildChat(string text)
    {
        SFSObject outObj = SFSObject.NewInstance();
        outObj.PutUtfString("1", text);
        Protocol.SendGuildChat.Send(outObj);
    }

    public void InputPartChat(string text)
    {
        SFSObject outObj = SFSObject.NewInstance();
        outObj.PutUtfString("1", text);
        Protocol.PartyRoomChat.Send(outObj);
    }

    #endregion

    #region 차단 시스템

    /// <summary>
    /// Replaces chatBlockDic with what SaveBlockList stored, which is Base64 of a BinaryFormatter
    /// stream. With no saved value, the current dictionary is kept. A type the binder rejects makes
    /// Deserialize throw SerializationException.
    /// </summary>
    public void InitBlock()
    {
        var load = PlayerPrefs.GetString("Chat_Block");
        if (!string.IsNullOrEmpty(load))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ChatBlockBinder();
            MemoryStream tempStreamer = new MemoryStream(Convert.FromBase64String(load));
            chatBlockDic = (Dictionary<int, ChatBlock>)formatter.Deserialize(tempStreamer);
        }
    }

    /// <summary>
    /// A user who is already blocked is left unchanged and nothing is saved; otherwise the list is
    /// written back at once.
    /// </summary>
    public void AddBlockUser(ChatBlock data)
    {
        if (!chatBlockDic.ContainsKey(data.userId))
        {
            chatBlockDic.Add(data.userId, data);
            SaveBlockList();
        }
    }

    public void RemoveBlockUser(int userId)
    {
        if (chatBlockDic.ContainsKey(userId))
        {
            chatBlockDic.Remove(userId);
            SaveBlockList();
        }
    }

    /// <summary>
    /// Always saves, so the stored value becomes an empty dictionary.
    /// </summary>
    public void ClearBlockUser()
    {
        chatBlockDic.Clear();
        SaveBlockList();
    }

    /// <summary>
    /// Serializes the whole dictionary and stores it as Base64 under "Chat_Block", the key
    /// InitBlock reads.
    /// </summary>
    void SaveBlockList()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream tempStreamer = new MemoryStream();
        formatter.Serialize(tempStreamer, chatBlockDic);
        PlayerPrefs.SetString("Chat_Block", Convert. ToBase64String(tempStreamer.GetBuffer()));
    }

    #endregion
	
	#region link
	
	/// <summary>
	/// Pre-increments the shared counter, so the first id is 1 and no id is handed out twice.
	/// Entries are never removed here.
	/// </summary>
	public int AddHeroLink(Hero h)
	{
		linkCount++;
		heroLink.Add(linkCount, h);
		return linkCount;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for any id that AddHeroLink did not return.
	/// </summary>
	public Hero GetHeroLink(int id)
	{
		return heroLink[id];
	}
	
	public int AddPetLink(Pet p)
	{
		linkCount++;
		petLink.Add(linkCount, p);
		return linkCount;
	}

    public Pet GetPetLink(int id)
    {
		return petLink[id];
	}

	public int AddEquipLink(Equipment e)
	{
		linkCount++;
		equipLink.Add(linkCount, e);
		return linkCount;
	}

	public Equipment GetEquipLink(int id)
	{
		return equipLink[id];
	}

	#endregion
}

/// <summary>
/// Marked Serializable so BinaryFormatter can write these entries in SaveBlockList.
/// </summary>
[Serializable]
public class ChatBlock
{
    public int userId;
    public string userName;
    public string guildName;
    public int level;
    public int iconId;
    public int vipLevel;

    /// <summary>
    /// Returns an empty string when there is no guild; otherwise the name goes in brackets inside
    /// color tags. For example, "Aster" gives "[FFE400][Aster][-]".
    /// </summary>
    public string GetGuildName()
    {
        if (string.IsNullOrEmpty(guildName))
            return string.Empty;
        else
            return string.Format("[FFE400][{0}][-]", guildName);
    }

    /// <summary>
    /// For example, level 12 and name "Abc" give "[0054FF]LV12[-]Abc".
    /// </summary>
    public string GetName()
    {
        return string.Format("[0054FF]LV{0}[-]{1}", level, userName);
    }
}

/// <summary>
/// 차단 목록 역직렬화 시 허용된 형식만 불러온다.
/// </summary>
class ChatBlockBinder : SerializationBinder
{
    /// <summary>
    /// Resolves the type from the stream's assembly and type names and returns it only when
    /// IsAllowed accepts it. An unresolvable or rejected type throws SerializationException
    /// carrying the type name, which aborts the load in InitBlock.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        var type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        if (type != null && IsAllowed(type))
            return type;

        throw new SerializationException(typeName);
    }

    /// <summary>
    /// Accepts ChatBlock, primitives and string, arrays of accepted types, and
    /// System.Collections.Generic generics whose type arguments all pass, checked recursively. So
    /// Dictionary&lt;int, ChatBlock&gt; and KeyValuePair&lt;int, ChatBlock&gt;[] pass, while
    /// List&lt;object&gt; fails.
    /// </summary>
    static bool IsAllowed(Type type)
    {
        if (type.IsArray)
            return IsAllowed(type.GetElementType());

        if (type == typeof(ChatBlock) || type.IsPrimitive || type == typeof(string))
            return true;

        if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
        {
            foreach (var arg in type.GetGenericArguments())
            {
                if (!IsAllowed(arg))
                    return false;
            }
            return true;
        }

        return false;
    }
}
