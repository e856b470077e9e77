/*
 * Fills a reward notification panel: SetUI binds the child widgets if needed, shows the object,
 * sets the reward icon and writes a line with the localized reward name, the count and a localized
 * suffix.
 */
using UnityEngine;
using UI.Helper;

public class NotificationHelper : MonoBehaviour
{
    UILabel titleLab;
    UILabel infoLab;
    RewardIconHelper rewardIcon;
    LocalizeHelper localHelper;

    bool isAwake = false;

    public GameObject rewardEffectObj { get; set; }

    void Awake()
    {
        // SetUI calls Awake itself when Unity has not run it yet, for example on an inactive
        // object; this flag limits the binding to one pass.
        if (isAwake == true)
        {
            return;
        }
        isAwake = true;
        Transform t = transform;
        titleLab = t.Find("Title").GetComponent<UILabel>();
        infoLab = t.Find("Info").GetComponent<UILabel>();
        rewardIcon = t.Find("Reward").GetComponent<RewardIconHelper>();
        rewardEffectObj = t.Find("RewardEffect").gameObject;
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void SetUI(RewardSimpleData items)
    {
        SoundManager.Instance.PlayEffect(SoundName.Sound_login);
        if (isAwake == false)
        {
            Awake();
        }
        gameObject.SetActive(true);
        rewardIcon.Invalidate(items);
        infoLab.text = string.Format("{0} x{1} {2}", LocalizationData.Instance.GetWord(items.RewardId), items.count, localHelper.GetWord(0));
    }
}
