/*
 * Caches one EffectSetup prefab per effect name, loaded on first request from the effect asset
 * bundle and optionally given a pool, and clears that cache whenever a scene finishes loading.
 * Callers play an effect at a transform or a position, either at once or after a delay that runs
 * as a coroutine on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : NonCreateSingleton<EffectManager>
{
    /// <summary>
    /// Keyed by effect name; an entry stays until the next scene load, so later calls reuse the
    /// same setup without loading or pooling again.
    /// </summary>
    Dictionary<string, EffectSetup> effectDic = new Dictionary<string, EffectSetup>();

    void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // After this clear, the next request for a name reloads the asset and, when pooling is
        // asked for, builds a new pool in the new scene.
        effectDic.Clear();
    }

    public EffectSetup PlayEffect(string effectName, int initCount = 2, bool isPool = true)
    {
        if (!effectDic.ContainsKey(effectName))
        {
            EffectSetup temp = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("effect.unity3d", effectName).GetComponent<EffectSetup>();
            if (isPool)
            {
                // initCount and isPool only matter on the first request for a name; later calls
                // for that name ignore them.
                temp.CreatePool(initCount);
            }
            effectDic.Add(effectName, temp);
        }
		
		return effectDic [effectName];
    }

    public void InstantiateEffect(string effectName, Transform tran, float delay = 0f, int initCount = 2)
    {
        StartCoroutine(WaitInstantiateEffect(effectName, tran, delay, initCount));
    }

    public void InstantiateEffect(string effectName, Vector3 pos, float delay = 0f, int initCount = 2)
    {
        StartCoroutine(WaitInstantiateEffect(effectName, pos, delay, initCount));
    }

    IEnumerator WaitInstantiateEffect(string effectName, Transform tran, float delay, int initCount)
    {
        yield return new WaitForSeconds(delay);

        PlayEffect(effectName, initCount).PlayEffect(tran);
    }

    IEnumerator WaitInstantiateEffect(string effectName, Vector3 pos, float delay, int initCount)
    {
        yield return new WaitForSeconds(delay);

        PlayEffect(effectName, initCount).PlayEffect(pos);
    }


	/// <summary>
	/// 연속 플레이가 갸능한 팡션 만들기
	/// </summary>
	public void CreateEffect(string _effectName, Vector3 _pos) 
	{
		PlayEffect(_effectName).PlayEffect(_pos);
	}
}
