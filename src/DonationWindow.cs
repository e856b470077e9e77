/*
 * Shows the guild donation popup with three contribution rows and refreshes their buttons from the
 * guild's contribute state when opened.
 */
using Script.Data.Enum;
using UnityEngine;

public class DonationWindow : MonoBehaviour
{
	private bool awake;

	private LocalizeHelper localHelper;

	private GuildContributeHelper[] helper = new GuildContributeHelper[3];

	private int[] guildScore = new int[3];

	private void Awake()
	{
		this.awake = true;
		this.Awake_Donation();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Init()
	{
		if (!this.awake)
		{
			this.Awake();
		}
		this.HideWindow();
	}

	public void ShowWindow()
	{
		base.gameObject.SetActive(true);
		// The window is shown first; rows are refreshed only when the player is still in a guild
		// and the contribute data has been received, otherwise they keep their last state.
		if (GuildData.Instance.IsExitGuild())
		{
			return;
		}
		if (!GuildData.Instance.guildContributeData.isRecieve)
		{
			return;
		}
		this.RenewContribute();
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	private void Awake_Donation()
	{
		for (int i = 0; i < 3; i++)
		{
			// Rows are found as Container 0 to Container 2 and each is given its own index.
			this.helper[i] = base.transform.Find("Back_Popup/Grid/Container " + i).GetComponent<GuildContributeHelper>();
			this.helper[i].Init(i);
		}
	}

	private void RenewContribute()
	{
		for (int i = 0; i < 3; i++)
		{
			this.helper[i].RenewButton(GuildData.Instance.IsGuildContribute(i));
		}
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}
}
