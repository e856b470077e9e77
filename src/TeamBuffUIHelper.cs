/*
 * Shows one team buff as three requirement icons and a label with the buff's name and value, or a
 * not-applied message when id is 0. SetTeamBuffUI runs the child lookups itself on first use, so
 * it works even when called before Unity's Awake.
 */
using UnityEngine;


public class TeamBuffUIHelper : MonoBehaviour
{
    bool isAwake;
    UILabel infoLab;
    UISprite[] iconSpr = new UISprite[3];

    string[] classIconSpr = new string[] { "battlestyle_icon_defence", "battlestyle_icon_support", "battlestyle_icon_attack1", "battlestyle_icon_attack2" };
    string[] attributeIconSpr = new string[] { "Fire", "Water", "Light", "Nature", "Dark" };

    void Awake()
    {
        // Unity's own Awake does not set isAwake, so SetTeamBuffUI may run these lookups a second
        // time; that only reassigns the same children.
        for(int i = 0; i < 3; ++i)
		{
			iconSpr[i] = transform.Find(string.Format("Icon {0}", i)).GetComponent<UISprite>();
        }
        infoLab = transform.Find("Label").GetComponent<UILabel>();
    }

    public void SetTeamBuffUI(int id, int index)
    {
        if (!isAwake)
        {
            isAwake = true;
            Awake();
        }

        if(id == 0)
        {
            // With no buff, index 0 picks the 부족보너스_미적용 word and any other index picks the
            // 속성보너스_미적용 word. The icons keep whatever sprites they already had.
            if (index == 0)
            {
                infoLab.text = LocalizationData.Instance.GetWord(LocalizationData.ID_WORD.부족보너스_미적용);
            }
            else
            {
                infoLab.text = LocalizationData.Instance.GetWord(LocalizationData.ID_WORD.속성보너스_미적용);
            }
        }
        else
        {
            var teamBuff = TeamBuffDataHelper.Instance.teamBuffDic[id];
            // needId values are 1-based. When teamType is 1, values 1 to 4 map onto classIconSpr,
            // so 1 gives "battlestyle_icon_defence". Other types map values 1 to 5 onto
            // attributeIconSpr.
            if (teamBuff.teamType == 1)
            {
                for (int i = 0; i < 3; ++i)
                {
                    iconSpr[i].spriteName = classIconSpr[teamBuff.needId[i] - 1];
                }
            }
            else
            {
                for (int i = 0; i < 3; ++i)
                {
                    iconSpr[i].spriteName = attributeIconSpr[teamBuff.needId[i] - 1];
                }
            }
            string buffName = LocalizationData.Instance.GetWord(id);
            string buffValue = StatTypeExtensions.ToString(teamBuff.buffType, teamBuff.curBuffValue);
            infoLab.text = string.Format("{0} \n {1}", buffName, buffValue);
        }
    }

    public void TeamBuffClassButton()
    {
        TeamBuffUIManager.Instance.teamBuffWindow.ShowWindow(1);
    }
    public void TeamBuffAtrributeButton()
    {
        TeamBuffUIManager.Instance.teamBuffWindow.ShowWindow(2);
    }

}
