/*
 * Marks a spawn point by monster name, drawn as a small blue sphere in the editor.
 */
using UnityEngine;

public class MonsterPoint : MonoBehaviour
{
    public string monsterName = string.Empty;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }
}
