/*
 * Shows a number in the label on this object and stores the unit type and encyclopedia flag given
 * to Init.
 */
using UnityEngine;
using Script.Data.Enum;

public class StatScrollHelper : MonoBehaviour
{
    private bool isAwake = false;

    UILabel numberLab;
    int number;
    E_UnitIconType UnitType;
    bool isEncyclopedia;

    private void Awake()
    {
        if (isAwake) return;

        isAwake = true;
        numberLab = transform.GetComponent<UILabel>();
    }

    public void Init(int index, E_UnitIconType uniType, bool isEncy)
    {
        // Init can run before Awake, so it calls Awake itself, and the guard keeps the label
        // lookup to a single run.
        if (isAwake == false) Awake();

        number = index;
        UnitType = uniType;
        isEncyclopedia = isEncy;
        numberLab.text = number.ToString();
    }
}
