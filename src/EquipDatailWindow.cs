/*
 * Fills an equipment detail popup. The first ShowWindow call looks up the icon, name and stat
 * label children once. Each call then draws the equipment's icon and localized name and writes its
 * basic stat as a min~max range worked out from its grade and strength. Closing goes back through
 * GameManager's UI stack.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class EquipDatailWindow : MonoBehaviour
{
    private EquipmentIconHelper iconHelper;
    private UILabel nameLab;
    private UILabel[] statLab = new UILabel[3];
    private LocalizeHelper localHelper;
    private bool isInit;

    private void Init()
    {
        if (this.isInit)
        {
            return;
        }
        this.isInit = true;
        Transform transform = base.transform;
        this.iconHelper = transform.Find("Equip/Icon").GetComponent<EquipmentIconHelper>();
        this.nameLab = transform.Find("Equip/Name").GetComponent<UILabel>();
        for (int i = 0; i < this.statLab.Length; i++)
        {
            this.statLab[i] = transform.Find(string.Format("Equip/Stat/{0}", i)).GetComponent<UILabel>();
        }
        this.localHelper = base.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow(Equipment e)
    {
        this.Init();
        this.iconHelper.Invalidate(e);
        this.nameLab.text = string.Format("{0}", LocalizationData.Instance.GetWord(e.Data.nameCode));
        float num = 0f;
        float num2 = 0f;
        // GetEquipStat returns the low and high ends through num and num2. {1:0} prints them with
        // no decimals, so 12.6 shows as 13, and the [FFBB00]...[-] markup colors only the range.
        CalcParamType.GetEquipStat(e.Data.basicOption, (int)e.curGrade, (int)e.curStrength, e.Data.basicBonusValue, out num, out num2);
        this.statLab[0].text = string.Format("{0} [FFBB00]{1:0} ~ {2:0}[-]", StatTypeExtensions.ToString(e.Data.basicOption), num, num2);
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
}
