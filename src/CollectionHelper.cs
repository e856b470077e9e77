/*
 * Shows one combination-buff card: the localized title, the buff text, up to four required hero
 * icons, a level lock, and completed or uncompleted panels. Init calls Awake itself if Unity has
 * not, then fills every widget from the CombinationBuff and ends with InvalidateBuff.
 * InvalidateBuff reads only data.isCompleted, so it can be called again after completion changes,
 * but only once Init has stored data.
 */
using UnityEngine;

public class CollectionHelper : MonoBehaviour {
    private bool isAwake = false;
    // data
    private CombinationBuff data;
    private GameObject compOff;
    private GameObject compOn;
    private UILabel titleLabOff;
    private UILabel titleLabOn;
    private UILabel buffLabOff;
    private UILabel buffLabOn;
    private GameObject rockObj;
    private UILabel openLevelLab;
    private CollectionIconHelper[] heroIconHelper = new CollectionIconHelper[4];

    private void Awake() {
        isAwake = true;

        compOff = transform.Find("CollectionOff").gameObject;
        compOn = transform.Find("CollectionOn").gameObject;
        titleLabOff = transform.Find("CollectionOff/Title").GetComponent<UILabel>();
        titleLabOn = transform.Find("CollectionOn/Title").GetComponent<UILabel>();
        buffLabOff = transform.Find("CollectionOff/Buff").GetComponent<UILabel>();
        buffLabOn = transform.Find("CollectionOn/Buff").GetComponent<UILabel>();
        rockObj = transform.Find("Rock").gameObject;
        openLevelLab = transform.Find("Rock/Label").GetComponent<UILabel>();

        for (int i = 0; i < 4; ++i) {
            heroIconHelper[i] = transform.Find(string.Format("Grid/{0}", i)).GetComponent<CollectionIconHelper>();
        }
    }

    public void Init(CombinationBuff h) {
        // Init can be called before Unity has run Awake, e.g. on an inactive object, so the child
        // references are filled here first.
        if (!isAwake) {
            Awake();
        }
        data = h;

        // The lock shows while the player's level is below openLevel. Level 9 against openLevel 10
        // shows "Lv.10", and level 10 hides it.
        if (GameDataManager.Instance.userInfo.Level < data.openLevel) {
            rockObj.SetActive(true);
            openLevelLab.text = string.Format("Lv.{0}", data.openLevel);
        } else {
            rockObj.SetActive(false);
        }

        titleLabOff.text = string.Format("<{0}>", LocalizationData.Instance.GetWord(data.id));
        titleLabOn.text = string.Format("<{0}>", LocalizationData.Instance.GetWord(data.id));

        string buffStr = h.buffType.ToStringNotPer(h.buffValue);
        buffLabOff.text = buffStr;
        buffLabOn.text = buffStr;

        for (int i = 0; i < 4; ++i) {
            // A needId of 0 hides that icon slot, and needId needs at least four entries or this
            // loop throws.
            if (data.needId[i] == 0) {
                heroIconHelper[i].gameObject.SetActive(false);
            }
            else {
                heroIconHelper[i].gameObject.SetActive(true);
                heroIconHelper[i].Invalidate(data, i);
            }
        }

        InvalidateBuff();
    }

    public void InvalidateBuff() {
        compOff.SetActive(!data.isCompleted);
        compOn.SetActive(data.isCompleted);
    }
}
