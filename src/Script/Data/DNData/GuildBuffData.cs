/*
 * Loads the GuildBuffData table from the game's SQLite database and wraps each row in a
 * GuildBuffInfo, stored by id in a singleton dictionary. GetGuildBuff then scans that dictionary
 * by stat type and level. SetDataLoad must run before GetGuildBuff, because guildBuffDic stays
 * null until the first load.
 */
using Assets.src.datas;
using CodeStage.AntiCheat.ObscuredTypes;
using static Constant.Resource;
using Script.Data.Enum;
using System.Collections.Generic;

namespace Script.Data.DNData
{
	public class GuildBuffData : Assets.src.datas.DNData
	{
		public int id;
		public byte level;
		public byte buff_type;
		public int buff_value;
		public byte need_guild_level;
		public int need_guild_point;
		public int next_guild_buff_id;

		private readonly string[] primaryKey = { "id" };
		/// <summary>
		/// The table name is the text name of the E_DataType.GuildBuffData enum member.
		/// </summary>
		private readonly string tableName = E_DataType.GuildBuffData.ToString();

		public GuildBuffData() { }

		public override string[] getPrimaryKey()
		{
			return primaryKey;
		}

		public override string getTableName()
		{
			return tableName;
		}

		public override string ToString()
		{
			return string.Format("id : {0}", id);
		}
	}
}

public class GuildBuffDataHelper
{
	private static GuildBuffDataHelper instance;

	// id는 레벨별로 구분되므로 Key값으로 사용
	public Dictionary<int, GuildBuffInfo> guildBuffDic;

	/// <summary>
	/// The single helper is created the first time Instance is read.
	/// </summary>
	public static GuildBuffDataHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GuildBuffDataHelper();
			}
			return instance;
		}
	}

	public void SetDataLoad()
	{
		List<Script.Data.DNData.GuildBuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.GuildBuffData>();

		// If the read returns null, the method exits before touching the dictionary, so any data
		// loaded earlier stays.
		if (list == null)
		{
			return;
		}

		int dataCount = list.Count;

		if (guildBuffDic == null)
		{
			guildBuffDic = new Dictionary<int, GuildBuffInfo>();
		}

		// Clearing first means a reload replaces the old entries instead of merging with them.
		// Dictionary.Add throws if two rows share the same id.
		guildBuffDic.Clear();

		for (int i = 0; i < dataCount; ++i)
		{
			if (list[i] == null)
			{
				continue;
			}

			GuildBuffInfo buffInfo = new GuildBuffInfo(list[i]);
			guildBuffDic.Add(buffInfo.id, buffInfo);
		}
	}

	/// <summary>
	/// 길드 버프 획득
	/// </summary>
	public GuildBuffInfo GetGuildBuff(E_StatType type, int level)
	{
		// A linear scan that returns the first match in the dictionary's enumeration order, or
		// null when no entry has both the stat type and the level.
		foreach (GuildBuffInfo info in guildBuffDic.Values)
		{
			if (info.statType == type &&
				info.level == level)
			{
				return info;
			}
		}

		return null;
	}

	// 길드 버프 시스템이 가질 수 있는 스탯 타입 종류
	public static readonly E_StatType[] GUILD_BUFF_STAT_TYPES = {
		E_StatType.HP,
		E_StatType.Att,
		E_StatType.Dex,
		E_StatType.Hit
	};

	// 길드 버프가 도달할 수 있는 최고 레벨
	public static readonly int GUILD_BUFF_MAX_LEVEL = 20;
}

public class GuildBuffInfo
{
	// DB 데이터
	public int id { get; private set; }
	/// <summary>
	/// ObscuredInt comes from the CodeStage anti-cheat library and keeps the value obscured in
	/// memory. Values are assigned to it implicitly from plain numbers.
	/// </summary>
	public ObscuredInt level { get; private set; }
	public E_StatType statType { get; private set; }
	public ObscuredInt statValue { get; private set; }
	public int needGuildLevel { get; private set; }
	public int needGuildPoint { get; private set; }
	public int nextBuffId { get; private set; }

	public GuildBuffInfo(Script.Data.DNData.GuildBuffData data)
	{
		id = data.id;
		level = data.level;
		// The byte column is cast directly to E_StatType. No check is made that the number is a
		// defined member.
		statType = (E_StatType)data.buff_type;
		statValue = data.buff_value;
		needGuildLevel = data.need_guild_level;
		needGuildPoint = data.need_guild_point;
		nextBuffId = data.next_guild_buff_id;
	}
}
