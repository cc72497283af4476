/// <summary>
/// Drives the room scene's main orthographic camera and gives access to the area and item units
/// found under this object. Static camera state, level config and area key are stored by EnterRoom
/// before preloading, read by OnInit when the scene starts, and reset by OnSceneUnloaded. OnInit
/// gathers areas and their items, sorts the items by config index, then places the camera through
/// MoveCamera. Camera moves go through MoveCameraRoutine, which holds the transitioning flag until
/// it lands. LerpMainCameraSize eases the zoom on its own. In the None state an idle coroutine
/// sweeps the camera between the first and last CameraPoints, except at early levels.
/// </summary>
public class RoomSceneManager : PBase {
    public float MoveSpeed = 10f;
    public float SizeDuration = 1f;
    public float MainMotionSpeed = 10f;
    public bool IsDrag;
    public UnityEngine.Transform[] CameraPoints;
    public UnityEngine.Transform CameraPrePoint;
    private System.Collections.Generic.List<RoomAreaUnit> mRoomAreaUnits = new System.Collections.Generic.List<RoomAreaUnit>();
    private System.Collections.Generic.List<RoomItemUnit> mItemUnits = new System.Collections.Generic.List<RoomItemUnit>();
    private static RoomSceneManager mInstance;
    /// <summary>
    /// Camera y used for the None state; POS_ROOM_BOTTOM is the y for Normal, Visitor and area
    /// focus.
    /// </summary>
    private const float POS_ROOM_CENTER = 4.6f;
    private const float POS_ROOM_BOTTOM = 2.3f;
    private const float SIZE_ROOM_DEFAULT = 5f;
    private const float SIZE_ROOM_MONEY = 10f;
    private const float SIZE_ROOM_VISITOR = 5f;
    /// <summary>
    /// Camera z in the room; ClampCameraPosition forces this z whenever it clamps.
    /// </summary>
    private const float POS_CAM_ROOM_DEFAULT = -20f;
    /// <summary>
    /// Static, so the state set by EnterRoom survives into the newly loaded scene; OnSceneUnloaded
    /// puts it back to None.
    /// </summary>
    private static RoomSceneManager.CameraState _managerSceneState;
    private static LevelConfig _normalLvConfig;
    private static string _normalAreaID;
    public UnityEngine.Camera SkinCamera;
    public UnityEngine.GameObject RootMoney;
    public UnityEngine.GameObject RootFirstShow;
    public UnityEngine.AnimationCurve MainMotionCurve;
    public UnityEngine.Canvas SceneCanvas;
    /// <summary>
    /// +1 sweeps right, -1 left; kept as a field so a restarted idle sweep keeps its last
    /// direction.
    /// </summary>
    private int mMainMotionDir = 1;
    private bool mIsLerp;
    private UnityEngine.Coroutine _coroutineFocus;
    private UnityEngine.Coroutine _coroutineMainMotion;

    public enum CameraState {
        None = 0,
        Normal = 1,
        Money = 2,
        Visitor = 3,
    }

    public static RoomSceneManager GetInstance() { return mInstance; }

    private static void SetInstance(RoomSceneManager instance) { mInstance = instance; }

    public static RoomSceneManager.CameraState GetState() { return _managerSceneState; }

    private static void SetState(RoomSceneManager.CameraState state) { _managerSceneState = state; }

    public static LevelConfig GetLevelConfig() { return _normalLvConfig; }

    private static void SetLevelConfig(LevelConfig config) { _normalLvConfig = config; }

    public static string GetAreaKey() { return _normalAreaID; }

    private static void SetAreaKey(string areaID) { _normalAreaID = areaID; }

    /// <summary>
    /// Read-only view of the items, sorted by config index once OnInit has run.
    /// </summary>
    public System.Collections.Generic.IList<RoomItemUnit> GetItemUnits() { return mItemUnits.AsReadOnly(); }

    public bool IsTransitioning() { return mIsLerp; }

    private void SetTransitioning(bool isLerp) { mIsLerp = isLerp; }

    /// <summary>
    /// A missing key reads as 0, so the show counts as unseen until SetFirstShowSeen(true) stores
    /// 1.
    /// </summary>
    public static bool HasSeenFirstShow() {
        return UnityEngine.PlayerPrefs.GetInt("_FirstShowMuseum_", 0) == 1;
    }

    /// <summary>
    /// Passing false changes nothing; nothing here ever clears the flag.
    /// </summary>
    public static void SetFirstShowSeen(bool seen) {
        if (seen) {
            UnityEngine.PlayerPrefs.SetInt("_FirstShowMuseum_", 1);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Levels at or below this limit count as early: 3 in Mode_B or Mode_D, 5 otherwise. For
    /// example, level 3 in Mode_B is early, while level 4 in Mode_A is early too (4 &lt;= 5).
    /// </summary>
    public static int GetModeLimit() {
        if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D) {
            return 3;
        }
        return 5;
    }

    protected override void OnInit() {
        base.OnInit();
        SetInstance(this);
        // OnSceneUnloaded removes this handler itself, so it runs once for each init.
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
        // Hidden until MoveCamera enters the Money state.
        RootMoney.SetActive(false);
        SetTransitioning(false);
        mRoomAreaUnits = new System.Collections.Generic.List<RoomAreaUnit>(GetComponentsInChildren<RoomAreaUnit>());
        for (int i = 0; i < mRoomAreaUnits.Count; i++) {
            mItemUnits.AddRange(mRoomAreaUnits[i].ItemUnit);
        }
        // Items from all areas are merged, then ordered by config index rather than by area.
        mItemUnits.Sort((x, y) => x.m_Config.Index.CompareTo(y.m_Config.Index));
        mItemUnits.ForEach(item => item.RefreshVisibility());
        // Snaps straight to the state stored by EnterRoom, or to None after an unload.
        MoveCamera(GetState(), false);
        // Runs after MoveCamera, so at early levels it overrides that placement with zoom 5 at
        // CameraPrePoint.
        if (SaveData.GetLevelIndex() <= GetModeLimit()) {
            UnityEngine.Camera.main.orthographicSize = SIZE_ROOM_DEFAULT;
            UnityEngine.Camera.main.transform.position = new UnityEngine.Vector3(CameraPrePoint.position.x, CameraPrePoint.position.y, POS_CAM_ROOM_DEFAULT);
        }
    }

    public void MoveCamera(RoomSceneManager.CameraState state, bool smooth) {
        // Leaving None stops the idle sweep before the camera is repositioned.
        if (GetState() == RoomSceneManager.CameraState.None && state != RoomSceneManager.CameraState.None) {
            SetIdleMotion(false);
        }
        SetState(state);
        // Any state not handled in the switch keeps the current position and a size of 10.
        UnityEngine.Vector3 targetPos = UnityEngine.Camera.main.transform.position;
        float targetSize = SIZE_ROOM_MONEY;
        switch (GetState()) {
            case RoomSceneManager.CameraState.None:
                targetPos = new UnityEngine.Vector3(UnityEngine.Camera.main.transform.position.x, POS_ROOM_CENTER, POS_CAM_ROOM_DEFAULT);
                targetSize = SIZE_ROOM_MONEY;
                break;
            case RoomSceneManager.CameraState.Normal:
            case RoomSceneManager.CameraState.Visitor:
                targetPos = new UnityEngine.Vector3(UnityEngine.Camera.main.transform.position.x, POS_ROOM_BOTTOM, POS_CAM_ROOM_DEFAULT);
                targetSize = SIZE_ROOM_MONEY;
                break;
            case RoomSceneManager.CameraState.Money:
                RootMoney.SetActive(true);
                // Money zooms in to 5 and targets the child named "CameraPoint" under RootMoney.
                targetSize = 5f;
                targetPos = RootMoney.transform.Find("CameraPoint").position;
                break;
        }
        // Checked after the new state is stored. When the first show starts, the camera is not
        // moved and the room window is not shown.
        if (TryPlayFirstShow()) {
            return;
        }
        if (smooth) {
            // On the smooth path, OnCameraMoveFinished shows the room window after the move, while
            // the zoom eases at the same time over SizeDuration.
            StartCoroutine(MoveCameraRoutine(targetPos, 0f, null, OnCameraMoveFinished));
            StartCoroutine(LerpMainCameraSize(targetSize));
            return;
        }
        UnityEngine.Camera.main.orthographicSize = targetSize;
        UnityEngine.Camera.main.transform.position = targetPos;
        if (GetState() == RoomSceneManager.CameraState.None) {
            SetIdleMotion(true);
        }
        UIManager.ShowRoomWindow();
    }

    private void OnCameraMoveFinished() {
        if (GetState() == RoomSceneManager.CameraState.None) {
            SetIdleMotion(true);
        }
        UIManager.ShowRoomWindow();
    }

    public void SetIdleMotion(bool play) {
        // At early levels the idle sweep is neither started nor stopped.
        if (SaveData.GetLevelIndex() <= GetModeLimit()) {
            return;
        }
        // A running sweep is stopped first, so only one runs at a time.
        if (_coroutineMainMotion != null) {
            StopCoroutine(_coroutineMainMotion);
        }
        if (play) {
            _coroutineMainMotion = StartCoroutine(IdleMotion());
        }
    }

    private System.Collections.IEnumerator IdleMotion() {
        // After the end of frame, the camera's y and z are sampled once and held for the whole
        // sweep.
        yield return new UnityEngine.WaitForEndOfFrame();
        UnityEngine.Transform cam = UnityEngine.Camera.main.transform;
        UnityEngine.Vector3 leftPos = new UnityEngine.Vector3(CameraPoints[0].position.x, cam.position.y, cam.position.z);
        UnityEngine.Vector3 rightPos = new UnityEngine.Vector3(CameraPoints[CameraPoints.Length - 1].position.x, cam.position.y, cam.position.z);
        // Both end points share the camera's y, so this is their x gap. It scales the curve input
        // from 0 at the left end to 1 at the right; with ends at x 0 and 20, a camera at x 5
        // samples the curve at 0.25.
        float totalDistance = UnityEngine.Vector2.Distance(leftPos, rightPos);
        while (true) {
            // While dragging, the sweep waits and does not move.
            if (IsDrag) {
                yield return null;
                continue;
            }
            // Speed per frame is fixedDeltaTime times MainMotionSpeed times the curve value: 0.02
            // * 10 * 1 = 0.2 units.
            float step = UnityEngine.Time.fixedDeltaTime * MainMotionSpeed * MainMotionCurve.Evaluate(UnityEngine.Vector2.Distance(cam.position, leftPos) / totalDistance);
            cam.position += UnityEngine.Vector3.right * mMainMotionDir * step;
            // Clamping pins an overshoot to the end point, so the checks below see it and reverse.
            cam.position = ClampCameraPosition(cam.position);
            // At either end, direction flips and the sweep pauses for one second.
            if (cam.position.x >= rightPos.x) {
                mMainMotionDir = -1;
                yield return new UnityEngine.WaitForSeconds(1f);
            } else if (cam.position.x <= leftPos.x) {
                mMainMotionDir = 1;
                yield return new UnityEngine.WaitForSeconds(1f);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays only when RootFirstShow is set, the state is not None, the show is unseen and the
    /// level is past the mode limit. The seen flag is saved before the show is activated, so it
    /// plays once per stored preferences.
    /// </summary>
    public bool TryPlayFirstShow() {
        if (RootFirstShow == null) {
            return false;
        }
        if (GetState() != RoomSceneManager.CameraState.None && !HasSeenFirstShow() && SaveData.GetLevelIndex() > GetModeLimit()) {
            SetFirstShowSeen(true);
            RootFirstShow.SetActive(true);
            if (UIManager.GetInstance() != null) {
                UIManager.GetInstance().CloseAllWindows();
            }
            RenveVanHelper.LogEvent("roomGuide", new object[] { 1 });
            return true;
        }
        return false;
    }

    public void CompleteRoomGuide() {
        RenveVanHelper.LogEvent("roomGuide", new object[] { 2 });
        UIRoom.InRoomGuide = true;
        UIManager.ShowRoomWindow();
    }

    /// <summary>
    /// Moves to the last camera point, pauses for one second, then sweeps linearly back to the
    /// first point over one second per point; 4 points give a 4 s sweep.
    /// </summary>
    public System.Collections.IEnumerator FirstShowSequence() {
        SetTransitioning(true);
        yield return StartCoroutine(MoveCameraRoutine(CameraPoints[CameraPoints.Length - 1].position, 0f));
        // The move clears the flag when it arrives; the pause and the sweep back still hold it.
        SetTransitioning(true);
        yield return new UnityEngine.WaitForSeconds(1f);
        // Snaps exactly to the end point after the pause.
        UnityEngine.Camera.main.transform.position = CameraPoints[CameraPoints.Length - 1].position;
        float duration = CameraPoints.Length;
        float time = 0f;
        // WaitWhile runs this lambda every frame, so moving the camera happens inside the
        // predicate.
        yield return new UnityEngine.WaitWhile(() => {
            UnityEngine.Camera.main.transform.position = UnityEngine.Vector3.Lerp(CameraPoints[CameraPoints.Length - 1].position, CameraPoints[0].position, time / duration);
            time += UnityEngine.Time.deltaTime;
            return time < duration;
        });
        // Ends exactly on the first point, since the last lerp ratio is below 1.
        UnityEngine.Camera.main.transform.position = CameraPoints[0].position;
        SetTransitioning(false);
    }

    private void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene) {
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SetState(RoomSceneManager.CameraState.None);
        SetLevelConfig(null);
        // An empty key makes MoveToCurrentArea fall back to the first camera point.
        SetAreaKey("");
    }

    /// <summary>
    /// Static, so it can be called before the room scene exists. It stores the values that OnInit
    /// reads after loading, and it needs a live UIManager instance.
    /// </summary>
    public static void EnterRoom(RoomSceneManager.CameraState state, LevelConfig config, string areaID) {
        SetState(state);
        SetLevelConfig(config);
        SetAreaKey(areaID);
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().ShowPreloading(null);
    }

    /// <summary>
    /// Only x is limited to the range of the first and last camera points. A clamped result takes
    /// the current camera y and z -20; an in-range value comes back unchanged.
    /// </summary>
    public UnityEngine.Vector3 ClampCameraPosition(UnityEngine.Vector3 pos) {
        if (pos.x < CameraPoints[0].position.x) {
            pos = new UnityEngine.Vector3(CameraPoints[0].position.x, UnityEngine.Camera.main.transform.position.y, POS_CAM_ROOM_DEFAULT);
        } else if (pos.x > CameraPoints[CameraPoints.Length - 1].position.x) {
            pos = new UnityEngine.Vector3(CameraPoints[CameraPoints.Length - 1].position.x, UnityEngine.Camera.main.transform.position.y, POS_CAM_ROOM_DEFAULT);
        }
        return pos;
    }

    public void FocusItem(RoomItemUnit item) {
        // Follows the item's x and keeps the camera's height.
        UnityEngine.Vector3 targetPos = ClampCameraPosition(new UnityEngine.Vector3(item.transform.position.x, UnityEngine.Camera.main.transform.position.y, POS_CAM_ROOM_DEFAULT));
        // Cancels an earlier focus move so two moves do not pull against each other.
        if (_coroutineFocus != null) {
            StopCoroutine(_coroutineFocus);
        }
        _coroutineFocus = StartCoroutine(MoveCameraRoutine(targetPos, 0f));
    }

    /// <summary>
    /// Sets the transitioning flag and applies the optional delay. Each frame it then covers a
    /// deltaTime*speed share of the remaining gap; at 60 fps with speed 10 that is about a sixth.
    /// Within 0.1 in x/y it snaps to the target, clears the flag and then calls back.
    /// </summary>
    public System.Collections.IEnumerator MoveCameraRoutine(UnityEngine.Vector3 TargetPos, float delayTime, System.Nullable<float> moveSpeed = null, System.Action callback = null) {
        SetTransitioning(true);
        if (delayTime > 0f) {
            yield return new UnityEngine.WaitForSeconds(delayTime);
        }
        if (!moveSpeed.HasValue) {
            moveSpeed = MoveSpeed;
        }
        yield return new UnityEngine.WaitUntil(() => {
            UnityEngine.Camera.main.transform.position = UnityEngine.Vector3.Lerp(UnityEngine.Camera.main.transform.position, TargetPos, UnityEngine.Time.deltaTime * moveSpeed.Value);
            return UnityEngine.Vector2.Distance(UnityEngine.Camera.main.transform.position, TargetPos) < 0.1f;
        });
        UnityEngine.Camera.main.transform.position = TargetPos;
        SetTransitioning(false);
        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Eases linearly from the size at start to the target over SizeDuration seconds; the last line
    /// sets the exact size.
    /// </summary>
    private System.Collections.IEnumerator LerpMainCameraSize(float size, System.Nullable<float> delayTime = null) {
        if (delayTime.HasValue) {
            yield return new UnityEngine.WaitForSeconds(delayTime.Value);
        }
        float elapsed = 0f;
        float startSize = UnityEngine.Camera.main.orthographicSize;
        yield return new UnityEngine.WaitUntil(() => {
            // Elapsed time grows after the lerp, so the first frame still shows startSize.
            UnityEngine.Camera.main.orthographicSize = UnityEngine.Mathf.Lerp(startSize, size, elapsed / SizeDuration);
            elapsed += UnityEngine.Time.deltaTime;
            return elapsed >= SizeDuration;
        });
        UnityEngine.Camera.main.orthographicSize = size;
    }

    /// <summary>
    /// Targets the first camera point, or the area whose key matches the stored one, at half speed.
    /// A match wraps the callback so the area's lock is shown first and receives the original
    /// callback.
    /// </summary>
    public void MoveToCurrentArea(System.Action callback) {
        UnityEngine.Vector3 targetPos = CameraPoints[0].position;
        if (GetAreaKey() != "") {
            foreach (RoomAreaUnit area in mRoomAreaUnits) {
                if (area.Config.Key == GetAreaKey()) {
                    targetPos = new UnityEngine.Vector3(area.transform.position.x, POS_ROOM_BOTTOM, UnityEngine.Camera.main.transform.position.z);
                    // Copies are captured so the new lambda does not refer to the reassigned
                    // callback.
                    System.Action onArrived = callback;
                    RoomAreaUnit targetArea = area;
                    callback = () => targetArea.ShowLock(onArrived);
                    break;
                }
            }
        }
        StartCoroutine(MoveCameraRoutine(targetPos, 0f, MoveSpeed * 0.5f, callback));
        StartCoroutine(LerpMainCameraSize(SIZE_ROOM_MONEY));
        RootMoney.SetActive(false);
    }

    /// <summary>
    /// Spawns the visitor in the first area whose key matches; with moveCamera false it stops after
    /// the spawn. No match does nothing.
    /// </summary>
    public void UpdateAreaAndFocus(string visitorKey, string areaKey, bool moveCamera = true) {
        foreach (RoomAreaUnit area in mRoomAreaUnits) {
            if (area.Config.Key == areaKey) {
                area.SpawnVisitor(visitorKey);
                if (!moveCamera) {
                    break;
                }
                UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(area.transform.position.x, POS_ROOM_BOTTOM, UnityEngine.Camera.main.transform.position.z);
                if (_coroutineFocus != null) {
                    StopCoroutine(_coroutineFocus);
                }
                _coroutineFocus = StartCoroutine(MoveCameraRoutine(targetPos, 0f));
                return;
            }
        }
    }

    /// <summary>
    /// Only the first item with a matching key is changed.
    /// </summary>
    public void SetItemState(string itemID, bool show) {
        for (int i = 0; i < mItemUnits.Count; i++) {
            if (mItemUnits[i].m_Config.Key == itemID) {
                mItemUnits[i].ShowItem(show);
                return;
            }
        }
    }

    public void RefreshAreaLocks() {
        mRoomAreaUnits.ForEach(area => {
            // Only areas whose lock root is active get their lock shown again.
            if (area.LockRoot != null && area.LockRoot.activeSelf) {
                area.ShowLock(null);
            }
        });
    }

    /// <summary>
    /// Editor context-menu entry that runs the zoom ease to size 10.
    /// </summary>
    [UnityEngine.ContextMenu("Test Lerp Size")]
    private void TestLerpSize() {
        StartCoroutine(LerpMainCameraSize(SIZE_ROOM_MONEY));
    }
}
