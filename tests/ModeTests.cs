/*
 * Drives each gesture mode with simulated pointer and touch input on a freshly built scene, then
 * checks the keys the mode finishes with or the result its level reports. Stage.Build resets the
 * engine, runs the builder inside Engine.Build and steps one frame. When a GameManager exists,
 * Build routes its game-over values into Results before starting its level. Stage.Begin gives a
 * mode Keys.Add as its finish callback. The pointer helpers map world points to screen pixels
 * through the main camera and step one frame per sample. They share the last point in a static
 * field, so Up releases where the last Move ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.DialogueTrees;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Xunit;

/// <summary>One mode's level scene and a player's hand on it. The scene has a main camera (orthographic,
/// size 10, at the origin: 96 px a unit, world 0,0 at the screen centre) unless the builder made one,
/// and an EventSystem; a GameManager built with it starts its level.</summary>
static class Stage
{
    /// <summary>
    /// Keys every begun mode finished with, in order; the list is static, so only Build empties it.
    /// </summary>
    public static readonly List<string> Keys = new List<string>();
    public static readonly List<bool> Results = new List<bool>();
    /// <summary>
    /// Last world point the pointer was set to. Up releases here, and a Move made while the button
    /// is still held carries on from here.
    /// </summary>
    static Vector2 at;

    public static void Build(Action objects)
    {
        Engine.Reset(Game.NewSave());
        Keys.Clear(); Results.Clear();
        Engine.Build(() =>
        {
            objects();
            // Checked after the builder has run, so a scene that made its own camera keeps it; the
            // default follows the summary: size 10 at x 0, y 0, z -10.
            if (Camera.main == null) Scenes.MainCamera(10, 0, 0, -10);
            Scenes.Make("EventSystem").AddComponent<EventSystem>();
        });
        Engine.Step();
        var gm = GameManager.GetInstance();
        // Scenes without a GameManager skip this and begin their modes by hand; subscribing before
        // StartLevel records results from the start of the level on.
        if (gm != null) { gm.OnGameOver += Results.Add; gm.StartLevel(); }
    }

    /// <summary>The level's GameManager whose dialogue tree begins the mode (as example/Scenes.cs BuildLevel).</summary>
    public static void Level(GModeBase mode, params string[] winKeys)
    {
        var gm = Scenes.Make("GameManager");
        var tree = gm.AddComponent<DialogueTreeController>();
        // The tree's one action begins the mode with its winning keys; Scenes.Set then stores the
        // tree in the GameManager's Trees member by name.
        tree.actions.Add(new GameModeBegin { mode = mode, winKeys = winKeys });
        Scenes.Set(gm.AddComponent<GameManager>(), "Trees", new[] { tree });
    }

    /// <summary>
    /// Each key the mode finishes with is appended to Keys; returning the mode lets a builder begin
    /// it and keep it in one expression.
    /// </summary>
    public static T Begin<T>(T mode) where T : GModeBase { mode.Begin(Keys.Add); return mode; }

    /// <summary>
    /// A positive box adds a square BoxCollider2D of that side, so box 2 reaches one unit either
    /// way of the centre.
    /// </summary>
    public static GameObject Obj(string name, float x, float y, Transform parent = null, float box = 0)
    {
        var go = Scenes.Make(name, parent, x, y);
        if (box > 0) go.AddComponent<BoxCollider2D>().size = Vector2.one * box;
        return go;
    }

    public static Rigidbody2D Ball(float x, float y)
    {
        var ball = Obj("Ball", x, y);
        ball.AddComponent<CircleCollider2D>().radius = 0.3f;
        return ball.AddComponent<Rigidbody2D>();
    }

    /// <summary>An opaque picture at 100 px a unit, pivot in the middle.</summary>
    public static Sprite Picture(int w, int h)
    {
        var tex = new Texture2D(w, h);
        // All texels are opaque, so Shown reads alpha 1 wherever nothing was erased; at 100 px a
        // unit, a 200 by 100 picture spans 2 by 1 world units.
        tex.SetPixels(Enumerable.Repeat(Color.white, w * h).ToArray());
        return Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
    }

    /// <summary>The alpha the renderer now shows at a texel of its erasable picture.</summary>
    public static float Shown(GameObject go, int x, int y)
    {
        // Reads the texture the mode put in the renderer's property block, not the sprite's own,
        // so x and y are texels of that texture.
        var block = new MaterialPropertyBlock();
        go.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        return ((Texture2D)block.GetTexture("_MainTex")).GetPixel(x, y).a;
    }

    /// <summary>
    /// At 96 px a unit, world (2, -3) lands 192 px right of and 288 px below the screen centre.
    /// </summary>
    static Vector2 Px(Vector2 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>Presses (if not pressed) at the first world point and moves through the others, 0.2 units a frame.</summary>
    public static void Move(params float[] path)
    {
        var p = new Vector2(path[0], path[1]);
        // If the button is already held, the first pair is ignored and the path carries on from
        // at, so several Moves make one drag.
        if (!Input.GetMouseButton(0)) { at = p; Input.SetPointer(Px(p), true); Engine.Step(); }
        for (int i = 2; i + 1 < path.Length; i += 2)
        {
            var to = new Vector2(path[i], path[i + 1]);
            // No step is longer than 0.2 units. From (0, -3) to (2.1, 2) the distance is about
            // 5.42, which gives 28 frames; a zero-length leg still takes one.
            int n = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(at, to) / 0.2f));
            var from = at;
            // One frame per sample, so pointer speed is fixed per frame rather than per second.
            for (int k = 1; k <= n; k++) { at = Vector2.Lerp(from, to, (float)k / n); Input.SetPointer(Px(at), true); Engine.Step(); }
        }
    }

    public static void Up() { Input.SetPointer(Px(at), false); Engine.Step(); }
    public static void Swipe(params float[] path) { Move(path); Up(); }
    /// <summary>
    /// Move presses and steps once, and with no legs to walk, Up releases at the same point on the
    /// next frame.
    /// </summary>
    public static void Tap(float x, float y) => Swipe(x, y);

    /// <summary>
    /// Points on a circle of radius r round the world origin, in 10-degree steps. Arc(1.5, 0, -40)
    /// gives five points, from (1.5, 0) clockwise to -40 degrees. The end angle is included only
    /// when the span is a whole number of steps.
    /// </summary>
    public static float[] Arc(float r, float from, float to)
    {
        var path = new List<float>();
        for (float a = from; from < to ? a <= to : a >= to; a += Math.Sign(to - from) * 10)
            path.AddRange(new[] { r * Mathf.Cos(a * Mathf.Deg2Rad), r * Mathf.Sin(a * Mathf.Deg2Rad) });
        return path.ToArray();
    }
}

public class ModeTests
{
    /// <summary>
    /// After a second of running, two taps on the centre are expected to end the Recognize level
    /// once with a win, not once per tap.
    /// </summary>
    [Fact]
    public void ATapOnTheTargetWinsItsLevelOnceTheModeHasBegun()
    {
        var level = ScriptableObject.CreateInstance<LevelConfig>();
        level.Mode = GestureKind.Recognize;
        Stage.Build(() => Scenes.BuildLevel(level));
        Stage.Tap(0, 0);                     // during the opening zoom the mode has not begun
        Engine.Run(1);
        Assert.Empty(Stage.Results);
        Stage.Tap(0, 0);
        Stage.Tap(0, 0);
        Assert.Equal(new[] { true }, Stage.Results);
    }

    /// <summary>
    /// The 28-frame swipe starts at the piece's place, (0, -3), and the piece is expected to stay
    /// there with no result. The Vector2 cast leaves z out of the comparison.
    /// </summary>
    [Fact]
    public void DraggingThePieceBeforeTheModeHasBegunLeavesItWhereItIs()
    {
        var level = ScriptableObject.CreateInstance<LevelConfig>();
        level.Mode = GestureKind.Drag;
        Stage.Build(() => Scenes.BuildLevel(level));
        Stage.Swipe(0, -3, 2.1f, 2);         // during the opening zoom the mode has not begun
        Engine.Run(1);
        Assert.Empty(Stage.Results);
        Assert.Equal(new Vector2(0, -3), (Vector2)GameObject.Find("Piece").transform.position);
    }

    /// <summary>
    /// On the 2 by 2 lid, a 1-unit drag is expected to ease back to x 0 with no key, and a 3-unit
    /// drag to finish past x 2. The finishing distance therefore lies between the two.
    /// </summary>
    [Fact]
    public void DragAwayEasesBackFromAShortDragAndFinishesOnAFarOne()
    {
        GModeDragAway lid = null;
        Stage.Build(() => lid = Stage.Obj("Lid", 0, 0, box: 2).AddComponent<GModeDragAway>());
        Stage.Swipe(0, 0, 3, 0);             // before Begin it is off
        Assert.Equal(0, lid.transform.position.x);
        Stage.Begin(lid);
        Stage.Swipe(0, 0, 1, 0);
        Engine.Run(1);
        Assert.Equal(0, lid.transform.position.x, 1);
        Assert.Empty(Stage.Keys);
        Stage.Swipe(0, 0, 3, 0);
        Engine.Run(1);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.True(lid.transform.position.x > 2);
    }

    /// <summary>
    /// Negative angles run clockwise on the 4 by 4 dial. Forty degrees does not finish; carrying on
    /// to -110 finishes with the dial snapped to z 270, which is how eulerAngles reports -90.
    /// </summary>
    [Fact]
    public void TurningTheDialOntoItsAngleFinishes()
    {
        GModeDragRotate dial = null;
        Stage.Build(() => dial = Stage.Obj("Dial", 0, 0, box: 4).AddComponent<GModeDragRotate>());
        Stage.Swipe(Stage.Arc(1.5f, 0, -90));  // before Begin it is off
        Assert.Equal(0, dial.transform.eulerAngles.z, 1);
        Stage.Begin(dial);
        Stage.Swipe(Stage.Arc(1.5f, 0, -40));
        Engine.Run(1);
        Assert.Empty(Stage.Keys);
        Stage.Swipe(Stage.Arc(1.5f, -40, -110));   // the grab lags the finger: turn on until it snaps
        Engine.Run(1);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.Equal(270, dial.transform.eulerAngles.z, 0);
    }

    /// <summary>
    /// The swipe crosses B at (-3, 3) and stops over A at (3, 0). After 1.2 s the scan is expected
    /// on but no key reported; after 1.6 s more, A's key appears once and the scan is off again.
    /// </summary>
    [Fact]
    public void HoldingTheMaskOverAPointScansItAndFinishesWithItsKey()
    {
        GModeMaskShow mask = null;
        GameObject scan = null;
        Stage.Build(() =>
        {
            var a = Stage.Obj("PointA", 3, 0);
            var b = Stage.Obj("PointB", -3, 3);
            var go = Stage.Obj("Mask", 0, -4, box: 2);
            scan = Stage.Obj("Scan", 0, 0, go.transform);
            scan.SetActive(false);
            mask = go.AddComponent<GModeMaskShow>();
            mask.m_TargetPoints = new[] { new GModeMaskShow.PointKey { target = a.transform, key = "a" }, new GModeMaskShow.PointKey { target = b.transform, key = "b" } };
            mask.m_MaskCollider = go.GetComponent<BoxCollider2D>();
            mask.m_CheckObj = scan;
            mask.enabled = false;            // the level holds it off: it does not turn itself off
        });
        Stage.Begin(mask);
        Stage.Swipe(0, -4, -3, 3, 3, 0);     // passes over B, rests on A
        Engine.Run(1.2f);
        Assert.True(scan.activeSelf);
        Assert.Empty(Stage.Keys);
        Engine.Run(1.6f);
        Assert.Equal(new[] { "a" }, Stage.Keys);
        Assert.False(scan.activeSelf);
    }

    /// <summary>
    /// Both points sit inside the mask's box, half a unit either side of its centre, and no input
    /// is made. After 3.5 s only the first entry's key is expected, with the mask moved to within
    /// 0.1 of that point's x of 0.5.
    /// </summary>
    [Fact]
    public void TwoPointsHeldTogetherScanTheFirstAndFinishOnce()
    {
        GModeMaskShow mask = null;
        Stage.Build(() =>
        {
            var go = Stage.Obj("Mask", 0, -4, box: 2);
            mask = go.AddComponent<GModeMaskShow>();
            mask.m_TargetPoints = new[] { ("a", 0.5f), ("b", -0.5f) }.Select(p => new GModeMaskShow.PointKey { target = Stage.Obj("Point" + p.Item1, p.Item2, -4).transform, key = p.Item1 }).ToArray();
            mask.m_MaskCollider = go.GetComponent<BoxCollider2D>();
            mask.m_CheckObj = Stage.Obj("Scan", 0, 0, go.transform);
        });
        Stage.Begin(mask);
        Engine.Run(3.5f);
        Assert.Equal(new[] { "a" }, Stage.Keys);
        Assert.InRange(mask.transform.position.x, 0.4f, 0.6f);
    }

    /// <summary>
    /// Here texel x is (world x + 1) × 100. The stroke from -1.2 to 0 is expected to clear texel 40
    /// (world -0.6) and leave texel 190 (world 0.9) opaque. The stroke over the right half then
    /// finishes and turns the stain off.
    /// </summary>
    [Fact]
    public void RubbingThePictureAwayFinishes()
    {
        GModeEraseDrag erase = null;
        GameObject stain = null;
        Stage.Build(() =>
        {
            stain = Stage.Obj("Stain", 0, 0);
            stain.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
            stain.AddComponent<SpriteRenderer>().sprite = Stage.Picture(200, 100);
            erase = stain.AddComponent<GModeEraseDrag>();
            erase.enabled = false;           // the level holds it off: it does not turn itself off
        });
        Stage.Swipe(-1.2f, 0, 1.2f, 0);      // before Begin nothing is rubbed
        Stage.Begin(erase);
        Stage.Swipe(-1.2f, 0, 0, 0);
        Assert.Equal(0, Stage.Shown(stain, 40, 50));
        Assert.Equal(1, Stage.Shown(stain, 190, 50));
        Assert.Empty(Stage.Keys);
        Stage.Swipe(0, 0, 1.2f, 0);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.False(stain.activeSelf);
    }

    /// <summary>
    /// The raw Input calls skip Move's stepping, so the pointer jumps from world -2 to -0.5 in one
    /// frame. Texel x is (world x + 3) × 100. Texel 175, at world -1.25, lies inside the jump and
    /// is expected cleared; texel 450, at world 1.5, stays opaque.
    /// </summary>
    [Fact]
    public void AFastFirstStrokeErasesAlongItsOwnLine()
    {
        GameObject stain = null;
        Stage.Build(() =>
        {
            stain = Stage.Obj("Stain", 0, 0);
            stain.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
            stain.AddComponent<SpriteRenderer>().sprite = Stage.Picture(600, 100);
            Stage.Begin(stain.AddComponent<GModeEraseDrag>());
        });
        foreach (var x in new[] { -2f, -0.5f }) { Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(x, 0)), true); Engine.Step(); }
        Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(-0.5f, 0)), false); Engine.Step();
        Assert.Equal(0, Stage.Shown(stain, 175, 50));   // between the press and the first move
        Assert.Equal(1, Stage.Shown(stain, 450, 50));
    }

    /// <summary>
    /// The walls and the ball are children of the 3 by 3 trigger board, so turning the board turns
    /// the walls round the ball. No sampled cell shows at first, more show as the board turns, and
    /// the win is read after 450 degrees and the release.
    /// </summary>
    [Fact]
    public void TurningTheBoardRollsTheBallAlongItsWallsAndRevealsThePictureStepByStepToTheFinish()
    {
        GameObject board = null;
        Transform ball = null;
        Stage.Build(() =>
        {
            board = Stage.Obj("Board", 0, 0, box: 3);
            board.GetComponent<BoxCollider2D>().isTrigger = true;   // it takes the drag; the ball rolls on the walls
            board.AddComponent<SpriteRenderer>().sprite = Stage.Picture(300, 300);
            var roll = board.AddComponent<GModeEraseRoll>();
            roll.m_FinishRate = 75;          // rolling along the walls, the default brush never reaches the middle
            roll.enabled = false;
            foreach (var (x, y) in new[] { (0f, 1.6f), (0f, -1.6f), (1.6f, 0f), (-1.6f, 0f) })
                Stage.Obj("Wall", x, y, board.transform).AddComponent<BoxCollider2D>().size = x == 0 ? new Vector2(3.4f, 0.2f) : new Vector2(0.2f, 3.4f);
            ball = Stage.Ball(0, 0).transform;
            ball.SetParent(board.transform);
            ball.gameObject.AddComponent<GModeEraseBall>();
            // The scene's EventTrigger hands the board's drag to the roll's methods.
            var trigger = board.AddComponent<EventTrigger>();
            foreach (var (id, method) in new[] { (EventTriggerType.BeginDrag, "BeginRotate"), (EventTriggerType.Drag, "OnDrag"), (EventTriggerType.EndDrag, "OnDragEnded") })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.m_PersistentCalls.Add(new PersistentCall { target = roll, method = method });
                trigger.triggers.Add(entry);
            }
            Stage.Level(roll, "");
        });
        // Counts the cells of a 10 by 10 grid of 30-texel cells whose centre texel has any alpha;
        // cell 23, for example, is read at texel (105, 75).
        int Shown() => Enumerable.Range(0, 100).Count(i => Stage.Shown(board, 15 + 30 * (i % 10), 15 + 30 * (i / 10)) > 0);
        void Turn(int from, int to)
        {
            // Each 30-degree arc has four points at radius 1.2. Only the first Move presses; later
            // Moves find the button held and extend the same drag.
            for (int a = from; a < to; a += 30)
            {
                Stage.Move(Stage.Arc(1.2f, a, a + 30));
                Engine.Run(0.3f);            // the ball rolls down to the lowest wall
                Assert.True(Mathf.Abs(ball.localPosition.x) < 1.5f && Mathf.Abs(ball.localPosition.y) < 1.5f);
            }
        }
        Engine.Step();
        Assert.Equal(0, Shown());
        Turn(0, 90);
        int quarter = Shown();
        // A quarter turn is expected to show 1 to 30 of the 100 cells. Three quarters show more
        // than that, at most 70, still with no result.
        Assert.InRange(quarter, 1, 30);
        Turn(90, 270);
        Assert.InRange(Shown(), quarter + 1, 70);
        Assert.Empty(Stage.Results);
        Turn(270, 450);
        Stage.Up();
        Assert.Equal(new[] { true }, Stage.Results);
    }

    static GModeLinkLineUnit Pin(string tag, float x, float y)
    {
        var go = Stage.Obj(tag + y, x, y, box: 1);
        go.tag = tag;
        return go.AddComponent<GModeLinkLineUnit>();
    }

    /// <summary>
    /// With crossed, the top A links to the bottom B and the bottom A to the top B; otherwise each
    /// A links straight across. Only the crossed linking is expected to win against the key 2#1.
    /// Two lines remain, none from the swipe that ended off every unit.
    /// </summary>
    [Theory, InlineData(true), InlineData(false)]
    public void LinkingEveryPairEndsItsLevelByTheLinkedIndices(bool crossed)
    {
        Stage.Build(() =>
        {
            var pairs = Stage.Obj("Pairs", 0, 0).AddComponent<GModeLinkLineController>();
            pairs.GroupUnitsA = new[] { Pin("A", -2, 2), Pin("A", -2, -2) };
            pairs.GroupUnitsB = new[] { Pin("B", 2, 2), Pin("B", 2, -2) };
            Stage.Level(pairs, "2#1");
        });
        Stage.Swipe(-2, 2, 2, crossed ? -2 : 2);
        Stage.Swipe(-2, -2, 2, 0);           // let go off any unit: no link
        Assert.Empty(Stage.Results);
        Stage.Swipe(-2, -2, 2, crossed ? 2 : -2);
        Assert.Equal(new[] { crossed }, Stage.Results);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<LineRenderer>().Length);
    }

    /// <summary>
    /// Cell coord (x, y) sits at world (2x - 1, 1 - 2y), so the start cell is the top left. It
    /// shows linked from the start. Letting go after three cells brings the count back to one, and
    /// a stroke through all four finishes with a four-point line.
    /// </summary>
    [Fact]
    public void DrawingOneStrokeThroughEveryCellFinishesAndLettingGoEarlyStartsOver()
    {
        var linked = Stage.Picture(10, 10);
        GModeLinkPointController grid = null;
        Stage.Build(() =>
        {
            grid = Stage.Obj("Grid", 0, 0).AddComponent<GModeLinkPointController>();
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 2; x++)
                {
                    var cell = Stage.Obj(x + "-" + y, 2 * x - 1, 1 - 2 * y, grid.transform, box: 1.5f);
                    cell.AddComponent<SpriteRenderer>();
                    var unit = cell.AddComponent<GModeLinkPointUnit>();
                    unit.coord = new Vector2Int(x, y);
                    unit.isStart = x == 0 && y == 0;
                    unit.spriteLink = linked;
                }
        });
        int Linked() => grid.GetComponentsInChildren<SpriteRenderer>().Count(r => r.sprite == linked);
        Stage.Swipe(-1, 1, 1, 1, 1, -1, -1, -1);   // before Begin the cells are off
        Assert.Equal(1, Linked());
        Stage.Begin(grid);
        Stage.Swipe(-1, 1, 1, 1, 1, -1);
        Assert.Equal(1, Linked());
        Assert.Empty(Stage.Keys);
        Stage.Swipe(-1, 1, 1, 1, 1, -1, -1, -1);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.Equal(4, Linked());
        Assert.Equal(4, GameObject.Find("Line - LinkLink").GetComponent<LineRenderer>().positionCount);
    }

    static GModeMultiTouchUnit Lever(float x, Transform door, float open)
    {
        var go = Stage.Obj("Lever" + x, x, -3, box: 1.5f);
        go.AddComponent<SpriteRenderer>();
        var unit = go.AddComponent<GModeMultiTouchUnit>();
        unit.targetObj = door;
        // The offset the door is expected to reach when open: the left door, at x -1 with -3, ends
        // at -4.
        unit.positionAdd = new Vector3(open, 0);
        unit.distanceClose = 0.5f;
        return unit;
    }

    [Fact]
    public void HoldingBothLeversOpensTheDoorsAndFinishes()
    {
        GModeMultiTouchController doors = null;
        Transform left = null;
        Stage.Build(() =>
        {
            left = Stage.Obj("DoorL", -1, 4).transform;
            doors = Stage.Obj("Doors", 0, 0).AddComponent<GModeMultiTouchController>();
            doors.units = new[] { Lever(-2, left, -3), Lever(2, Stage.Obj("DoorR", 1, 4).transform, 3) };
        });
        Vector2 Px(float x) => Camera.main.WorldToScreenPoint(new Vector3(x, -3));
        Stage.Begin(doors);
        Input.SetTouch(0, Px(-2), true);
        Engine.Run(0.05f);
        Input.SetTouch(0, Px(-2), false);
        Engine.Run(1);
        Assert.Equal(-1, left.position.x, 1);   // let go too soon: the door closes again
        // Both touches held for 0.5 s are expected to finish with the left door at -1 - 3 = -4 and
        // multi-touch turned off; the touches are never lifted.
        Input.SetTouch(0, Px(-2), true);
        Input.SetTouch(1, Px(2), true);
        Engine.Run(0.5f);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.Equal(-4, left.position.x, 1);
        Assert.False(Input.multiTouchEnabled);
    }

    /// <summary>
    /// Three 2-unit strokes follow Begin, at y -3, 3 and 6. The first alone gives no key. After all
    /// three the key is reported and the drawing stays enabled. The scene's only Rigidbody2D bodies
    /// are then three fallen Line strokes with box colliders.
    /// </summary>
    [Fact]
    public void DrawnStrokesFallAsBodiesAndFinishOnceTheirLengthIsReached()
    {
        GModePhysicsLine draw = null;
        Stage.Build(() =>
        {
            var pencil = Stage.Obj("Pencil", 0, 0);
            pencil.AddComponent<AudioSource>();
            pencil.AddComponent<TrignometricRotation>();
            draw = Stage.Obj("Drawing", 0, 0).AddComponent<GModePhysicsLine>();
            draw.m_Pencil = pencil.transform;
            draw.m_LineMaterial = new Material(Shader.Find("Sprites/Default"));
            draw.m_DrawLengthThreshold = 3;
            draw.enabled = false;            // the level holds it off: it does not turn itself off
        });
        Stage.Swipe(-2, 6, 0, 6);            // before Begin nothing is drawn
        Stage.Begin(draw);
        Stage.Swipe(-2, -3, 0, -3);
        Assert.Empty(Stage.Keys);
        Stage.Swipe(-2, 3, 0, 3);
        Stage.Swipe(-2, 6, 0, 6);
        Engine.Run(0.5f);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.True(draw.enabled);
        var lines = UnityEngine.Object.FindObjectsOfType<Rigidbody2D>();
        Assert.Equal(3, lines.Length);
        Assert.True(lines.All(l => l.name == "Line" && l.transform.position.y < 0 && l.GetComponentsInChildren<BoxCollider2D>().Length > 0));
    }

    /// <summary>
    /// A 0.8-unit pull leaves the stone kinematic with no key. Pulling down and left to (-1, -3)
    /// finishes and sends the stone up and right, against the pull.
    /// </summary>
    [Fact]
    public void PullingTheSlingFarEnoughLaunchesTheStoneBackwardAndFinishes()
    {
        GModeSlingShot sling = null;
        Rigidbody2D stone = null;
        Stage.Build(() =>
        {
            stone = Stage.Ball(0, -6);
            sling = Stage.Obj("Sling", 0, 0).AddComponent<GModeSlingShot>();
            sling.shotObj = stone.gameObject;
        });
        Stage.Swipe(0, 0, -1, -3);           // before Begin it is off
        Stage.Begin(sling);
        Stage.Swipe(0, 0, 0, -0.8f);         // too short: nothing happens
        Assert.True(stone.isKinematic);
        Assert.Empty(Stage.Keys);
        Stage.Swipe(0, 0, -1, -3);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.True(stone.velocity.x > 0 && stone.velocity.y > 0);
    }

    /// <summary>
    /// The tap and the still press at (0, 4) leave the stone kinematic. The 3-unit upward swipe,
    /// taking 15 frames, launches it straight up at more than 9.
    /// </summary>
    [Fact]
    public void AFlickLaunchesTheStoneButATapThenAStillPressDoNot()
    {
        GModeSlingShotDrag flick = null;
        Rigidbody2D stone = null;
        Stage.Build(() =>
        {
            stone = Stage.Ball(0, -6);
            flick = Stage.Obj("Flick", 0, 0).AddComponent<GModeSlingShotDrag>();
            flick.shotObj = stone.gameObject;
        });
        Stage.Begin(flick);
        Stage.Tap(0, -4);
        Stage.Move(0, 4);                    // a press far from the tap, held still
        Engine.Run(0.5f);
        Stage.Up();
        Assert.True(stone.isKinematic);
        Stage.Swipe(0, -4, 0, -1);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.Equal(0, stone.velocity.x, 2);
        Assert.True(stone.velocity.y > 9);
    }

    /// <summary>
    /// Here shotObj is the Rigidbody2D itself. After 0.3 s the arrow has swung away from straight
    /// up; the tap fixes it, so 0.3 s later its up vector is unchanged and the stone is dynamic.
    /// </summary>
    [Fact]
    public void ReleasingTheSwingingArrowShootsAlongItAndFinishes()
    {
        GModeTimeShot aim = null;
        Rigidbody2D stone = null;
        GameObject arrow = null;
        Stage.Build(() =>
        {
            arrow = Stage.Obj("Arrow", 0, -4);
            stone = Stage.Ball(0, -4);
            aim = Stage.Obj("Aim", 0, 0).AddComponent<GModeTimeShot>();
            aim.shotObj = stone;
            aim.shotArrow = arrow;
            aim.enabled = false;             // the level holds it off: it does not turn itself off
        });
        Stage.Tap(0, 0);                     // before Begin no shot
        Assert.True(stone.isKinematic);
        Stage.Begin(aim);
        Engine.Run(0.3f);
        Stage.Tap(0, 0);
        var up = arrow.transform.up;
        Engine.Run(0.3f);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.NotEqual(Vector3.up, up);
        Assert.Equal(up, arrow.transform.up);
        Assert.False(stone.isKinematic);
    }

    /// <summary>
    /// Five 1-unit slots hang 3 units apart down a 2 by 12 strip, placed so slot start sits at y 0:
    /// with start 1, slot 0 is at 3 and slot 2 at -3.
    /// </summary>
    static GModeSlotCodeUnit Wheel(float x, int start, int finish)
    {
        var go = Stage.Obj("Wheel" + x, x, 0, box: 2);
        go.GetComponent<BoxCollider2D>().size = new Vector2(2, 12);
        var unit = go.AddComponent<GModeSlotCodeUnit>();
        unit.m_Slots = Enumerable.Range(0, 5).Select(i =>
        {
            var slot = Stage.Obj("Slot" + i, 0, (i - start) * -3, go.transform).AddComponent<SpriteRenderer>();
            slot.sprite = Stage.Picture(100, 100);
            return slot;
        }).ToArray();
        unit.m_StartIndex = start;
        unit.m_FinishIndex = finish;
        return unit;
    }

    /// <summary>
    /// The left wheel starts on its finish slot. The right wheel starts on slot 0: 6 units up shows
    /// slot 2, and 3 units back down brings slot 1 to local y 0 and finishes.
    /// </summary>
    [Fact]
    public void RollingEveryWheelToItsCodeFinishes()
    {
        GModeSlotCodeController code = null;
        GModeSlotCodeUnit second = null;
        Stage.Build(() =>
        {
            code = Stage.Obj("Lock", 0, 0).AddComponent<GModeSlotCodeController>();
            code.m_Units = new[] { Wheel(-2, 1, 1), second = Wheel(2, 0, 1) };
        });
        Stage.Swipe(2, -3, 2, 0);            // before Begin the wheels are off
        Stage.Begin(code);
        Stage.Swipe(2, -3, 2, 3);            // two slots up: the wrong code
        Engine.Run(1);
        Assert.Empty(Stage.Keys);
        Stage.Swipe(2, 3, 2, 0);
        Engine.Run(1);
        Assert.Equal(new[] { "" }, Stage.Keys);
        Assert.Equal(0, second.m_Slots[1].transform.localPosition.y, 2);
    }

    /// <summary>
    /// With aim 0, the ball flies at speed 15 straight up through both triggers, at y -2 and 2; key
    /// a and the hidden object shown are expected. With aim 3 the swipe is angled, and b is
    /// expected with the object left hidden. Both keys are the controller's own.
    /// </summary>
    [Theory, InlineData(0, "a"), InlineData(3, "b")]
    public void ABallThroughEveryTriggerShowsThemAndWinsElseTimeRunsOut(float aim, string key)
    {
        GModeTriggerShowController stars = null;
        GModeSlingShotDrag flick = null;
        GameObject shown = null;
        Stage.Build(() =>
        {
            var ball = Stage.Ball(0, -6);
            flick = Stage.Obj("Flick", 0, 0).AddComponent<GModeSlingShotDrag>();
            flick.shotObj = ball.gameObject;
            flick.shotSpeed = 15;
            shown = Stage.Obj("Shown", 0, 8);
            shown.SetActive(false);
            stars = Stage.Obj("Stars", 0, 0).AddComponent<GModeTriggerShowController>();
            stars.units = new[] { -2, 2 }.Select(y =>
            {
                var star = Stage.Obj("Star" + y, 0, y, stars.transform, box: 1);
                star.GetComponent<BoxCollider2D>().isTrigger = true;
                var unit = star.AddComponent<GModeTriggerShowUnit>();
                unit.triggerTarget = ball.gameObject;
                unit.showObjects = new[] { shown };
                return unit;
            }).ToList();
        });
        // Begun with a callback that drops its key, so Keys holds only the stars' key.
        flick.Begin(_ => { });
        Stage.Begin(stars);
        Stage.Swipe(0, -6, aim, -3);
        Engine.Run(3.5f);
        Assert.Equal(new[] { key }, Stage.Keys);
        Assert.Equal(key == "a", shown.activeSelf);
    }

    static GModeClickStopUnit Slider(Transform parent, float y)
    {
        var unit = Stage.Obj("Row" + y, 0, y, parent);
        var marker = Stage.Obj("Marker", 0, 0, unit.transform);
        // The clip loops: local x runs from -3 to 3 over the first second and back by the second,
        // so at time 0 the marker is 3 units off its mark.
        var clip = new AnimationClip { name = "swing", legacy = true, wrapMode = WrapMode.Loop };
        clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, -3), new Keyframe(1, 3), new Keyframe(2, -3)));
        marker.AddComponent<Animation>().clip = clip;
        var stop = unit.AddComponent<GModeClickStopUnit>();
        stop.targetObject = marker;
        stop.targetPosition = Stage.Obj("Mark" + y, 0, y).transform;
        stop.thresholdDistance = 0.5f;
        return stop;
    }

    [Theory, InlineData(true), InlineData(false)]
    public void StoppingEachSliderOnItsMarkWinsItsLevel(bool timed)
    {
        GModeClickStopController stops = null;
        Stage.Build(() =>
        {
            stops = Stage.Obj("Stops", 0, 0).AddComponent<GModeClickStopController>();
            stops.units = new[] { Slider(stops.transform, -3), Slider(stops.transform, 3) };
            Stage.Level(stops, "a");
        });
        foreach (var unit in stops.units)
        {
            Assert.True(unit.gameObject.activeSelf);
            Engine.Step();
            // Steps up to 300 frames, until the marker is within 0.2 of x 0, inside the 0.5
            // threshold. The untimed case taps one frame in, near -3, and is expected to lose.
            for (int i = 0; timed && Mathf.Abs(unit.targetObject.transform.localPosition.x) > 0.2f && i < 300; i++) Engine.Step();
            Stage.Tap(4, 8);
        }
        Assert.Equal(new[] { timed }, Stage.Results);
    }

    /// <summary>
    /// With aim 1 the swipe heads toward Goal at (3, -1), which is expected to be hit first. With
    /// aim 0 the swipe goes straight down, no keyed box is hit within 3.5 s, and the time-out key
    /// is expected.
    /// </summary>
    [Theory, InlineData(1, "goal"), InlineData(0, "late")]
    public void TheFirstKeyedThingTheStoneHitsIsTheKeyElseTheTimeOutKey(float aim, string key)
    {
        GModeCollision hit = null;
        GModeSlingShotDrag flick = null;
        Stage.Build(() =>
        {
            var stone = Stage.Ball(0, -6);
            flick = Stage.Obj("Flick", 0, 0).AddComponent<GModeSlingShotDrag>();
            flick.shotObj = stone.gameObject;
            flick.shotSpeed = 15;
            hit = stone.gameObject.AddComponent<GModeCollision>();
            hit.collisionTargets = new[] { ("Goal", 3f, "goal"), ("Trap", -3f, "trap") }
                .Select(t => new GModeCollision.CollisionObject { target = Stage.Obj(t.Item1, t.Item2, -1, box: 2), key = t.Item3 }).ToArray();
            hit.timeEndKey = "late";
        });
        flick.Begin(_ => { });
        Stage.Begin(hit);
        Stage.Swipe(0, -6, aim, aim == 0 ? -9 : -4);
        Engine.Run(3.5f);
        Assert.Equal(new[] { key }, Stage.Keys);
    }

    /// <summary>
    /// The crate starts enabled and inside the table's 2D box, which checks all layers. Dragging it
    /// 3 units out is expected to finish within 2.5 s; leaving it in place gives the fail key after
    /// the 2 s delay.
    /// </summary>
    [Theory, InlineData(true, ""), InlineData(false, "slow")]
    public void ClearingTheBoxFinishesElseItFailsAfterItsDelay(bool clear, string key)
    {
        GModeColliderOverlap table = null;
        Stage.Build(() =>
        {
            var crate = Stage.Obj("Crate", 1.7f, 0, box: 1).AddComponent<GModeDragAway>();
            crate.StartDisable = false;
            table = Stage.Obj("Table", 0, 0).AddComponent<GModeColliderOverlap>();
            table.isDetect3D = false;
            table.rangeExtents = new Vector3(4, 4, 0);
            table.minNum = 0;
            table.layerMask = -1;
            table.failDelayTime = 2;
            table.failKey = "slow";
        });
        Stage.Begin(table);
        Engine.Step();
        Assert.Empty(Stage.Keys);            // the crate lies in the 4x4 box
        if (clear) Stage.Swipe(1.7f, 0, 4.7f, 0);
        Engine.Run(2.5f);
        Assert.Equal(new[] { key }, Stage.Keys);
    }
}
