/*
 * Shows a popup stating the fight point a player needs. The first ShowPopup call caches the label
 * and localizes the popup before any text is set. With word 0 as W and 5000, the label reads "W:
 * 5000▲".
 */
using UnityEngine;

public class FightPointLimitPopup : MonoBehaviour
{
    private UILabel fightLab;
    private LocalizeHelper localHelper;

    private bool init = false;
    private void Init()
    {
        if (init)
        {
            return;
        }
        init = true;
        Transform baseWindow = transform;
        fightLab = baseWindow.Find("Back/FightPoint").GetComponent<UILabel>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowPopup(int fightPoint)
    {
        Init();
        fightLab.text = string.Format("{0}: {1}▲", localHelper.GetWord(0), fightPoint);
        gameObject.SetActive(true);
    }

    public void ExitButtonClick()
    {
        gameObject.SetActive(false);
    }
}
