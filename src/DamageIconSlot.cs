/*
 * Fills one row of a damage breakdown: the unit icon, its grade background, the level text, a
 * gauge with this player's share of the total recorded damage, the damage figure, and a death
 * marker. Invalidate calls Init on every refresh, so the child lookups run each time. All damage
 * numbers are read from the damage record held by the SceneManager singleton.
 */
using UnityEngine;

public class DamageIconSlot : MonoBehaviour
{
    UITexture iconTex;
    UISprite backSpr;
    UILabel levelLab;
    UISliderExtention damageSli;
    UILabel scoreLab;
    UISprite dieSpr;

    public void Init()
    {
        var trans = transform;
        iconTex = trans.Find("Icon").GetComponent<UITexture>();
        backSpr = trans.Find("Back").GetComponent<UISprite>();
        levelLab = trans.Find("Level").GetComponent<UILabel>();
        damageSli = trans.Find("Gauge/Bar").GetComponent<UISliderExtention>();
        scoreLab = trans.Find("Score").GetComponent<UILabel>();
        dieSpr = trans.Find("Die").GetComponent<UISprite>();
    }

    // 피해량 슬롯 세팅하기
    public void Invalidate(int iconId, int grade, int level, int playerId, int index, bool isClear)
    {
        Init();

        iconTex.ItemIcon(iconId);

        backSpr.GradeBackIcon(grade);

        // A level of 0 leaves the label blank instead of showing "Lv.0".
        if (level == 0)
            levelLab.text = string.Empty;
        else
            levelLab.text = string.Format(string.Format("Lv.{0}", level));

        // 0으로 나눌 수 없음
        if (SceneManager.Instance.damageRecord.totalDamage.Value == 0)
        {
            damageSli.value = 0;
        }
        else
        {
            // The player's damage is cast to float before dividing, so the share is fractional.
            // For example, 250 out of 1000 gives 0.25.
            damageSli.value = (float)(SceneManager.Instance.damageRecord.playerDamageList[playerId]) / (SceneManager.Instance.damageRecord.totalDamage.Value);
        }
        scoreLab.text = string.Format("{0:n0}", SceneManager.Instance.damageRecord.playerDamageList[playerId]);

        // The object is renamed to a three-digit rank key so that larger shares sort first by
        // name. A share of 0.37 rounds to 37 and becomes "063", and a share of 0.9 becomes "010".
        transform.name = string.Format("{0:D3}", 100 - Mathf.RoundToInt(damageSli.value * 100));

        // playerId 5 takes the other branch, where the death marker follows isClear. For every
        // other id, the marker is read from the HeroManager player at index and is only ever
        // switched on here.
        if (playerId != 5)
        {
            if (NonCreateSingleton<HeroManager>.Instance.playerList[index].IsDie)
                dieSpr.enabled = true;
        }
        else
        {
            dieSpr.enabled = !isClear;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
