/*
 * Sits on a unit, creates a HUD through HUDManager and forwards text, animation and info-refresh
 * calls to that HUD's HUDHelper. Awake caches the BaseController from the same GameObject.
 * CreateHUD must run before forwarding, because only HideHUD and PlayAggroAnimation check whether
 * helper is null.
 */
using UnityEngine;

public class HUDController : MonoBehaviour {
	
	private IHUD cont;
	private BaseController baseCont;
    public HUDHelper helper { get; private set; }

	void Awake()
	{
		cont = GetComponent<IHUD> ();
		baseCont = GetComponent<BaseController> ();
	}
	
	/// <summary>
	/// Each call instantiates a new HUD and replaces helper. The controller and fullHp are passed
	/// to Renew.
	/// </summary>
	public void CreateHUD(bool fullHp = true)
	{
		Transform HUD = HUDManager.instance.InstantiateHUD ();
		helper = HUD.GetComponent<HUDHelper> ();
		helper.Renew(baseCont, fullHp);
	}

	public void ShowHUD()
	{
		helper.ShowHUD();
	}

	public void HideHUD()
	{
		if (helper != null)
			helper.HideHUD();
	}
	
	public Transform GetHUDTran()
	{
		return helper.transform;
	}
	
	public void ShowMent(string str)
	{
		helper.StartMent(str);
	}
	
	public void HideMent()
	{
		helper.StopMent();
	}

    public void ShowMentInTutorial(string str)
    {
        helper.StartMentInTutorial(str);
    }

    public void HideMentInTutorial()
    {
        helper.StopMentInTutorial();
    }

    public void PlayAggroAnimation()
    {
        if (helper != null)
        {
            helper.PlayAggroAnimation();
        }
    }

    public void PlayBuffAnimation(Script.Data.Enum.E_StatType st)
    {
        helper.PlayBuffAnimation(st);
    }

    public void PlayCurseAnimation(Script.Data.Enum.E_StatType st)
    {
        helper.PlayCurseAnimation(st);
    }

    public void PlayDebuffAnimation(DebuffType dt)
    {
        helper.PlayDebuffAnimation(dt);
    }

    public void Invalidate_OpenWorld(int reputationIndex, string guildName, string name, int grade, int transcend)
    {
        helper.Invalidate_OpenWorld(reputationIndex, guildName, name, grade, transcend);
    }

    public void Invalidate_Buff()
    {
        helper.Invalidate_Buff();
    }
}
