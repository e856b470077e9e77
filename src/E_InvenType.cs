// Inventories a reward can fill; None is their count.
public enum E_InvenType
{
    HeroList,
    Equipment,
    Pet,
    None,
}
