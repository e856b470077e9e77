/*
 * Shows one dissolve result: the ingredient's name followed by a localized word, and up to four
 * reward icons. RenewSlot stores the info and Invalidate initializes lazily before drawing.
 */
using UnityEngine;

namespace UI.Helper
{
    public class DissolveResultHelper : MonoBehaviour
    {
        bool init;
        DissolveResultWindow.DissolveResultInfo data;

        UILabel nameLab;
        RewardIconHelper[] rewardIcon = new RewardIconHelper[4];

        void Init()
        {
            if (init)
                return;

            init = true;

            var trans = transform;
            for (int i = 0; i < 4; i++)
            {
                rewardIcon[i] = trans.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
            }

            nameLab = trans.Find("Name").GetComponent<UILabel>();
        }

        public void RenewSlot(DissolveResultWindow.DissolveResultInfo info)
        {
            data = info;

            Invalidate();
        }

        void Invalidate()
        {
            Init();

            nameLab.text = string.Format("{0} {1}",data.ingredientName, LocalizationData.Instance.GetWord(84142));
            // Only four icon slots exist. With two rewards, slots 0 and 1 are shown and slots 2
            // and 3 are hidden, and any reward past the fourth is never displayed.
            for (int i = 0; i < 4; i++)
            {
                if (i < data.reward.Length)
                {
                    rewardIcon[i].gameObject.SetActive(true);
                    rewardIcon[i].Invalidate(data.reward[i], 0);
                }
                else
                {
                    rewardIcon[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
