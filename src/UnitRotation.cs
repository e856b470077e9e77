/*
 * Shows the name label and grade stars for one hero slot (index) or the pet slot, and turns that
 * unit's model around the world Y axis when dragged. Each enabled instance subscribes SetUI to the
 * static SetUIEvent, so one invoke refreshes every enabled panel; an empty slot hides both label
 * and stars.
 */
using UnityEngine;
using System;

public class UnitRotation : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; it holds null once no instance is subscribed.
    /// </summary>
    public static Action SetUIEvent = null;

    public bool isHero;
    public int index;

    /// <summary>
    /// Makes the child lookups run once, whether Unity calls Awake first or SetUI calls it early.
    /// </summary>
    bool isAwake = false;

    UILabel nameLab;
    UIGrid grid;
    GameObject[] starObj = new GameObject[6];

    void OnDrag(Vector2 delta)
    {
        if (isHero)
        {
            if (HeroManager.Instance.heroPoint[index] != null)
            {
                // Drag x is scaled by -20 and the frame time: a 10-pixel drag at 0.02 s turns the
                // model by -4 degrees.
                HeroManager.Instance.heroPoint[index].transform.Rotate(0, -20 * delta.x * Time.deltaTime, 0, Space.World);
            }
        }
        else
        {
            if (PetManager.Instance.petPoint != null)
            {
                PetManager.Instance.petPoint.transform.Rotate(0, -20 * delta.x * Time.deltaTime, 0, Space.World);
            }
        }
    }

    void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;

        nameLab = transform.Find("Name").GetComponent<UILabel>();
        grid = transform.Find("Grade").GetComponent<UIGrid>();
        for (int i = 0; i < 6; i++)
        {
            starObj[i] = transform.Find("Grade/Star " + i).gameObject;
        }
    }

    public void OnEnable()
    {
        // Subscribing and refreshing at once makes a panel shown again reflect changes made while
        // it was disabled.
        SetUIEvent += SetUI;
        SetUI();
    }

    public void OnDisable()
    {
        SetUIEvent -= SetUI;
    }

    void Start()
    {

    }

    void SetUI()
    {
        // Lets SetUI run before Unity's Awake by filling the child references first.
        if (isAwake == false)
            Awake();
        if (isHero)
        {
            if (HeroManager.Instance.heroPoint[index] != null)
            {
                nameLab.gameObject.SetActive(true);
                Hero hero = HeroManager.Instance.heroPoint[index].hero;
                string addStr = string.Empty;
                // Transcend 0 adds nothing; transcend 2 adds " +2" after the name in the [ABF200]
                // color.
                if (hero.curTranscend > 0)
                {
                    addStr = " +" + hero.curTranscend;
                }
                nameLab.text = string.Concat("Lv.", hero.GetLevel(), " ", LocalizationData.Instance.GetWord(hero.Data.nameCode), "[ABF200]", addStr, "[-]");
                grid.gameObject.SetActive(true);
                // Stars below curGrade are shown and the rest hidden: grade 3 shows Star 0 to Star
                // 2, and a grade above 6 shows all six.
                for (int i = 0; i < 6; i++)
                {
                    if (i < hero.curGrade)
                    {
                        starObj[i].SetActive(true);
                    }
                    else
                    {
                        starObj[i].SetActive(false);
                    }
                }
                grid.Reposition();
            }
            else
            {
                nameLab.gameObject.SetActive(false);
                grid.gameObject.SetActive(false);
            }
        }
        else
        {
            if (PetManager.Instance.petPoint != null)
            {
                nameLab.gameObject.SetActive(true);
                Pet pet = PetManager.Instance.petPoint.pet;
                string addStr = string.Empty;

                if (pet.curTranscend > 0)
                {
                    addStr = " +" + pet.curTranscend;
                }

                nameLab.text = string.Concat("Lv.", pet.GetLevel(), " ", LocalizationData.Instance.GetWord(pet.GetNameCode()), "[ABF200]", addStr, "[-]");

                grid.gameObject.SetActive(true);

                for (int i = 0; i < 6; i++)
                {
                    if (i < pet.curGrade)
                    {
                        starObj[i].SetActive(true);
                    }
                    else
                    {
                        starObj[i].SetActive(false);
                    }
                }

                grid.Reposition();
            }
            else
            {
                nameLab.gameObject.SetActive(false);
                grid.gameObject.SetActive(false);
            }
        }
    }
}
