/*
 * Fills three stat labels for one equipment item. Each label shows the stat name and the base
 * value plus a strength bonus from CalcParamType, rounded to a whole number by the "{1:0}" format.
 * Awake binds the grid and labels and is also called by both Invalidate overloads, so they work
 * even before Unity has run it. OnEnable re-lays out the grid.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class ItemStatHelper : MonoBehaviour
{
	private UILabel[] statLab = new UILabel[3];

	private UIGrid statGrid;

	private bool awake;

	/// <summary>
	/// The flag makes binding happen once even though Unity and both Invalidate overloads may all
	/// call Awake.
	/// </summary>
	private void Awake()
	{
		if (this.awake)
		{
			return;
		}
		this.awake = true;
		Transform transform = base.transform;
		this.statGrid = base.GetComponent<UIGrid>();
		for (int i = 0; i < 3; i++)
		{
			this.statLab[i] = transform.Find(string.Format("Stat {0}", i)).GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// statGrid is set in Awake, which Unity runs before OnEnable on an active object.
	/// </summary>
	private void OnEnable()
	{
		this.statGrid.Reposition();
	}

	public void Invalidate(Equipment e)
	{
		this.Awake();
		for (int i = 0; i < 3; i++)
		{
			if (e.statOptions[i] != E_StatType.Non)
			{
				float num = (float)e.statValues[i];
				num += CalcParamType.GetEquipStrengthStat(e.statOptions[i], (int)e.curStrength, (int)e.statValues[i]);
				this.statLab[i].text = string.Format("{0} {1:0}", StatTypeExtensions.ToString(e.statOptions[i]), num);
			}
			else
			{
				this.statLab[i].text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Same as the other overload, but the bonus uses the given strength instead of the item's
	/// curStrength, so a caller can show stats at another level.
	/// </summary>
	public void Invalidate(Equipment e, int strength)
	{
		this.Awake();
		for (int i = 0; i < 3; i++)
		{
			if (e.statOptions[i] != E_StatType.Non)
			{
				float num = (float)e.statValues[i];
				num += CalcParamType.GetEquipStrengthStat(e.statOptions[i], strength, (int)e.statValues[i]);
				this.statLab[i].text = string.Format("{0} {1:0}", StatTypeExtensions.ToString(e.statOptions[i]), num);
			}
			else
			{
				this.statLab[i].text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Maps a stat type to its field in Stat; any type not listed gives 0.
	/// </summary>
	private float GetStat(E_StatType type, Stat statValue)
	{
		switch (type)
		{
		case E_StatType.HP:
			return (float)statValue.hp;
		case E_StatType.Dex:
			return (float)statValue.dex;
		case E_StatType.Att:
			return (float)statValue.att;
		case E_StatType.Speed:
			return (float)statValue.speed;
		case E_StatType.Avoid:
			return (float)statValue.avoid;
		case E_StatType.Hit:
			return (float)statValue.hit;
		default:
			return 0f;
		}
	}
}
