/*
 * Plays a timed unlock announcement for a game mode. It sets an icon, a name and a formatted popup
 * message for the given E_InGameType, then runs a coroutine that reveals the icon, the lock effect
 * and the popup in stages before hiding itself. Init caches every tween and label by child path
 * and localizes once, so it must run before ShowWindow. The chosen type is kept so MoveButtonClick
 * can send the player to the matching town screen, and either button hides the window at once.
 */
using UnityEngine;
using System.Collections;

using Script.Data.Enum;

public class ContentOpenWindow : MonoBehaviour
{
    GameObject iconObj;
    GameObject popupObj;

    /// <summary>
    /// The icon's move and rotation tweens are reset and replayed together on each showing.
    /// </summary>
    TweenPosition iconTween1;
    TweenRotation iconTween2;

    TweenScale lockTween1;
    TweenAlpha lockTween2;

    TweenPosition popupTween1;
    TweenScale popupTween2;
    TweenAlpha popupTween3;

    GameObject chainEffectObj;

    UISprite iconSpr;
    UILabel nameLab;
    UILabel mentLab;
    UILabel popupLab;

    /// <summary>
    /// Stored by ShowWindow and read by MoveButtonClick to pick the town destination.
    /// </summary>
    E_InGameType type;

    LocalizeHelper localHelper;

    public void Init()
    {
        Transform tf = transform;

        iconObj = tf.Find("Icon").gameObject;
        popupObj = tf.Find("Popup").gameObject;

        iconTween1 = tf.Find("Icon").GetComponent<TweenPosition>();
        iconTween2 = tf.Find("Icon").GetComponent<TweenRotation>();

        lockTween1 = tf.Find("Icon/Lock").GetComponent<TweenScale>();
        lockTween2 = tf.Find("Icon/Lock").GetComponent<TweenAlpha>();

        popupTween1 = tf.Find("Popup/Label").GetComponent<TweenPosition>();
        popupTween2 = tf.Find("Popup").GetComponent<TweenScale>();
        popupTween3 = tf.Find("Popup").GetComponent<TweenAlpha>();

        popupLab = tf.Find("Popup/Label").GetComponent<UILabel>();

        iconSpr = tf.Find("Icon").GetComponent<UISprite>();
        nameLab = tf.Find("Icon/Name/Label").GetComponent<UILabel>();
        mentLab = tf.Find("Move/Bg/Label").GetComponent<UILabel>();

        chainEffectObj = tf.Find("Icon/Chain").gameObject;

        localHelper = this.GetComponent<LocalizeHelper>();
        // Localizing once here makes localHelper.GetWord(0) available as the format string that
        // ShowWindow fills with the mode name.
        localHelper.Localize();
    }

    public void ShowWindow(E_InGameType type)
    {
        this.type = type;

        // The icon and popup start hidden so the coroutine can reveal them in order. The root
        // object is activated before StartCoroutine because Unity cannot start a coroutine on an
        // inactive object.
        iconObj.SetActive(false);
        popupObj.SetActive(false);

        this.gameObject.SetActive(true);

        // Only these five types set the sprite and text, and both PVP types share one icon. Any
        // other type keeps whatever the previous showing left.
        switch (type)
        {
            case E_InGameType.Daily:
                iconSpr.spriteName = "ui_icon_challenge_daily";
                nameLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAILY_DUNGEON);
                popupLab.text = string.Format(localHelper.GetWord(0), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAILY_DUNGEON));
                break;

            case E_InGameType.PVP_3v3:
                iconSpr.spriteName = "ui_icon_challenge_pvp";
                nameLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT3);
                popupLab.text = string.Format(localHelper.GetWord(0), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT3));
                break;

            case E_InGameType.PVP_5v5:
                iconSpr.spriteName = "ui_icon_challenge_pvp";
                nameLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT6);
                popupLab.text = string.Format(localHelper.GetWord(0), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT6));
                break;

            case E_InGameType.InfiniteTower:
                iconSpr.spriteName = "ui_icon_challenge_infinity";
                nameLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.INFINITY_TOWER);
                popupLab.text = string.Format(localHelper.GetWord(0), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.INFINITY_TOWER));
                break;

            case E_InGameType.Weekly:
                iconSpr.spriteName = "ui_icon_challenge_week";
                nameLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WEEKLY_DUNGEON);
                popupLab.text = string.Format(localHelper.GetWord(0), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WEEKLY_DUNGEON));
                break;

        }

        // The whole sequence takes about 6.7 seconds: 2 + 1.2 + 1.5 + 1 + 1.
        StartCoroutine(C_ShowWindow());
    }
    IEnumerator C_ShowWindow()
    {
        // The chain effect is hidden first so it appears only after the icon tweens have run for
        // 1.2 seconds.
        chainEffectObj.SetActive(false);

        yield return new WaitForSeconds(2);
        iconObj.SetActive(true);

        // ResetToBeginning before PlayForward makes each tween start from its first frame even
        // when the window is shown again.
        iconTween1.ResetToBeginning();
        iconTween2.ResetToBeginning();

        iconTween1.PlayForward();
        iconTween2.PlayForward();

        yield return new WaitForSeconds(1.2f);
        chainEffectObj.SetActive(true);

        lockTween1.ResetToBeginning();
        lockTween2.ResetToBeginning();

        lockTween1.PlayForward();
        lockTween2.PlayForward();

        yield return new WaitForSeconds(1.5f);
        // The popup label slides in first, and the popup's scale and alpha tweens start one second
        // later.
        popupObj.SetActive(true);

        popupTween1.ResetToBeginning();
        popupTween1.PlayForward();

        yield return new WaitForSeconds(1);
        popupTween2.ResetToBeginning();
        popupTween3.ResetToBeginning();

        popupTween2.PlayForward();
        popupTween3.PlayForward();

        yield return new WaitForSeconds(1);

        // ShowWindow does not register this window with GameManager.AddUI, so hiding is a plain
        // deactivate.
        HideWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void MoveButtonClick()
    {
        // Deactivating the object first also stops the running coroutine, because Unity stops
        // coroutines on a deactivated GameObject.
        HideWindow();

        // Each in-game type maps to its own town screen. A type outside these five only hides the
        // window.
        if (type == E_InGameType.Daily)
        {
            BattleUIManager.Instance.goTown(OnUIType.Daily);
        }
        else if (type == E_InGameType.PVP_3v3)
        {
            BattleUIManager.Instance.goTown(OnUIType.Combat3);
        }
        else if (type == E_InGameType.PVP_5v5)
        {
            BattleUIManager.Instance.goTown(OnUIType.Combat6);
        }
        else if (type == E_InGameType.Weekly)
        {
            BattleUIManager.Instance.goTown(OnUIType.Week);
        }
        else if (type == E_InGameType.InfiniteTower)
        {
            BattleUIManager.Instance.goTown(OnUIType.Infinity);
        }
    }

    public void SkipButtonClick()
    {
        HideWindow();
    }
}
