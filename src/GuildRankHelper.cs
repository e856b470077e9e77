/*
 * Draws one guild ranking row from a GuildRankData. RenewHelper runs the one-time Init lookup,
 * stores the data and calls Invalidate. Invalidate picks a medal sprite or a numbered label for
 * the rank, then fills the emblem, name, member and master text from localized words.
 */
using UnityEngine;

public class GuildRankHelper : MonoBehaviour 
{
    // Display
    UISprite rankSpr;
    UILabel rankLab;
    UITexture emblemTex;
    UILabel nameLab;
    UILabel memberLab;
    UILabel masterLab;

    // Helper
    LocalizeHelper localHelper;
    bool init;

    GuildRankData data;

    void Init()
    {
        if (init)
        {
            return;
        }
        init = true;

        Transform tr = transform;
        rankSpr = tr.Find("Rank/Icon").GetComponent<UISprite>();
        rankLab = tr.Find("Rank/Rank").GetComponent<UILabel>();
        emblemTex = tr.Find("Emblem/Icon").GetComponent<UITexture>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
        memberLab = tr.Find("Member").GetComponent<UILabel>();
        masterLab = tr.Find("Master").GetComponent<UILabel>();


        localHelper = GetComponent<LocalizeHelper>();

        localHelper.Localize();
    }

    public void RenewHelper( GuildRankData data)
    {
        Init();
        this.data = data;
        Invalidate();
    }

    void Invalidate()
    {
        // Ranks 1 to 3 get a medal sprite and hide the number. A rank of 0 or below also enters
        // here but matches no case, so it keeps the previous sprite name.
        if (data.rank <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;

            switch(data.rank)
            {
                case 1:
                    rankSpr.spriteName = "ui_mark_ranking_1st";
                    break;

                case 2:
                    rankSpr.spriteName = "ui_mark_ranking_2nd";
                    break;

                case 3:
                    rankSpr.spriteName = "ui_mark_ranking_3rd";
                    break;
            }
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;

            // Localized word 0 is a format string; rank 12 fills its {0} with 12.
            rankLab.text = string.Format(localHelper.GetWord(0), data.rank);
        }
        
        // The icon name is "Guild" plus the emblem id, so emblem 5 gives "Guild5".
        emblemTex.ItemIcon( "Guild" + data.emblemId );
        nameLab.text = string.Format("[FF5500][{0}][-] {1} Lv.{2}", data.name, localHelper.GetWord(1), data.level);
        // The member cap comes from GUILD_MEMBER_MAX for the guild's level.
        memberLab.text = string.Format("[FFBF80]{0}[-] {1}/{2}", localHelper.GetWord(2), data.member, Script.Data.Enum.BasisType.GUILD_MEMBER_MAX.GetInt(data.level));
        masterLab.text = string.Format("[FFBF80]{0}[-] {1}", localHelper.GetWord(3), data.masterName);
    }
}
