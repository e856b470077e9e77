/*
 * Shows a countdown while a siege match is being searched for, and sends a match cancel request
 * when the player cancels or the countdown runs out. ShowPopup starts C_Timer by its string name,
 * which lets CancelButtonClick stop it by the same name before sending the request.
 */
using UnityEngine;
using System.Collections;
using static Globals;

public class SiegeMatchingPopup : MonoBehaviour
{
    private UILabel secLab;

    private void Awake()
    {
        Transform baseWindow = transform;
        secLab = baseWindow.Find("Back/Sec").GetComponent<UILabel>();
    }

    public void ShowPopup() //60초동안 매칭이 잡히지 않으면 강제로 창 닫기 
    {
        gameObject.SetActive(true);

        StartCoroutine("C_Timer");
    }

    private IEnumerator C_Timer()
    {
        // Each loop pass takes one second in four 0.25 s steps that append zero to three dots. So
        // 60 passes run for about 60 seconds: for example, 60 followed by the seconds word, then
        // the same with one, two and three dots, before dropping to 59.
        int sec = 60;
        while (sec > 0)
        {
            secLab.text = string.Format("{0}{1}", sec, LocalizationData.Instance.GetWord(LocalizeIndexes.SEC));
            yield return new WaitForSeconds(0.25f);
            secLab.text = string.Format("{0}{1}.", sec, LocalizationData.Instance.GetWord(LocalizeIndexes.SEC));
            yield return new WaitForSeconds(0.25f);
            secLab.text = string.Format("{0}{1}..", sec, LocalizationData.Instance.GetWord(LocalizeIndexes.SEC));
            yield return new WaitForSeconds(0.25f);
            secLab.text = string.Format("{0}{1}...", sec, LocalizationData.Instance.GetWord(LocalizeIndexes.SEC));
            yield return new WaitForSeconds(0.25f);
            --sec;
        }
        CancelButtonClick();
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }

    public void CancelButtonClick()
    {
        //중단 이벤트
        StopCoroutine("C_Timer");


        NetworkManager.OnSFSEvent tempMethod = (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                BaseUIManager<SiegeUIManager>.Instance.siegeWindow.matchingPopup.ShowPopup();
                HidePopup();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        };
        Sfs2X.Entities.Data.SFSObject sendData = Sfs2X.Entities.Data.SFSObject.NewInstance();
        Protocol.SiegeMatchCancel.Send(sendData, tempMethod);
    }
}
