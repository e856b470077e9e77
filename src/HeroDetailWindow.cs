/*
 * Shows one hero's profile, element and battle-style sprites, and skill icons. It looks up its
 * child widgets once, from Unity's Awake or from a direct call in ShowWindow, so the window can be
 * filled even before Unity has run Awake. ShowWindow and ShowWindowByChat fill the same fields;
 * only ShowWindow plays the popup sound. The skill buttons read the hero and the skillInfo entries
 * that a show call stored, so a show call must come before any button press.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class HeroDetailWindow : MonoBehaviour
{
    private Hero hero;
    private HeroProfileSlot profileSlot;
    private HeroEquipSlot equipSlot;
    private GameObject skillObj;
    private UIGrid grid;
    /// <summary>
    /// Entries 0..2 are bound to the children Skill/Grid/0, /1 and /2 in Awake_HeroDetail.
    /// </summary>
    private UITexture[] skillIcon = new UITexture[3];
    private UISprite battleStyleSpr;
    private UISprite elementSpr;
    private LocalizeHelper localHelper;
    private bool isAwake;

    /// <summary>
    /// The two active skills and the fixed passive, all at level 1.
    /// </summary>
    private SkillInfo[] skillInfo = new SkillInfo[3];

    private void Awake()
    {
        // Awake runs once from Unity and again from every show call, so this flag keeps the
        // lookups and Localize to a single run.
        if (isAwake)
        {
            return;
        }
        isAwake = true;
        Awake_HeroDetail();
    }

    private void Awake_HeroDetail()
    {
        // These paths must match the prefab hierarchy; a missing child makes Find return null, and
        // the chained GetComponent then throws.
        Transform trBase = transform;
        profileSlot = trBase.Find("Profile").GetComponent<HeroProfileSlot>();
        equipSlot = trBase.Find("Equip").GetComponent<HeroEquipSlot>();
        skillObj = trBase.Find("Skill").gameObject;
        for (int i = 0; i < 3; i++)
        {
            skillIcon[i] = trBase.Find(string.Format("Skill/Grid/{0}", i)).GetComponent<UITexture>();
        }
        grid = trBase.Find("Skill/Grid").GetComponent<UIGrid>();
        elementSpr = trBase.Find("Profile/Element").GetComponent<UISprite>();
        battleStyleSpr = trBase.Find("Profile/Element/BattleStyle").GetComponent<UISprite>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(Hero _hero)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        // Calling Awake directly makes sure every reference is bound before it is used below.
        Awake();
        hero = _hero;

        profileSlot.Invalidate(hero);
        // The window always opens on the skill panel with the equip slot hidden.
        equipSlot.gameObject.SetActive(false);
        skillObj.SetActive(true);

        elementSpr.spriteName = hero.Data.elementType.GetElementSpriteName();
        battleStyleSpr.spriteName = hero.Data.eClass.GetBattleStyleSpriteName();

        // Skill ids are cast to int and always fetched at level 1, whatever the hero's own level.
        skillInfo[0] = SkillDataManager.Instance.GetSkill((int)hero.Data.firstSkill, 1);
        skillInfo[1] = SkillDataManager.Instance.GetSkill((int)hero.Data.secondSkill, 1);
        skillInfo[2] = SkillDataManager.Instance.GetSkill((int)hero.Data.fixPassiveSKill, 1);

        // Only the first two icon slots get a texture here.
        skillIcon[0].ItemIcon(skillInfo[0].Icon);
        skillIcon[1].ItemIcon(skillInfo[1].Icon);

        // The hero model is rendered first so that StartWinMotion has a model to animate.
        GameManager.Instance.RenderHero(hero);
        GameManager.Instance.StartWinMotion();
    }

    /// <summary>
    /// Same steps as ShowWindow, without the popup sound.
    /// </summary>
    public void ShowWindowByChat(Hero _hero)
    {
        Awake();
        hero = _hero;

        profileSlot.Invalidate(hero);
        equipSlot.gameObject.SetActive(false);
        skillObj.SetActive(true);

        elementSpr.spriteName = hero.Data.elementType.GetElementSpriteName();
        battleStyleSpr.spriteName = hero.Data.eClass.GetBattleStyleSpriteName();

        skillInfo[0] = SkillDataManager.Instance.GetSkill((int)hero.Data.firstSkill, 1);
        skillInfo[1] = SkillDataManager.Instance.GetSkill((int)hero.Data.secondSkill, 1);
        skillInfo[2] = SkillDataManager.Instance.GetSkill((int)hero.Data.fixPassiveSKill, 1);

        skillIcon[0].ItemIcon(skillInfo[0].Icon);
        skillIcon[1].ItemIcon(skillInfo[1].Icon);

        GameManager.Instance.RenderHero(hero);
        GameManager.Instance.StartWinMotion();
    }

    /// <summary>
    /// Teardown is left to HeroDetailUIManager.
    /// </summary>
    public void CloseButton()
    {
        HeroDetailUIManager.Instance.DestroyUI();
    }

    /// <summary>
    /// Plays skill motion 0 and opens the shared skill popup with the first skill's id, its
    /// description index from skillInfo[0], and level 1.
    /// </summary>
    public void SkillButton01()
    {
        GameManager.Instance.StartSkillMotion(0);
        PopupUIManager.Instance.skillInfoWindow.ShowUI((int)hero.Data.firstSkill, skillInfo[0].skillDescIndex, hero, 1);
    }

    public void SkillButton02()
    {
        GameManager.Instance.StartSkillMotion(1);
        PopupUIManager.Instance.skillInfoWindow.ShowUI((int)hero.Data.secondSkill, skillInfo[1].skillDescIndex, hero, 1);
    }

    /// <summary>
    /// The passive skill opens the popup with no skill motion.
    /// </summary>
    public void SkillButton03()
    {
        PopupUIManager.Instance.skillInfoWindow.ShowUI((int)hero.Data.fixPassiveSKill, skillInfo[2].skillDescIndex, hero, 1);
    }

    public void HideSkillInfoButton()
    {
        PopupUIManager.Instance.skillInfoWindow.HideUI();
    }
}
