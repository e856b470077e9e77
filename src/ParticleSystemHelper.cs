/*
 * Staggers an effect's pieces. Each time this object is enabled, every ParticleDelayActive beneath
 * it, inactive ones included, is switched off and then back on after its own delayTime. Init
 * passes sort order setup down to the active child ParticleSortLayerChangers.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemHelper : MonoBehaviour {
    public void Init() {
        ParticleSortLayerChanger[] prs = gameObject.GetComponentsInChildren<ParticleSortLayerChanger>();
        for (int i = 0; i < prs.Length; ++i) {
            prs[i].Init();
        }
    }

    public void ShowEffect() {
        gameObject.SetActive(true);
    }

    void OnEnable() {
        // Components on inactive objects are returned here as well.
        ParticleDelayActive[] pdas = gameObject.GetComponentsInChildren<ParticleDelayActive>(true);
        for (int i = 0; i < pdas.Length; ++i) {
            // Each piece gets its own coroutine, so the delays run in parallel and are all
            // measured from the moment of enabling.
            StartCoroutine(C_ShowEffect(pdas[i]));
        }
    }

    IEnumerator C_ShowEffect(ParticleDelayActive pda) {
        pda.gameObject.SetActive(false);
        yield return new WaitForSeconds(pda.delayTime);
        pda.gameObject.SetActive(true);
    }

    void OnDisable() {
        StopAllCoroutines();
    }
}
