/*
 * Shows which pieces of an equipment set a hero wears and which set bonuses are reached. Init
 * caches the name label, five equipment labels and four stat labels, and it must run before
 * ShowPopup. ShowPopup registers CloseEvent with GameManager.AddUI, looks up the set option of the
 * given piece and calls Invalidate. Invalidate colors each set piece by whether the hero's slot of
 * the same index holds it, then highlights the bonuses that the match count reaches.
 */
using UnityEngine;

public class SetEquipWindow : MonoBehaviour
{
    Hero curHero;
    SetOptionInfoData data;
    LocalizeHelper localHelper;
    UILabel nameLab;
    UILabel[] equipLab = new UILabel[5];
    UILabel[] statLab = new UILabel[4];

    public void Init()
    {
        Transform trh = transform;

        nameLab = trh.Find("Point1/Name").GetComponent<UILabel>();
        for (int i = 0; i < 5; ++i)
        {
            equipLab[i] = trh.Find(string.Format("EquipGrid/{0}", i)).GetComponent<UILabel>();
        }

        for (int i = 0; i < 4; ++i)
        {
            statLab[i] = trh.Find(string.Format("StatGrid/{0}", i)).GetComponent<UILabel>();
        }

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(Hero hero, Equipment e)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);
        curHero = hero;
        // This is a dictionary indexer, so a setOptionId with no entry throws instead of showing
        // an empty window.
        data = SetOptionDataHelper.Instance.setOptionDic[e.Data.setOptionId];
        localHelper.Localize();
        Invalidate();
    }

    void Invalidate()
    {
        int count = 0;
        var item = EquipmentDataHelper.Instance.GetSetEquips(data.id);
        for (int i = 0; i < 5; ++i)
        {

            // With no hero every piece keeps the base color and count stays 0, so no bonus is
            // highlighted.
            if (curHero == null)
            {
                equipLab[i].text = string.Format("[E5CFB8]{0}[-]", LocalizationData.Instance.GetWord(item[i].nameCode));                
            }
            else
            {
                Equipment e = curHero.equipment[i];
                // Pieces are matched by slot index, so item[i] must be the piece for equipment
                // slot i, and GetSetEquips must return at least five entries.
                if (e != null && e.Data.ID == item[i].ID)
                {
                    count++;
                    equipLab[i].text = string.Format("[FFAA00]{0}[-]", LocalizationData.Instance.GetWord(item[i].nameCode));
                }
                else
                {
                    equipLab[i].text = string.Format("[E5CFB8]{0}[-]", LocalizationData.Instance.GetWord(item[i].nameCode));
                }
            }
        }

        nameLab.text = LocalizationData.Instance.GetWord(data.id);
        nameLab.color = item[0].grade.GetGradeColor();

        for (int i = 0; i < 4; ++i)
        {
            // Bonus i needs i + 2 pieces. With count 3, i = 0 and i = 1 pass (1 < 3, 2 < 3) and
            // get the highlight color; i = 2 and i = 3 do not.
            if (i + 1 < count)
                statLab[i].text = string.Format("[FFAA00]{0}{1} {2}[-]", i + 2, LocalizationData.Instance.GetWord(110028), data.ToStringSetEquipment(i));
            else
                statLab[i].text = string.Format("[E5CFB8]{0}{1} {2}[-]", i + 2, LocalizationData.Instance.GetWord(110028), data.ToStringSetEquipment(i));
        }
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }
}
