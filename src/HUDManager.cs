/*
 * Converts positions between screen pixels and NGUI's fixed-width UI space, and spawns pooled HUD,
 * town HUD and damage-font objects as children of this manager. Awake caches the transform, the
 * widget and the scale factors, and the conversion methods depend on those cached values. Each
 * pool must be created before its spawn method is used. AwakeHUD and AwakeDamageFont create their
 * pools, and the town pool is created lazily on first spawn. RemoveHUD and SetActiveHUD act on
 * every child, whichever prefab it came from.
 */
using UnityEngine;

/// <summary>
/// HUD 를 관리하는 매니져를 생성 및 관리,파괴를 책임진다. 
/// </summary>
public class HUDManager : MonoBehaviour {
	
	/// <summary>
	/// 본인의 인스턴스 
	/// </summary>
	private static HUDManager _instance;
	
	/// <summary>
	/// 캐시
	/// </summary>
	private Transform cachedTran;
	private UIWidget cachedWid;
	
	private float nguiwidth = Globals.NGUI_CONTENT_WIDTH;
	public float NGUIWidth
    {
		get
		{
			return nguiwidth;
		}
    }
	public float HalfNGUIWidth {
		get
        {
			return nguiwidth * 0.5f;
        }
    }
	
	private float nguiHeight;
	public float NGUIHeight {
		get
        {
			return nguiHeight;
        }
    }
	public float HalfNGUIHeight {
		get
        {
			return nguiHeight * 0.5f;
        }
    }
	
	/// <summary>
	/// 리사이징시 필요한 배율 연산
	/// </summary>
	private float invRealWidth;
	private float invRealHeight;
	
	
	/// <summary>
	/// 프리팹 변수 
	/// </summary>
	private GameObject hudPrefab;
	private GameObject townHudPrefab;
	
	public static bool Isinstance {
		get {
			return _instance != null;
		}
	}
	public static HUDManager instance {
		get {
			// When Awake has not run yet, this falls back to a scene search and keeps the found
			// object across scene loads.
			if(_instance == null)
            {
				GameObject go = UIBase.UIROOT;
				_instance = FindObjectOfType(typeof(HUDManager)) as HUDManager;
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	void Awake() {
		_instance = this;
		
		cachedTran = base.transform;
		cachedWid = GetComponent<UIWidget>();
		
		// Height keeps the screen aspect at the fixed NGUI width. For example, a width of 1280 on
		// a 1920x1080 screen gives 1080*1280/1920 = 720.
		nguiHeight = (float)Screen.height * nguiwidth / (float)Screen.width;		
		invRealWidth = 1f / (float)Screen.width;
		invRealHeight = 1f / (float)Screen.height;
	}
	
	/// <summary>
	/// 파괴 될때 본인 인스턴스를 null 처리.
	/// </summary>
	void OnDestroy() {
		// Clearing the field makes Isinstance report false once this object is gone.
		_instance = null;
	}
	
	
	/// <summary>
	/// alpha 값을 이용해서 on off 합니다.
	/// </summary>
	public void SetActiveHUDManager(bool active)
    {
		// This hides the manager through its alpha rather than deactivating it, so the GameObject
		// stays active.
		cachedWid.alpha = active == true ? 1f : 0f;
	}
	
	public void ChangeResolvedPos(ref Vector3 pos)
    {
		// This scales screen pixels into NGUI units. With a width of 1280 on a 1920x1080 screen,
		// (960,540) becomes (640,360).
		pos.x *= nguiwidth * invRealWidth;
		pos.y *= nguiHeight * invRealHeight;
	}

    public Vector2 ChangeResolvedPos(UITutorialAnchorType anchor, Vector2 posOfCenter)    // 튜토리얼 말풍선 위치값을 NGUI 값에 맞춤
    {
        // The x value is measured from the horizontal centre, and the int cast truncates it.
        int x = (int)(HalfNGUIWidth + posOfCenter.x);
        int y = 0;
        // Top sits 50 units below the top edge and Bottom 50 units above the bottom. Any other
        // anchor leaves y at 0. Example: Top with a height of 720 and posOfCenter.y -20 gives y
        // 650, which maps to 975 on a 1080-pixel screen.
        switch (anchor)
        {
            case UITutorialAnchorType.Top:
                y = (int)(NGUIHeight - 50 + posOfCenter.y);
                break;
            case UITutorialAnchorType.Center:
                y = (int)(HalfNGUIHeight + posOfCenter.y);
                break;
            case UITutorialAnchorType.Bottom:
                y = (int)(50 + posOfCenter.y);
                break;
        }

        Vector2 vector = Vector2.zero;
        // This converts back from NGUI units to screen pixels.
        vector.x = (x * Screen.width) / NGUIWidth;
        vector.y = (y * Screen.height) / NGUIHeight;

        return vector;
    }

    public Vector3 ChangeInverseResolvedPos(Vector3 pos)    // NGUI 좌표를 화면 좌표계로 바꿈
    {
        // The z value is dropped, so the result always has z 0.
        Vector3 vector = Vector3.zero;
        vector.x = (pos.x * Screen.width) / NGUIWidth;
        vector.y = (pos.y * Screen.height) / NGUIHeight;

        return vector;
    }
	
	public void ChangeResolvedPosForName(ref Vector3 pos)
    {
		pos.x *= nguiwidth * invRealWidth;
		pos.y *= nguiHeight * invRealHeight;
		
		// After scaling, the origin is moved to the centre and raised 30 units. With the numbers
		// above, (960,540) ends up at (0,30).
		pos.x -= nguiwidth / 2f;
		pos.y -= (nguiHeight / 2f) - 30f;
	}
	
	#region generalHUD
	
	public void AwakeHUD()
    {
		hudPrefab = UIBase.GetUIPrefab("HUD", true);
		// InstantiateHUD depends on this pool and prefab being set first.
		hudPrefab.CreatePool(25);
	}
	
	/// <summary>
	/// HUD 프리팹을 인스턴스해 자식으로 붙임.
	/// </summary>
	public Transform InstantiateHUD()
    {
		Transform tran = hudPrefab.Spawn(cachedTran).transform;
		tran.localScale = Vector3.one;
		return tran;
	}
	#endregion
	
	#region TownHUD
	
	private bool initTownHud;
	private void InitTownHUD()
    {
		// The guard makes the prefab lookup and pool setup run once. A pool is only created when
		// fewer than 15 objects are already pooled.
		if(initTownHud) { return; }
		initTownHud = true;
		
		townHudPrefab = UIBase.GetUIPrefab("TownHUD", true);
		if(townHudPrefab.CountPooled() < 15)
        {
			townHudPrefab.CreatePool(15);
		}
	}
	
	/// <summary>
	/// 마을 HUD 프리팹을 인스턴스해 자식으로 붙임.
	/// </summary>
	public Transform InstantiateTownHUD()
    {
		InitTownHUD();
		
		Transform tran = townHudPrefab.Spawn(cachedTran).transform;
		tran.localScale = Vector3.one;
		return tran;
	}
	
	#endregion
	
	public HUDController curTargetHUD;
		
	public void RemoveHUD()
    {
		// The loop walks the children from last to first. If recycling detaches a child, the lower
		// indices still point at children not yet visited.
		for(int i = 0, max = transform.childCount; i < max; i++)
        {
			cachedTran.GetChild(max - (i +1)).gameObject.Recycle();

        }
    }
	
	public void SetActiveHUD(bool active)
    {
		// SetActive leaves children attached, so forward indexing stays valid here.
		for(int i = 0; i < transform.childCount ; i++)
        {
			cachedTran.GetChild(i).gameObject.SetActive(active);
        }
    }
	
	private GameObject fontPrefab;
	private readonly Vector3 DAMAGE_FONT_OFFSET = new Vector3(10f, 50, 0);
	public void AwakeDamageFont()
    {
		fontPrefab = UIBase.GetUIPrefab("DamageFont", true);
		// InstantiateDamageFont needs this prefab to be loaded first.
		fontPrefab.CreatePool(1);
	}
	
	/// <summary>
	/// 데미지 폰트 인스턴스화.
	/// </summary>
	public void InstantiateDamageFont(float damage, Transform hudTran, DamageFontType type, DamageType DamageType)
    {
		Transform tran = fontPrefab.Spawn(hudTran, DAMAGE_FONT_OFFSET).transform;
		// The font is spawned using hudTran and the offset, then reparented under this manager.
		// Its later scale and movement follow this transform, not the HUD's.
		tran.parent = cachedTran;
		tran.localScale = Globals.DAMAGE_FONT_SCALE;

		DamageFont f = tran.GetComponent<DamageFont>();
		
		f.ShowFont(damage, type, DamageType);
	}
}
