/*
 * Caches its child widgets when the component wakes: the "Amount" and "RewardName" labels, the
 * "RewardIcon" texture and the sprite on its own object. It then sets the awake flag and localizes
 * once through the LocalizeHelper on the same GameObject.
 */
using Script.Data.Enum;
using UnityEngine;

public class ConsumeEventHelper : MonoBehaviour {

    private UILabel amountLab;
    private UITexture rewardIconTex;
    private UILabel rewardNameLab;
    private UISprite slotSpr;
    private bool awake;
    private LocalizeHelper localHelper;

    private readonly string EVEN_SLOT_SPRITE_NAME = "event_banner_1";
    private readonly string ODD_SLOT_SPRITE_NAME = "event_banner_2";

    private void Awake()
    {
        awake = true;
        var trans = transform;
        amountLab = trans.Find("Amount").GetComponent<UILabel>();
        rewardIconTex = trans.Find("RewardIcon").GetComponent<UITexture>();
        rewardNameLab = trans.Find("RewardName").GetComponent<UILabel>();
        slotSpr = trans.GetComponent<UISprite>();
        localHelper = GetComponent<LocalizeHelper>();
        // GetComponent returns null when no LocalizeHelper is attached, so this call needs one on
        // the same GameObject.
        localHelper.Localize();
    }
}
