/*
 * Sets up the stage select scene for the current stage's difficulty and for whatever flow is
 * waiting. Awake swaps in the lightmaps, the cloud material colours and the active one of three
 * light objects for Normal, Hard or Hell. It then caches the ten Stage children and, depending on
 * Globals, plays a pending sky cutscene, shows the tutorial, or activates only the child that
 * matches the current step. The three context-menu methods apply one difficulty's lightmaps on
 * demand in the editor.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneData
{
    /// <summary>
    /// Stage number starting at 1. Zero selects the standalone CutScene child instead of a stage
    /// object.
    /// </summary>
    public int stageNumber;
    /// <summary>
    /// Passed to the stage's CutSceneManager.PlayCutScene.
    /// </summary>
    public int cutSceneIndex;
}

public class StageSelect : MonoBehaviour
{
    public static StageSelect Instance = null;

    public GameObject cutSceneObj;
    /// <summary>
    /// Indexed by Globals.curCutSceneIndex when a diary sky cutscene is pending.
    /// </summary>
    public CutSceneData[] cutSceneDataList;
    /// <summary>
    /// One texture per lightmap slot, and the array order becomes the order of
    /// LightmapSettings.lightmaps.
    /// </summary>
    public Texture2D[] normalLightmapTex;
    public Texture2D[] hardLightmapTex;
    public Texture2D[] hellLightmapTex;
    /// <summary>
    /// Awake and SetNormalLightMap recolour elements 0 and 1 for each difficulty.
    /// </summary>
    public Material[] cloud;
    /// <summary>
    /// One light object per difficulty: element 0 for normal, 1 for hard, 2 for hell. The
    /// difficulty setup leaves only the matching one active.
    /// </summary>
    public GameObject[] realLight;
    

    /// <summary>
    /// If the array is empty, the assignment is skipped and the scene's current lightmaps stay as
    /// they are.
    /// </summary>
    [ContextMenu("노멀")]
    public void NormalLightMap()
    {
        if (normalLightmapTex != null)
        {
            LightmapData[] lightmap = new LightmapData[normalLightmapTex.Length];

            for (int i = 0; i < lightmap.Length; ++i)
            {
                lightmap[i] = new LightmapData();
                lightmap[i].lightmapColor = normalLightmapTex[i];
            }

            if (lightmap.Length > 0)
                LightmapSettings.lightmaps = lightmap;

            
        }
    }

    [ContextMenu("하드")]
    public void HardLightMap()
    {
        if (hardLightmapTex != null)
        {
            LightmapData[] lightmap = new LightmapData[hardLightmapTex.Length];

            for (int i = 0; i < lightmap.Length; ++i)
            {
                lightmap[i] = new LightmapData();
                lightmap[i].lightmapColor = hardLightmapTex[i];
            }

            if (lightmap.Length > 0)
                LightmapSettings.lightmaps = lightmap;

           
        }
    }

    [ContextMenu("헬")]
    public void HellLightMap()
    {
        if (hellLightmapTex != null)
        {
            LightmapData[] lightmap = new LightmapData[hellLightmapTex.Length];

            for (int i = 0; i < lightmap.Length; ++i)
            {
                lightmap[i] = new LightmapData();
                lightmap[i].lightmapColor = hellLightmapTex[i];
            }

            if (lightmap.Length > 0)
                LightmapSettings.lightmaps = lightmap;

            
        }
    }

    /// <summary>
    /// Clears the static instance and drops the texture, material and light references along with
    /// this object.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        normalLightmapTex = null;
        hardLightmapTex = null;
        hellLightmapTex = null;
        cloud = null;
        realLight = null;
    }
    /// <summary>
    /// Filled in Awake: slot i holds the child named Stage(i+1).
    /// </summary>
    public GameObject[] stageObj = new GameObject[10];

    void Awake()
    {
        Instance = this;

        // Hard and Hell use the same cloud colours and differ only in lightmaps and in which light
        // is active.
        if(GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
        {
            SetNormalLightMap();
        }
        else if (GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Hard)
        {
            if (hardLightmapTex != null)
            {
                LightmapData[] lightmap = new LightmapData[hardLightmapTex.Length];

                for (int i = 0; i < lightmap.Length; ++i)
                {
                    lightmap[i] = new LightmapData();
                    lightmap[i].lightmapColor = hardLightmapTex[i];
                }

                if (lightmap.Length > 0)
                    LightmapSettings.lightmaps = lightmap;
            }

            if (cloud != null && cloud.Length > 0)
            {
                cloud[0].SetColor("_Color", new Color32(208, 194, 194, 255));
                cloud[0].SetColor("_EmissionColor", new Color(0.0073529482f, 0.006650093f, 0.006650093f, 1));
                cloud[1].SetColor("_Color", new Color32(146, 146, 146, 255));
                cloud[1].SetColor("_EmissionColor", new Color(0.125f, 0.1020221f, 0.1020221f, 1));
            }

            if (realLight != null && realLight.Length > 0)
            {
                realLight[0].SetActive(false);
                realLight[1].SetActive(true);
                realLight[2].SetActive(false);
            }
        }
        else if (GameManager.Instance.stage.balance == Script.Data.Enum.BalanceType.Hell)
        {
            if (hellLightmapTex != null)
            {
                LightmapData[] lightmap = new LightmapData[hellLightmapTex.Length];

                for (int i = 0; i < lightmap.Length; ++i)
                {
                    lightmap[i] = new LightmapData();
                    lightmap[i].lightmapColor = hellLightmapTex[i];
                }

                if (lightmap.Length > 0)
                    LightmapSettings.lightmaps = lightmap;
            }

            if (cloud != null && cloud.Length > 0)
            {
                cloud[0].SetColor("_Color", new Color32(208, 194, 194, 255));
                cloud[0].SetColor("_EmissionColor", new Color(0.0073529482f, 0.006650093f, 0.006650093f, 1));
                cloud[1].SetColor("_Color", new Color32(146, 146, 146, 255));
                cloud[1].SetColor("_EmissionColor", new Color(0.125f, 0.1020221f, 0.1020221f, 1));
            }

            if (realLight != null && realLight.Length > 0)
            {
                realLight[0].SetActive(false);
                realLight[1].SetActive(false);
                realLight[2].SetActive(true);
            }
        }

        // Stage1 through Stage10 must all exist as direct children, or .gameObject on a null Find
        // result throws.
        for (int i = 0; i < 10; ++i)
        {
            stageObj[i] = transform.Find(string.Format("Stage{0}", i + 1)).gameObject;
        }

        cutSceneObj = transform.Find("CutScene").gameObject;

        // A pending sky cutscene plays the mapped entry when the diary flag is set and the index
        // is in range; otherwise it shows the generic CutScene child. Both flags are then reset,
        // so it runs only once.
        if (Globals.isSkyCutScene)
        {
            if (Globals.skyCutSceneIsDiary && Globals.curCutSceneIndex < cutSceneDataList.Length)
            {
                PlayCutScene(cutSceneDataList[Globals.curCutSceneIndex]);
            }
            else
                transform.Find("CutScene").gameObject.SetActive(true);

            Globals.isSkyCutScene = false;
            Globals.curCutSceneIndex = 0;
        }
        else if (Globals.isIngameTutorial)
        {
            transform.Find("tutorial").gameObject.SetActive(true);
        }
        else
        {
            int childCount = transform.childCount;

            // GetStepNum counts from 1, so step 3 selects child 2, and a step of 0 gives -1, which
            // is mapped to 9.
            int stageNumber = GameManager.Instance.stage.GetStepNum() - 1;
            if (stageNumber == -1)
                stageNumber = 9;

            if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
            {
                transform.Find("Tutorial").gameObject.SetActive(true);
            }
            else
            {
                // The loop goes over all children in hierarchy order, not stageObj. Every child
                // except the selected one is turned off, including ones that are not stages.
                for (int i = 0; i < childCount; ++i)
                {
                    if (stageNumber != i)
                        transform.GetChild(i).gameObject.SetActive(false);
                    else
                        transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }

    void SetNormalLightMap()
    {
        if (normalLightmapTex != null)
        {
            LightmapData[] lightmap = new LightmapData[normalLightmapTex.Length];

            for (int i = 0; i < lightmap.Length; ++i)
            {
                lightmap[i] = new LightmapData();
                lightmap[i].lightmapColor = normalLightmapTex[i];
            }

            if (lightmap.Length > 0)
                LightmapSettings.lightmaps = lightmap;
        }

        if(cloud != null && cloud.Length > 0)
        {
            cloud[0].SetColor("_Color", new Color32(255, 255, 255, 255));
            cloud[0].SetColor("_EmissionColor", new Color(0.489f, 0.527f, 0.59f, 1));
            cloud[1].SetColor("_Color", new Color32(255, 255, 255, 255));
            cloud[1].SetColor("_EmissionColor", new Color(0.319f, 0.363f, 0.45f, 1));
        }

        if(realLight != null && realLight.Length > 0)
        {
            realLight[0].SetActive(true);
            realLight[1].SetActive(false);
            realLight[2].SetActive(false);
        }
    }

    /// <summary>
    /// During the Adventure_Mode_2 UI tutorial this shows the Tutorial child; otherwise it shows
    /// the first stage object.
    /// </summary>
    public void SetObjForSkyCutScene()
    {
        if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
        {
            transform.Find("Tutorial").gameObject.SetActive(true);
        }
        else
        {
            Instance.stageObj[0].SetActive(true);
        }
    }

    /// <summary>
    /// Under the stage's child named "0", keeps the child that holds a CutSceneManager, the last
    /// one if several do, and turns off all the others. It then shows the stage with normal
    /// lighting, closes the loading UI and starts the cutscene.
    /// </summary>
    void PlayCutScene(CutSceneData csd)
    {
        if(csd.stageNumber == 0)
        {
            transform.Find("CutScene").gameObject.SetActive(true);
        }
        else
        {
            Transform stageObj = this.stageObj[csd.stageNumber - 1].transform;

            Transform child = null;
            CutSceneManager csm = null;

            Transform nestedCutScene = stageObj.Find("0");
            for (int i = 0; i < nestedCutScene.childCount; ++i)
            {
                child = nestedCutScene.GetChild(i);
                if (child.GetComponent<CutSceneManager>() != null)
                {
                    csm = child.GetComponent<CutSceneManager>();
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }

            stageObj.gameObject.SetActive(true);

            SetNormalLightMap();

            // Without a CutSceneManager the stage is still shown, but no cutscene starts and the
            // loading UI stays open.
            if (csm == null)
                return;

            LoadingUIManager.Instance.DestoryUI();
            csm.PlayCutScene(csd.cutSceneIndex);
        }
    }
}
