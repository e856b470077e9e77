/*
 * Holds label-to-string-id pairs and variable string ids set in the inspector. Localize applies
 * the first realCount ids to their labels, and GetWord looks up one variable word on demand.
 */
using UnityEngine;

[System.Serializable]
public class LocalizeHelper : MonoBehaviour
{
    public int count;
    public int realCount;
    public string[] commentStr;
    public UILabel[] localLab;
    public int[] localIndex;

    public int varCount;
    public int realVarCount;
    public string[] varCommentStr;
    public int[] varLocalIndex;

    public void Localize()
    {
        for (int i = 0; i < realCount; i++)
        {
            // Null label slots are skipped, and both localLab and localIndex must hold at least
            // realCount entries.
            if (localLab[i] != null)
                localLab[i].Localize(localIndex[i]);
        }
    }

    public string GetWord(int index)
    {
        // An index past the end gives an empty string instead of throwing; negative indices are
        // not checked.
        if (index < varLocalIndex.Length)
            return LocalizationData.Instance.GetWord(varLocalIndex[index]);
        else
            return string.Empty;
    }
}
