/*
 * On Awake, finds the children Dungeon1 to Dungeon7 and activates the one for the current dungeon
 * level; level 3 shows Dungeon3.
 */
using UnityEngine;

public class DungeonSelect : MonoBehaviour
{
    GameObject[] dungeonObj = new GameObject[7];

    void Awake()
    {
        for (int i = 0; i < dungeonObj.Length; i++)
        {
            dungeonObj[i] = transform.Find(string.Format("Dungeon{0}", i + 1)).gameObject;
        }

        dungeonObj[GameManager.Instance.dungeonInfo.Level - 1].SetActive(true);
    }
}
