/*
 * One reveal card in a summon result: Invalidate fills it from reward data or hides it, and
 * CardButton plays a timed reveal. A static counter shared by every slot counts opened cards, and
 * the slot whose opening brings it to summonCount tells the secret shop window that all cards are
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretItemSlot : MonoBehaviour
{
    /// <summary>
    /// Static, so it counts across every slot instance rather than per card.
    /// </summary>
    public static int summonOpenCount = 0;

    SummonEffector effector;
    GameObject effectObj;

    UITexture backTex;
    UITexture iconTex;
    UILabel countLab;
    UISprite elementSpr;
    UISprite classSpr;
    UILabel nameLab;

    int summonCount;

    bool isPlay;
    bool isInit;


    void Init() {
        if (isInit) { return; }
        isInit = true;
        var tr = transform;

        effector = transform.GetComponent<SummonEffector>();
        effectObj = transform.Find("BBAM").gameObject;

        backTex = transform.Find("Texture").GetComponent<UITexture>();
        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        countLab = tr.Find("Count").GetComponent<UILabel>();
        elementSpr = tr.Find("Element").GetComponent<UISprite>();
        classSpr = tr.Find("Element/BattleStyle").GetComponent<UISprite>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
    }

    public void Invalidate(int count, RewardSimpleData data)
    {
        Init();
        // Resetting isPlay lets a reused slot be clicked again, and the back texture is re-enabled
        // to cover the card.
        isPlay = false;
        backTex.enabled = true;

        summonCount = count;

        if (data != null)
        {

            gameObject.SetActive(true);

            var heroData = HeroDataHelper.Instance.heroDic[data.RewardId];
            iconTex.ItemIcon(heroData.Id);
            elementSpr.spriteName = heroData.elementType.GetElementSpriteName(true);
            classSpr.spriteName = heroData.eClass.GetBattleStyleSpriteName();
            nameLab.text = heroData.Name;
            countLab.text = string.Format("x{0}", data.count);
        }
        else
        {
            // A null reward hides the whole slot.
            gameObject.SetActive(false);
        }
    }

    public void CardButton()
    {
        // Ignores repeat clicks while the reveal plays and after it, until the next Invalidate.
        if (isPlay) { return; }
        StartCoroutine(C_Play());
    }

    IEnumerator C_Play()
    {
        isPlay = true;

        summonOpenCount++;

        effectObj.SetActive(true);
        // The effect shows for 0.5 seconds, then the back texture is hidden to reveal the card,
        // and the effect goes away 1 second later.
        yield return new WaitForSeconds(0.5f);

        backTex.enabled = false;

        yield return new WaitForSeconds(1f);

        effectObj.SetActive(false);

        // With summonCount 3, for example, the third opened card calls AllOpen, 1.5 seconds after
        // its click.
        if (summonOpenCount >= summonCount)
        {
            BaseUIManager<SecretShopUIManager>.Instance.secretShopWindow.AllOpen();
        }
    }

}
