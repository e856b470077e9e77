/*
 * Drives one scene camera that follows a target Transform. Callers set goal values for offset,
 * rotation (Euler angles) and distance, and LateUpdate eases the current values toward them each
 * frame and places the camera behind the target. Scripted moves (stage start, eased rotations,
 * battle zone turns, elite boss cutscene) and short effects (shakes, zooms, orbiting) run as
 * coroutines that write the transform themselves. While they run, flags such as onCameraEffect,
 * onEliteCutscene, onComboEffect and the update lock keep LateUpdate from moving the camera.
 * Before an effect, the goal values and target are saved, and StopCameraEffect, which the effect
 * coroutines call when they end, puts them back through ResetCamera.
 */
using UnityEngine;
using System;
using System.Collections;
using Klak.Motion;
using UnityStandardAssets.ImageEffects;
using Script.Data.Enum;

// 이 카메라가 불리기 전에 카메라를 사용하는 스크립트들이 불러진다.
public class CameraManager : MonoBehaviour {

	#region -Properties
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other scripts reach the camera through this static
	/// reference.
	/// </summary>
	public static CameraManager		Instance	{ get; set; }

	/// <summary>
	/// The transform the camera follows; when it is null, LateUpdate does no positioning. SetTarget
	/// changes it unless the target is fixed, but the Center effect assigns it directly.
	/// </summary>
	public Transform				targetTran	{ get; private set; }
	public Transform				cachedTran	{ get; private set; }
	public Camera					cachedCam	{ get; private set; }

	/// <summary>
	/// Goal values: offset is applied in the camera's own axes, rotation is Euler angles in
	/// degrees, and distance is how far the camera sits back from the look point.
	/// </summary>
	public Vector3					offset;
	public Vector3					rotation;
	public float					distance;

	/// <summary>
	/// Values actually shown on screen. LateUpdate moves them toward the goal fields each frame,
	/// and ResetCamera copies the goals in to skip the easing.
	/// </summary>
	Vector3							curOffset		= Vector3.zero;
	Vector3							curRotation		= Vector3.zero;
	float							curDistance;

	/// <summary>
	/// Guards Awake so its setup runs once even if Awake is called again.
	/// </summary>
	bool							awake			= false;

	bool							fixTargetTran	= false;
	/// <summary>
	/// When true, LateUpdate leaves the camera alone; C_CameraRotation holds it for the whole of
	/// its move.
	/// </summary>
	bool							cameraUpdateLock	= false;

	/// <summary>
	/// One culling distance per Unity layer (Unity has 32 layers); entries left at 0 use the
	/// camera's far clip plane.
	/// </summary>
	private float[] layerDist = new float[32];

	#region 레이어별 컬링 거리 상수 등록
	// 스테이지 입장 카메라 연출
	// NOTE: 값을 변경하지 마시오.
	public static readonly float STAGE_START_EVENT_DISTANCE_OFFSET = 3f;
	/// <summary>
	/// Subtracted from rotation, so the stage start event adds 10 degrees to yaw.
	/// </summary>
	public static readonly Vector3 STAGE_START_EVENT_ROTATION_OFFSET = new Vector3(0, -10, 0);
	public static readonly float STAGE_START_EVENT_DURATION = 0.7f;

	/// <summary>
	/// Written into layerDist in Awake and drawn as frustums by OnDrawGizmos.
	/// </summary>
	private const float NEAR_LAYER_DISTANCE = 60f;     // 가까운 카메라 컬링 거리
	private const float MIDDLE_LAYER_DISTANCE = 80f;     // 중간 카메라 컬링 거리
	private const float FAR_LAYER_DISTANCE = 100f;    // 먼 카메라 컬링 거리


	#endregion

	#region 카메라 관련 변수 정의
	/// <summary>
	/// Per-frame lerp factor in LateUpdate; at 1, curOffset jumps straight to offset every frame.
	/// </summary>
	private const float				OFFSET_CHANGE_SPEED			= 1f;

	/// <summary>
	/// Per-frame lerp factor for rotation. It is not const because RookAtBattleZone drops it to
	/// 0.005 and C_BattleZoneOut sets it back to 0.5.
	/// </summary>
	private float ROTATE_CHANGE_SPEED = 0.5f;

	/// <summary>
	/// Per-frame lerp factor for distance: with 0.5, a gap of 4 shrinks to 2, then to 1, then to
	/// 0.5 on later frames.
	/// </summary>
	private const float				DISTANCE_CHANGE_SPEED		= 0.5f;

	/// <summary>
	/// Speed passed to ETween.Step when LateUpdate (outside open world) and C_CameraRotation ease
	/// the position; SetCameraLerpSpeed changes it.
	/// </summary>
	private float cameraLerpSpeed = 5f;
	#endregion

	#region CAMERA_SKILL 관련 변수 정의
	private const float				CAMERA_DISTANCE_OFFSET		= 6f;
	/// <summary>
	/// Per-frame lerp factor the effect coroutines use to pull the camera toward its computed spot.
	/// It is also the cycle length in seconds of the combo effect.
	/// </summary>
	private const float				CAMERA_SKILL_LERP_SPEED		= 0.2f;

	#endregion

	#region Elite 카메라 관련
	/// <summary>
	/// Elite boss cutscene path: the elevation angle in degrees, the distance from the boss and the
	/// look-point height each go from START to END over DURATION seconds.
	/// </summary>
	readonly float					ELITE_BOSS_CUTSCENE_START_ANGLE		= 30f;
	readonly float					ELITE_BOSS_CUTSCENE_END_ANGLE		= 20f;
	readonly float					ELITE_BOSS_CUTSCENE_START_DISTANCE	= 8f;
	readonly float					ELITE_BOSS_CUTSCENE_END_DISTANCE	= 6f;
	readonly float					ELITE_BOSS_CUTSCENE_DURATION		= 1f;
	readonly float					ELITE_BOSS_CUTSCENE_START_ANCHOR	= 3f;
	readonly float					ELITE_BOSS_CUTSCENE_END_ANCHOR		= 2f;
	#endregion

	#endregion

	#region -MonoBehaviour
	public void SetCameraLerpSpeed(float speed) {
		cameraLerpSpeed = speed;
	}

	/// <summary>
	/// Clears the static reference so callers cannot reach a destroyed camera through it.
	/// </summary>
	private void OnDestroy() {
		Instance = null;
	}

	void Awake() {
		//자기 자신이 이미 초기화가 되어 있다면 리턴.
		//CameraManager를 필요로 하는 오브젝트는 활성/비활성화 될 수 있다. (OR GUI)
		//그럴때마다 Awake가 반복적으로 불리지 않도록 예외처리한다.
		if (awake)
			return;
		// Set before the rest of the setup runs, so a repeated call returns at the guard above.
		awake = true;

		Instance = this;
		cachedTran = transform;
		// Instance and the cached references must be ready here, before other scripts' methods use
		// this camera.
		cachedCam = cachedTran.GetComponent<Camera>();

		// Finds the focus camera and the image effect components; later effect toggles depend on
		// these references.
		Awake_Focus();
		Awake_ScreenEffect();

		#region 레이어별 컬링 등록
		// Each index comes from Globals; the character layer uses the middle distance.
		layerDist[Globals.CameraDistanceCull.NEAR_LAYER_INDEX] = NEAR_LAYER_DISTANCE;
		layerDist[Globals.CameraDistanceCull.MIDDLE_LAYER_INDEX] = MIDDLE_LAYER_DISTANCE;
		layerDist[Globals.CameraDistanceCull.FAR_LAYER_INDEX] = FAR_LAYER_DISTANCE;
		layerDist[Globals.CameraDistanceCull.CHARACTERS_LAYER_INDEX] = MIDDLE_LAYER_DISTANCE;

		// Handing the filled array to the camera makes the layers set above cull beyond these
		// distances rather than at the far clip plane.
		cachedCam.layerCullDistances = layerDist;
		#endregion
	}

	/// <summary>
	/// Runs after Update and after coroutines that yielded null resume on a frame, so this follow
	/// step sets the final pose for the frame unless one of the flags below leaves the camera to a
	/// coroutine.
	/// </summary>
	void LateUpdate() {
		// Effects, the elite cutscene and the combo effect place the camera themselves; moving it
		// here as well would fight them.
		if (onCameraEffect || onEliteCutscene || onComboEffect)
			return;

		// 카메라 고정 코드. offset, distance, rotate 고정
		if (cameraUpdateLock)
			return;

		#region 오프셋, 거리, 회전 카메라 조정
		if (targetTran != null)
		{
			// Each value closes a fixed fraction of its remaining gap per frame. With
			// ROTATE_CHANGE_SPEED at 0.5 and 90 degrees left, the camera turns 45, then 22.5, then
			// 11.25 degrees.
			curOffset = Vector3.Lerp(curOffset, offset, OFFSET_CHANGE_SPEED);
			// The offset is turned by the camera's current rotation, so an offset of (0,2,0)
			// raises the look point along the camera's up axis, not world up.
			Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(curOffset);

			// The quaternion lerp takes the short way round. curRotation is read back from the
			// result so the next frame starts from it.
			Quaternion rot = Quaternion.Lerp(Quaternion.Euler(curRotation), Quaternion.Euler(rotation), ROTATE_CHANGE_SPEED);
			cachedTran.rotation = rot;
			curRotation = rot.eulerAngles;
			// Points from the look point back toward the camera, opposite to its view direction.
			Vector3 dir = rot * -Vector3.forward;
			// cameraDistance is added to the goal; its getter returns 0 in both branches.
			curDistance = Mathf.Lerp(curDistance, distance + cameraDistance, DISTANCE_CHANGE_SPEED);
				 
			// In open world the camera is placed exactly; other game types ease it with
			// ETween.Step, so it trails the target slightly.
			if (Extensions.InGameType == E_InGameType.OpenWorld)
				cachedTran.position = targetPos + dir * curDistance;
			else
				cachedTran.position = ETween.Step(cachedTran.position, targetPos + dir * curDistance, cameraLerpSpeed);
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Copies the goal values into the current values so LateUpdate has nothing left to ease. With
	/// useBefore, the values saved before an effect become both goal and current. With instantly
	/// and a non-null target, the camera is also placed at once; otherwise LateUpdate places it on
	/// its next run.
	/// </summary>
	public void ResetCamera(bool useBefore = false, bool instantly = true) {
		curOffset = offset;

		if (useBefore) {
			curRotation = rotation = beforeRotation;
			curDistance = distance = beforeDistance;
			curOffset = offset = beforeOffset;
		} else {
			curRotation = rotation;
			curDistance = distance;
			curOffset = offset;
		}
		if (instantly && targetTran != null) {
			// Position is computed before rotation is set, so GetDestCameraPos turns the offset by
			// the rotation the camera had before this call.
			cachedTran.position = GetDestCameraPos();
			cachedTran.rotation = GetDestCameraRot();
		} else {
		}
	}

	/// <summary>
	/// 카메라 트랜스폼(위치, 방향) 변경
	/// </summary>
	/// <param name="t">변경할 트랜스폼</param>
	public void TransformCamera(Transform t) {
		// LateUpdate overwrites this pose on its next run unless the update lock, an effect or the
		// elite cutscene stops it.
		cachedTran.position = t.position;
		cachedTran.rotation = t.rotation;
	}

	/// <summary>
	/// Snaps the camera to its goal pose without touching curOffset, curRotation or curDistance;
	/// targetTran must not be null.
	/// </summary>
	public void RenewCamera() {
		cachedTran.position = GetDestCameraPos();
		cachedTran.rotation = GetDestCameraRot();
	}

	/// <summary>
	/// Goal position with no easing: the target's position plus the offset in camera axes, then
	/// distance back along the goal rotation.
	/// </summary>
	Vector3 GetDestCameraPos() {
		Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

		Quaternion rot = Quaternion.Euler(rotation);
		Vector3 dir = rot * -Vector3.forward;
		return targetPos + dir * distance;
	}

	Quaternion GetDestCameraRot() {
		return Quaternion.Euler(rotation);
	}

	#region -Camera Target/Update Func
	/// <summary>
	/// Ignored while SetFixTarget(true) is in force. A null target is accepted and stops
	/// LateUpdate's positioning.
	/// </summary>
	public void SetTarget(Transform tran) {
		if (fixTargetTran)
			return;
		targetTran = tran;
	}


	public void SetFixTarget(bool fix) {
		fixTargetTran = fix;
	}
	#endregion
	
	#region 팝업시 cameraUpdate 안되게 하기
	/// <summary>
	/// Lets popups and C_CameraRotation freeze LateUpdate's follow while something else controls
	/// the camera.
	/// </summary>
	public void SetCameraUpdateLock(bool isLock) {
		cameraUpdateLock = isLock;
	}
	#endregion

	#region -Dungeon and DummyDungeon DistanceChange
	// 던전의 카메라 줌인/아웃을 위한 프로퍼티
	private float cameraDistance {
		// Both branches return 0, so every distance that adds this value stays unchanged.
		get {
			if (Extensions.GameType == E_GameType.Dungeon ||
				Extensions.IsCurrentScene("Lobby_Town_RE")) {
				return 0f;
			} else {
				return 0f;
			}
		}
	}

	public void ChangeCameraDistance() {
		Globals.isShortCamera = !Globals.isShortCamera;
	}
	#endregion

	#region -BattleZone

	/// <summary>
	/// 배틀존 연출을 위한 카메라 조정(카메라 회전이 배틀존을 바라보게됨)
	/// </summary>
	/// <param name="battlezone">해당 배틀존위치</param>
	/// <param name="player">플레이어 (카메라 회전 기준)</param>
	public void RookAtBattleZone(Transform battlezone, Transform player) {
		// Makes LateUpdate turn very slowly toward the new yaw; C_BattleZoneOut restores 0.5 two
		// seconds after BattleZoneOut.
		ROTATE_CHANGE_SPEED = 0.005f;
		// Yaw of the world-space direction from the player to the battle zone.
		Quaternion quater = Quaternion.LookRotation(battlezone.position - player.position);
		float directionToTurn = 0f;
		float tempRotationY = rotation.y;
		float y = quater.eulerAngles.y;
		// Maps 0..360 to -180..180: a yaw of 270 becomes -90, while 90 stays 90.
		directionToTurn = y > 180 ? y - 360f : y;
		// Raises the look point 2 units along the camera's up axis. Only yaw changes in the goal
		// rotation; pitch and roll keep their values.
		offset = new Vector3(0, 2f, 0);
		rotation = new Vector3(rotation.x, directionToTurn, rotation.z);
	}


	/// <summary>
	/// 배틀존 후 처리(UI활성화 될때 가운데 영웅에 맞게 처리
	/// </summary>
	public void BattleZoneOut() {
		// The coroutine waits two seconds before restoring the rotate speed, so the turn to -90
		// yaw set below starts at whatever slower rate is still in place.
		StartCoroutine(C_BattleZoneOut());
		offset = new Vector3(0, 0f, 0);
		rotation = new Vector3(rotation.x, -90f, rotation.z);
		isbattleFirst = false;
	}

	IEnumerator C_BattleZoneOut() {
		yield return new WaitForSeconds(2f);
		ROTATE_CHANGE_SPEED = 0.5f;
	}
	bool isbattleFirst = false;
	#endregion

	/// <summary>
	/// Set when a scripted camera event starts; StopCameraEvent clears it.
	/// </summary>
	public bool onCameraEvent { get; private set; }
	/// <summary>
	/// The running event coroutine, kept so StopCameraEvent can stop it before a new event begins.
	/// </summary>
	private IEnumerator cameraEventEnum = null;

	/// <summary>
	/// With no event running, this only clears onCameraEvent.
	/// </summary>
	void StopCameraEvent() {
		if (cameraEventEnum != null) {
			StopCoroutine(cameraEventEnum);
			cameraEventEnum = null;
		}

		onCameraEvent = false;
	}

	/// <summary>
	/// Runs without the update lock or event tracking, so StopCameraEvent does not stop it.
	/// </summary>
	public void Play_StageStartEvent() {
		StartCoroutine(C_StageStartEvent());
	}

	/// <summary>
	/// Writes the goal fields rotation and distance directly, so LateUpdate keeps the new pose
	/// after this ends. With distance 10, the camera moves from 10 to 7 units away while yaw grows
	/// by 10 degrees over 0.7 seconds. The offset is not applied here.
	/// </summary>
	private IEnumerator C_StageStartEvent() {
		float invDuration = 1 / STAGE_START_EVENT_DURATION;

		//Zoom
		float timer = 0, startDist = distance, endDist = distance - STAGE_START_EVENT_DISTANCE_OFFSET;
		Vector3 startRot = rotation, endRot = (rotation - STAGE_START_EVENT_ROTATION_OFFSET);

		//Rotation

		while (timer < 1) {
			// timer advances only after the yield, and the loop exits once timer reaches 1, so the
			// last values written are close to the end values but not exactly at them.
			rotation = Vector3.Lerp(startRot, endRot, timer);
			Quaternion rot = Quaternion.Euler(rotation);
			cachedTran.rotation = rot;
			Vector3 dir = rot * -Vector3.forward;
			distance = Mathf.Lerp(startDist, endDist, timer);
			// targetTran is read every frame here, so it must be set before the event starts.
			Vector3 finalPos = targetTran.position + dir * distance;
			cachedTran.position = finalPos;

			yield return null;

			timer += Time.deltaTime * invDuration;
		}
	}

	/// <summary>
	/// Stops any effect and any event first so that only this coroutine moves the camera. A null
	/// endDist or endRot means keep the current distance or rotation.
	/// </summary>
	public void Play_CameraRotate(Transform target, float startDist, Vector3 startRot, Vector3 startOffset, float? endDist, Vector3? endRot, float playTime, E_EaseType easeType, float delay = 0f, bool anotherStart = true, Action<string> Complete = null, string eventName = "") {
		StopCameraEffect();
		StopCameraEvent();

		onCameraEvent = true;

		cameraEventEnum = C_CameraRotation(target, startDist, startRot, startOffset, endDist, endRot, playTime, easeType, delay, anotherStart, Complete, eventName);
		StartCoroutine(cameraEventEnum);
	}

	/// <summary>
	/// After the delay, sets the target and goal values, snaps the camera there with ResetCamera,
	/// then calls Complete with eventName.
	/// </summary>
	public void Play_CameraInit(Transform target, float destDist, Vector3 destRot, Vector3 destOffset, float delay = 0f, Action<string> Complete = null, string eventName = "") {
		StopCameraEffect();
		StopCameraEvent();

		onCameraEvent = true;

		cameraEventEnum = C_CameraInit(target, destDist, destRot, destOffset, delay, Complete, eventName);
		StartCoroutine(cameraEventEnum);
	}

	private IEnumerator C_CameraInit(Transform target, float destDist, Vector3 destRot, Vector3 destOffset, float delay, Action<string> Complete, string eventName) {
		yield return new WaitForSeconds(delay);

		SetTarget(target);

		offset = destOffset;
		distance = destDist;
		rotation = destRot;

		// Copies the new goals into the current values and places the camera at once, provided the
		// target is not null.
		ResetCamera(false, true);

		if (Complete != null)
			Complete(eventName);
	}

	/// <summary>
	/// Freezes LateUpdate, then turns and zooms the camera from its current values to the
	/// destination over duration seconds, then unlocks and calls Complete. Because rotation and
	/// distance hold the destination when the lock is released, LateUpdate continues from the same
	/// pose.
	/// </summary>
	private IEnumerator C_CameraRotation(Transform target, float startDist, Vector3 startRot, Vector3 startoffset, float? endDist, Vector3? endRot, float duration, E_EaseType easeType, float delay, bool anotherStart, Action<string> Complete, string eventName) {
		yield return new WaitForSeconds(delay);

		SetCameraUpdateLock(true);

		#region 시작 세팅

		// Only offset keeps the start value set here; rotation and distance are replaced by the
		// destination further down.
		if (anotherStart) {
			offset = startoffset;
			rotation = startRot;
			distance = startDist;
		}

		SetTarget(target);

		// Converting through a quaternion puts each angle in 0..360, so both yaws in the
		// comparison below share one range.
		Vector3 beginRot = Quaternion.Euler(curRotation).eulerAngles;
		float beginDist = curDistance;

		Vector3 destRot = endRot != null ? endRot.Value : curRotation;
		float destDist = endDist != null ? endDist.Value : curDistance;

		destRot = Quaternion.Euler(destRot).eulerAngles;

		rotation = destRot;
		distance = destDist;

		float startRotY = beginRot.y;
		float destRotY = destRot.y;

		// Picks the short way round. From 350 to 10 the raw delta is -340, so destRotY becomes 370
		// and the camera turns 20 degrees through 360 instead of 340 degrees backward.
		float curDelta = destRotY - startRotY;

		if (Mathf.Abs(curDelta) > 180) {
			destRotY = curDelta > 0 ? destRotY - 360 : destRotY + 360f;
		}
		// Writing the adjusted yaw to the goal as well keeps LateUpdate's target equal to where
		// this coroutine ends.
		rotation.y = destRot.y = destRotY;
		#endregion

		float timer = 0f;
		float invDuration = 1 / duration;

		while (timer < 1) {
			// If the target is lost mid-move the coroutine ends here, clearing the update lock and
			// calling Complete so the camera is not left frozen.
			if (targetTran == null) {
				SetCameraUpdateLock(false);
				if (Complete != null)
					Complete(eventName);
				yield break;
			}

			// Unlike in LateUpdate, the offset is added in world axes here rather than turned by
			// the camera's rotation.
			Vector3 targetPos = targetTran.position + curOffset;

			curRotation = Vector3.Lerp(beginRot, destRot, timer);

			Quaternion rot = Quaternion.Euler(curRotation);
			cachedTran.rotation = rot;
			Vector3 dir = rot * -Vector3.forward;

			curDistance = Mathf.Lerp(beginDist, destDist + cameraDistance, timer);
			// Position still eases through ETween.Step, so it can trail the blended pose slightly.
			cachedTran.position = ETween.Step(cachedTran.position, targetPos + dir * curDistance, cameraLerpSpeed);
			yield return null;

			timer += Time.deltaTime * invDuration;
		}

		SetCameraUpdateLock(false);

		if (Complete != null)
			Complete(eventName);
	}

	#region 인게임 카메라 이펙트(화면 연출) 관련
	/// <summary>
	/// Effect state: the running coroutine, the effect data it plays, and whether an effect is
	/// active (which also keeps LateUpdate from moving the camera).
	/// </summary>
	private IEnumerator cameraEffectEnum = null;
	private CameraEffectInfo curCameraEffect = null;
	public bool onCameraEffect { get; private set; }
	#region - StartComboCameraEffect Func
	/// <summary>
	/// Saves the goal values and target, then runs the combo cycle. onComboEffect also makes
	/// StartCameraEffect ignore other effects until this one stops.
	/// </summary>
	public void StartComboCameraEffect(float duration) {
		StopCameraEffect();

		beforeTargetTran = targetTran;
		beforeRotation = rotation;
		beforeOffset = offset;
		beforeDistance = distance;

		cameraEffectEnum = C_StartComboCameraEffect(duration);
		StartCoroutine(cameraEffectEnum);

		onCameraEffect = true;
		onComboEffect = true;
	}

	/// <summary>
	/// Stops the coroutine, then runs the general stop, which clears both effect flags and resets
	/// the time scale.
	/// </summary>
	public void StopComboCameraEffect() {
		if (cameraEffectEnum != null) {
			StopCoroutine(cameraEffectEnum);
		}
		StopCameraEffect();
	}


	/// <summary>
	/// Repeats cycles of CAMERA_SKILL_LERP_SPEED seconds (0.2, so invInterval is 5). The look point
	/// bobs on the local y axis by the curve value times 0.5, and the camera stands 2 units closer
	/// than distance until 0.1 seconds before the end. The end time is checked only between cycles,
	/// so a 1 second combo runs roughly five cycles and shows the focus effect on the first and
	/// fourth.
	/// </summary>
	IEnumerator C_StartComboCameraEffect(float duration) {
		float fullTimer = Time.time + duration;
		float zoomOutTimer = Time.time + duration - 0.1f;
		float timer = 0f;
		float interval = CAMERA_SKILL_LERP_SPEED;
		float invInterval = 1 / interval; //1초후처리
		Vector3 initOffset = offset;
		int count = 0;
		float tempDist = distance - 2f;
		bool onZoom = true;
		while (Time.time < fullTimer) {

			if (count == 0) {
				BattleUIManager.Instance.cameraEffectWindow.ShowEffect(BattleCameraEffectType.Focus);
			}
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invInterval;
				Vector3 tempOffset = initOffset;
				tempOffset.y += CurveManager.Instance.sin.Evaluate(timer) * 0.5f;

				// Uses the local tempOffset, so the combo never changes the goal offset field.
				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(tempOffset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (tempDist + cameraDistance);
				cachedTran.position = finalPos;

				// Switches once, for the last 0.1 seconds, from the closer distance back to the
				// goal distance.
				if (onZoom && Time.time > zoomOutTimer) {
					onZoom = false;
					tempDist = distance;
				}
			}
			timer = 0f;

			// Counts 0, 1, 2 and wraps, so the focus effect is shown on every third cycle.
			count++;
			if (count == 3)
				count = 0;
		}

		StopCameraEffect();
	}


	#endregion


	/// <summary>
	/// Ignored while a combo effect runs. Otherwise it ends any current effect, picks a target from
	/// cei.target, chooses the coroutine from cei.type, and starts it under cei.timeScale.
	/// </summary>
	public void StartCameraEffect(CameraEffectInfo cei, PlayerController hero = null) {
		if (onComboEffect)
			return;
		StopCameraEffect();

		// Only the first effect in a chain saves the pre-effect state. The flag clears when
		// StopCameraEffect restores that state, so chained effects return to the state before the
		// first one.
		if (!beforeMemory) {
			beforeMemory = true;
			beforeTargetTran = targetTran;
			beforeRotation = rotation;
			beforeOffset = offset;
			beforeDistance = distance;
		}

		// Used when no hero is passed; the Hero and Monster cases fall back to it.
		PlayerController mainHero = HeroManager.Instance.GetMainHeroCont();

		#region 타겟 지정
		switch (cei.target) {
			case CameraEffectTarget.Hero: {
					SetTarget(hero != null ? hero.cachedTran : mainHero.cachedTran);
				}
				break;

			case CameraEffectTarget.Monster: {
					Transform monTran = null;
					// With no AI target the method returns here, so no effect starts and the time
					// scale is not changed.
					if (hero != null) {
						if (hero.playerAi.target == null) {
							return;
						}
						monTran = hero.playerAi.target.cachedTran;
					} else {
						if (mainHero.playerAi.target == null) {
							return;
						}
						monTran = mainHero.playerAi.target.cachedTran;
					}
					SetTarget(monTran);
				}
				break;

			case CameraEffectTarget.Center: {
					// Assigned directly, so this case ignores SetFixTarget.
					targetTran = HeroManager.Instance.cachedTran;
				}
				break;
		}
		#endregion

		#region 연출 지정
		switch (cei.type) {
			case CameraEffectType.HorizontalShake: {
					cameraEffectEnum = C_PlayHorizontalShake(cei);
				}
				break;

			case CameraEffectType.HorizontalShakeRight: {
					cameraEffectEnum = C_PlayHorizontalShakeRight(cei);
				}
				break;

			case CameraEffectType.HorizontalShakeLeft: {
					cameraEffectEnum = C_PlayHorizontalShakeLeft(cei);
				}
				break;

			case CameraEffectType.VerticalShake: {
					cameraEffectEnum = C_PlayVerticalShake(cei);
				}
				break;

			case CameraEffectType.VerticalShakeUp: {
					cameraEffectEnum = C_PlayVerticalShakeUp(cei);
				}
				break;

			case CameraEffectType.VerticalShakeDown: {
					cameraEffectEnum = C_PlayVerticalShakeDown(cei);
				}
				break;

			case CameraEffectType.ScaleShakeIn: {
					cameraEffectEnum = C_PlayScaleShakeIn(cei);
				}
				break;

			case CameraEffectType.ScaleShakeOut: {
					cameraEffectEnum = C_PlayScaleShakeOut(cei);
				}
				break;

			case CameraEffectType.RotationShake: {
					cameraEffectEnum = C_PlayRotationShake(cei);
				}
				break;

			case CameraEffectType.Zoom: {
					cameraEffectEnum = C_PlayZoom(cei);
				}
				break;

			case CameraEffectType.PositionChange: {
					cameraEffectEnum = C_PlayPositionChange(cei);
				}
				break;

			case CameraEffectType.RotationTarget: {
					cameraEffectEnum = C_PlayRotateTarget(cei);
				}
				break;

			case CameraEffectType.ZoomIn: {
					cameraEffectEnum = C_PlayZoomIn(cei);
				}
				break;

			case CameraEffectType.ZoomOut: {
					cameraEffectEnum = C_PlayZoomOut(cei);
				}
				break;

			case CameraEffectType.Screen: {
					cameraEffectEnum = C_PlayScreen(cei);
				}
				break;
		}
		#endregion

		// If the field is still null here, no effect starts and the flags and time scale are left
		// as they are.
		if (cameraEffectEnum == null)
			return;

		onCameraEffect = true;
		curCameraEffect = cei;
		// The time scale changes only once an effect is about to run; StopCameraEffect resets it.
		Extensions.ChangeTimeScale(cei.timeScale, false);
		StartCoroutine(cameraEffectEnum);
	}

	/// <summary>
	/// State saved before an effect; ResetCamera(true, ...) puts it back when the effect stops.
	/// </summary>
	private Transform beforeTargetTran;
	private Vector3 beforeRotation;
	private Vector3 beforeOffset;
	private float beforeDistance;
	private bool beforeMemory = false;
	private bool onComboEffect = false;
	/// <summary>
	/// Turns off the tracked screen effect and each living player's screen event on every call,
	/// even when no effect is running; the rest of the method runs only while onCameraEffect is
	/// set.
	/// </summary>
	public void StopCameraEffect() {
		StopScreenEffect();
		for (int i = 0; i < HeroManager.Instance.playerList.Count; i++) {
			PlayerController nextPlayer = HeroManager.Instance.playerList[i];
			if (nextPlayer == null || nextPlayer.IsDie)
				continue;

			nextPlayer.motionCont.StopScreenEvent();
		}

		if (!onCameraEffect)
			return;

		if (cameraEffectEnum != null) {
			StopCoroutine(cameraEffectEnum);
			cameraEffectEnum = null;
		}

		#region 타겟 복귀
		// Effects marked fixTarget keep the effect's target and pose. For the others, the saved
		// target comes back and the goal values are restored, and LateUpdate places the camera
		// because instantly is false.
		if (curCameraEffect != null && !curCameraEffect.fixTarget) {
			beforeMemory = false;
			SetTarget(beforeTargetTran);
			ResetCamera(true, false);
		}
		#endregion

		Extensions.ResetTimeScale();

		onCameraEffect = false;
		onComboEffect = false;

		curCameraEffect = null;
	}


	//흔들림.
	private IEnumerator C_PlayHorizontalShake(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		// Splits the effect into repeatCount cycles: a duration of 0.6 with 3 repeats gives 0.2
		// second cycles and an invDuration of 5.
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				// offset is rebuilt from its starting value each frame, so shifts never build up.
				// The goal field itself moves, which is why StopCameraEffect restores it.
				offset.y += CurveManager.Instance.sin.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				// Each frame covers 20 percent of the remaining gap to the shaken spot, which
				// smooths the motion: a 1 unit gap shrinks to 0.8, then to 0.64.
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			// Resetting timer starts the next cycle from the beginning of the curve.
			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}

	/// <summary>
	/// Uses the same cycle scheme as C_PlayHorizontalShake, adding the convex curve to offset.x to
	/// push the look point along the camera's right axis.
	/// </summary>
	private IEnumerator C_PlayHorizontalShakeRight(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.x += CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);

			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}
	/// <summary>
	/// Mirror of the right shake: the curve value is subtracted from offset.x.
	/// </summary>
	private IEnumerator C_PlayHorizontalShakeLeft(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.x -= CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}
	private IEnumerator C_PlayVerticalShake(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.y += CurveManager.Instance.sin.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}
	/// <summary>
	/// Pushes offset.y up by the convex curve times power in each cycle.
	/// </summary>
	private IEnumerator C_PlayVerticalShakeUp(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.y += CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}
	/// <summary>
	/// Mirror of the up shake: the curve value is subtracted from offset.y.
	/// </summary>
	private IEnumerator C_PlayVerticalShakeDown(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.y -= CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}

	/// <summary>
	/// Rolls the camera by adding the curve times power to rotation.z. This changes the goal
	/// rotation field, which is restored when the effect stops.
	/// </summary>
	private IEnumerator C_PlayRotationShake(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initRot = rotation;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;

				rotation = initRot;
				rotation.z += CurveManager.Instance.sin.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}

	/// <summary>
	/// Moves the look point along the camera's local z by the convex curve, which slides the whole
	/// camera forward along its view.
	/// </summary>
	private IEnumerator C_PlayScaleShakeIn(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.z += CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}
	/// <summary>
	/// Mirror of the scale-in shake: subtracting from offset.z slides the camera back.
	/// </summary>
	private IEnumerator C_PlayScaleShakeOut(CameraEffectInfo cei) {
		int count = 0;
		float timer = 0f;
		float duration = cei.duration / cei.repeatCount;
		float invDuration = 1 / duration;
		Vector3 initOffset = offset;
		while (count < cei.repeatCount) {
			while (timer < 1) {
				yield return null;

				timer += Time.deltaTime * invDuration;
				offset = initOffset;
				offset.z -= CurveManager.Instance.convex.Evaluate(timer) * cei.power;

				Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

				Quaternion rot = Quaternion.Euler(rotation);
				cachedTran.rotation = rot;
				Vector3 dir = rot * -Vector3.forward;

				Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
				cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
			}

			timer = 0f;
			count++;
		}

		StopCameraEffect();
	}

	//불규칙한게 없다.
	private IEnumerator C_PlayZoom(CameraEffectInfo cei) {
		// Only waits. onCameraEffect keeps LateUpdate from moving the camera for the duration, and
		// the stop then restores the camera.
		yield return new WaitForSeconds(cei.duration);

		StopCameraEffect();
	}


	#region - C_PlayZoomIn Func
	/// <summary>
	/// Pulls the camera in by up to cei.power along the easeOutSine curve: with distance 10 and
	/// power 3 it ends at 7. The change is written to the goal distance, which StopCameraEffect
	/// restores unless the effect is fixTarget.
	/// </summary>
	IEnumerator C_PlayZoomIn(CameraEffectInfo cei) {
		float timer = 0f;
		float invDuration = 1 / cei.duration;
		float initDist = distance;
		while (timer < 1) {
			yield return null;

			timer += Time.deltaTime * invDuration;
			distance = initDist - CurveManager.Instance.easeOutSine.Evaluate(timer) * cei.power;

			Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

			Quaternion rot = Quaternion.Euler(rotation);
			cachedTran.rotation = rot;
			Vector3 dir = rot * -Vector3.forward;

			Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
			cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
		}

		StopCameraEffect();
	}

	/// <summary>
	/// Mirror of the zoom in: distance grows by up to cei.power.
	/// </summary>
	IEnumerator C_PlayZoomOut(CameraEffectInfo cei) {
		float timer = 0f;
		float invDuration = 1 / cei.duration;
		float initDist = distance;
		while (timer < 1) {
			yield return null;

			timer += Time.deltaTime * invDuration;
			distance = initDist + CurveManager.Instance.easeOutSine.Evaluate(timer) * cei.power;

			Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

			Quaternion rot = Quaternion.Euler(rotation);
			cachedTran.rotation = rot;
			Vector3 dir = rot * -Vector3.forward;

			Vector3 finalPos = targetPos + dir * (distance + cameraDistance);
			cachedTran.position = Vector3.Lerp(cachedTran.position, finalPos, CAMERA_SKILL_LERP_SPEED);
		}

		StopCameraEffect();
	}
	#endregion


	/// <summary>
	/// Holds the camera still for cei.duration, since LateUpdate does not move it while
	/// onCameraEffect is set.
	/// </summary>
	private IEnumerator C_PlayScreen(CameraEffectInfo cei) {
		yield return new WaitForSeconds(cei.duration);


		StopCameraEffect();
	}

	/// <summary>
	/// Places the camera at cei.customVec in the target's local space, scaled by 1 plus the curve
	/// times power, and aims it at the target each frame. With customVec (0, 2, -5), power 0.5 and
	/// a curve value of 1, the point is (0, 3, -7.5) from the target.
	/// </summary>
	private IEnumerator C_PlayPositionChange(CameraEffectInfo cei) {
		float timer = 0f;
		float invDuration = 1 / cei.duration;

		while (timer < 1) {
			yield return null;

			timer += Time.deltaTime * invDuration;

			float delta = 1 + CurveManager.Instance.easeInSine.Evaluate(timer) * cei.power;

			Vector3 pos = targetTran.TransformPoint(cei.customVec * delta);
			cachedTran.position = pos;
			cachedTran.LookAt(targetTran);
		}

		StopCameraEffect();
	}

	/// <summary>
	/// Orbits the target in yaw, from a base of 45 degrees times repeatCount toward that base
	/// shifted by customVec.y; a negative power reverses the shift. The camera is placed exactly
	/// each frame, with no lerp.
	/// </summary>
	private IEnumerator C_PlayRotateTarget(CameraEffectInfo cei) {
		float timer = 0f;
		float invDuration = 1 / cei.duration;

		//시계방향 사이클은 시계. 반시계가 true면 반시계

		Vector3 from = GetRot(cei.repeatCount, 0f, false); 
		Vector3 to = GetRot(cei.repeatCount, cei.customVec.y, cei.power < 0? true : false);
		
		// Overwrites the goal distance with the effect's distance; the stop restores the saved
		// distance unless the effect is fixTarget.
		distance = cei.distance;
		while (timer < 1) {
			yield return null;

			timer += Time.deltaTime * invDuration;

			rotation = new Vector3(from.x, Mathf.Lerp(from.y, to.y, timer), from.z);

			Vector3 targetPos = targetTran.position + cachedTran.TransformDirection(offset);

			Quaternion rot = Quaternion.Euler(rotation);
			cachedTran.rotation = rot;
			Vector3 dir = rot * -Vector3.forward;

			cachedTran.position = targetPos + dir * distance;
		}

		StopCameraEffect();
	}


	/// <summary>
	/// Builds a yaw of 45 degrees per pivot step, then shifts it by offset: minus when reverse is
	/// false, plus when it is true. Pivot 2 and offset 30 give 60, or 120 when reversed. Pitch is
	/// copied from rotation and roll is 0, and the offset parameter hides the field of the same
	/// name.
	/// </summary>
	private Vector3 GetRot(int pivot, float offset, bool reverse) {
		Vector3 rot = new Vector3(0,0,0);
			rot.x = rotation.x;
			rot.y = 45f*pivot;
			rot.y += reverse ? offset : -offset;

		return rot;
	}

	#endregion

	#region -Camera Focus
	/// <summary>
	/// Second camera on a child named FocusCamera; stays null if this object has no children.
	/// </summary>
	Camera focusCamera;
	void Awake_Focus() {
		if (transform.childCount > 0) {
			focusCamera = transform.Find("FocusCamera").GetComponent<Camera>();
		}
	}

	public void SetActiveFocusCamera(bool b) {
		// Copies the main camera's field of view first so both cameras frame the same view while
		// the focus camera is on.
		focusCamera.fieldOfView = cachedCam.fieldOfView;
		focusCamera.enabled = b;
	}
	#endregion

	#region -CameraScreenEffect
	UnityStandardAssets.ImageEffects.Blur				blurEffect;
	UnityStandardAssets.ImageEffects.MotionBlur			motionBlurEffect;
	UnityStandardAssets.ImageEffects.SepiaTone			sepiaToneEffect;
	UnityStandardAssets.ImageEffects.Grayscale			grayScaleEffect;
	UnityStandardAssets.ImageEffects.Twirl				twirlEffect;
	MotionBlurEffect									rushEffect;
	KinoVignetteEffect									spotLightEffect;

	/// <summary>
	/// The effect most recently switched on; StopScreenEffect turns off only this one.
	/// </summary>
	CameraScreenEffect									curScreenEffect			= CameraScreenEffect.None;

	/// <summary>
	/// Caches each image effect on this GameObject; a missing component leaves its field null.
	/// </summary>
	void Awake_ScreenEffect() {
		blurEffect				= GetComponent<UnityStandardAssets.ImageEffects.Blur>();
		motionBlurEffect		= GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
		sepiaToneEffect			= GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>();
		grayScaleEffect			= GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
		twirlEffect				= GetComponent<UnityStandardAssets.ImageEffects.Twirl>();
		rushEffect				= GetComponent<MotionBlurEffect>();
		spotLightEffect			= GetComponent<KinoVignetteEffect>();
	}

	public void SetActiveScreenEffect(CameraScreenEffect cse, bool active) {
		// Switching any effect off clears the tracked one. Switching one on replaces the tracked
		// effect without turning the earlier one off.
		curScreenEffect = active ? cse : CameraScreenEffect.None;

		switch (cse) {
			case CameraScreenEffect.Blur: {
					blurEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.MotionBlur: {
					motionBlurEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.SepiaTone: {
					sepiaToneEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.GrayScale: {
					grayScaleEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.Twirl: {
					twirlEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.Rush: {
					rushEffect.enabled = active;
				}
				break;

			case CameraScreenEffect.SpotLight: {
					spotLightEffect.enabled = active;
				}
				break;
		}
	}

	public void StopScreenEffect() {
		if (curScreenEffect != CameraScreenEffect.None)
			SetActiveScreenEffect(curScreenEffect, false);
	}
	#endregion

	#region -Elite Cutscene

	/// <summary>
	/// While true, LateUpdate stays out of the way so the cutscene coroutines can place the camera.
	/// </summary>
	public bool			onEliteCutscene	{ get; private set; }

	/// <summary>
	/// The caller must run this as a coroutine. It ends effects and the main hero's screen event,
	/// sets onEliteCutscene, stops the music and plays the warning sound, then starts a fade and
	/// waits 0.5 seconds for it.
	/// </summary>
	public IEnumerator InitEliteBossCamera(Transform eliteBossTran) {
		StopCameraEffect();
		HeroManager.Instance.GetMainHeroCont().motionCont.StopScreenEvent();

		onEliteCutscene		= true;

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayEffectRepeat("Sound_BossWarring", 3, 1f);

		#region 카메라 위치 설정
		float angle				= ELITE_BOSS_CUTSCENE_START_ANGLE * Mathf.Deg2Rad;
		Vector3 dir				= eliteBossTran.TransformDirection(new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle)));
		dir.y					= Mathf.Abs(dir.y);

		Vector3 anchor			= eliteBossTran.position;
		anchor.y				+= ELITE_BOSS_CUTSCENE_START_ANCHOR;

		Vector3 startPos		= cachedTran.position;
		Vector3 endPos			= eliteBossTran.position + (dir * ELITE_BOSS_CUTSCENE_START_DISTANCE);

		Quaternion startRot		= cachedTran.rotation;
		Quaternion endRot		= Quaternion.LookRotation(anchor - endPos);
		#endregion

		BasisPopupUIManager.Instance.fadeWindow.StartFade(0.5f, true);
		yield return new WaitForSeconds(0.5f);
	}

	public void PlayEliteBossCamera(Transform eliteBossTran) {
		StartCoroutine(C_PlayEliteBossCamera(eliteBossTran));
	}

	/// <summary>
	/// Moves the camera over ELITE_BOSS_CUTSCENE_DURATION seconds from 30 to 20 degrees of
	/// elevation and from 8 to 6 units from the boss, while it looks at a point 3 and then 2 units
	/// above the boss. It does not clear onEliteCutscene; StopEliteBossCamera does that.
	/// </summary>
	IEnumerator C_PlayEliteBossCamera(Transform eliteBossTran) {
		float timer				= 0f;

		float invDuration		= 1 / ELITE_BOSS_CUTSCENE_DURATION;

		SoundManager.Instance.PlayBGM("BGM_Boss", false);

		BasisPopupUIManager.Instance.fadeWindow.StartFade(0.5f, false);

		while (timer < 1) {
			float curAng			= Mathf.Lerp(ELITE_BOSS_CUTSCENE_START_ANGLE, ELITE_BOSS_CUTSCENE_END_ANGLE, timer) * Mathf.Deg2Rad;
			float curDist			= Mathf.Lerp(ELITE_BOSS_CUTSCENE_START_DISTANCE, ELITE_BOSS_CUTSCENE_END_DISTANCE, timer);
			float curAnc			= Mathf.Lerp(ELITE_BOSS_CUTSCENE_START_ANCHOR, ELITE_BOSS_CUTSCENE_END_ANCHOR, timer);
			// The direction is in the boss's own frame: at 30 degrees, (0, 0.5, 0.866) times 8
			// puts the camera about 4 units up and 6.9 units ahead along the boss's forward axis.
			Vector3 dir				= eliteBossTran.TransformDirection(new Vector3(0, Mathf.Sin(curAng), Mathf.Cos(curAng)));
			// Taking the absolute y keeps the camera above the boss even when the boss is tilted.
			dir.y					= Mathf.Abs(dir.y);

			cachedTran.position		= eliteBossTran.position + (dir * curDist);
			Vector3 anchor			= eliteBossTran.position;
			anchor.y				+= curAnc;
			cachedTran.LookAt(anchor);

			yield return null;

			timer					+= Time.deltaTime * invDuration;
		}
	}

	public void StopEliteBossCamera() {
		onEliteCutscene				= false;
		// Snaps back to the goal pose. The cutscene never writes the goal fields, so these are the
		// values in place before it started.
		ResetCamera(instantly: true);
	}
#endregion


	#region -OnDrawGizmos
	/// <summary>
	/// Draws three view frustums in the editor, red, yellow and green, ending at the near, middle
	/// and far culling distances. A distance of 0 would draw to the far clip plane, which matches
	/// how Unity treats a zero layer cull distance.
	/// </summary>
	void OnDrawGizmos() {
		if (cachedCam != null) {
			float far;

			far = Mathf.Approximately(NEAR_LAYER_DISTANCE, 0) ? cachedCam.farClipPlane : NEAR_LAYER_DISTANCE;
			Gizmos.matrix = cachedCam.transform.localToWorldMatrix;
			Gizmos.color = Color.red;
			Gizmos.DrawFrustum(Vector3.zero, cachedCam.fieldOfView, far, cachedCam.nearClipPlane, cachedCam.aspect);


			far = Mathf.Approximately(MIDDLE_LAYER_DISTANCE, 0) ? cachedCam.farClipPlane : MIDDLE_LAYER_DISTANCE;
			Gizmos.matrix = cachedCam.transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			Gizmos.DrawFrustum(Vector3.zero, cachedCam.fieldOfView, far, cachedCam.nearClipPlane, cachedCam.aspect);

			far = Mathf.Approximately(FAR_LAYER_DISTANCE, 0) ? cachedCam.farClipPlane : FAR_LAYER_DISTANCE;
			Gizmos.matrix = cachedCam.transform.localToWorldMatrix;
			Gizmos.color = Color.green;
			Gizmos.DrawFrustum(Vector3.zero, cachedCam.fieldOfView, far, cachedCam.nearClipPlane, cachedCam.aspect);
		}
	}
	#endregion
}
