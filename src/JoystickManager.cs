/*
 * Runs an on-screen virtual joystick that moves the player's hero in town and open-world scenes.
 * Awake caches the sprites and the factor between screen pixels and NGUI units, and Init shows or
 * hides the joystick for the current scene. On press and drag, the touch is converted to NGUI
 * units and measured against the fixed default position, which sets CurDir and IsValid and places
 * the stick. Update calls ApplyMove every frame, which turns CurDir by the camera's yaw and sends
 * a short navmesh move while the stick is valid. Releasing stops the hero and snaps the stick
 * back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class JoystickManager : MonoBehaviour
{
	public static JoystickManager Instance { get; private set; }
	
	UISprite baseSpr;
	UISprite stickSpr;
	Transform stickTran;
	GameObject stickObj;
	Transform colTran;
	
	/// <summary>
	/// NGUI width is fixed, and the height follows the screen's aspect ratio so units stay square.
	/// </summary>
	float nguiWidth = Globals.NGUI_CONTENT_WIDTH;
	float nguiHeight;
	float invRealWidth;
	float invRealHeight;

	#region mobile hero move
	public bool isPressed { get; private set; }
	readonly float MIN_WIDTH = 170, MIN_HEIGHT = 170;
	readonly float MAX_WIDTH = 280, MAX_HEIGHT = 250;
	/// <summary>
	/// Caps on a dragged touch position, in NGUI units, applied before the direction is computed.
	/// </summary>
	readonly float LIMIT_WIDTH = 450, LIMIT_HEIGHT = 420;
	/// <summary>
	/// Largest distance the stick sprite may sit from initPos; CurDir is still taken from the
	/// unclamped offset.
	/// </summary>
	readonly float LIMIT_LENGTH = 120f;
	/// <summary>
	/// Dead zone: offsets of this length or less leave IsValid false, so the hero does not move.
	/// </summary>
	readonly float EPSILON_LENGTH = 20f;
	readonly Vector3 DEFAULT_POS = new Vector3(120f, 120f, 0f);
	readonly Vector3 OPENWORLD_DEFAULT_POS = new Vector3(170f, 170f, 0f);
	/// <summary>
	/// Multiplied by agent speed, this gives the distance of each move target, e.g. speed 5 gives a
	/// point 1 unit ahead.
	/// </summary>
	readonly float MOVE_LENGTH = 0.2f;
	int touchId;
	Vector3 initPos;
	public Vector3 CurDir { get; private set; }
	public bool IsValid { get; private set; }
	public bool IsMoving { get; private set; }
	public bool UseJoyStick { get; private set; }
	#endregion

	void Awake()
	{
		Instance = this;
		
		var parentTran = transform.parent;
		baseSpr = parentTran.Find("Base").GetComponent<UISprite>();
		stickSpr = parentTran.Find("Stick").GetComponent<UISprite>();
		stickTran = stickSpr.transform;
		colTran = parentTran.Find("ColliderZone");
		stickObj = parentTran.gameObject;
		
		// For a 16:9 screen the NGUI height is nguiWidth * 9 / 16.
		nguiHeight = Screen.height * nguiWidth / Screen.width;
		invRealWidth = 1f / Screen.width;
		invRealHeight = 1f / Screen.height;
	}
	bool OnJoystickType
	{
		get
		{
			return (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_2
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv1
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv2
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv3
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv4
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.Lobby_Town_RE
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.guildtown_RE
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_1
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_2
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_3
					|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_4);
		}
	}
	Vector3 DefaultPos
	{
		get
		{
			// openworld_2 places the joystick further from the corner than other scenes.
			if (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_2)
				return OPENWORLD_DEFAULT_POS;
			return DEFAULT_POS;
		}
	}
	/// <summary>
	/// Reads the current scene, so call it after the scene is set; base, stick and collider are all
	/// placed at DefaultPos.
	/// </summary>
	public void Init()
	{
		if (OnJoystickType)
		{
			UseJoyStick = true;
			baseSpr.transform.localPosition = DefaultPos;
			stickSpr.transform.localPosition = DefaultPos;
			colTran.transform.localPosition = DefaultPos;
			baseSpr.enabled = true;
			stickSpr.enabled = true;
			stickObj.SetActive(true);
		}
		else
		{
			UseJoyStick = false;
			stickObj.SetActive(false);
		}
	}
	public void DisableJoystick()
	{
		stickObj.SetActive(false);
	}

	public void OnPress(bool pressed)
	{
		// Set before RenewCurDirAndIsValid, which reads isPressed to decide IsValid.
		isPressed = pressed;

		if(pressed)
		{
			Vector3 pos = UICamera.lastEventPosition;
			ConvertToNGUICoordFromScreenCoord(ref pos);
			// The direction is measured from the fixed default position, not from where the touch
			// began.
			initPos = DefaultPos;

			RenewCurDirAndIsValid(ref pos);
			stickTran.localPosition = pos;
		}
		else
		{
			ApplyStop();
		}
		SetActiveJoystickUI(pressed);
	}

	/// <summary>
	/// Unlike OnPress, this clamps the touch to LIMIT_WIDTH and LIMIT_HEIGHT before using it.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(isPressed)
		{
			Vector3 pos = UICamera.lastEventPosition;
			ConvertToNGUICoordFromScreenCoord(ref pos);
			pos.x = Mathf.Min(pos.x, LIMIT_WIDTH);
			pos.y = Mathf.Min(pos.y, LIMIT_HEIGHT);

			RenewCurDirAndIsValid(ref pos);
			stickTran.localPosition = pos;
		}
	}

	void Update()
	{
		ApplyMove();
	}

	public void ApplyStop()
	{
		IsMoving = false;
		IsValid = false;
		PlayerController controller = GetMainPlayerController();
		controller.playerAi.StopMove();
		GetMainPlayerController().StopMove();
	}
	public void ApplyMove()
	{
		if (IsValid)
		{
			IsMoving = true;
			Vector3 euler = CameraManager.Instance.cachedTran.rotation.eulerAngles;
			// Pitch is dropped so a tilted camera does not tilt the move direction; only the yaw
			// turns the input.
			euler.x = 0;

			// Stick up maps to world forward: with the camera yawed 90 degrees, stick (0,1)
			// becomes world +x.
			Vector3 dir = new Vector3(CurDir.x, 0, CurDir.y);
			dir = Quaternion.Euler(euler) * dir;
			PlayerController myheroController = GetMainPlayerController();
			if(myheroController != null && myheroController.navAgent.enabled)
			{
				Vector3 targetPos = myheroController.cachedTran.position + dir * myheroController.navAgent.speed * MOVE_LENGTH;

				UnityEngine.AI.NavMeshHit hit;
				if (Extensions.IsCurrentScene("Lobby_Town_RE") || Extensions.IsCurrentScene("guildtown_RE"))
				{
					// Navmesh raycast returns false when the straight path to targetPos is
					// unobstructed; only then is the move issued, with hit at the target.
					if (!myheroController.navAgent.Raycast(targetPos, out hit))
						TouchManager.Instance.Click_TownMovable(hit, false);
				}
				else
				{
					if (!myheroController.navAgent.Raycast(targetPos, out hit))
					{
						// Any open-world auto-move or NPC routing is cancelled so manual steering
						// takes over.
						if (NonCreateSingleton<MultiManager>.Instance.openworldAutoMove != OpenWorldAutoMovePoint.None)
							SceneManager.Instance.StopOpenworldNPC();
						if (myheroController.onAutoMove)
							myheroController.StopAutoMove();
						TouchManager.Instance.Click_Moveable(hit, false);
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns null outside town and open-world scenes; ApplyMove checks for that.
	/// </summary>
	PlayerController GetMainPlayerController()
	{
		if (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.Lobby_Town_RE || NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.guildtown_RE)
			return GuildTownInit.Instance.myHeroCont;

		else if (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_2
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv1
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv2
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv3
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv4
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_1
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_2
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_3
			|| NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld00_4)
			return NonCreateSingleton<MultiManager>.Instance.MyHeroCont;

		else
			return null;
	}
	void SetActiveJoystickUI(bool active)
	{
		// Only release does anything: base and stick return to DefaultPos.
		if (!active)
		{
			baseSpr.transform.localPosition = DefaultPos;
			stickTran.localPosition = DefaultPos;
		}
	}
	void ConvertToNGUICoordFromScreenCoord(ref Vector3 pos)
	{
		pos.x *= nguiWidth * invRealWidth;
		pos.y *= nguiHeight * invRealHeight;
	}
	
	/// <summary>
	/// Example: initPos (120,120), touch (240,280) gives diff (120,160), length 200 and CurDir
	/// (0.6,0.8). IsValid is true, and the stick is pulled in to (192,216). A zero diff yields a
	/// zero CurDir.
	/// </summary>
	void RenewCurDirAndIsValid(ref Vector3 pos)
	{
		Vector3 diff = pos - initPos;
		float magnitude = diff.magnitude;
		CurDir = diff.normalized;
		IsValid = isPressed && magnitude > EPSILON_LENGTH;
		if (magnitude > LIMIT_LENGTH)
			pos = initPos + (CurDir * LIMIT_LENGTH);
	}
}
