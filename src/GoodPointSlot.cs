/*
 * Fills one slot showing a currency or item icon, a coloured quantity and, when a title label is
 * assigned, its localized name. Both refresh methods first run the one-time child lookup in init,
 * then set the icon from a sprite name or from the id. They colour the number by comparing it with
 * what the player holds. Invalidate looks up the held amount itself, while InvalidateOwn takes it
 * as an argument and shows it as held/needed.
 */
using UnityEngine;

/// <summary>상점에 사용되는 Good Point 컨트롤러 </summary>
public class GoodPointSlot : MonoBehaviour
{
    /// <summary> 제목 Label </summary>
    public UILabel titleLab;

    /// <summary> Texture 아이콘 </summary>
    private UITexture iconTex;

    /// <summary> Sprite 아이콘 </summary>
    private UISprite iconSpt;

    /// <summary> 수량 Label </summary>
    private UILabel countLab;

    /// <summary> 초기화 여부 </summary>
    private bool isAwake;

    /// <summary>
    /// Finds the child "Icon" and "Label" components once. The isSprite value of the first call
    /// decides whether iconSpt or iconTex is filled, and later calls return at once, so a slot must
    /// get the same isSprite on every call.
    /// </summary>
    private void init(bool isSprite)
    {
        if (this.isAwake)
            return;
        isAwake = true;

        if (isSprite)
        {
            iconSpt = transform.Find("Icon").GetComponent<UISprite>();
        }
        else
        {
            iconTex = transform.Find("Icon").GetComponent<UITexture>();
        }
        countLab = transform.Find("Label").GetComponent<UILabel>();
    }

    /// <summary> Goods Point 갱신  </summary>
    public void Invalidate(int iconId, int count, bool isSprite = false, string sptName = "")
    {
        // Must run before any field use below, since the icon and count fields stay null until
        // init sets them.
        init(isSprite);

        // 아이콘 갱신
        if (isSprite)
        {
            iconSpt.spriteName = sptName;
            iconSpt.MakePixelPerfect();
        }
        else
        {
            this.iconTex.ItemIcon(iconId);
        }

        // 수량 갱신
        if (GameDataManager.Instance.IsGoodsPoint(iconId))
        {
            // The number is drawn in the first colour when the held amount is at least count, and
            // in red otherwise. With n0, 12000 prints with group separators, e.g. 12,000 under a
            // comma culture.
            if (GameDataManager.Instance.GetGoodsPoint(iconId) >= count)
            {
                countLab.text = string.Format("[FFD400]{0:n0}[-]", count);
            }
            else
            {
                countLab.text = string.Format("[FF0000]{0:n0}[-]", count);
            }
        }
        else
        {
            ItemInfoData itemInfo = ItemDataHelper.Instance.GetItemData(iconId);
            // An id that is neither a goods point nor a known item leaves the count label with its
            // previous text.
            if (itemInfo != null)
            {
                if (itemInfo.GetItemCount() >= count)
                {
                    countLab.text = string.Format("[FFD400]{0:n0}[-]", count);
                }
                else
                {
                    countLab.text = string.Format("[FF0000]{0:n0}[-]", count);
                }
            }
        }

        // 레이블 내용 갱신
        if (titleLab != null)
        {
            titleLab.text = LocalizationData.Instance.GetWord(iconId);
        }
    }

    public void InvalidateOwn(int iconId, int spendCount, int myCount, bool isSprite = false, string sptName = "")
    {
        init(isSprite);

        // 아이콘 갱신
        if (isSprite)
        {
            iconSpt.spriteName = sptName;
            iconSpt.MakePixelPerfect();
        }
        else
        {
            this.iconTex.ItemIcon(iconId);
        }

        // 수량 갱신
        if (myCount >= spendCount)
        {
            // myCount 3 and spendCount 5 gives "3/5" with the 3 in red because 3 < 5; the "/5"
            // part is always white.
            countLab.text = string.Format("[FFD400]{0:n0}[-][FFFFFF]/{1:n0}[-]", myCount, spendCount);
        }
        else
        {
            countLab.text =string.Format("[FF0000]{0:n0}[-][FFFFFF]/{1:n0}[-]", myCount, spendCount);
        }

        // 레이블 내용 갱신
        if (titleLab != null)
        {
            titleLab.text = LocalizationData.Instance.GetWord(iconId);
        }
    }
}
