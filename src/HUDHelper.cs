using System.Collections;
using Script.Data.Enum;
using UnityEngine;

// The pooled HUD of a battle character: hp bar, speech bubbles, buff icons and the short
// buff/debuff texts. It follows the character's HUD anchor.
public class HUDHelper : MonoBehaviour
{
	private const float HP_FOLLOW_SPEED = 0.5f;
	private const float EFFECT_TIME = 1f;
	private const float REMOVE_TIME = 0.5f;

	private bool init;
	private UIWidget widget;
	private UISlider hpSli;
	private UISlider damageSli;
	private GameObject mentObj;
	private UILabel mentLab;
	private GameObject tutorialMentObj;
	private UILabel tutorialMentLab;
	private GameObject aggroObj;
	private Animation aggroAnim;
	private UILabel effectLab;
	private UITexture[] buffTex = new UITexture[4];
	private UILabel nameLab;
	private UITexture reputationTex;
	private UISprite gradeSpr;
	private UILabel gradeLab;

	private BaseController baseCont;
	private float destHpRatio;
	private Coroutine effectRoutine;

	/// <summary>
	/// The child lookups run once per instance, so pooled HUDs keep them across Renew calls.
	/// Renaming a prefab child makes its lookup fail.
	/// </summary>
	private void Init()
	{
		if (init)
			return;
		init = true;

		Transform t = transform;
		widget = GetComponent<UIWidget>();
		hpSli = t.Find("Hp").GetComponent<UISlider>();
		damageSli = t.Find("Hp/Damage").GetComponent<UISlider>();
		mentObj = t.Find("Ment").gameObject;
		mentLab = t.Find("Ment/Label").GetComponent<UILabel>();
		tutorialMentObj = t.Find("TutorialMent").gameObject;
		tutorialMentLab = t.Find("TutorialMent/Label").GetComponent<UILabel>();
		aggroObj = t.Find("Aggro").gameObject;
		aggroAnim = aggroObj.GetComponent<Animation>();
		effectLab = t.Find("Effect").GetComponent<UILabel>();
		for (int i = 0; i < buffTex.Length; i++)
			buffTex[i] = t.Find(string.Format("Buff/{0}", i)).GetComponent<UITexture>();
		nameLab = t.Find("Name").GetComponent<UILabel>();
		reputationTex = t.Find("Reputation").GetComponent<UITexture>();
		gradeSpr = t.Find("Grade").GetComponent<UISprite>();
		gradeLab = t.Find("Grade/Label").GetComponent<UILabel>();
	}

	// Binds the HUD to a character; a monster that joins mid-fight may start below full hp.
	public void Renew(BaseController cont, bool fullHp)
	{
		// Renew can be the first call on a freshly spawned HUD, so Init runs before any field is
		// used.
		Init();

		baseCont = cont;
		// C_Remove faded this pooled object to zero alpha before recycling, so it is restored
		// here.
		widget.alpha = 1f;
		widget.SetAnchor(cont.GetAnchor(AnchorPivot.HUD));
		widget.hideIfOffScreen = true;

		// Both bars start at the same ratio, so nothing trails over from the previous character.
		destHpRatio = fullHp ? 1f : (float)cont.GetDamageCont().CurHpRatio;
		hpSli.value = destHpRatio;
		damageSli.value = destHpRatio;

		// Reset everything a previous owner may have switched on. The name and grade only return
		// through Invalidate_OpenWorld.
		mentObj.SetActive(false);
		tutorialMentObj.SetActive(false);
		aggroObj.SetActive(false);
		effectLab.enabled = false;
		nameLab.enabled = false;
		reputationTex.enabled = false;
		gradeSpr.gameObject.SetActive(false);
		// This needs baseCont, which is set above.
		Invalidate_Buff();
	}

	/// <summary>
	/// At 0.5 per second, a drop from 1.0 to 0.4 takes 1.2 s to catch up. A rise snaps at once.
	/// </summary>
	private void Update()
	{
		// The red damage bar trails the hp bar down to the new ratio.
		if (damageSli.value > destHpRatio)
			damageSli.value = Mathf.Max(destHpRatio, damageSli.value - HP_FOLLOW_SPEED * Time.deltaTime);
		else
			damageSli.value = destHpRatio;
	}

	/// <summary>
	/// The hp bar jumps now and Update lets the damage bar follow.
	/// </summary>
	public void RenewDestHpRatio(float ratio)
	{
		destHpRatio = ratio;
		hpSli.value = ratio;
	}

	public void ShowHUD()
	{
		gameObject.SetActive(true);
	}

	public void HideHUD()
	{
		gameObject.SetActive(false);
	}

	public void RemoveHUDGradually()
	{
		StartCoroutine(C_Remove());
	}

	/// <summary>
	/// Alpha falls linearly, 0.5 after 0.25 s. The object then goes back to the pool, and Renew
	/// resets it.
	/// </summary>
	private IEnumerator C_Remove()
	{
		float timer = 0f;
		while (timer < REMOVE_TIME)
		{
			yield return null;
			timer += Time.deltaTime;
			widget.alpha = 1f - timer / REMOVE_TIME;
		}
		gameObject.Recycle();
	}

	public void StartMent(string str)
	{
		mentLab.text = str;
		mentObj.SetActive(true);
	}

	public void StopMent()
	{
		mentObj.SetActive(false);
	}

	public void StartMentInTutorial(string str)
	{
		tutorialMentLab.text = str;
		tutorialMentObj.SetActive(true);
	}

	public void StopMentInTutorial()
	{
		tutorialMentObj.SetActive(false);
	}

	public void PlayAggroAnimation()
	{
		aggroObj.SetActive(true);
		aggroAnim.Play();
	}

	public void PlayBuffAnimation(E_StatType st)
	{
		// NGUI colour markup, where [-] ends the colour.
		ShowEffect(string.Format("[40FF60]{0} ▲[-]", Globals.ToStringFromStat(st)));
	}

	public void PlayCurseAnimation(E_StatType st)
	{
		ShowEffect(string.Format("[FF4040]{0} ▼[-]", Globals.ToStringFromStat(st)));
	}

	public void PlayDebuffAnimation(DebuffType dt)
	{
		ShowEffect(string.Format("[FF4040]{0}[-]", StatTypeExtensions.GetDebuffName(dt)));
	}

	/// <summary>
	/// The running timer is stopped so an older one can't hide the new text early. Each new text
	/// gets the full EFFECT_TIME.
	/// </summary>
	private void ShowEffect(string text)
	{
		effectLab.text = text;
		if (effectRoutine != null)
			StopCoroutine(effectRoutine);
		effectRoutine = StartCoroutine(C_Effect());
	}

	private IEnumerator C_Effect()
	{
		effectLab.enabled = true;
		// This is scaled time, so the label stays up while the time scale is zero.
		yield return new WaitForSeconds(EFFECT_TIME);
		effectLab.enabled = false;
	}

	public void Invalidate_OpenWorld(int reputationIndex, string guildName, string name, int grade, int transcend)
	{
		nameLab.enabled = true;
		// With a guild, its name in yellow brackets goes before the player name.
		nameLab.text = string.IsNullOrEmpty(guildName) ? name : string.Format("[FFE400][{0}][-] {1}", guildName, name);

		// Reputation index 0 means none, so the icon is hidden.
		reputationTex.enabled = reputationIndex != 0;
		if (reputationIndex != 0)
			reputationTex.ItemIcon(reputationIndex);

		gradeSpr.gameObject.SetActive(true);
		gradeLab.text = grade.ToString();
		gradeSpr.spriteName = Extensions.GetTranscendSpriteName(transcend);
	}

	// Shows the icons of the active buffs, then the current debuff, as far as the slots go.
	public void Invalidate_Buff()
	{
		int index = 0;
		BuffController buffCont = baseCont.GetBuffCont();
		if (buffCont != null)
		{
			// Inactive buffs take no slot, and the loop stops once every slot is filled.
			for (int i = 0; i < buffCont.buffList.Count && index < buffTex.Length; i++)
			{
				if (!buffCont.buffList[i].buffActive)
					continue;
				buffTex[index].ItemIcon(buffCont.buffList[i].IconIndex);
				buffTex[index++].enabled = true;
			}
		}

		DebuffController debuffCont = baseCont.GetDebuffCont();
		// Debuff icon 0 means no debuff. The debuff is dropped when buffs filled all slots.
		if (debuffCont != null && debuffCont.GetCurrentDebuffIconIndex() != 0 && index < buffTex.Length)
		{
			buffTex[index].ItemIcon(debuffCont.GetCurrentDebuffIconIndex());
			buffTex[index++].enabled = true;
		}

		// This clears icons left over from an earlier, longer call.
		for (; index < buffTex.Length; index++)
			buffTex[index].enabled = false;
	}
}
