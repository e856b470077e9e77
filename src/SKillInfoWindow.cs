/*
 * Shows a skill popup. Each Show method first looks up its child widgets once. The general ShowUI
 * then places the panel, activates it and fills icon, title and description from skill data. The
 * two fixed variants instead show the Rock overlay with a blank icon and set text. HideUI
 * deactivates the panel and its Rock overlay.
 */
using UnityEngine;

public class SKillInfoWindow : MonoBehaviour
{
    UITexture iconTex;
    UILabel nameLab;
    UILabel infoLab;
    UnityEngine.GameObject rockObj;
    bool init;

    /// <summary>
    /// The guard makes repeated calls cheap, so every public method calls this before touching the
    /// cached widgets.
    /// </summary>
    void Init()
    {
        if (init)
            return;

        init = true;

        iconTex = transform.Find("0").GetComponent<UITexture>();
        nameLab = transform.Find("0/Name").GetComponent<UILabel>();
        infoLab = transform.Find("0/Info").GetComponent<UILabel>();
        rockObj = transform.Find("0/Rock").gameObject;
    }

    public void ShowUI(int skillId, int skillWordId, Hero hero, int level, bool isCenter = false)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);

        Init();

        // Centered and side placement share y 89 and depth -300; only x moves, from 259 to 0.
        if (isCenter)
            transform.localPosition = new Vector3(0f, 89f, -300f);
        else
            transform.localPosition = new Vector3(259f, 89f, -300f);

        gameObject.SetActive(true);

        SkillInfo skill = SkillDataManager.Instance.GetSkill(skillId, level);
        iconTex.ItemIcon(skill.Icon);

        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        // Passive skills show only the title. For another skill with title X, cooltime 5 and level
        // 3, the name reads "X (5<sec word>) Lv.3".
        if (skill.skillType == SkillType.Passive)
            nameLab.text = string.Format("{0}", skillWord.Title);
        else
            nameLab.text = string.Format("{0} ({1}{2}) Lv.{3}", skillWord.Title, skill.cooltime,
                LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC), level);

        infoLab.text = skillWord.GetInfo(hero, skill);
    }

    public void ShowFixPassiveUI()
    {
        Init();

        gameObject.SetActive(true);
        rockObj.SetActive(true);
        iconTex.ItemIcon(0);
        nameLab.text = "고정 패시브";
        infoLab.text = "해당 영웅은 특별한 능력을 지니고 있지 않습니다.";
    }

    public void ShowAddPassiveUI()
    {
        Init();

        gameObject.SetActive(true);
        rockObj.SetActive(true);
        iconTex.ItemIcon(0);
        nameLab.text = "추가 패시브";
        infoLab.text = "영웅이 초월 3차까지 완료하면 모험단의 훈련을 통해 습득할 수 있습니다.";
    }

    public void HideUI()
    {
        Init();

        gameObject.SetActive(false);

        if (rockObj != null) rockObj.SetActive(false);
    }
}
