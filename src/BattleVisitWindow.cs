/*
 * Shows a popup with another user's name, fight point and up to three heroes, and reports the
 * player's choice through a one-shot callback. ShowWindow registers CloseEvent with GameManager's
 * UI stack. Yes pops that stack itself and reports true; otherwise the window reports false when
 * its registered CloseEvent runs. The callback is cleared after use, so it fires at most once per
 * showing.
 */
using System;
using UnityEngine;

public class BattleVisitWindow : MonoBehaviour
{
    private LocalizeHelper localHelper;

    private bool awake;

    private Action<bool> callBack;

    public int userId;

    private VisitUI visitUI;

    private void Awake()
    {
        this.awake = true;
        this.Awake_BattleVisit();
        this.localHelper = base.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    /// <summary>
    /// Awake normally runs only when the object first becomes active, so a window shown while still
    /// inactive initialises itself here before its labels are used.
    /// </summary>
    public void ShowWindow(string name, int fightPoint, Hero[] heroArr, int _userId, Action<bool> _callBack = null)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
        if (this.awake == false)
        {
            this.Awake();
        }
        NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.CloseEvent), false);
        this.userId = _userId;
        this.visitUI.Invalidate(name, fightPoint, heroArr);
        base.gameObject.SetActive(true);
        this.callBack = _callBack;
    }

    public void HideWindow()
    {
        base.gameObject.SetActive(false);
    }

    public void YesButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        if (this.callBack != null)
        {
            this.callBack(true);
            this.callBack = null;
        }
        this.HideWindow();
    }

    public void NoButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        if (this.callBack != null)
        {
            this.callBack(false);
            this.callBack = null;
        }
        this.HideWindow();
    }

    private void Awake_BattleVisit()
    {
        this.visitUI = new VisitUI();
        this.visitUI.Awake(base.transform);
    }

    /// <summary>
    /// Caches the name label, the fight point label and three hero slots found under fixed child
    /// paths.
    /// </summary>
    private class VisitUI
    {
        private UILabel nameLab;

        private UILabel fightPointLab;

        private UnitIcon[] hero3Icon = new UnitIcon[3];

        public void Awake(Transform t)
        {
            this.nameLab = t.Find("Name").GetComponent<UILabel>();
            this.fightPointLab = t.Find("FightPoint/Label").GetComponent<UILabel>();
            for (int i = 0; i < 3; i++)
            {
                this.hero3Icon[i] = t.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
            }
        }

        public void Invalidate(string name, int fightPoint, Hero[] heroArr)
        {
            this.nameLab.text = name;
            this.fightPointLab.text = fightPoint.ToString();
            for (int i = 0; i < 3; i++)
            {
                // A slot is shown only for a real hero; an index past the array, a null entry or
                // an ID of -1 hides it. For example, a two-hero array hides slot 2.
                if (i < heroArr.Length && heroArr[i] != null && (int)heroArr[i].ID != -1)
                {
                    this.hero3Icon[i].SetHeroIcon(heroArr[i]);
                    this.hero3Icon[i].gameObject.SetActive(true);
                }
                else
                {
                    this.hero3Icon[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
