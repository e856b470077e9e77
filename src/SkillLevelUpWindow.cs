/*
 * Popup that upgrades one of a hero's two skills. ShowUI caches the child objects once, then
 * Invaildate loads the upgrade cost for the chosen skill's current level and the hero's grade,
 * fills the two cost slots, and shows either the current and next-level skill side by side or a
 * max-level message. LevelUpButton checks the level, unlock, stones and currency before sending
 * HeroSkillLevelUp. The reply writes the new level onto the hero and hands over to
 * C_ShowResultPopup, which plays the effect, redraws through Invaildate and reports the jump.
 * skillType and data are set by Invaildate and later read by LevelUpButton and IconButtonClick.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Script.Data.Enum;
using System.Collections;
using UnityEngine;

public class SkillLevelUpWindow : MonoBehaviour
{
    /// <summary>
    /// Set in ShowUI and read by every other method, so none of them may run before the first
    /// ShowUI.
    /// </summary>
    private Hero mHero;
    /// <summary>
    /// Index 0 shows the skill at its current level and index 1 at the next level.
    /// </summary>
    private SkillSlot[] skillInfoSlot = new SkillSlot[2];
    /// <summary>
    /// Index 0 shows the upgrade stone cost and index 1 the Segel currency cost, matching
    /// needItem[0] and needItem[1] of data.
    /// </summary>
    private GoodPointSlot[] goodsPointSlot = new GoodPointSlot[2];
    /// <summary>
    /// Cost row for the selected skill at its current level, replaced on every Invaildate.
    /// </summary>
    private SkillUpgrade data;
    private GameObject maxUpgradeMsgObj;
    private GameObject upgradeSkillObj;
    private GameObject upgradeButtonMask;
    private GameObject readyEffectObj;
    private GameObject successEffectObj;
    /// <summary>
    /// 1 selects the first skill; any other value selects the second.
    /// </summary>
    private int skillType;
    private ItemInfoData skillUpgradeStone;
    private bool isInit;
    private LocalizeHelper localHelper;
    private void Init()
    {
        // Keeps repeated ShowUI calls from repeating the Find lookups.
        if (isInit)
            return;
        isInit = true;
        Transform tr = transform;
        for (int i = 0; i < 2; i++)
        {
            goodsPointSlot[i] = tr.Find($"NeedGoods/GoodsPoint {i}").GetComponent<GoodPointSlot>();
            skillInfoSlot[i] = tr.Find($"Info/UpgradeSkill/{i}").GetComponent<SkillSlot>();
        }
        maxUpgradeMsgObj = tr.Find("Info/MaxUpgradeMsg").gameObject;
        upgradeSkillObj = tr.Find("Info/UpgradeSkill").gameObject;
        upgradeButtonMask = tr.Find("Button/UpgradeButton/Mask").gameObject;
        readyEffectObj = tr.Find("ReadyEffect").gameObject;
        successEffectObj = tr.Find("SuccessEffect").gameObject;
        // The item data is looked up once, but GetItemCount is queried on each redraw, so the
        // owned count shown stays current.
        skillUpgradeStone = ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0);
        localHelper = GetComponent<LocalizeHelper>();
    }
    /// <summary>
    /// Init must run before Invaildate, which writes to the slots and objects Init finds;
    /// localHelper is also assigned in Init, so Localize comes last.
    /// </summary>
    public void ShowUI(Hero h, int skillType = 1)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);
        mHero = h;
        Init();
        Invaildate(skillType);
        localHelper.Localize();
    }
    private void Invaildate(int _skillType, bool showEffect = false)
    {
        skillType = _skillType;
        // Both skills are looked up at level 1 only to get skillDescIndex; the slots receive the
        // level separately.
        SkillInfo sinfo1 = SkillDataManager.Instance.GetSkill(mHero.Data.firstSkill, 1);
        SkillInfo sinfo2 = SkillDataManager.Instance.GetSkill(mHero.Data.secondSkill, 1);
        // The row is keyed by the current level, so the cost shown is the price of going from that
        // level to the next.
        if (skillType == 1)
            data = SkillUpgradeDataHelper.Instance.GetSkillUpgadeData(mHero.skill1Level, mHero.curGrade);
        else
            data = SkillUpgradeDataHelper.Instance.GetSkillUpgadeData(mHero.skill2Level, mHero.curGrade);
        // Only the stone slot is given the owned count.
        goodsPointSlot[0].InvalidateOwn(data.needItem[0].rewardId, data.needItem[0].count, skillUpgradeStone.GetItemCount());
        goodsPointSlot[1].Invalidate(data.needItem[1].rewardId, data.needItem[1].count);
        if (skillType == 1)
        {
            // At max level the comparison is hidden and the button stays masked, though the cost
            // slots above were still filled.
            if (mHero.skill1Level == BasisType.HERO_SKILL_MAX_LEVEL.GetInt(-1))
            {
                maxUpgradeMsgObj.SetActive(true);
                upgradeSkillObj.SetActive(false);
                upgradeButtonMask.SetActive(true);
            }
            else
            {
                maxUpgradeMsgObj.SetActive(false);
                upgradeSkillObj.SetActive(true);
                // The mask stays on unless both costs are met; for example owning 3 stones against
                // a need of 5 keeps it on whatever the Segel balance.
                if (skillUpgradeStone.GetItemCount() >= data.needItem[0].count && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.needItem[1].count)
                    upgradeButtonMask.SetActive(false);
                else
                    upgradeButtonMask.SetActive(true);
                skillInfoSlot[0].InvalidateByActiveDesc(mHero.Data.firstSkill, sinfo1.skillDescIndex, mHero, mHero.skill1Level, showEffect);
                // Same skill and description, previewed at one level higher.
                skillInfoSlot[1].InvalidateByActiveDesc(mHero.Data.firstSkill, sinfo1.skillDescIndex, mHero, mHero.skill1Level + 1, showEffect);

            }
        }
        else
        {
            // Mirrors the first-skill branch, using skill2Level and secondSkill.
            if (mHero.skill2Level == BasisType.HERO_SKILL_MAX_LEVEL.GetInt(-1))
            {
                maxUpgradeMsgObj.SetActive(true);
                upgradeSkillObj.SetActive(false);
                upgradeButtonMask.SetActive(true);
            }
            else
            {
                maxUpgradeMsgObj.SetActive(false);
                upgradeSkillObj.SetActive(true);
                if (skillUpgradeStone.GetItemCount() >= data.needItem[0].count && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.needItem[1].count)
                    upgradeButtonMask.SetActive(false);
                else
                    upgradeButtonMask.SetActive(true);
                skillInfoSlot[0].InvalidateByActiveDesc(mHero.Data.secondSkill, sinfo2.skillDescIndex, mHero, mHero.skill2Level, showEffect);
                skillInfoSlot[1].InvalidateByActiveDesc(mHero.Data.secondSkill, sinfo2.skillDescIndex, mHero, mHero.skill2Level + 1, showEffect);
            }
        }
    }
    /// <summary>
    /// Switching skills redraws without the upgrade effect.
    /// </summary>
    public void Skill1Button() => Invaildate(1);
    public void Skill2Button() => Invaildate(2);
    /// <summary>
    /// Checks run in order: max level, unlock, stones, currency, then the UI lock. The lock is set
    /// in C_ShowResultPopup once the server accepts and released there after the effect. A failed
    /// reply never reaches this callback (HeroSkillLevelUp is an error-return protocol), so the
    /// lock is not set before the request.
    /// </summary>
    public void LevelUpButton()
    {
        // Captured before the request so the closure can pass the old level to the result popup.
        int beforeLv = skillType == 1 ? mHero.skill1Level : mHero.skill2Level;
        if (beforeLv == BasisType.HERO_SKILL_MAX_LEVEL.GetInt(-1))
            return;
        if (!mHero.isSkillLevelUpOpen)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90374);
            return;
        }
        // Each helper shows its own popup when the player is short, so these checks just return.
        if (!GameDataManager.Instance.HaveItemCountAndShowPopup(data.needItem[0].RewardId, data.needItem[0].count))
            return;
        if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(data.needItem[1].type, data.needItem[1].count))
            return;
        if (GameManager.Instance.uiMoveLock)
            return;
        ISFSObject req = SFSObject.NewInstance();
        // Key "1" carries the hero's network id and key "2" the id of the selected skill.
        req.PutInt("1", (int)mHero.NetID);
        req.PutInt("2", skillType == 1 ? mHero.Data.firstSkill : mHero.Data.secondSkill);
        Protocol.HeroSkillLevelUp.Send(req, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                SoundManager.Instance.PlayEffect("Sound_Upgrade");
                // The "1" sub-object is applied through GameUpdateData.Renew only when the server
                // includes it.
                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData mGameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    mGameUpdateData.Renew();
                }
                // The new level arrives as a byte under "2" and may equal beforeLv.
                int afterLv = sfsObject.GetByte("2");
                // The level is written before the coroutine starts so that its Invaildate call
                // draws the new level.
                if (skillType == 1)
                    mHero.skill1Level = afterLv;
                else
                    mHero.skill2Level = afterLv;
                StartCoroutine(C_ShowResultPopup(beforeLv, afterLv));
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
    /// <summary>
    /// Holds the UI lock for 2.5 s while the ready effect plays, then redraws and shows the
    /// outcome. For example 4 to 6 gives delta 2, 4 to 5 gives delta 1, and 4 to 4 gives delta 0,
    /// which takes the fail sound and the last message.
    /// </summary>
    IEnumerator C_ShowResultPopup(int beforeLv, int afterLv)
    {
        GameManager.Instance.uiMoveLock = true;

        int delta = afterLv - beforeLv;
        if (delta == 2 || delta == 1)
            SoundManager.Instance.PlayEffect("Effect_SkillSuccess");
        else
            SoundManager.Instance.PlayEffect("Effect_SkillFail");
        readyEffectObj.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        readyEffectObj.SetActive(false);
        GameManager.Instance.uiMoveLock = false;
        // Refreshes the hero selection window with the new level.
        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(mHero);
        Invaildate(skillType, true);
        // One quest point is added per attempt, whatever the delta.
        QuestDataHelper.Instance.AddQuestPoint(QuestType.SkillUpgrade, 1);
        if (delta == 2)
        {
            // Turning the object off then on restarts it, because Unity runs OnEnable again on
            // reactivation.
            successEffectObj.SetActive(false);
            successEffectObj.SetActive(true);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow($"[FFFF00]{LocalizationData.Instance.GetWord(90175)} (Lv.{beforeLv}->Lv.{afterLv})[-]");
        }
        else if (delta == 1)
        {
            successEffectObj.SetActive(false);
            successEffectObj.SetActive(true);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow($"[AAFF00]{LocalizationData.Instance.GetWord(90176)} (Lv.{beforeLv}->Lv.{afterLv})[-]");
        }
        else
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow($"[5000FF]{LocalizationData.Instance.GetWord(90177)} (Lv.{beforeLv}->Lv.{afterLv})[-]");
        }
    }
    public void CloseButton() => GameManager.Instance.BackUI();
    /// <summary>
    /// Registered through GameManager.AddUI in ShowUI; it also turns off both effect objects so a
    /// reopened window starts without them.
    /// </summary>
    private void CloseEvent()
    {
        gameObject.SetActive(false);
        readyEffectObj.SetActive(false);
        successEffectObj.SetActive(false);
    }
    public void IconButtonClick()
    {
        // The shortcut window gets true when the owned stones are below the cost of the next
        // upgrade.
        int count = ItemDataHelper.Instance.GetItem(data.needItem[0].rewardId);
        int needCount = data.needItem[0].count;
        BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0), count < needCount);
    }
}
