using UnityEngine;

// One member seat of a party room: the member's hero, name and ready state.
public class PartyUserSlot : MonoBehaviour
{
	public Transform heroTran;

	private UITexture heroTex;
	private UISprite heroBackSpr;
	private UILabel nameLab;
	private UILabel fightPointLab;
	private GameObject leaderObj;
	private GameObject readyObj;
	private GameObject kickBtnObj;
	private GameObject emptyObj;

	public void Init()
	{
		Transform tran = transform;

		// Overwrites whatever heroTran held with the "Hero" child.
		heroTran = tran.Find("Hero");
		heroTex = heroTran.Find("Icon").GetComponent<UITexture>();
		heroBackSpr = heroTran.Find("Back").GetComponent<UISprite>();
		nameLab = tran.Find("Name").GetComponent<UILabel>();
		fightPointLab = tran.Find("FightPoint").GetComponent<UILabel>();
		leaderObj = tran.Find("Leader").gameObject;
		readyObj = tran.Find("Ready").gameObject;
		kickBtnObj = tran.Find("KickButton").gameObject;
		emptyObj = tran.Find("Empty").gameObject;
	}

	// With renewRender false the hero is left as drawn.
	public void Invalidate(bool isUser, bool myLeader, PartyUserInfo info, bool renewRender = true)
	{
		emptyObj.SetActive(!isUser);
		heroTran.gameObject.SetActive(isUser);
		nameLab.gameObject.SetActive(isUser);
		fightPointLab.gameObject.SetActive(isUser);

		// Empty seat: markers go off and info is never read, so it may be null.
		if (!isUser)
		{
			leaderObj.SetActive(false);
			readyObj.SetActive(false);
			kickBtnObj.SetActive(false);
			return;
		}

		if (renewRender)
		{
			heroTex.ItemIcon(info.heroIndex);
			heroBackSpr.GradeBackIcon(info.grade);
		}

		// Level 12 shows as "Lv.12 " followed by the name.
		nameLab.text = string.Format("Lv.{0} {1}", info.level, info.name);
		fightPointLab.text = string.Format("{0:n0}", info.fightPoint);
		leaderObj.SetActive(info.isLeader);
		// The leader never shows ready, even with isReady set.
		readyObj.SetActive(!info.isLeader && info.isReady);
		// Kick shows only for the local leader, and never on their own seat.
		kickBtnObj.SetActive(myLeader && info.uid != GameDataManager.Instance.userInfo.ID);
	}
}
