/*
 * Shows an image notice whose texture is picked by index from a Korean or a default array.
 * GameManager.pauseBack is set while the notice is visible.
 */
using UnityEngine;

public class LevelUpNotiPopup : MonoBehaviour
{
    public Texture[] imgs;
    public Texture[] imgs_kr;
    UIPanel cachedPan;
    UITexture imgTex;
    UILabel nameLab;

    LocalizeHelper localHelper;

    public void Init()
    {
        cachedPan = gameObject.GetComponent<UIPanel>();
        imgTex = transform.Find("Texture_1").GetComponent<UITexture>();
        nameLab = transform.Find("Bottom/Name").GetComponent<UILabel>();
        localHelper = gameObject.GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(int imgIdx)
    {
        GameManager.Instance.pauseBack = true;
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        // Indexes 0 and 1 set different panel sorting orders and depths. Any other index keeps the
        // previous values but is still used to index the texture arrays.
        switch (imgIdx)
        {
            case 0:
                cachedPan.sortingOrder = 40;
                cachedPan.depth = 202;
                break;
            case 1:
                cachedPan.sortingOrder = 100;
                cachedPan.depth = 500;
                break;
        }

        if (Globals.curLanguage == LanguageType.Korean)
        {
            imgTex.mainTexture = imgs_kr[imgIdx];
        }
        else
        {
            imgTex.mainTexture = imgs[imgIdx];
        }

        
        gameObject.SetActive(true);

        localHelper.Localize();
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.pauseBack = false;
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Clearing pauseBack here as well covers the object being disabled by any path other than
        // the close button.
        GameManager.Instance.pauseBack = false;
    }
}
