// Equipment.curStrength runs 0..5; at 5 the item can only evolve.
public static class E_EquipmentStrength
{
    public const int ES_MAX = 5;
}
