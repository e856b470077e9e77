/*
 * Plain profile record for another player, filled by callers and read by the visit popup. Its two
 * getters wrap the guild and the level plus name in NGUI colour markup for one name label.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class VisitUserData
{
    public int uid;
    public Hero[] hero;
    public int level;
    public int vipLevel;
    public string name;
    public string guildName;
    public int iconId;
    public int fightPoint;

    public bool isFriend;

    public string GetGuildName()
    {
        // With no guild the method returns an empty string, so the caller's "{0} {1}" format
        // starts with a lone space before the name.
        if (string.IsNullOrEmpty(guildName))
        {
            return string.Empty;
        }
        else
        {
            return string.Format("[FF5500][{0}][-]", guildName);
        }
    }

    public string GetName()
    {
        // For example, level 12 and name "Abc" give "[FFFFFF]Lv.12 Abc[-]", which is white text.
        return string.Format("[FFFFFF]Lv.{0} {1}[-]", level, name);
    }
}
