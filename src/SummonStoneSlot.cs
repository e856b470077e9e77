/*
 * Shows one summon stone offer from a GashaSummonStone record, caching its labels on first use and
 * keeping the record in data.
 */
using UnityEngine;

public class SummonStoneSlot : MonoBehaviour
{
    private UILabel titleLab;
    private UILabel[] bonusLab = new UILabel[2];
    private UILabel costLab;

    private GashaSummonStone data;
    private bool isInit = false;
    private void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        Transform baseTransform = transform;
        titleLab = baseTransform.Find("Title").GetComponent<UILabel>();        
        costLab = baseTransform.Find("Cost/Label").GetComponent<UILabel>();
        for (int ix = 0; ix < 2; ++ix)
        {
            bonusLab[ix] = baseTransform.Find(string.Format("Bonus/Stone{0}/Label", ix)).GetComponent<UILabel>();
        }
    }

    public void Invaildate(GashaSummonStone data)
    {
        Init();
        this.data = data;
        // The title is the box count alone and the cost is needReward.count; neither label gets
        // the x prefix the bonus labels use.
        titleLab.text = string.Format("{0}", data.random_box_count);
        costLab.text = data.needReward.count.ToString();
        // Both bonus labels show the same bonus_rand_box_count, so a count of 5 makes both read
        // x5.
        for (int ix = 0; ix < 2; ++ix)
        {
            bonusLab[ix].text = string.Format("x{0}", data.bonus_rand_box_count.ToString());
        }
    }

    public void SummonButton()
    {

    }
}
