/*
 * Tooltip popup that prints every line of a tooltip entry in a scrolling label. ShowPopup
 * registers CloseEvent with the GameManager, which is how ExitButton's BackUI call later hides the
 * window. GetSelectIcon exposes the exit button's position and scale for tutorial highlighting.
 */
using UnityEngine;

public class HelpWindow : MonoBehaviour
{
    bool isAwake;

    UILabel infoLab;

    ToolTipWord toolTipWord;

    LocalizeHelper localHelper;

    void Awake()
    {
        // Awake can also be called by hand from ShowPopup, so this guard keeps the lookups from
        // running twice.
        if (isAwake)
            return;

        isAwake = true;

        infoLab = transform.Find("ScrollBack/Scroll/Label").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(int index)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        // The window may still be inactive when first shown, in which case Unity has not run Awake
        // yet.
        if (isAwake == false)
            Awake();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);

        toolTipWord = LocalizationData.Instance.GetToolTipWord(index);

        // The label is cleared first, so text from an earlier tooltip never remains, even when the
        // lookup fails.
        infoLab.text = string.Empty;
        if (toolTipWord == null)
        {
            infoLab.text = string.Format("Error! Tooltip Table ID : {0}", index);
            return;
        }

        // toolTipWord.count sets how many entries of info are joined, each one followed by a
        // newline.
        for (int i = 0; i < toolTipWord.count; i++)
        {
            infoLab.text += toolTipWord.info[i] + "\n";
        }

        localHelper.Localize();
    }

    // 나의 팁 닫기 버튼
    public void ExitButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void CloseEvent()
    {
        // A pending tutorial click flag is cleared when the window closes.
        if (Globals.tutorialClickEvent) { Globals.tutorialClickEvent = false; }
        gameObject.SetActive(false);
    }

    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject obj = null;
        // Only UI_WorldMapHelpOk is mapped to an object, which is the exit button.
        switch (sit)
        {
            case SelectIconType.UI_WorldMapHelpOk: obj = transform.Find("ExitButton").gameObject; break;
        }

        pos = obj.transform.position;
        localScale = obj.transform.localScale;

        return obj;
    }
}
