using Script.Data;
using UnityEngine;

namespace Script.Data.ScriptableObject
{
	// The boss panel of the stage info popup; hidden for stages without a boss.
	public class WorldMapBossSlot : MonoBehaviour
	{
		private UITexture iconTex;
		private UILabel nameLab;
		private UILabel info1Lab;
		private UILabel info2Lab;

		/// <summary>
		/// Must run before Invalidate, which uses the widgets found here.
		/// </summary>
		public void Init()
		{
			Transform t = transform;
			iconTex = t.Find("Icon").GetComponent<UITexture>();
			nameLab = t.Find("Name").GetComponent<UILabel>();
			info1Lab = t.Find("Info1").GetComponent<UILabel>();
			info2Lab = t.Find("Info2").GetComponent<UILabel>();
		}

		public void Invalidate(Stage data)
		{
			// A boss_id of 0 means the stage has no boss. The panel is then hidden and the monster
			// lookup is skipped.
			gameObject.SetActive(data.boss_id != 0);
			if (data.boss_id == 0)
				return;

			Monster boss = MonsterDataHelper.Instance.monsterDic[data.boss_id];
			iconTex.ItemIcon(boss.index);
			nameLab.text = LocalizationData.Instance.GetWord(boss.nameCode);
			info1Lab.text = LocalizationData.Instance.GetWord(data.bossInfo1);
			info2Lab.text = LocalizationData.Instance.GetWord(data.bossInfo2);
		}
	}
}
