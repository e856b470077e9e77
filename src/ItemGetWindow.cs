/*
 * Shows an item-obtained popup with a title, info text, item icon and up to six grade stars. It
 * replays the effect and reveals the confirm button 1.4 seconds later, and the confirm button
 * hides the popup.
 */
using System.Collections;
using UnityEngine;

public class ItemGetWindow : MonoBehaviour
{
    private UILabel TitelLab;
    private UILabel InfoLab;
    private UITexture iconSpr;
    private UIGrid starGrid;

    private GameObject effectObj;
    private GameObject confirmButtonObj;

    private GameObject[] StarGo = new GameObject[6];

    bool isAwake = false;

    /// <summary>
    /// Guarded by isAwake because ShowPopup may call it first. Unity runs Awake only when an
    /// inactive object is first activated, and that activation happens inside ShowPopup after the
    /// manual call.
    /// </summary>
    void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;

        TitelLab = transform.Find("Title").GetComponent<UILabel>();
        InfoLab = transform.Find("Info").GetComponent<UILabel>();
        iconSpr = transform.Find("Icon").GetComponent<UITexture>();
        starGrid = transform.Find("Star").GetComponent<UIGrid>();
        for (int i = 0; i < 6; i++)
            StarGo[i] = transform.Find("Star/" + (i + 1)).gameObject;

        effectObj = transform.Find("Reinforce").gameObject;
        confirmButtonObj = transform.Find("YesButton").gameObject;
    }

    public void ShowPopup(string title, string info, int id, int grade)
    {
        if (!isAwake)
            Awake();

        // Activation comes before StartCoroutine, which fails on an inactive object.
        gameObject.SetActive(true);

        TitelLab.text = title;
        InfoLab.text = info;
        iconSpr.ItemIcon(id);
        SetGrade(grade);

        StartCoroutine(C_ShowPopup());
    }

    IEnumerator C_ShowPopup()
    {
        // Turning the effect off and on restarts it each time the popup is shown.
        effectObj.SetActive(false);
        effectObj.SetActive(true);

        yield return new WaitForSeconds(1.4f);

        confirmButtonObj.SetActive(true);
    }

    private void SetGrade(int Grade)
    {
        // Stars 1 to Grade are shown: grade 3 shows children 1 to 3 and hides 4 to 6. A grade of 0
        // or less shows none, and a grade above 6 shows all.
        for (int i = 0; i < 6; i++)
        {
            if (i < Grade)
                StarGo[i].SetActive(true);
            else
                StarGo[i].SetActive(false);
        }
        // Reposition lays out the active stars again after the change.
        starGrid.Reposition();
    }

    public void YesButtonClick()
    {
        Hide();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
