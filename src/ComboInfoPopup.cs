/*
 * Shows a hero's combo skill as a title line with the hero name, the combo's localized name, and
 * up to twelve input icons in a grid. Init caches the labels and the twelve sprites by child path
 * and must run before ShowWindow. ShowWindow registers CloseEvent with GameManager, localizes, and
 * then fills everything in Invalidate.
 */
using Script.Data.Enum;
using UnityEngine;

public class ComboInfoPopup : MonoBehaviour
{
    UILabel heroLab;

    UILabel comboLab;
    /// <summary>
    /// Fixed at 12 to match the children Window/Grid/0 through Window/Grid/11 that Init looks up.
    /// </summary>
    UISprite[] comboSpr = new UISprite[12];

    LocalizeHelper localHelper;

    Hero data;

    public void Init()
    {
        Transform tf = transform;
        heroLab = tf.Find("Window/Hero").GetComponent<UILabel>();
        comboLab = tf.Find("Window/Combo").GetComponent<UILabel>();

        for (int i = 0; i < 12; ++i)
        {
            comboSpr[i] = tf.Find(string.Format("Window/Grid/{0}", i)).GetComponent<UISprite>();
        }

        localHelper = this.GetComponent<LocalizeHelper>();
    }

    public void ShowWindow(Hero data)
    {
        GameManager.Instance.AddUI(CloseEvent);
        this.gameObject.SetActive(true);

        this.data = data;

        localHelper.Localize();

        Invalidate();
    }

    void Invalidate()
    {
        heroLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0} {1} {2}[-] [FF9500]◀[-]", data.Name, localHelper.GetWord(0), localHelper.GetWord(1));

        ComboInfo comboInfo = ComboDataHelper.Instance.comboDic[data.Data.comboSkill];
        comboLab.text = string.Format("< {0} {1} >", LocalizationData.Instance.GetString(comboInfo.id), localHelper.GetWord(0));


        // Slots past the combo's input count are hidden, and only the first 12 inputs can show.
        // For example, with 5 inputs sprites 0 to 4 show and 5 to 11 are hidden. An input value
        // other than 1, 2 or 3 leaves that sprite active with whatever sprite name it last had.
        for (int i = 0; i < 12; ++i)
        {
            if (i < comboInfo.inputs.Length)
            {
                comboSpr[i].gameObject.SetActive(true);
                switch (comboInfo.inputs[i])
                {
                    case 1:
                        comboSpr[i].spriteName = Globals.Word.COMBO_A_SPRITENAME;
                        break;
                    case 2:
                        comboSpr[i].spriteName = Globals.Word.COMBO_S_SPRITENAME;
                        break;
                    case 3:
                        comboSpr[i].spriteName = Globals.Word.COMBO_D_SPRITENAME;
                        break;
                }
            }
            else
            {
                comboSpr[i].gameObject.SetActive(false);
            }
        }
    }

    void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    public void CancelButtonClick()
    {
        GameManager.Instance.BackUI();
    }
}
