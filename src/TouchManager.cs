/*
 * Turns screen input into game actions. Click, double-click and drag callbacks raycast from the
 * pointer and dispatch on the hit collider's layer to monster, player, ground, town ground, town
 * NPC or training handlers, which order the main hero or every living hero to move or attack.
 * Clicks, double-clicks and drag starts first pass EnableClick, which rejects excluded scenes,
 * loading, an explicit lock and taps outside the tutorial rectangle. A drag records what it
 * started on in dragStart, so OnDrag and OnDragEnd act differently for ground moves, camera
 * rotation and hero aiming. Update handles two-finger pinch zoom in the open world, and click
 * markers are pooled and recycled after a short delay.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Entities.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.AI;

public class TouchManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a second instance that wakes later replaces the first as the reachable
    /// one.
    /// </summary>
    public static TouchManager Instance { get; private set; }

    private enum ClickTargetType
    {
        None,
        Monster,
        Player,
        Movable,
        TownMovable,
        TownNPC,
        Tranning,
    }

    /// <summary>
    /// What the current drag began on, chosen in OnDragStart from the hit layer and game mode; with
    /// None, OnDrag does nothing.
    /// </summary>
    private enum DragStartType
    {
        None,
        Movable,
        Hero,
        CameraAdjust,
    }

    /// <summary>
    /// Layer masks. Raycasts pass the complement, so colliders on the masked layers are skipped.
    /// </summary>
    public static readonly int IGNORE_LAYER = 3109;
    public static readonly int DRAG_START_IGNORE_LAYER = 402657061;

    /// <summary>
    /// Used instead of IGNORE_LAYER only by the aiming ray in OnDrag, so aiming skips a different
    /// set of layers than clicks.
    /// </summary>
    public static readonly int DRAG_IGNORE_LAYER = 402656549;

    /// <summary>
    /// While true, EnableClick is false, so clicks, double-clicks and drag starts are ignored. Only
    /// SetClickLock changes it.
    /// </summary>
    bool clickLock = false;

    /// <summary>
    /// Reused buffer for CalculatePath, created once in Awake. Only the returned success flag is
    /// read.
    /// </summary>
    NavMeshPath path;

    DragStartType dragStart;
    /// <summary>
    /// Hero being aimed while dragStart is Hero. It is set in OnDragStart and cleared in OnDragEnd.
    /// </summary>
    PlayerController dragHero;
    /// <summary>
    /// Monster highlighted under the aim. Its focus layer is turned off before each new ray, so at
    /// most one monster stays highlighted.
    /// </summary>
    MonsterController dragMon;
    /// <summary>
    /// Minimum unscaled seconds between move orders issued while dragging over ground, so a
    /// one-second drag issues at most about four orders.
    /// </summary>
    readonly float DRAG_INTERVAL = 0.3f;
    /// <summary>
    /// Unscaled time before which drag moves are skipped. Unscaled time keeps the 0.1 time scale of
    /// hero aiming from stretching the interval.
    /// </summary>
    float dragTimer;

    /// <summary>
    /// Earliest Time.time at which another town move may be sent to the server. Local movement
    /// still happens on every tap.
    /// </summary>
    float townMoveTimer = 0f;

    /// <summary>
    /// A drag of 100 pixels to the right adds 10 to the camera rotation's y.
    /// </summary>
    readonly float CAMERA_ROT_X_SPEED = 0.1f;
    readonly float CAMERA_ROT_Y_SPEED = 0.1f;
    readonly float CAMERA_ROT_Y_MIN = 10f;
    readonly float CAMERA_ROT_Y_MAX = 80f;
    /// <summary>
    /// Each pixel the two fingers move closer adds 0.2 to the camera distance, and the result is
    /// clamped to 5..12.
    /// </summary>
    readonly float CAMERA_DISTANCE_SPEED = 0.2f;
    readonly float CAMERA_DISTANCE_MIN = 5f;
    readonly float CAMERA_DISTANCE_MAX = 12f;

    void Awake()
    {
        Instance = this;

        path = new NavMeshPath();
    }

    /// <summary>
    /// Pinch zoom runs only when clicks are enabled, in the open world, and while the joystick is
    /// not held.
    /// </summary>
    void Update()
    {
        if (EnableClick)
        {
            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                if (JoystickManager.Instance.isPressed)
                    return;

                //카메라 조작
                if (Input.touchCount == 2)
                {
                    Touch touch0 = Input.GetTouch(0);
                    Touch touch1 = Input.GetTouch(1);

                    // Each finger's position in the previous frame, found by subtracting this
                    // frame's movement.
                    Vector2 beforePosOne = touch0.position - touch0.deltaPosition;
                    Vector2 beforePosTwo = touch1.position - touch1.deltaPosition;

                    float beforeMagnitude = (beforePosOne - beforePosTwo).magnitude;
                    float afterMagnitude = (touch0.position - touch1.position).magnitude;
                    // Positive when the fingers move together. For example, fingers going from 300
                    // to 250 pixels apart give 50, so 10 is added to the distance; 6 + 10 = 16 is
                    // then clamped to 12.
                    float deltaMagnitude = beforeMagnitude - afterMagnitude;

                    float distance = CameraManager.Instance.distance;
                    distance += deltaMagnitude * CAMERA_DISTANCE_SPEED;
                    distance = Mathf.Clamp(distance, CAMERA_DISTANCE_MIN, CAMERA_DISTANCE_MAX);
                    CameraManager.Instance.distance = distance;
                }
            }
        }
    }

    void LateUpdate()
    {
        // On release of the primary button, destroys whatever is left under the drag-and-drop
        // root.
        if (Input.GetMouseButtonUp(0))
        {
            NGUITools.DestroyChildren(UIDragDropRoot.root);
        }
    }

    /// <summary>
    /// Unity calls this after a level load. It caches the active scene's name for the Extensions
    /// scene checks.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        Extensions.curSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Shared gate for taps and drag starts. Checks run in order, so the scene exclusions override
    /// everything else.
    /// </summary>
    private bool EnableClick
    {
        get
        {
            if (Extensions.IsCurrentScene("Intro") || Extensions.IsCurrentScene("Lobby") || Extensions.IsCurrentScene("Fish") || Extensions.IsCurrentScene("Battle3"))
                return false;

            if (LoadingManager.IsLoading)
                return false;

            if (clickLock)
                return false;

            //튜토리얼 체크
            if (Globals.tutorialSelectMoveEvent || Globals.tutorialSelectMoveAllEvent)
            {
                // During tutorial move steps, a tap passes only inside the highlighted rectangle
                // in screen pixels with y upward. For example, with top-left (100,500) and
                // bottom-right (300,200), a tap at (150,400) passes and one at (350,400) is
                // rejected.
                if (Input.mousePosition.x < Globals.uiTutorialClickTopLeft.x || Input.mousePosition.x > Globals.uiTutorialClickBottomRight.x || Input.mousePosition.y < Globals.uiTutorialClickBottomRight.y || Input.mousePosition.y > Globals.uiTutorialClickTopLeft.y)
                    return false;
            }

            return true;
        }
    }

    public void SetClickLock(bool isLock)
    {
        clickLock = isLock;
    }

    public void OnDoubleClick()
    {
        // Double taps are ignored during the drag tutorial and in siege dungeons.
        if (Globals.tutorialSelectDragEvent)
            return;

        if ((int)NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == (int)E_InGameType.Siege)
            return;

        if (EnableClick)
        {
            DoubleClick();
        }
    }

    public void OnClick()
    {
        // Single taps are ignored during the drag and move-all tutorial steps.
        if ((Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent))
            return;

        if (EnableClick)
        {
            Click();
        }
    }

    public void OnDragStart()
    {
        if ((Globals.tutorialSelectMoveAllEvent))
            return;

        if (EnableClick)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only a hit on the player layer or a ground layer sets dragStart. Other hits leave it
            // unchanged.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(IGNORE_LAYER)))
            {
                if (hit.collider.gameObject.layer == Globals.Layer.PLAYER)
                {
                    if (Globals.isInGame)
                    {
                        if (SceneManager.Instance.stageState == StageState.Move)
                            return;

                        if (BattleUIManager.Instance.stageClearWindow.show || BattleUIManager.Instance.stageFailWindow.show)
                            return;


                        // Slows the game to a tenth of normal speed while the player aims.
                        // OnDragEnd restores 1.
                        Extensions.ChangeTimeScale(0.1f, true);

                        // Enters aiming mode: focus camera and window on, hero moved to the focus
                        // layer, and the aim indicator shown at zero length until OnDrag scales
                        // it.
                        dragStart = DragStartType.Hero;

                        dragHero = hit.collider.gameObject.GetComponent<PlayerController>();

                        CameraManager.Instance.SetActiveFocusCamera(true);
                        BattleUIManager.Instance.focusWindow.SetActiveFocus(true, 150f);
                        dragHero.ChangeFocusLayer(true);

                        dragHero.SetActiveSingleControl(true);
                        dragHero.ScaleSingleControl(0f, false);
                    }
                }
                else if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE || hit.collider.gameObject.layer == Globals.Layer.TOWN_MOVABLE)
                {
                    //튜토리얼 체크
                    if (Globals.tutorialSelectDragEvent|| Globals.tutorialSelectMoveAllEvent)
                    {
                        return;
                    }

                    // In the open world, dragging ground rotates the camera. Elsewhere it issues
                    // repeated move orders.
                    if (Extensions.InGameType == E_InGameType.OpenWorld)
                    {
                        dragStart = DragStartType.CameraAdjust;
                    }
                    else
                    {
                        dragStart = DragStartType.Movable;
                    }
                }
            }
        }
    }

    public void OnDragEnd()
    {
        if ((Globals.tutorialSelectMoveAllEvent))
            return;

        // Only a hero drag has work to finish. The release point is dispatched like a single tap
        // but on behalf of dragHero, and then the aiming setup from OnDragStart is undone.
        if (dragStart == DragStartType.Hero)
        {
            if (dragMon != null)
            {
                dragMon.ChangeFocusLayer(false);
                dragMon = null;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(IGNORE_LAYER)))
            {
                if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE)
                {
                    Click_Movable(hit, isDouble: false, hero: dragHero);
                }
                else
                    if (hit.collider.gameObject.layer == Globals.Layer.MONSTER)
                {
                    Click_Monster(hit, isDouble: false, hero: dragHero);
                }
                else
                    if (hit.collider.gameObject.layer == Globals.Layer.PLAYER)
                {
                    Click_Player(hit, isDouble: false, hero: dragHero);
                }
            }

            CameraManager.Instance.SetActiveFocusCamera(false);
            BattleUIManager.Instance.focusWindow.SetActiveFocus(false, 150f);
            dragHero.ChangeFocusLayer(false);

            dragHero.SetActiveSingleControl(false);

            Extensions.ChangeTimeScale(1f, false);

            dragHero = null;
        }

        // Reset after every drag, so an OnDrag without a preceding OnDragStart does nothing.
        dragStart = DragStartType.None;
    }

    public void OnDrag(Vector2 delta)
    {
        if ((Globals.tutorialSelectMoveAllEvent))
            return;

        if (dragStart == DragStartType.Movable)
        {
            // Throttles ground drags with unscaled time, at most one order per DRAG_INTERVAL.
            if (Time.unscaledTime > dragTimer)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(IGNORE_LAYER)))
                {
                    if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE)
                    {
                        // While the joystick is in use, drag moves are skipped and the timer is
                        // not advanced.
                        if (JoystickManager.Instance.UseJoyStick)
                        {
                            return;
                        }

                        dragTimer = Time.unscaledTime + DRAG_INTERVAL;
                        Click_Movable(hit);
                    }
                    else if (hit.collider.gameObject.layer == Globals.Layer.TOWN_MOVABLE)
                    {
                        if (JoystickManager.Instance.UseJoyStick)
                        {
                            return;
                        }

                        dragTimer = Time.unscaledTime + DRAG_INTERVAL;
                        Click_TownMovable(hit);
                    }
                }
            }
        }
        else if (dragStart == DragStartType.CameraAdjust)
        {
            // While more than one finger is down, rotation is skipped and the touches go to pinch
            // zoom in Update.
            if (Input.touchCount > 1)
                return;

            Vector3 rotation = CameraManager.Instance.rotation;
            rotation.y += delta.x * CAMERA_ROT_X_SPEED;
            CameraManager.Instance.rotation = rotation;
        }
        else if (dragStart == DragStartType.Hero)
        {
            // Clears the previous monster highlight before re-aiming, so a monster stays lit only
            // while the pointer is on it.
            if (dragMon != null)
            {
                dragMon.ChangeFocusLayer(false);
                dragMon = null;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(DRAG_IGNORE_LAYER)))
            {
                if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE)
                {
                    // Over ground, the indicator points at the hit point and its length is the
                    // distance to it. A point 4 units from the hero scales it to 4, with the
                    // monster flag false.
                    float dis = (hit.point - dragHero.cachedTran.position).magnitude;
                    dragHero.LookSingleControl(hit.point);
                    dragHero.ScaleSingleControl(dis, false);
                }
                else if (hit.collider.gameObject.layer == Globals.Layer.MONSTER)
                {
                    // Over a monster, the indicator snaps to the monster's position rather than
                    // the hit point, with the flag true. The monster is highlighted and kept in
                    // dragMon so the next call or OnDragEnd can clear it.
                    MonsterController monCont = hit.collider.GetComponent<MonsterController>();
                    float dis = (monCont.cachedTran.position - dragHero.cachedTran.position).magnitude;
                    dragHero.LookSingleControl(monCont.cachedTran.position);
                    dragHero.ScaleSingleControl(dis, true);
                    monCont.ChangeFocusLayer(true);
                    dragMon = monCont;
                }
            }
        }
    }

    private void Click()
    {
        // Uses CameraManager's cached camera and returns if it is missing. DoubleClick and the
        // drag rays use Camera.main instead.
        if (CameraManager.Instance.cachedCam == null)
            return;

        Ray ray = CameraManager.Instance.cachedCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(IGNORE_LAYER)))
        {
            if (hit.collider.gameObject.layer == Globals.Layer.MONSTER)
            {
                // Monster taps do nothing in the openworld_2 scene.
                if (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_2)
                    return;

                Click_Monster(hit);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.PLAYER)
            {
                Click_Player(hit);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE)
            {
                if (JoystickManager.Instance.UseJoyStick)
                {
                    return;
                }

                Click_Movable(hit);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.TOWN_MOVABLE)
            {
                if (JoystickManager.Instance.UseJoyStick)
                {
                    return;
                }

                Click_TownMovable(hit);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.TOWN_NPC)
            {
                // In the open world, an NPC tap only starts its talk. In town, the handler also
                // stops other talk and training and records the NPC.
                if (NonCreateSingleton<MultiManager>.Instance.isInOpenWorld)
                {
                    Click_TownNPCInOpenWorld(hit);
                }
                else
                {
                    Click_TownNPC(hit);
                }
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.Trainning)
            {
                Click_Trainning(hit);
            }
        }
    }

    private void DoubleClick()
    {
        // Only monster, player and ground hits act. isDouble makes the handlers order the whole
        // party.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(IGNORE_LAYER)))
        {
            if (hit.collider.gameObject.layer == Globals.Layer.MONSTER)
            {
                Click_Monster(hit, isDouble: true);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.PLAYER)
            {
                Click_Player(hit, isDouble: true);
            }
            else if (hit.collider.gameObject.layer == Globals.Layer.MOVABLE)
            {
                if (JoystickManager.Instance.UseJoyStick)
                {
                    return;
                }

                Click_Movable(hit, isDouble: true);
            }
        }
    }

    private void Click_Monster(RaycastHit hit, bool isDouble = false, PlayerController hero = null)
    {
        // The scene's current target is released first, even when the tapped monster then turns
        // out to be a tower or a blocked gate.
        SceneManager.Instance.ReleaseTarget();

        MonsterController monCont = hit.transform.GetComponent<MonsterController>();

        //타워이거나 게이트면 공격하지 않음
        if (monCont.monsterType == MonsterType.Tower)
            return;

        // A gate is attacked only when GameManager allows it.
        if (monCont.monsterType == MonsterType.Gate)
        {
            if (!NonCreateSingleton<GameManager>.Instance.IsAttackPossibleToGate())
                return;
        }

        // A double tap orders every non-null, living hero in playerList. A single tap orders the
        // hero passed from a drag, or else the main hero.
        if (isDouble)
        {
            PlayerController hero_temp;
            for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; i++)
            {
                hero_temp = NonCreateSingleton<HeroManager>.Instance.playerList[i];
                if (hero_temp == null || hero_temp.IsDie)
                    continue;

                hero_temp.AttackTarget(hit.transform);
            }
        }
        else
        {
            PlayerController heroCont = hero == null ? NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont() : hero;
            if (heroCont == null || heroCont.IsDie)
                return;
            heroCont.AttackTarget(hit.transform);
        }
    }

    private void Click_Player(RaycastHit hit, bool isDouble = false, PlayerController hero = null)
    {
        // In the two town scenes, tapping your own character opens the bed window and tapping
        // another character opens that player's visit popup. Nothing else follows.
        if (Extensions.IsCurrentScene("Lobby_Town_RE") || Extensions.IsCurrentScene("guildtown_RE"))
        {
            PlayerController PlayerController = hit.collider.gameObject.GetComponent<PlayerController>();
            if (PlayerController != null && PlayerController.multiCont.IsMine())
            {
                BaseUIManager<PopupUIManager>.Instance.bedWindow.ShowWindow();
            }
            else if (PlayerController != null && PlayerController.mc != null)
            {
                ShowHeroPopuo(PlayerController.mc);
            }


            return;
        }

        if (hit.collider.gameObject.GetComponent<PlayerController>() == null)
            return;

        PlayerController cont = hit.collider.gameObject.GetComponent<PlayerController>();

        if (cont == null || cont.IsDie)
            return;

        // In the open world, a tap on a player stops here.
        if (Extensions.InGameType == E_InGameType.OpenWorld) return;

        // Tapping an ally acts like pressing its hero button in the battle window, which is keyed
        // by player index. Non-allies are attacked as monsters are.
        if (cont.GetAllyType() == AllyType.Ally)
        {
            BattleUIManager.Instance.battleWindow.HeroButtonClick(cont.GetPlayerIndex().ToString());
            return;
        }

        if (isDouble)
        {
            PlayerController hero_temp;
            for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; i++)
            {
                hero_temp = NonCreateSingleton<HeroManager>.Instance.playerList[i];
                if (hero_temp == null || hero_temp.IsDie)
                    continue;

                hero_temp.AttackTarget(hit.transform);
            }
            return;
        }
        PlayerController heroCont = hero == null ? NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont() : hero;
        if (heroCont == null || heroCont.IsDie)
            return;
        heroCont.AttackTarget(hit.transform);
    }

    /// <summary>
    /// Moves the main hero to a position already on the navmesh. Nothing happens unless a path can
    /// be calculated, and the AI target is released before the move order.
    /// </summary>
    public void Click_Moveable(NavMeshHit hit, bool createEffect = true)
    {
        PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
        if (heroCont == null || heroCont.IsDie)
            return;

        if (heroCont != null && heroCont.navAgent.CalculatePath(hit.position, path) == true)
        {
            if (createEffect == true)
            {
                InstantiateClickEffect(hit.position);
            }

            heroCont.playerAi.ReleaseTarget();
            heroCont.MoveDestination(hit.position);
        }
    }

    public void Click_Movable(RaycastHit hit, bool isDouble = false, PlayerController hero = null, bool createEffect = true)
    {
        if (isDouble)
        {
            // The single-move tutorial step ignores double taps. The move-all step is completed
            // here by clearing its flag and showing the unclick mask.
            if (Globals.tutorialSelectMoveEvent)
                return;

            if (Globals.tutorialSelectMoveAllEvent)
            {
                BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveUnclickMask(true);
                Globals.tutorialSelectMoveAllEvent = false;
            }

            PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
            if (heroCont == null || heroCont.IsDie || heroCont.navAgent.enabled == false)
                return;
            NavMeshHit navHit;
            // NavMeshAgent.Raycast returns true when the straight line to the point stops at a
            // navmesh edge, so a target that a straight line can't reach is rejected.
            if (heroCont.navAgent.Raycast(hit.point, out navHit))
            {
                return;
            }

            if (createEffect == true)
            {
                InstantiateClickEffect(hit.point);
            }

            heroCont.playerAi.ReleaseTarget();


            // Every formation point is shifted by the main hero's offset to the tap. With the hero
            // at (0,0,0) and a tap at (4,0,2), each point moves by (4,0,2).
            Vector3 diff = hit.point - heroCont.cachedTran.position;
            Vector3[] movePosArr = new Vector3[5];

            for (int i = 0; i < 5; i++)
            {
                movePosArr[i] = NonCreateSingleton<HeroManager>.Instance.GetAnotherPlayerPoint(heroCont.cachedTran, i);
                movePosArr[i] += diff;
            }

            int playerIdx = 0;
            PlayerController hero_temp;
            for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; i++)
            {
                hero_temp = NonCreateSingleton<HeroManager>.Instance.playerList[i];
                if (hero_temp == null || hero_temp.IsDie)
                    continue;

                // When a hero's straight line to its point is blocked, the point becomes the
                // navmesh edge hit, pulled back by the hero's radius along the direction of
                // travel.
                if (hero_temp.navAgent.Raycast(movePosArr[i], out navHit))
                {
                    Vector3 fixPosDiff = (movePosArr[i] - hero_temp.cachedTran.position).normalized * hero_temp.GetRadius();
                    movePosArr[i] = navHit.position - fixPosDiff;
                }

                hero_temp.MoveDestination(movePosArr[playerIdx++]);
            }
        }
        else
        {
            // The move-all tutorial step accepts only double taps. The single-move step is
            // completed by the first single move.
            if (Globals.tutorialSelectMoveAllEvent)
                return;

            if (Globals.tutorialSelectMoveEvent)
            {
                Globals.tutorialSelectMoveEvent = false;
                BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveUnclickMask(true);
            }

            PlayerController heroCont = hero == null ? NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont() : hero;
            if (heroCont == null || heroCont.IsDie)
                return;

            // A single move needs an enabled agent and a straight, unobstructed line to the point.
            if (heroCont.navAgent.enabled == true && heroCont.navAgent.Raycast(hit.point, out NavMeshHit navHit) == false)
            {
                if (createEffect == true)
                {
                    InstantiateClickEffect(hit.point);
                }

                heroCont.playerAi.ReleaseTarget();
                heroCont.MoveDestination(hit.point);
            }
        }

    }

    public void Click_TownMovable(RaycastHit hit, bool createEffect = true)
    {
        //낚시중일때 다른곳 이동 막기
        if (BaseUIManager<FishingUIManager>.IsInstance)
            return;

        //NPC 대화 중단
        GuildTownInit.Instance.StopNPCTalk();
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
            SceneManager.Instance.StopTrainningAttack();

        PlayerController mainHeroCont = GuildTownInit.Instance.myHeroCont;

        // Local movement happens whenever a path exists, but the server update is rate-limited.
        if (mainHeroCont != null && mainHeroCont.navAgent.CalculatePath(hit.point, path))
        {
            if (UnityEngine.Time.time > townMoveTimer)
            {
                // With 0.2 s spacing, taps at 1.0, 1.1 and 1.3 s send moves at 1.0 and 1.3 only.
                townMoveTimer = UnityEngine.Time.time + 0.2f;
                NonCreateSingleton<MultiManager>.Instance.SendMoveData(hit.point);
            }

            if (createEffect == true)
                InstantiateClickEffect(hit.point);

            mainHeroCont.MoveDestination(hit.point);
            mainHeroCont.playerAi.target = null;
        }
    }

    /// <summary>
    /// Works like the RaycastHit overload, but also releases the NPC selected in the town window.
    /// </summary>
    public void Click_TownMovable(NavMeshHit hit, bool createEffect = true)
    {
        //낚시중일때 다른곳 이동 막기
        if (BaseUIManager<FishingUIManager>.IsInstance)
            return;

        //NPC 대화 중단
        GuildTownInit.Instance.StopNPCTalk();
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
            SceneManager.Instance.StopTrainningAttack();

        TownUIManager.Instance.townWindow.ReleaseNPC();

        PlayerController mainHeroCont = GuildTownInit.Instance.myHeroCont;

        if (mainHeroCont != null && mainHeroCont.navAgent.CalculatePath(hit.position, path))
        {
            if (UnityEngine.Time.time > townMoveTimer)
            {
                townMoveTimer = UnityEngine.Time.time + 0.2f;
                NonCreateSingleton<MultiManager>.Instance.SendMoveData(hit.position);
            }

            if (createEffect == true)
                InstantiateClickEffect(hit.position);

            mainHeroCont.MoveDestination(hit.position);
            mainHeroCont.playerAi.target = null;
        }
    }

    private void Click_TownNPC(RaycastHit hit)
    {
        // Ends any current talk first, then starts the tapped NPC's talk and records it as both
        // the selected and the current talking NPC, so the next tap can stop it.
        GuildTownInit.Instance.StopNPCTalk();
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
            SceneManager.Instance.StopTrainningAttack();

        TownNPCController npcCont = hit.collider.GetComponent<TownNPCController>();

        npcCont.TalkNPC();
        TownUIManager.Instance.townWindow.SetSelectedNPC(npcCont);
        GuildTownInit.Instance.curTalkNPCCont = npcCont;
    }
    private void Click_TownNPCInOpenWorld(RaycastHit hit)
    {
        TownNPCController npcCont = hit.collider.GetComponent<TownNPCController>();

        npcCont.TalkNPC();
    }

    private void Click_Trainning(RaycastHit hit)
    {
        TrainningContoroller trainningCont = hit.collider.GetComponent<TrainningContoroller>();
        trainningCont.StopAttack(); //이미 트레이닝 중인 몬스터가 있다면 자동 이동을 막는다
        // StartAttack runs after StopAttack, so any earlier training is stopped before the new one
        // starts.
        trainningCont.StartAttack();

    }


    void OnEnable()
    {
        // The scene-loaded handler is subscribed only while enabled, so a disabled manager
        // receives no scene events.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Forces the pool to be created again in the newly loaded scene.
        clickEffectInit = false;
    }

    /// <summary>
    /// Loaded from the asset bundle on first use and then kept.
    /// </summary>
    GameObject clickEffectPrefab;
    bool clickEffectInit;
    /// <summary>
    /// Lifts each marker 0.01 units above the tapped point: ground at y=0 spawns at y=0.01.
    /// </summary>
    readonly Vector3 Y_EIPSILON_VECTOR = new Vector3(0, 0.01f, 0);
    public void InstantiateClickEffect(Vector3 pos)
    {
        if (clickEffectPrefab == null)
        {
            clickEffectPrefab = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("ui.unity3d", "Click");
            // If the prefab cannot be loaded, no marker appears and the caller continues normally.
            if (clickEffectPrefab == null)
                return;
        }

        if (clickEffectInit == false)
        {
            clickEffectInit = true;
            // Creates the pool once per scene load, before the first spawn.
            clickEffectPrefab.CreatePool(3);
        }

        GameObject clickEffect = clickEffectPrefab.Spawn(pos + Y_EIPSILON_VECTOR);

        StartCoroutine(C_RemoveClickEffect(clickEffect));
    }
    IEnumerator C_RemoveClickEffect(GameObject go)
    {
        // WaitForSeconds uses scaled time, so during a hero drag's 0.1 time scale the marker stays
        // for 3.5 real seconds before it is recycled.
        yield return new WaitForSeconds(0.35f);

        go.Recycle();
    }

    private void ShowHeroPopuo(MultiCharacter mc)
    {
        // Requests the other player's profile by their MultiCharacter id. On success it fills a
        // VisitUserData and opens the visit window; a failure does nothing.
        var data = SFSObject.NewInstance();
        data.PutInt("1", mc.id);
        data.PutByte("2", 1);
        Protocol.GetPlayInfo.Send(data, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if (isSuccess)
            {
                var res = new VisitUserData();
                // Slots with no hero entry in the response stay null.
                Hero[] heroList = new Hero[3];
                ISFSArray heroArray = sfsObject.GetSFSArray("1");
                heroList[0] = null;
                heroList[1] = null;
                heroList[2] = null;
                for (int i = 0; i < heroArray.Count; i++)
                {
                    ISFSObject heroObj = heroArray.GetSFSObject(i);
                    heroList[i] = new Hero();
                    heroList[i].ID = heroObj.GetInt("1");
                    heroList[i].curGrade = heroObj.GetByte("2");
                    heroList[i].curLevel = heroObj.GetByte("3");
                    heroList[i].curStrength = heroObj.GetByte("4");
                    heroList[i].curTranscend = heroObj.GetByte("5");
                    heroList[i].NetID = heroObj.GetInt("6");
                    // Static data is loaded by ID after the response fields are copied, and then
                    // the basic stats are renewed.
                    heroList[i].SetHeroData((int)heroList[i].ID);
                    heroList[i].RenewBasicStat();
                }

                res.hero = heroList;
                res.level = sfsObject.GetInt("2");
                res.vipLevel = sfsObject.GetByte("3");
                res.guildName = sfsObject.GetUtfString("4");
                res.fightPoint = sfsObject.GetInt("5");
                res.iconId = sfsObject.GetInt("6");
                // Name and uid come from the local MultiCharacter, not from the response.
                res.name = mc.name;
                res.uid = mc.id;
                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(res, true);
            }
        });
    }
}
