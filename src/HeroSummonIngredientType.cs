/*
 * Summon ingredients Rebirth 0 and Lotto 1, matching CombiTab's values.
 */
using UnityEngine;




public enum HeroSummonIngredientType
{
    Rebirth = 0,
    Lotto = 1,
}
