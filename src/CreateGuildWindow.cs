/*
 * Runs the guild creation popup: it shows the creation cost, lets the player cycle through 20
 * emblems, checks the inputs locally and then creates the guild on the server. Creation is two
 * chained requests: the create call returns the new guild id and Shekel balance, then a guild-info
 * request loads the full guild data before this window and the join window are hidden.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

public class CreateGuildWindow : MonoBehaviour
{
	private bool awake;

	private LocalizeHelper localHelper;

	private UITexture emblemIconTex;

	private UIInput guildName;

	private UIInput guildIntroduce;

	private UILabel guildCreatPieceLab;

	/// <summary>
	/// Current emblem number, kept in 1..20 by the arrow buttons and sent with the create request.
	/// </summary>
	private int emblemNum = 1;

	private void Awake()
	{
		this.awake = true;
		this.Awake_CreateGuild();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// Runs Awake itself when Unity has not yet done so, so the child lookups exist before the
	/// window is hidden and used.
	/// </summary>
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
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	private void Awake_CreateGuild()
	{
		Transform transform = base.transform.Find("Back_Popup");
		this.emblemIconTex = transform.Find("Emblem/Icon/Texture").GetComponent<UITexture>();
		this.guildName = transform.Find("Input_Name").GetComponent<UIInput>();
		this.guildIntroduce = transform.Find("Input_Introduce").GetComponent<UIInput>();
		this.guildCreatPieceLab = transform.Find("Button_Create/Label").GetComponent<UILabel>();
		this.guildCreatPieceLab.text = "x" + BasisType.GUILD_CREAT_SHEKEL.GetInt(-1);
		this.SetEmblem(1);
	}

	private void SetEmblem(int index)
	{
		this.emblemNum = index;
		this.emblemIconTex.ItemIcon("Guild" + index);
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}

	public void HelpButtonClick()
	{
	}

	public void LeftButtonClick()
	{
		// Wraps below 1 to 20: from 1 the decrement gives 0, which becomes 20.
		this.emblemNum--;
		if (this.emblemNum == 0)
		{
			this.emblemNum = 20;
		}
		this.SetEmblem(this.emblemNum);
	}

	public void RightButtonClick()
	{
		// Wraps above 20 to 1: from 20 the increment gives 21, which becomes 1.
		this.emblemNum++;
		if (this.emblemNum == 21)
		{
			this.emblemNum = 1;
		}
		this.SetEmblem(this.emblemNum);
	}

	public void CreateGuildButtonClick()
	{
		// Checks run in this order and the first failure shows its message and stops before any
		// request: creation allowed, enough Shekel, name within IsRangeString bounds 2 and 12,
		// introduction within bounds 2 and 24.
		if (!GuildData.Instance.canGuildCreat)
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83080);
			return;
		}
		if (GameDataManager.Instance.userInfo.Shekel < BasisType.GUILD_CREAT_SHEKEL.GetInt(-1))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83082);
			return;
		}
		if (!this.guildName.value.IsRangeString(2, 12))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83083);
			return;
		}
		if (!this.guildIntroduce.value.IsRangeString(2, 24))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83084);
			return;
		}
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutUtfString("1", this.guildName.value);
		sFSObject.PutUtfString("2", this.guildIntroduce.value);
		sFSObject.PutByte("3", (byte)this.emblemNum);
		sFSObject.PutByte("4", 1);
		Protocol.CreateGuild.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GuildData.Instance.guildInfoData.id = sfsObject.GetInt("1");
				GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("2"));
				Protocol.GetMyGuildInfo.Send(null, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
				{
					if (isSuccess1)
					{
						ISFSObject data = sfsObject1.GetSFSObject("1");
						GuildData.Instance.SetGuildInfo(data);
						this.HideWindow();
						BaseUIManager<GuildUIManager>.Instance.joinWindow.HideWindow();
					}
					else
					{
						LocalizationData.Instance.GetSeverErrorToString(code1, result1);
					}
				});
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
}
