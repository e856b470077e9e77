/*
 * Drives a seven-chapter diary popup: Awake caches the child widgets under "Window", localizes
 * them and captions the tabs, and ShowWindow activates the panel and redraws it. The selected
 * chapter (tabIndex) and page (pageNumber) are the shared state that the tab and page buttons
 * change before calling the Invalidate methods to redraw. A chapter is readable only when the
 * player's highest stage reaches ten times its 1-based number; otherwise a lock message replaces
 * the content. The image button stores the chapter and page in Globals and loads that chapter's
 * scene to replay the cutscene.
 */
using UnityEngine;
using UI;

public class DiaryWindow : MonoBehaviour
{
    /// <summary>
    /// The on and off child objects for one tab; Invalidate_Tab keeps exactly one of the pair
    /// active.
    /// </summary>
    struct TabButton
    {
        public GameObject onObj;
        public GameObject offObj;
        public UILabel onLab;
        public UILabel offLab;

        /// <summary>
        /// Expects children named On and Off, each with a Label child holding a UILabel; Unity's
        /// Find returns null for a missing child and the following .gameObject access then throws.
        /// </summary>
        public void Awake(Transform t)
        {
            onObj = t.Find("On").gameObject;
            offObj = t.Find("Off").gameObject;
            onLab = t.Find("On/Label").GetComponent<UILabel>();
            offLab = t.Find("Off/Label").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// An array of structs: calling tabButton[i].Awake changes the array element in place, while
    /// copying an element to a local first would leave the array's fields unset.
    /// </summary>
    private TabButton[] tabButton = new TabButton[7];
    private GameObject contentObj;
    private GameObject imageContentObj;
    private GameObject lockObj;
    private GameObject leftButtonObj;
    private GameObject rightButtonObj;
    private UILabel lockLab;
    private UILabel leftButtonLab;
    private UILabel rightButtonLab;
    private UITexture imageTex;
    private UILabel contentLab;
    private UILabel titleLab;
    /// <summary>
    /// Zero-based chapter index, 0 to 6, turned into a 1-based number (tabIndex + 1) for asset
    /// names, data keys and the unlock stage.
    /// </summary>
    private int tabIndex = 0;
    /// <summary>
    /// Zero-based page within the current chapter; TabButtonClick resets it to 0.
    /// </summary>
    private int pageNumber = 0;
    private LocalizeHelper localHelper;

    void Awake()
    {
        var t = transform.Find("Window");

        for (int i = 0; i < 7; i++)
        {
            tabButton[i] = new TabButton();
            tabButton[i].Awake(t.Find(string.Format("TabGrid/{0}", i)));
        }

        contentObj = t.Find("Content").gameObject;
        imageContentObj = t.Find("ImageContent").gameObject;
        lockObj = t.Find("Lock").gameObject;
        lockLab = t.Find("Lock/Label").GetComponent<UILabel>();
        leftButtonObj = t.Find("Button/Left").gameObject;
        rightButtonObj = t.Find("Button/Right").gameObject;
        leftButtonLab = t.Find("Button/Left/Label").GetComponent<UILabel>();
        rightButtonLab = t.Find("Button/Right/Label").GetComponent<UILabel>();
        imageTex = t.Find("ImageContent/Back/Texture").GetComponent<UITexture>();
        contentLab = t.Find("Content").GetComponent<UILabel>();
        titleLab = t.Find("Title").GetComponent<UILabel>();

        // Localize runs before Init, which takes word 1 from the same helper for the tab captions.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        Init();
    }

    private void Init()
    {
        for (int i = 0; i < 7; i++)
        {
            // Both states get the same caption, e.g. tab index 2 reads "3" followed by word 1, so
            // switching a tab on or off never changes its text.
            tabButton[i].offLab.text = string.Format("{0} {1}", (i + 1).ToString(), localHelper.GetWord(1));
            tabButton[i].onLab.text = string.Format("{0} {1}", (i + 1).ToString(), localHelper.GetWord(1));
        }
    }

    public void ShowWindow()
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        gameObject.SetActive(true);

        Invalidate_Tab();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    void Invalidate_Tab()
    {
        titleLab.text = Extensions.GetStageName(tabIndex, -1);

        for (int i = 0; i < 7; i++)
        {
            tabButton[i].onObj.SetActive(i == tabIndex);
            tabButton[i].offObj.SetActive((i == tabIndex) == false);
        }

        // The locked branch also hides both page buttons, because Invalidate_Button, which would
        // set them, is not called there.
        if (IsClear())
        {
            contentObj.SetActive(true);
            imageContentObj.SetActive(true);
            lockObj.SetActive(false);

            Invalidate_Button();
            Invalidate_Content();
        }
        else
        {
            contentObj.SetActive(false);
            imageContentObj.SetActive(false);
            leftButtonObj.SetActive(false);
            rightButtonObj.SetActive(false);
            lockObj.SetActive(true);
            // The lock message is the stage name with word 0 appended directly, with no separator.
            lockLab.text = string.Format("{0}{1}", Extensions.GetStageName(tabIndex, -1), localHelper.GetWord(0));
        }
    }

    /// <summary>
    /// The labels show neighbouring 1-based page numbers: on pageNumber 1 (the second page) the
    /// left label reads "1" and the right reads "3".
    /// </summary>
    void Invalidate_Button()
    {
        leftButtonLab.text = pageNumber.ToString();
        rightButtonLab.text = (pageNumber + 2).ToString();

        leftButtonObj.SetActive(pageNumber == 0 ? false : true);
        // With diaryFinalPage 3 for this chapter, pages 0 to 2 exist; on page 2 the test 3 < 3
        // fails and the right button hides. The left button hides only on page 0.
        rightButtonObj.SetActive((pageNumber + 1) < LocalizationData.Instance.diaryFinalPage[tabIndex] ? true : false);
    }

    void Invalidate_Content()
    {
        // Both keys are 1-based, e.g. tabIndex 0 and pageNumber 0 load "diary_1_1" from the
        // "texture.unity3d" bundle and diary word (1, 1).
        imageTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("diary_{0}_{1}", (tabIndex + 1).ToString(), (pageNumber + 1).ToString()));
        contentLab.text = LocalizationData.Instance.GetDiaryWord(tabIndex + 1, pageNumber + 1);
    }

    private bool IsClear()
    {
        // Chapter n (1-based) unlocks at stage n * 10, e.g. tabIndex 2 needs CurrentMaxStage >=
        // 30.
        return GameDataManager.Instance.userInfo.CurrentMaxStage >= (tabIndex + 1) * 10 ? true : false;
    }

    public void LeftButtonClick()
    {
        // There is no range check here; the page stays in range because Invalidate_Button hides
        // the left button on page 0.
        pageNumber--;

        Invalidate_Button();
        Invalidate_Content();
    }

    public void RightButtonClick()
    {
        // There is no range check here; the page stays in range because Invalidate_Button hides
        // the right button on the chapter's last page.
        pageNumber++;

        Invalidate_Button();
        Invalidate_Content();
    }

    public void TabButtonClick(string _index)
    {
        // The index arrives as text and int.Parse throws FormatException if it is not numeric; the
        // page resets so the new chapter opens on its first page.
        tabIndex = int.Parse(_index);
        pageNumber = 0;

        Invalidate_Tab();
    }

    public void BackButtonClick()
    {
        HideWindow();
        DiaryUIManager.Instance.DestroyUI();
    }

    public void ImageButtonClick()
    {
        MultiManager.Instance.GuildTownExit(false);

        // These Globals are set before the scene load so the loaded chapter scene can read them;
        // the cutscene index equals the current page.
        Globals.curDiaryChapter = tabIndex;
        Globals.curDiaryPageNumber = pageNumber;
        Globals.skyCutSceneIsDiary = true;
        Globals.isSkyCutScene = true;
        Globals.curCutSceneIndex = pageNumber;

        string sceneName = string.Format("Chapter{0}", (tabIndex + 1).ToString());

        // The diary and town UIs are destroyed only in the load callback, which keeps them in
        // place until the load reaches that point.
        LoadingManager.Load(sceneName, LoaingType.Simple, () =>
        {
            TownUIManager.Instance.DestotryUI();
            DiaryUIManager.Instance.DestroyUI();
        });
    }
}
