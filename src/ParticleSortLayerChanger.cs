/*
 * Sets the sortingOrder of every particle renderer on this object and its children to sortLayer
 * when Init is called.
 */
using UnityEngine;

public class ParticleSortLayerChanger : MonoBehaviour {
    public int sortLayer;

    public void Init() {
        
        ParticleSystemRenderer pr = GetComponent<ParticleSystemRenderer>();
        if (pr != null) {
            pr.sortingOrder = sortLayer;
        }

        // This search also returns this object's own renderer, and by default it skips inactive
        // children.
        ParticleSystemRenderer[] prs = gameObject.GetComponentsInChildren<ParticleSystemRenderer>();
        for (int i = 0; i < prs.Length; ++i) {
            prs[i].sortingOrder = sortLayer;
        }
    }
}
