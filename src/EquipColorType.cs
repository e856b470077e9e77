/*
 * Equipment color modes; BaseColor aliases Color, so both are value 0.
 */
using UnityEngine;

public enum EquipColorType
{
    Color,
    RandomBetweenColor,
    BaseColor = Color,
}
