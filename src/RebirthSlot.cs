/*
 * Collects the rebirth entries whose result grade equals a given grade into a titled row of eight
 * icons, each with a new marker. Invalidate rebuilds the filtered list and shows one icon per
 * entry, hiding the rest. RefreshNewIcon reads that same list, so it reflects the last Invalidate.
 */
using UnityEngine;
using System.Collections.Generic;

public class RebirthSlot : MonoBehaviour
{
    private UILabel titleLab;

    private List<HeroRebirthInfoData> rebirthDataList = new List<HeroRebirthInfoData>();
    private RebirthIcon[] rebirthIcon = new RebirthIcon[8];

    private GameObject[] newIcon = new GameObject[8];

    private bool isInit;

    private void Init()
    {
        if (this.isInit == true)
            return;

        this.isInit = true;

        Transform myTransform = this.transform;

        for (int i = 0; i < 8; ++i)
        {
            this.rebirthIcon[i] = myTransform.Find(string.Format("Icons/{0}", i)).GetComponent<RebirthIcon>();

            this.newIcon[i] = myTransform.Find(string.Format("Icons/{0}/New", i)).gameObject;
        }

        this.titleLab = myTransform.Find("Title").GetComponent<UILabel>();
    }

    public void Invalidate(int grade)
    {
        this.Init();

        // The localized title is a format string that receives the grade as its first argument.
        this.titleLab.text = string.Format(LocalizationData.Instance.GetWord(90479), grade);

        this.rebirthDataList.Clear();
        for (int i = 0; i < HeroRebirthDataHelper.Instance.heroRebirthList.Count; ++i)
        {
            if (grade == HeroRebirthDataHelper.Instance.heroRebirthList[i].resultHeroGrade)
            {
                this.rebirthDataList.Add(HeroRebirthDataHelper.Instance.heroRebirthList[i]);
            }
        }

        int count = this.rebirthDataList.Count;
        // Only the first eight matches are shown; with three matches, icons 0 to 2 are visible and
        // 3 to 7 are hidden.
        for (int i = 0; i < 8; i++)
        {
            if (i < count)
            {
                this.rebirthIcon[i].Invalidate(this.rebirthDataList[i]);
                this.rebirthIcon[i].gameObject.SetActive(true);
            }
            else
            {
                this.rebirthIcon[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshNewIcon()
    {
        // Bounded by both the entry count and the marker count. Markers past the filtered list
        // keep their old state, but they sit under icons that Invalidate has hidden.
        for (int i = 0; i < this.rebirthDataList.Count && i < this.newIcon.Length; ++i)
        {
            this.newIcon[i].SetActive(HeroDataHelper.Instance.IsPossibleRebirthHero(this.rebirthDataList[i]));
        }
    }
}
