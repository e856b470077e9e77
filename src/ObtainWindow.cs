/*
 * Plays the reveal sequence shown after a hero, pet or equipment is gained or improved. Each
 * public ShowWindow overload does the same setup: it records the popup and target type, plays a
 * sound and a particle effect, renders the subject through GameManager and fills the nested
 * ObtainUI. All three then share the private ShowWindow, which hides the info panel and starts
 * C_ShowWindow. That coroutine waits out the effect, renders the final state, reveals the panel
 * and restores the time scale. Closing goes through GameManager.BackUI into CloseEvent, which
 * fires the caller's callback once and deactivates the window.
 */
using Script.Data.Enum;
using System.Collections;
using UnityEngine;

public class ObtainWindow : MonoBehaviour
{
  private bool awake;
  private LocalizeHelper localHelper;
  /// <summary>
  /// Caller-supplied completion action, invoked by CloseEvent and then cleared.
  /// </summary>
  private System.Action popupClickedEvent;
  /// <summary>
  /// ObtainUI.HideUI reads type and targetType through the PopupUIManager instance, so both must be
  /// set before the private ShowWindow runs.
  /// </summary>
  public ObtainPopupType type { get; set; }

  public ObtainTargetType targetType { get; set; }

  private GameObject timeLineButtonObj;

  private ParticleSystemHelper enchantEffect;
  private ParticleSystemHelper transcendEffect;
  private ParticleSystemHelper levelTranscendEffect;
  private ParticleSystemHelper evolutionEffect;
  private ParticleSystemHelper obtainNormalEffect;
  private ParticleSystemHelper obtainRareEffect;

  private Hero mHero;
  private Pet mPet;

  /// <summary>
  /// Assigned only in the Hero overload of ShowWindow. Pet and Equipment calls keep whatever value
  /// the last hero call left.
  /// </summary>
  private bool isRare = false; //< 등급이 5성 이상
  /// <summary>
  /// Controls what MaskButtonClick does: while it is set, a tap speeds up the effect instead of
  /// closing the window.
  /// </summary>
  private bool onEffect = false; //< 연출 중
  public static bool obtainClicked = false; //< 획득화면 보는 중

  private ObtainUI obtainUI;

  /// <summary>
  /// Set once the timeline post is sent and never cleared here, so later clicks on this component
  /// only show message 85079.
  /// </summary>
  private bool isSendTimeLine = false;

  private void Awake()
  {
    // Each child is looked up by a fixed path. A missing child makes Find return null, and the
    // chained call then throws.
    Transform tr = this.transform;
    timeLineButtonObj = tr.Find("TimeLineButton").gameObject;
    enchantEffect = tr.Find("Cha_Enchant").GetComponent<ParticleSystemHelper>();
    transcendEffect = tr.Find("Cha_Transcendence").GetComponent<ParticleSystemHelper>();
    levelTranscendEffect = tr.Find("Cha_LevelTranscendence").GetComponent<ParticleSystemHelper>();
    evolutionEffect = tr.Find("Cha_Evolution").GetComponent<ParticleSystemHelper>();
    obtainNormalEffect = tr.Find("ObtainNormal").GetComponent<ParticleSystemHelper>();
    obtainRareEffect = tr.Find("ObtainRare").GetComponent<ParticleSystemHelper>();
    // ObtainUI is built here, so its HideUI call reads type and targetType while they still hold
    // their default values.
    Awake_Obtain();
    localHelper = GetComponent<LocalizeHelper>();
  }

  /// <summary>
  /// Public entry that resets all six particle helpers. When awake is false it reruns Awake, which
  /// repeats every Find lookup and recreates ObtainUI.
  /// </summary>
  public void Init()
  {
    if (!awake)
    {
      Awake();
    }
    enchantEffect.Init();
    transcendEffect.Init();
    levelTranscendEffect.Init();
    evolutionEffect.Init();

    obtainNormalEffect.Init();
    obtainRareEffect.Init();
  }

  /// <summary>
  /// Shows a hero result. A grade of -1 keeps the current grade; any other value is written onto
  /// the hero before rendering. isRare uses the grade on entry, so with curGrade 4 and grade 5 the
  /// normal effect plays.
  /// </summary>
  public void ShowWindow(ObtainPopupType opt, Hero h, int grade = -1, System.Action end = null)
  {
    SoundManager.Instance.PlayEffect("Sound_Popup");
    SoundManager.Instance.PlayEffect("Summon_sound", 1.0f, true);
    isRare = ((int)h.curGrade >= 5);

    PlayEffect(opt);

    type = opt;
    targetType = ObtainTargetType.Hero;
    popupClickedEvent = end;

    if (grade != -1)
    {
      h.curGrade = grade;
    }

    mHero = h;

    // For Transcend the model is first rendered one step lower and the value is restored at once.
    // C_ShowWindow re-renders it after the effect, so curTranscend 3 shows as 2 during the effect
    // and as 3 afterward.
    if (opt == ObtainPopupType.Transcend)
    {
      mHero.curTranscend--;
      GameManager.Instance.RenderHero(mHero);
      mHero.curTranscend++;
    }
    else
    {
      GameManager.Instance.RenderHero(mHero);
    }


    // The info panel is filled now but stays hidden until C_ShowWindow calls ShowUI.
    obtainUI.Invalidate(opt, h, localHelper);
    localHelper.Localize();

    ShowWindow();
  }

  /// <summary>
  /// Shows a pet result. beforeId and afterId matter only for Evolution and default to 0.
  /// </summary>
  public void ShowWindow(ObtainPopupType opt, Pet p, int grade = -1, System.Action end = null, int beforeId = 0, int afterId = 0)
  {
    SoundManager.Instance.PlayEffect("Sound_Popup");
    SoundManager.Instance.PlayEffect("Summon_sound", 1.0f, true);
    PlayEffect(opt);

    type = opt;
    targetType = ObtainTargetType.Pet;
    popupClickedEvent = end;

    if (grade != -1) p.curGrade = grade;

    mPet = p;

    // The pet is rendered under beforeId, then its id is switched to afterId. The re-render in
    // C_ShowWindow then shows the evolved pet once the effect ends.
    if (opt == ObtainPopupType.Evolution)
    {
      mPet.SetId(beforeId);
      GameManager.Instance.RenderPet(mPet);
      mPet.SetId(afterId);
    }
    else
    {
      GameManager.Instance.RenderPet(mPet);
    }


    obtainUI.Invalidate(opt, p, localHelper);
    localHelper.Localize();

    ShowWindow();
  }

  /// <summary>
  /// Equipment is not rendered as a model; ObtainUI shows its icon instead. PlayEffect is told this
  /// is equipment, so every type except Summon plays Effect_EquipNext.
  /// </summary>
  public void ShowWindow(ObtainPopupType opt, Equipment e, int grade = -1, System.Action end = null)
  {
    SoundManager.Instance.PlayEffect("Sound_Popup");
    SoundManager.Instance.PlayEffect("Summon_sound", 1.0f, true);
    PlayEffect(opt, true);

    type = opt;
    targetType = ObtainTargetType.Equipment;
    popupClickedEvent = end;

    if (grade != -1) e.curGrade = grade;

    obtainUI.Invalidate(opt, e, localHelper);
    localHelper.Localize();

    ShowWindow();
  }

  /// <summary>
  /// Picks one sound and one particle effect. Summon is checked before isEquip, so an equipment
  /// summon still plays Effect_HeroSummon. Types missing from the switch, such as Synthesis, play
  /// no extra sound.
  /// </summary>
  private void PlayEffect(ObtainPopupType opt, bool isEquip = false)
  {
    if (opt == ObtainPopupType.Summon)
    {
      SoundManager.Instance.PlayEffect("Effect_HeroSummon");
    }
    else if (isEquip)
    {
      SoundManager.Instance.PlayEffect("Effect_EquipNext");
    }
    else
    {
      switch (opt)
      {
        case ObtainPopupType.Upgrade:
          SoundManager.Instance.PlayEffect("Effect_HeroUpgrade");
          break;
        case ObtainPopupType.Transcend:
          SoundManager.Instance.PlayEffect("Effect_HeroSuper");
          break;
        case ObtainPopupType.LevelTranscend:
          SoundManager.Instance.PlayEffect("Effect_HeroLevel");
          break;
        case ObtainPopupType.Evolution:
          SoundManager.Instance.PlayEffect("Effect_HeroNext");
          break;
        case ObtainPopupType.Obtain:
          SoundManager.Instance.PlayEffect("Effect_summon");
          break;
      }
    }

    // All six effects are switched off first, so an effect left from a previous popup does not
    // keep playing.
    obtainNormalEffect.gameObject.SetActive(false);
    obtainRareEffect.gameObject.SetActive(false);
    enchantEffect.gameObject.SetActive(false);
    transcendEffect.gameObject.SetActive(false);
    levelTranscendEffect.gameObject.SetActive(false);
    evolutionEffect.gameObject.SetActive(false);

    // Rarity overrides the popup type: a rare result plays obtainRareEffect even for Upgrade or
    // Transcend. Synthesis and Evolution share evolutionEffect, and a type not listed shows no
    // effect.
    if (isRare)
    {
      obtainRareEffect.ShowEffect();
    }
    else
    {
      switch (opt)
      {
        case ObtainPopupType.Summon:
        case ObtainPopupType.Obtain:
          obtainNormalEffect.ShowEffect();
          break;

        case ObtainPopupType.Synthesis:
        case ObtainPopupType.Evolution:
          evolutionEffect.ShowEffect();
          break;

        case ObtainPopupType.Transcend:
          transcendEffect.ShowEffect();
          break;

        case ObtainPopupType.Upgrade:
          enchantEffect.ShowEffect();
          break;

        case ObtainPopupType.LevelTranscend:
          levelTranscendEffect.ShowEffect();
          break;
      }
    }
  }

  /// <summary>
  /// Shared tail of every overload: it hides the info panel so only the effect is visible, then
  /// starts the timed reveal. The window must be active before StartCoroutine, because Unity does
  /// not start coroutines on an inactive object.
  /// </summary>
  private void ShowWindow()
  {
    SoundManager.Instance.PlayEffect("Sound_Obtain");
    obtainClicked = true;

    obtainUI.HideUI();
    this.gameObject.SetActive(true);
    StartCoroutine(C_ShowWindow());
  }

  /// <summary>
  /// Stops a pending C_ShowWindow if the window is switched off mid-effect, so ShowUI and
  /// StartWinMotion do not run afterward.
  /// </summary>
  private void OnDisable()
  {
    StopAllCoroutines();
  }

  private IEnumerator C_ShowWindow()
  {
    // onEffect and pauseBack stay true through the wait. AddUI registers CloseEvent with
    // GameManager for this window.
    onEffect = true;
    GameManager.Instance.pauseBack = true;
    GameManager.Instance.AddUI(CloseEvent);

    // WaitForSeconds counts scaled time, so the real length of this wait depends on
    // Time.timeScale.
    yield return new WaitForSeconds(3.8f);

    // Only Transcend heroes and Evolution pets are re-rendered, because only those were first
    // shown in their previous state.
    if (targetType == ObtainTargetType.Hero)
    {
      if (type == ObtainPopupType.Transcend)
      {
        GameManager.Instance.RenderHero(mHero);
      }
    }
    else if (targetType == ObtainTargetType.Pet)
    {
      if (type == ObtainPopupType.Evolution)
      {
        GameManager.Instance.RenderPet(mPet);
      }
    }

    CheckTimeLineButtonActive();

    obtainUI.ShowUI();
    onEffect = false;
    GameManager.Instance.pauseBack = false;
    // The time scale returns to 1.0f whether or not MaskButtonClick changed it.
    Extensions.ChangeTimeScale(1.0f);

    // StartWinMotion runs a further half second after the panel appears.
    yield return new WaitForSeconds(0.5f);
    GameManager.Instance.StartWinMotion();
  }

  /// <summary>
  /// Closes through GameManager.BackUI, the counterpart of the AddUI registration in C_ShowWindow,
  /// instead of calling CloseEvent directly.
  /// </summary>
  public void HideWindow()
  {
    GameManager.Instance.BackUI();
  }

  private void CloseEvent()
  {
    if (Globals.isUITutorialWaitObtain)
    {
      Globals.isUITutorialWaitObtain = false;
    }

    // The callback is cleared after it runs, so a second close cannot fire it again.
    if (popupClickedEvent != null)
    {
      popupClickedEvent();
      popupClickedEvent = null;
    }

    obtainClicked = false;

    // Only Summon and Obtain remove the rendered model; for the other types it is left in place.
    if (type == ObtainPopupType.Summon ||
        type == ObtainPopupType.Obtain)
    {
      GameManager.Instance.RemoveRenderObj();
    }

    this.gameObject.SetActive(false);
  }

  private void Awake_Obtain()
  {
    obtainUI = new ObtainUI();
    obtainUI.Awake(transform.Find("Window"));
    obtainUI.HideUI();
  }

  /// <summary>
  /// A tap during the effect passes 3.0f to ChangeTimeScale; a tap after the reveal closes the
  /// window.
  /// </summary>
  public void MaskButtonClick()
  {
    if (onEffect)
    {
      Extensions.ChangeTimeScale(3.0f);
    }
    else
    {
      HideWindow();
    }
  }

  /// <summary>
  /// Hides the timeline button unconditionally on every reveal.
  /// </summary>
  private void CheckTimeLineButtonActive()
  {
    timeLineButtonObj.SetActive(false);
  }

  /// <summary>
  /// Offers a timeline post only for a hero that reached maximum transcendence in a Transcend
  /// popup. On confirmation it hides the button, marks the post as sent and sends a GRADE_UP
  /// message built from word 84951 with the hero's localized name.
  /// </summary>
  public void TimeLineButtonClick()
  {
    if (isSendTimeLine)
    {
      BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85079);
    }
    else if (targetType == ObtainTargetType.Hero)
    {
      if (type == ObtainPopupType.Transcend && mHero.isMaxTranscend)
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84960, (bool isYes) =>
        {
          if (isYes)
          {
            timeLineButtonObj.SetActive(false);
            isSendTimeLine = true;
            string str = string.Format(LocalizationData.Instance.GetExceptionWord(84951), LocalizationData.Instance.GetExceptionWord(mHero.ID));
            Singleton<LineGameManager>.Instance.SendLineTimeLine(E_LineTimeLineType.GRADE_UP, str);
          }
        });
    }
  }

  /// <summary>
  /// Plain helper class, not a component. It holds references inside the Window child and toggles
  /// the title, hint, info panel and target containers.
  /// </summary>
  private class ObtainUI
  {
    private Transform infoObj;
    private UILabel nameLab;
    private UIGrid starGrid;
    /// <summary>
    /// Six star sprites, filled in Awake from children 0 to 5 of StarGrid.
    /// </summary>
    private UISprite[] starSpr = new UISprite[6];

    private GameObject targetObj;
    private GameObject heroObj;
    private GameObject itemObj;

    private UILabel hintLab;

    private UITexture itemIconTex;
    private UISprite itemBackSpr;

    private UILabel titleLab;

    private UISprite elementSpr;
    private UISprite battleStyleSpr;

    /// <summary>
    /// Offset used for heroes and pets; equipment puts the info panel back at the origin.
    /// </summary>
    private Vector3 unitPos = new Vector3(0.0f, -77.0f, 0.0f);

    /// <summary>
    /// Hides the title, info panel and hint for the effect phase. Whether Target stays visible
    /// depends on the type read from the obtainWindow, which must already be set. A pet Evolution
    /// keeps Target visible, while an equipment Evolution hides it.
    /// </summary>
    public void HideUI()
    {
      this.titleLab.enabled = false;
      this.infoObj.gameObject.SetActive(false);
      this.hintLab.enabled = false;

      ObtainPopupType popType = BaseUIManager<PopupUIManager>.Instance.obtainWindow.type;
      ObtainTargetType targetType = BaseUIManager<PopupUIManager>.Instance.obtainWindow.targetType;
      if (targetType == ObtainTargetType.Equipment)
      {
        if (popType == ObtainPopupType.Obtain ||
            popType == ObtainPopupType.Evolution ||
            popType == ObtainPopupType.Synthesis ||
            popType == ObtainPopupType.Summon)
        {
          this.targetObj.SetActive(false);
        }
        else
        {
          this.targetObj.SetActive(true);
        }
      }
      else
      {
        if (popType == ObtainPopupType.Obtain ||
            popType == ObtainPopupType.Synthesis ||
            popType == ObtainPopupType.Summon)
        {
          this.targetObj.SetActive(false);
        }
        else
        {
          this.targetObj.SetActive(true);
        }
      }
    }

    /// <summary>
    /// Reveals everything, including Target, regardless of what HideUI chose.
    /// </summary>
    public void ShowUI()
    {
      this.titleLab.enabled = true;
      this.infoObj.gameObject.SetActive(true);
      this.hintLab.enabled = true;
      this.targetObj.SetActive(true);
    }

    public void Awake(Transform t)
    {
      infoObj = t.Find("Target/Info");
      nameLab = t.Find("Target/Info/Name").GetComponent<UILabel>();
      starGrid = t.Find("Target/Info/StarGrid").GetComponent<UIGrid>();
      hintLab = t.Find("Label").GetComponent<UILabel>();

      for (int i = 0; i < 6; i++)
        starSpr[i] = t.Find("Target/Info/StarGrid/" + i.ToString()).GetComponent<UISprite>();

      targetObj = t.Find("Target").gameObject;
      heroObj = t.Find("Target/Hero").gameObject;

      itemObj = t.Find("Target/Item").gameObject;
      itemIconTex = t.Find("Target/Item/Icon").GetComponent<UITexture>();
      itemBackSpr = t.Find("Target/Item/Back").GetComponent<UISprite>();

      titleLab = t.Find("Title/Label").GetComponent<UILabel>();

      elementSpr = t.Find("Target/Info/Element").GetComponent<UISprite>();
      battleStyleSpr = t.Find("Target/Info/Element/BattleStyle").GetComponent<UISprite>();
    }

    /// <summary>
    /// Both containers are hidden so each Invalidate can enable only the one it fills.
    /// </summary>
    private void Init()
    {
      heroObj.SetActive(false);
      itemObj.SetActive(false);
    }

    public void Invalidate(ObtainPopupType opt, Hero h, LocalizeHelper lh)
    {
      infoObj.localPosition = unitPos;
      Init();

      // With strength zero only the name is shown; otherwise the strength is appended, so strength
      // 3 gives the name followed by +3.
      nameLab.text = (h.curStrength == 0) ? LocalizationData.Instance.GetWord(h.Data.nameCode) : LocalizationData.Instance.GetWord(h.Data.nameCode) + "+" + h.curStrength;
      Extensions.SetGrade(starSpr, starGrid, (int)h.curGrade, (int)h.curTranscend);
      SetTitle(opt, ObtainTargetType.Hero, lh);

      elementSpr.spriteName = Extensions.GetElementSpriteName(h.Data.elementType, true);
      battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(h.Data.eClass);
      heroObj.SetActive(true);
    }

    public void Invalidate(ObtainPopupType opt, Pet p, LocalizeHelper lh)
    {
      infoObj.localPosition = unitPos;
      Init();

      nameLab.text = (p.curStrength == 0) ? LocalizationData.Instance.GetWord(p.GetNameCode()) : LocalizationData.Instance.GetWord(p.GetNameCode()) + "+" + p.curStrength;
      Extensions.SetGrade(starSpr, starGrid, (int)p.curGrade, (int)p.curTranscend);
      SetTitle(opt, ObtainTargetType.Pet, lh);

      elementSpr.spriteName = Extensions.GetElementSpriteName(p.Data.elementType, true);
      battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(p.Data.eBattleStyle);
      heroObj.SetActive(true);
    }

    public void Invalidate(ObtainPopupType opt, Equipment e, LocalizeHelper lh)
    {
      infoObj.localPosition = Vector3.zero;
      Init();

      nameLab.text = (e.curStrength == 0) ? LocalizationData.Instance.GetWord(e.Data.nameCode) : LocalizationData.Instance.GetWord(e.Data.nameCode) + "+" + e.curStrength;
      // Equipment stars are drawn without a transcend value, and its icon and grade background are
      // set instead.
      Extensions.SetGrade(starSpr, starGrid, (int)e.curGrade);

      Extensions.ItemIcon(itemIconTex, e.Data.ID);
      Extensions.GradeBackIcon(itemBackSpr, (int)e.curGrade);
      SetTitle(opt, ObtainTargetType.Equipment, lh);

      // The sprites are blanked so an element or battle style from a previous hero or pet does not
      // linger.
      elementSpr.spriteName = string.Empty;
      battleStyleSpr.spriteName = string.Empty;
      itemObj.SetActive(true);
    }

    /// <summary>
    /// Maps the popup type to a LocalizeHelper word index. Obtain picks 5, 6 or 7 by target type,
    /// so an obtained pet shows word 6. A type that is not covered leaves the previous title text.
    /// </summary>
    private void SetTitle(ObtainPopupType opt, ObtainTargetType ott, LocalizeHelper lh)
    {
      if (opt == ObtainPopupType.Upgrade)
      {
        titleLab.text = lh.GetWord(0);
      }
      else if (opt == ObtainPopupType.Evolution)
      {
        titleLab.text = lh.GetWord(1);
      }
      else if (opt == ObtainPopupType.Synthesis)
      {
        titleLab.text = lh.GetWord(2);
      }
      else if (opt == ObtainPopupType.Transcend)
      {
        titleLab.text = lh.GetWord(8);
      }
      else if (opt == ObtainPopupType.Summon)
      {
        titleLab.text = lh.GetWord(4);
      }
      else if (opt == ObtainPopupType.LevelTranscend)
      {
        titleLab.text = lh.GetWord(3);
      }
      else if (opt == ObtainPopupType.Obtain)
      {
        switch (ott)
        {
          case ObtainTargetType.Hero: titleLab.text = lh.GetWord(5); break;
          case ObtainTargetType.Pet: titleLab.text = lh.GetWord(6); break;
          case ObtainTargetType.Equipment: titleLab.text = lh.GetWord(7); break;
        }
      }
    }
  }
}
