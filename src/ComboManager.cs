/*
 * Tracks a key-sequence combo in open-world play. Update turns A, S and D into inputs 1, 2 and 3
 * and feeds them to InputCombo, which steps curOrder through curData.inputs. A correct key
 * advances and opens a one-second window; a wrong key or an expired window calls ReleaseCombo.
 * Matching the last input calls CompleteCombo, which fires OnComboComplete and makes the main
 * hero's AI use the combo. Init must run first to set comboActive and curData, and
 * RenewComboCooltime sets the cooldown that blocks input and drives the slot display.
 */
using UnityEngine;
using System;

public class ComboManager : MonoBehaviour
{
    public static ComboManager Instance;

    public Action OnComboComplete;
    public Action OnComboRelease;

    private int curOrder;
    private float comboTimer;
    private float comboCooltime;
    private float maxComboCool;

    private readonly float COMBO_LIMIT_INTERVAL = 1.0f;

    public bool comboActive
    {
        get;
        private set;
    }

    public ComboInfo curData
    {
        get;
        private set;
    }

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        if (comboActive)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                InputCombo(1);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                InputCombo(2);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                InputCombo(3);
            }

            // The window only expires mid-sequence; with curOrder at 0 nothing is released.
            if (curOrder > 0 && Time.time > comboTimer)
                ReleaseCombo();

            if(!Globals.isTown)
            {
                var heroCon = HeroManager.Instance.GetMainHeroCont();
                if (heroCon == null)
                    return;

                // Outside town the hero slot gets the remaining cooldown fraction. For example, a
                // 5 s cooldown set 2 s ago gives 3 / 5 = 0.6, and the fraction is 0 once the
                // cooldown has passed.
                if (Time.time > comboCooltime)
                    BattleUIManager.Instance.battleWindow.heroSlot.RenewCombo(heroCon.playerAi.target != null, 0);
                else
                {
                    var remain = comboCooltime - Time.time;
                    var rate = remain / maxComboCool;
                    BattleUIManager.Instance.battleWindow.heroSlot.RenewCombo(heroCon.playerAi.target != null, rate);
                }
            }
        }
    }

    public void Init(int comboId)
    {
        // Combos are enabled only in the OpenWorld game type; elsewhere curData keeps its old
        // value and Update does nothing.
        comboActive = Extensions.InGameType == E_InGameType.OpenWorld;
        if(comboActive)
        {
            curData = ComboDataHelper.Instance.GetCombo(comboId);
            curOrder = 0;
        }
    }

    public void RenewCombo(ComboInfo data)
    {
        if (comboActive)
        {
            curData = data;
            curOrder = 0;
        }
    }

    /// <summary>
    /// Input is ignored without a target or during cooldown. With inputs {1, 1, 3}, the keys A, A,
    /// D complete the combo, while A, S releases at the second key and restarts from the first
    /// input.
    /// </summary>
    public void InputCombo(int type)
    {
        var heroCon = HeroManager.Instance.GetMainHeroCont();
        if (heroCon.playerAi.target == null)
            return;

        if (Time.time < comboCooltime)
            return;

        if (curData.inputs[curOrder] == type)
        {
            comboTimer = Time.time + COMBO_LIMIT_INTERVAL;
            curOrder++;
            if (curOrder == curData.inputs.Length)
                CompleteCombo();
            else
                HitCombo();
        }
        else
            ReleaseCombo();
    }

    public void ReleaseCombo()
    {
        if (OnComboRelease != null)
            OnComboRelease();

        curOrder = 0;

        BattleUIManager.Instance.battleWindow.openWorldSlot.comboStateSlot.Invalidate_Miss();
    }

    public void HitCombo()
    {
        // Progress fraction after a correct key; for example, 1 of 3 inputs gives 0.33.
        float rate = (float)curOrder / curData.inputs.Length;
        BattleUIManager.Instance.battleWindow.openWorldSlot.comboStateSlot.Invalidate_Hit(curOrder, rate);
    }

    public void RenewComboCooltime(float cool)
    {
        comboCooltime = Time.time + cool;
        maxComboCool = cool;
    }

    /// <summary>
    /// Completing a combo does not start a cooldown by itself; only RenewComboCooltime sets one.
    /// </summary>
    public void CompleteCombo()
    {
        if (OnComboComplete != null)
            OnComboComplete();

        HeroManager.Instance.GetMainHeroCont().playerAi.UseCombo();

        curOrder = 0;

        string skillName = string.Format("{0}!", LocalizationData.Instance.GetString(curData.id));
        BattleUIManager.Instance.battleWindow.openWorldSlot.comboStateSlot.Invalidate_Complete(skillName);
    }

    public void PlayComboCameraEffect()
    {
        // curData.id is used here as the skill key, and in CompleteCombo as the localization key.
        var skillInfo = SkillDataManager.Instance.skillDic[curData.id];
        CameraManager.Instance.StartComboCameraEffect(skillInfo.holdTime);
    }
}
