/*
 * Popup listing the five occupation rewards and their holding times for a chapter. ShowPopup plays
 * a sound, registers CloseEvent with GameManager's UI stack and fills the icons from the
 * HeroOccupationReward row for the balance type and chapter. CloseEvent only hides the popup while
 * the occupation window is open; otherwise it destroys the whole OccupationUIManager.
 */
using UnityEngine;

public class OccupationRewardPopup : MonoBehaviour
{
    #region Variable
    private bool isInit;

    /// <summary>
    /// Both arrays map to children "Reward/0" to "Reward/4" and their "Info" labels.
    /// </summary>
    private UI.Helper.RewardIconHelper[] rewardIcon = new UI.Helper.RewardIconHelper[5];
    private UILabel[] rewardTimeLab = new UILabel[5]; 
    #endregion

    #region Method
    private void Init()
    {
        if (isInit)
            return;
        isInit = true;
        var trans = transform;
        for (int i = 0; i < 5; i++)
        {
            rewardIcon[i] = trans.Find(string.Format("Reward/{0}",i)).GetComponent<UI.Helper.RewardIconHelper>();
            rewardTimeLab[i] = trans.Find(string.Format("Reward/{0}/Info",i)).GetComponent<UILabel>();

        }
        // Both section titles are set once here, so they do not change on later ShowPopup calls.
        trans.Find("Reward/Title1").GetComponent<UILabel>().text = string.Format("[FF9500FF]▶[-] [E5CFB8FF]{0}[-]", LocalizationData.Instance.GetWord(84969));
        trans.Find("Reward/Title2").GetComponent<UILabel>().text = string.Format("[FF9500FF]▶[-] [E5CFB8FF]{0}[-]", LocalizationData.Instance.GetWord(84970));
    }
    public void ShowPopup(OccupationUserInfo data)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);

        // 보상 set
        var heroOccupationReward = HeroOccupationRewardDataHelper.Instance.GetHeroOccupationReward(data.balanceType, data.chapterNum);
        for (int i = 0; i < 5; i++)
        {
            // The reward row must hold at least five entries; each time goes into localized word
            // 85283 as its {0}.
            rewardIcon[i].Invalidate(heroOccupationReward.rewards[i].reward);
            rewardTimeLab[i].text = string.Format(LocalizationData.Instance.GetWord(85283),heroOccupationReward.rewards[i].time);
        }
    }
    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// OccupationWindow.ShowUI hides the window before opening this popup for the player's own
    /// occupation, so closing then tears down the whole occupation UI.
    /// </summary>
    private void CloseEvent()
    {
        if (BaseUIManager<OccupationUIManager>.Instance.window.gameObject.activeSelf) 
            gameObject.SetActive(false);
        else
            BaseUIManager<OccupationUIManager>.Instance.Destory();
    }
    #endregion
}
