/*
 * Cached view for a payment-event banner. Awake finds the amount label, reward icon, reward name
 * label and the object's own UISprite, then localizes through LocalizeHelper.
 */
using UnityEngine;

public class PaymentEventHelper : MonoBehaviour 
{
    private readonly string EVEN_SLOT_SPRITE_NAME = "event_banner_1";
    private readonly string ODD_SLOT_SPRITE_NAME = "event_banner_2";

    private UILabel amountLab;
    private UITexture rewardIconTex;
    private UILabel rewardNameLab;
    private UISprite slotSpr;
    
    private bool awake;
    private LocalizeHelper localHelper;

    private void Awake()
    {
        awake = true;
        var t = transform;
        // Each path must exist as a child; otherwise Find returns null and GetComponent throws.
        this.amountLab = t.Find("Amount").GetComponent<UILabel>();
        this.rewardIconTex = t.Find("RewardIcon").GetComponent<UITexture>();
        this.rewardNameLab = t.Find("RewardName").GetComponent<UILabel>();
        this.slotSpr = t.GetComponent<UISprite>();
        
        this.localHelper = GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }
}
