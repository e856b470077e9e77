/*
 * Shows only the child whose position equals the static index and hides the rest, so an index
 * outside the child range hides them all. Init also resets the world boss damage total.
 */
using UnityEngine;

public class MonsterGroupType : NonCreateSingleton<MonsterGroupType>
{
    public static int index = 0;

    public void Init()
    {
        NonCreateSingleton<GameManager>.Instance.totalWorldbossDamage = 0f;

        for (int i = 0, size = this.transform.childCount; i < size; i++)
        {
            if (index != i)
            {
                this.transform.GetChild(i).gameObject.SetActive(false);
                continue;
            }

            this.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
