/*
 * Drives one guild contribution slot, picked by index, that shows a price, name and reward from
 * per-index table values and sends a contribution request when pressed. Init must run first
 * because it caches the child controls the other methods use. A successful reply updates currency,
 * key points, the guild contribute date and the guild point total, masks the slot and redraws the
 * guild window's info.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

public class ContributeSlot : MonoBehaviour
{
	/// <summary>
	/// Index into the per-slot table values and, minus one, into the contribute date array; slot 1
	/// is checked against Shekel and any other index against Ruby.
	/// </summary>
	public int index = 1;

	public int goodPointId = Constant.ToInt(GoodsPointType.Dia);

	private LocalizeHelper localHelper;

	private UITexture rewarIconTex;

	private UILabel nameLab;

	private UILabel rewardLab;

	private GameObject maskObj;

	private bool isInit;

	public void Init()
	{
		// Guard so repeated calls don't look up children or localize a second time.
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		Transform transform = base.transform;
		this.rewarIconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.rewardLab = transform.Find("Info/Reward").GetComponent<UILabel>();
		this.maskObj = transform.Find("Button/Mask").gameObject;
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		this.rewarIconTex.ItemIcon(this.goodPointId);
		// Name is this slot's price, the currency word and a localized suffix.
		this.nameLab.text = string.Format("{0}{1} {2}", BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(this.index), LocalizationData.Instance.GetWord(this.goodPointId), this.localHelper.GetWord(0));
		this.rewardLab.text = string.Format(this.localHelper.GetWord(1), BasisType.GUILD_DONATION_POINT.GetInt(this.index), BasisType.GUILD_CONTRIBUTE_REWARD.GetInt(this.index));
	}

	public void Invalidate_Mask(bool active)
	{
		this.maskObj.SetActive(active);
	}

	public void ContributeButton()
	{
		if (GuildData.Instance.IsExitGuild())
		{
			return;
		}
		if (this.index == 1)
		{
			if (GameDataManager.Instance.userInfo.Shekel < BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(this.index))
			{
				BasisPopupUIManager.Instance.ShowMessagePopup(83086);
				return;
			}
		}
		else if (GameDataManager.Instance.userInfo.Ruby < BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(this.index))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83087);
			return;
		}
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutByte("1", (byte)this.index);
		Protocol.GuildContribute.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("1"));
				GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, sfsObject.GetInt("2"));
				NonCreateSingleton<GameKeyManager>.Instance.AddKeyPoint(sfsObject.GetInt("3"));
				// The slot's date entry is stamped with the current key-manager time, and the
				// guild point total is raised locally by this slot's donation value instead of
				// being fetched again.
				GuildData.Instance.guildContributeData.date[this.index - 1] = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
				this.Invalidate_Mask(true);
				GuildData.Instance.guildInfoData.point += BasisType.GUILD_DONATION_POINT.GetInt(this.index);
				BaseUIManager<GuildUIManager>.Instance.guildWindow.Invalidate_GuildInfo();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
}
