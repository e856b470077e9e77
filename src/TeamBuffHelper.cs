/*
 * Shows one team buff, either class-based or attribute-based, as a list row or as the highlighted
 * slot. Init picks the layout from teamType, fills the three requirement icons and builds a
 * colored title with the buff level. It marks the buff currently applied and sets the effect text.
 * LevelUpButton checks that the content is open and the level is below its maximum, then opens the
 * level-up popup; a yes answer refreshes the team buff window's list.
 */
using UnityEngine;
using Script.Data.Enum;

public class TeamBuffHelper : MonoBehaviour
{
    private string[] classIconStr = new string[]
    {
        "battlestyle_icon_defence",
        "battlestyle_icon_support",
        "battlestyle_icon_attack1",
        "battlestyle_icon_attack2",
    };

    private string[] attributeIconStr = new string[]
    {
        "element_icon_fire2",
        "element_icon_water2",
        "element_icon_light2",
        "element_icon_nature2",
        "element_icon_dark2",

    };

    /// <summary>
    /// Lets Init run the child lookups itself when it is called before Unity has run Awake.
    /// </summary>
    bool isAwake = false;
    UISprite[] classIconSpr = new UISprite[3];
    UISprite[] atrributSpr = new UISprite[3];

    TeamBuff data;

    GameObject classObj;
    GameObject atrributeObj;

    UILabel titleLab;
    UILabel infoLab;

    LocalizeHelper localHelper;

    static System.Action<bool> bur;

    private void Awake()
    {
        isAwake = true;

        classObj = transform.Find("Class").gameObject;
        atrributeObj = transform.Find("Atrribute").gameObject;

        for (int i = 0; i < 3; ++i)
        {
            classIconSpr[i] = transform.Find(string.Format("Class/Icon {0}", i)).GetComponent<UISprite>();
            atrributSpr[i] = transform.Find(string.Format("Atrribute/Icon {0}", i)).GetComponent<UISprite>();
        }

        titleLab = transform.Find("Title").GetComponent<UILabel>();
        infoLab = transform.Find("Info").GetComponent<UILabel>();
    }

    public void Init(TeamBuff t)
    {
        if (!isAwake)
            Awake();

        data = t;
        // teamType 1 uses the class layout. Every other value uses the attribute layout.
        if (data.teamType == 1)
        {
            classObj.SetActive(true);
            atrributeObj.SetActive(false);
            
            for (int i = 0; i < 3; ++i)
            {
                // Icon names come from needId, so a needId[i] of 3 gives ui_icon_job_003.
                classIconSpr[i].spriteName = string.Format("ui_icon_job_00{0}", data.needId[i]);
            }

            // The buff whose id equals the applied class buff gets localized word 72202 appended
            // as a third colored part.
            if (data.id == TeamBuffDataHelper.Instance.classBuff)
            {
                this.titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-] [FFD400]({2})[-]",
                   LocalizationData.Instance.GetWord(this.data.id), this.data.buffLevel, LocalizationData.Instance.GetWord(72202)
                   );
            }
            else
            {
                this.titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-]",
                                    LocalizationData.Instance.GetWord(this.data.id), this.data.buffLevel
                                    );
            }
        }
        else
        {
            classObj.SetActive(false);
            atrributeObj.SetActive(true);
            
            for(int i = 0; i < 3; ++i)
            {
                atrributSpr[i].spriteName = string.Format("ui_icon_attribute_00{0}", data.needId[i]);
            }

            // The same marking applies to the attribute buff that is currently applied.
            if (data.id == TeamBuffDataHelper.Instance.atrributeBuff)
            {
                this.titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-] [FFD400]({2})[-]",
                    LocalizationData.Instance.GetWord(this.data.id),
                    this.data.buffLevel, LocalizationData.Instance.GetWord(72202)
                    );
            }
            else
            {
                this.titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-]",
                                    LocalizationData.Instance.GetWord(this.data.id),
                                    this.data.buffLevel
                                    );
            }


            
        }
        // The info text is the buff type formatted with its current value.
        string str = t.buffType.ToStringWithUpMark(t.curBuffValue);
        
        this.infoLab.text = str;

        this.localHelper = GetComponent<LocalizeHelper>();

        // Localize runs only when a LocalizeHelper is attached to this object.
        if(localHelper != null)
            this.localHelper.Localize();
    }

    public void LevelUpButton()
    {
        // If the matching upgrade content is not open for this buff's type, the method stops here
        // and the popup never opens.
        if(data.teamType == 1 && !NonCreateSingleton<GameManager>.Instance.IsOpenContent(GameManager.ContentsType.UpgradeClass, true))
        {
            return;
        }
        if(data.teamType == 2 && !NonCreateSingleton<GameManager>.Instance.IsOpenContent(GameManager.ContentsType.UpgradeElement, true))
        {
            return;
        }
        // At the maximum level, message 110105 is shown instead of the popup.
        if(data.teamType == 1 && data.buffLevel == BasisType.JOB_BUFF_MAX_LEVEL.GetInt())
        {
            //최대 레벨입니다메세지.
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110105);
            return;
        }

        if(data.buffLevel == BasisType.ATTRIBUTE_BUFF_MAX_LEVEL.GetInt())
        {
            //최대 레벨입니다메세지.
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110105);
            return;
        }
        
        // The popup receives this buff. When it answers yes, the list in TeamBuffUIManager's
        // window is refreshed.
        BaseUIManager<PopupUIManager>.Instance.teamBuffLevelUpWindow.ShowPopup(data, (bool isYes) =>{
            if (isYes)
            {
                BaseUIManager<TeamBuffUIManager>.Instance.teamBuffWindow.Refresh();
            }
        });
    }
}
