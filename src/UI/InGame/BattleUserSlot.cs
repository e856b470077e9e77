/*
 * Shows a user's portrait, name, fight power and combined HP gauge. Invalidate stores the full HP
 * total and its reciprocal, and Invalidate_Gauge scales later HP totals against it.
 */
using UnityEngine;

//-----------------------------------------------
//<<<<<<<< 전투 유저 슬롯
//-----------------------------------------------
namespace UI.InGame
{
    public class BattleUserSlot : MonoBehaviour
    {
        UITexture iconTex;
        UILabel nameLab, fightPointLab;
        UISliderExtention gaugeSli;
        UILabel gaugeLab;

        bool init   = false;
        float maxHpSum, invMaxHpSum;

        void Init()
        {
            // Lazy init lets either public method be called first, and the flag makes repeat calls
            // return at once.
            if (init)
                return;

            init                = true;

            Transform tran      = transform;
            iconTex             = tran.Find("Profile/Icon").GetComponent<UITexture>();
            nameLab             = tran.Find("Name").GetComponent<UILabel>();
            fightPointLab       = tran.Find("FightPoint/Label").GetComponent<UILabel>();

            gaugeSli            = tran.Find("Gauge/Bar").GetComponent<UISliderExtention>();
            gaugeLab            = tran.Find("Gauge/Label").GetComponent<UILabel>();
        }

        //-----------------------------------------------
        //<<<<<<<< 데이터 갱신
        //-----------------------------------------------
        public void Invalidate(int leaderIndex, string userName, int userFightPoint, float hpSum)
        {
            Init();

            // 체력
            maxHpSum            = hpSum;
            // The reciprocal is stored so each gauge update multiplies instead of dividing.
            invMaxHpSum         = 1 / maxHpSum;

            // 아이콘
            iconTex.ItemIcon(leaderIndex);

            // 이름
            nameLab.text        = userName;

            // 전투력
            fightPointLab.text  = userFightPoint.ToString();

            // 체력
            Invalidate_Gauge(maxHpSum);
        }

        public void Invalidate_Gauge(float curHpSum)
        {
            
            Init();

            // With max 2000 and current 500, the slider gets 0.25 and the label reads 500/2000.
            // Both numbers are rounded to whole values, and before any Invalidate the gauge reads
            // 0.
            gaugeSli.value      = curHpSum * invMaxHpSum;
            gaugeLab.text       = string.Format("{0:0}/{1:0}", curHpSum, maxHpSum);
        }
    }
}
