/*
 * Shows per-debuff visual children around a unit. Init looks up one child transform per debuff
 * kind by name, once. SetAnchor parents this object under the given controller and places each
 * child at that controller's Bottom, Center or HUD anchor. SetActiveDebuffObject then turns the
 * matching child on or off. SetActiveDebuffObject reads fields that only Init fills, and only
 * SetAnchor calls Init, so SetAnchor has to run first. If a named child is missing, Find returns
 * null and the later access on it throws.
 */
using UnityEngine;

public class DebuffHelper : MonoBehaviour {
	private Transform stunTran;
	private Transform iceBindTran;
	private Transform poisonTran;
	private Transform sleepTran;
	private Transform landBindTran;
	private Transform shockTran;
	private Transform airBindTran;
	private Transform paralyzeTran;
	private Transform burnTran;
    private Transform bleedingTran;
	private Transform knockbackTran;
    private Transform pullTran;
	private Transform jumpTran;
	private Transform petrificationTran;

	/// <summary>
	/// Guard that makes Init run its lookups only once, so repeated SetAnchor calls reuse the
	/// cached transforms.
	/// </summary>
	private bool init = false;

	void Init()
	{
		if(init) return;
		init = true;

		Transform tran = transform;

		// Names must match the child objects exactly. For example, the knockback child is looked
		// up as "KnockBack".
		stunTran = tran.Find("Stun");
		iceBindTran = tran.Find("IceBind");
		poisonTran = tran.Find("Poison");
		sleepTran = tran.Find("Sleep");
		landBindTran = tran.Find("LandBind");
		shockTran = tran.Find("Shock");
		airBindTran = tran.Find("AirBind");
		paralyzeTran = tran.Find("Paralyze");
		burnTran = tran.Find("Burn");
        bleedingTran = tran.Find("Bleeding");
		knockbackTran = tran.Find("KnockBack");
		jumpTran = tran.Find("Jump");
		pullTran = tran.Find("Pull");
		petrificationTran = tran.Find("Petrification");
	}

	public void SetAnchor(BaseController baseCont)
	{
		Init();

		Transform tran = transform;
		// Resetting local position and scale after reparenting puts this object at the
		// controller's origin, at its scale.
		tran.parent = baseCont.cachedTran;
		tran.localPosition = Vector3.zero;
		tran.localScale = Vector3.one;

		// Each child gets the anchor's localPosition, not its world position. The value is used as
		// an offset from this object, which now sits at the controller's origin.
		stunTran.localPosition = baseCont.GetAnchor(AnchorPivot.Bottom).localPosition;
		iceBindTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		poisonTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		sleepTran.localPosition = baseCont.GetAnchor(AnchorPivot.HUD).localPosition;
		landBindTran.localPosition = baseCont.GetAnchor(AnchorPivot.Bottom).localPosition;
		shockTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		airBindTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		paralyzeTran.localPosition = baseCont.GetAnchor(AnchorPivot.HUD).localPosition;
		burnTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		bleedingTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		knockbackTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		jumpTran.localPosition = baseCont.GetAnchor(AnchorPivot.HUD).localPosition;
		pullTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
		petrificationTran.localPosition = baseCont.GetAnchor(AnchorPivot.HUD).localPosition;
	}

	public void SetActiveDebuffObject(DebuffType type, bool active)
	{
		// A DebuffType with no case here does nothing, and no error is raised.
		switch(type)
		{
		case DebuffType.Stun:
			stunTran.gameObject.SetActive(active);
			break;
		case DebuffType.IceBind:
			iceBindTran.gameObject.SetActive(active);
			break;
		case DebuffType.Poison:
			poisonTran.gameObject.SetActive(active);
			break;
		case DebuffType.Sleep:
			sleepTran.gameObject.SetActive(active);
			break;
		case DebuffType.LandBind:
			landBindTran.gameObject.SetActive(active);
			break;
		case DebuffType.Shock:
			shockTran.gameObject.SetActive(active);
			break;
		case DebuffType.AirBind:
			airBindTran.gameObject.SetActive(active);
			break;
		case DebuffType.Paralyze:
			paralyzeTran.gameObject.SetActive(active);
			break;
		case DebuffType.Burn:
			burnTran.gameObject.SetActive(active);
			break;
        case DebuffType.Bleeding:
            bleedingTran.gameObject.SetActive(active);
            break;
		case DebuffType.KnockBack:
			knockbackTran.gameObject.SetActive(active);
			break;
         case DebuffType.Jump:
			jumpTran.gameObject.SetActive(active);
			break;
        case DebuffType.Pull:
			pullTran.gameObject.SetActive(active);
			break;
		case DebuffType.Petrification:
			petrificationTran.gameObject.SetActive(active);
			break;
		}
	}
}
