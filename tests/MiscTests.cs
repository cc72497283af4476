/*
 * Tests standalone components by building small scenes in code: a drawing detector with gesture
 * patterns, small windows, sound cues, UI widgets, NodeCanvas tasks, per-frame scene helpers,
 * image effects, and geometry and utility functions. Objects are created inside Engine.Build
 * callbacks, and results are read after Host.Wait or Engine.Step. Pointer positions are in screen
 * pixels of a 1080 by 1920 screen. Most facts boot a fresh game first, and static state such as
 * PathSimplifier's settings is put back in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GestureRecognizer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests
{
    /// <summary>
    /// Makes an in-memory pattern whose asset name and id are both id, holding one open line of the
    /// given points. The callers pass points in unit-square coordinates.
    /// </summary>
    static GesturePattern Pattern(string id, params Vector2[] points)
    {
        var p = ScriptableObject.CreateInstance<GesturePattern>();
        p.name = id; p.id = id;
        // The nested initializer adds to the lines list that GestureData already holds, rather
        // than assigning a new list.
        p.gesture = new GestureData { lines = { new GestureLine { points = points.ToList() } } };
        return p;
    }

    /// <summary>
    /// Parents with SetParent(parent, false), so the local layout values set later apply as given.
    /// Each component type is then added in order.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params System.Type[] types)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    /// <summary>Boots to the first level and lays a screen-wide (1080x1920) drawing area over it that knows a "V" and a closed circle.</summary>
    static DrawDetector Detector()
    {
        Game.Boot();
        Host.Wait(5);
        DrawDetector d = null;
        Engine.Build(() =>
        {
            var canvas = Ui("DrawCanvas", null, typeof(Canvas)).GetComponent<Canvas>();
            canvas.sortingOrder = 500;
            var rt = (RectTransform)Ui("Draw", canvas.transform, typeof(Image)).transform;
            // Anchors from 0 to 1 with a zero sizeDelta stretch the area to fill the canvas, which
            // gives the 1080x1920 rect.
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
            d = rt.gameObject.AddComponent<DrawDetector>();
            d.patterns.Add(Pattern("V", new Vector2(0, 1), new Vector2(0.5f, 0), new Vector2(1, 1)));
            d.patterns.Add(Pattern("Circle", Round(16, new Vector2(0.5f, 0.5f), 0.5f)));
            // Index 1 is the circle because of the order in which patterns were added, and only
            // its line is closed.
            d.patterns[1].gesture.lines[0].closedLine = true;
        });
        return d;
    }

    /// <summary>
    /// Presses at the first point, then moves along each segment in five equal steps (i/5 runs 0.2
    /// to 1.0), releases on the last point and waits a second. A two-point line therefore sends 1 +
    /// 5 = 6 pressed samples and one release.
    /// </summary>
    static void Stroke(params Vector2[] points)
    {
        Host.Pointer(points[0].x, points[0].y, true);
        for (int n = 1; n < points.Length; n++)
            for (int i = 1; i <= 5; i++) { var q = Vector2.Lerp(points[n - 1], points[n], i / 5f); Host.Pointer(q.x, q.y, true); }
        Host.Pointer(points[points.Length - 1].x, points[points.Length - 1].y, false);
        Host.Wait(1);
    }

    /// <summary>
    /// Spaces n points evenly around the circle, starting at centre + (radius, 0) and turning
    /// counter-clockwise. The first point is not repeated at the end, so callers append it to close
    /// the shape; with n 16, centre 0.5 and radius 0.5, every point stays inside the unit square.
    /// </summary>
    static Vector2[] Round(int n, Vector2 centre, float radius) =>
        Enumerable.Range(0, n).Select(i => centre + radius * new Vector2(Mathf.Cos(i * 2 * Mathf.PI / n), Mathf.Sin(i * 2 * Mathf.PI / n))).ToArray();

    /// <summary>
    /// The V spans x 200 to 880 and dips from y 1500 to 500. The line is flat at y 900, a shape
    /// neither pattern matches.
    /// </summary>
    static void DrawV() => Stroke(new Vector2(200, 1500), new Vector2(540, 500), new Vector2(880, 1500));
    static void DrawLine() => Stroke(new Vector2(200, 900), new Vector2(880, 900));

    /// <summary>
    /// Adds a recognizer mode to the detector's object and routes its recognitions to that mode. It
    /// then begins the mode with a callback that appends each finish key to keys.
    /// </summary>
    static GModeDrawRecognizer Mode(DrawDetector d, List<string> keys)
    {
        var mode = d.gameObject.AddComponent<GModeDrawRecognizer>();
        d.OnRecognize.AddListener(mode.OnRecognize);
        mode.Begin(keys.Add);
        return mode;
    }

    [Fact]
    public void ARoundCircleIsRecognizedAndFinishesTheDrawingModeAndAZigzagIsNot()
    {
        var keys = new List<string>();
        var seen = new List<RecognitionResult>();
        var d = Detector();
        d.OnRecognize.AddListener(seen.Add);
        var mode = Mode(d, keys);
        // The zigzag is still handed to listeners, but the single result is
        // RecognitionResult.SharedInstance, with no match, and the mode stays open.
        Stroke(new Vector2(200, 700), new Vector2(340, 1200), new Vector2(480, 700), new Vector2(620, 1200), new Vector2(760, 700), new Vector2(880, 1200));
        Assert.Same(RecognitionResult.SharedInstance, seen.Single());
        Assert.False(mode.IsComplete);
        // 24 points on a radius-300 circle at the screen centre, closed by repeating the first,
        // match Circle. The mode finishes once, calling back with one key.
        var circle = Round(24, new Vector2(540, 960), 300);
        Stroke(circle.Append(circle[0]).ToArray());
        Assert.Equal("Circle", seen.Last().Pattern.id);
        Assert.InRange(seen.Last().Score.Score, 0.9f, 1f); // scored round, not stretched to the 1080x1920 rect's fractions
        Assert.Equal(new[] { "" }, keys);
        Assert.True(mode.IsComplete);
        // Finishing adds 2 to FileUtils.Vibrations. Calling Begin again reopens the same mode
        // object.
        Assert.Contains(2, FileUtils.Vibrations);
        mode.Begin(keys.Add);                // a new round starts open
        Assert.False(mode.IsComplete);
    }

    [Fact]
    public void AfterThreeMissesTheNextDrawingFinishesTheModeAnyway()
    {
        var keys = new List<string>();
        var d = Detector();
        Mode(d, keys);
        // Three flat lines match nothing and report no key, and the detector still holds just one
        // line of data afterwards. The fourth miss finishes the mode anyway and records a cheat
        // event.
        for (int i = 0; i < 3; i++) DrawLine();
        Assert.Empty(keys);
        Assert.Single(d.GetData().lines);
        DrawLine();
        Assert.Equal(new[] { "" }, keys);
        Assert.Contains(RenveVanHelper.Events, e => e.Name == "cheat");
    }

    [Fact]
    public void TheExampleHandlerShowsTheMatchAndBlinksItsReferenceOrShowsAQuestionMark()
    {
        var d = Detector();
        ExampleGestureHandler handler = null;
        GesturePatternDraw reference = null;
        Engine.Build(() =>
        {
            var root = Ui("References", null, typeof(Canvas));
            // A 200 px reference draws the V with relative size, line-list output and an end
            // marker of size 10. The handler finds references under root and writes its result to
            // a Text.
            reference = Ui("RefV", root.transform).AddComponent<GesturePatternDraw>();
            ((RectTransform)reference.transform).sizeDelta = new Vector2(200, 200);
            reference.pattern = d.patterns[0];
            reference.relativeSize = true; reference.LineList = true; reference.endingSize = 10;
            handler = root.AddComponent<ExampleGestureHandler>();
            handler.referenceRoot = root.transform;
            handler.textResult = Ui("Result", root.transform).AddComponent<Text>();
        });
        d.OnRecognize.AddListener(handler.OnRecognize);
        Host.Wait(0.1f);
        // The reference draws the V's two segments as pairs, then an X of 10 px on its end (100,100 of the 200 px rect).
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(0.5f, 0), new Vector2(0.5f, 0), new Vector2(1, 1),
            new Vector2(0.95f, 0.95f), new Vector2(1.05f, 1.05f), new Vector2(0.95f, 1.05f), new Vector2(1.05f, 0.95f) }, reference.Points);
        // An ending size of 10 on the 200 px rect is 0.05 in unit terms, so the X runs from 0.95
        // to 1.05 around the end point (1,1). The four segments come to 16 vertices.
        Assert.Equal(16, reference.VertexCount);

        // A drawn V writes its id and a whole percent on two lines and hides the matching
        // reference, which is back within two seconds. A miss writes only a question mark.
        DrawV();
        Assert.Matches(@"^V\n\d+%$", handler.textResult.text);
        Assert.False(reference.gameObject.activeSelf);
        Host.Wait(2);
        Assert.True(reference.gameObject.activeSelf);
        DrawLine();
        Assert.Equal("?", handler.textResult.text);
    }

    [Fact]
    public void TheExportToolSavesTheDrawingAsAPatternNamedByTheChosenToggle()
    {
        var d = Detector();
        var m = d.gameObject.AddComponent<ExportGestureManager>();
        Engine.Build(() =>
        {
            // The export panel is built by hand: a toggle group, an info label, a CloseLine toggle
            // under Lines, and a Pick toggle under Star that belongs to the group.
            var panel = Ui("Panel", null, typeof(Canvas));
            m.m_DrawDetector = d;
            m.m_ToggleGroup = panel.AddComponent<ToggleGroup>();
            m.Label_Info = Ui("Label_Info", panel.transform).AddComponent<Text>();
            m.CloseLine = Ui("CloseLine", Ui("Lines", panel.transform).transform).AddComponent<Toggle>();
            Ui("Pick", Ui("Star", panel.transform).transform).AddComponent<Toggle>().group = m.m_ToggleGroup;
        });
        Host.Wait(0.1f);
        DrawV();
        // After one stroke an object named "0" is active. Tapping it and then Pick before
        // exporting yields a saved pattern whose id is Star, the chosen toggle's parent.
        Assert.True(GameObject.Find("0").activeSelf);
        Host.Tap("0");
        Host.Tap("Pick");
        m.ButtonEvent_CreatAssetData();
        Assert.Equal("Save Success", m.Label_Info.text);
        // Unity's JsonUtility cannot create a ScriptableObject from JSON, so the saved entry is
        // written onto a fresh instance with FromJsonOverwrite.
        var saved = JsonUtility.FromJson<GestureSaveData>(File.ReadAllText(FileUtils.GetCachePath("") + "/GestureData"));
        var pattern = ScriptableObject.CreateInstance<GesturePattern>();
        JsonUtility.FromJsonOverwrite(saved.Datas.Single(), pattern);
        Assert.Equal("Star", pattern.id);
        Assert.True(pattern.gesture.lines.Single().closedLine);
        // The exported line is closed and carries exactly the points the detector recorded for its
        // first line.
        Assert.Equal(d.GetLines()[0].Points, pattern.gesture.lines[0].points);
    }
}

public class SmallWindowTests
{
    static UIManager UI => UIManager.GetInstance();

    /// <summary>
    /// Opens by id with an optional setup callback and steps one frame so the window exists. It
    /// then returns the newest window of type T, or null if there is none.
    /// </summary>
    static T Open<T>(UiWindowId id, System.Action<T> then = null) where T : UIWindowBase
    {
        UI.OpenWindow(id, then);
        Engine.Step();
        return Game.Window<T>();
    }

    [Fact]
    public void OfflineHintShowsAFloatingTipThatClosesAfterItsClip()
    {
        Game.Boot();
        Host.Wait(5);
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the HUD hint shows the no-network tip at once. By 1.6 s the tip is gone and
        // GamePlay is back on top.
        Host.Tap("Btn_Hint");
        Assert.Equal("FloatingTips", Game.Top);
        Assert.Equal("No network connection, please try again later", Game.Window<UIFloatingTips>().Label_Info.text);
        Host.Wait(1.6f);
        Assert.Equal("GamePlay", Game.Top);
    }

    [Fact]
    public void AMessageBoxReusesTheOpenBoxThenFadesOutOrClosesByItsButton()
    {
        Game.Boot();
        // A second Show while the box is open reuses it: one box, the newer text and no OK button.
        // At 1.2 s it is partly faded, and by 1.7 s it is gone.
        UIMessageBox.Show("Saved");
        UIMessageBox.Show("Saved again");
        var box = Game.Window<UIMessageBox>();
        Assert.Single(Host.UIManagerWindows().OfType<UIMessageBox>());
        Assert.Equal("Saved again", box.Text_Info.text);
        Assert.False(box.Btn_Sure.gameObject.activeSelf);
        Host.Wait(1.2f);
        Assert.InRange(box.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Host.Wait(0.5f);
        Assert.Null(Game.Window<UIMessageBox>());

        // Opened by id with a message and a default button, the box shows OK and closes on tap
        // with no wait.
        box = Open<UIMessageBox>(UiWindowId.MessageBox, b => b.SetMessageAndButton("Hello"));
        Assert.Equal("OK", box.Text_Btn.text);
        Host.Tap("Btn_Sure");
        Assert.Null(Game.Window<UIMessageBox>());
    }

    [Fact]
    public void ANewAwardShowsItsIconOnTheRightBackdropAndClosesAfterTwoSeconds()
    {
        Game.Boot();
        var icon = Resources.Load<Sprite>("Texture/RoomIcon/Pet_1_Cat");
        bool after = false;
        // ShowAward with true uses the pet backdrop instead of the normal one. OnCloseOpen runs
        // when the window closes itself, by 2.1 s.
        var award = Open<UINewAward>(UiWindowId.NewAward, w => { w.OnCloseOpen = () => after = true; w.ShowAward(icon, true); });
        Assert.Same(icon, award.Im_Icon.sprite);
        Assert.True(award.MaskPet.activeSelf);
        Assert.False(award.MaskNormal.activeSelf);
        Host.Wait(2.1f);
        Assert.Null(Game.Window<UINewAward>());
        Assert.True(after);
    }

    [Fact]
    public void BranchDialogsTypeTheirTextAndReportThePickedChoice()
    {
        Game.Boot();
        bool done = false, stale = false;
        // The first dialog is replaced 0.05 s in, and its callback never runs. The second has 1 to
        // 4 letters typed at 0.1 s and all of Hello by 0.4 s. Its callback comes only by 1.0 s,
        // after which the dialog root is hidden.
        UIBranchChoice.ShowDialogNormal("Bye", false, 0.1f, () => stale = true);
        Host.Wait(0.05f);                    // a new dialog before this one is typed out replaces it
        UIBranchChoice.ShowDialogNormal("Hello", true, 0.5f, () => done = true);
        var ui = UIBranchChoice.GetInstance();
        // With true passed, arrow 0 is the one shown and arrow 1 is hidden.
        Assert.True(ui.DialogNormalArrow[0].activeSelf);
        Assert.False(ui.DialogNormalArrow[1].activeSelf);
        Host.Wait(0.1f);
        Assert.InRange(ui.Label_DialogNormal.text.Length, 1, 4);
        Host.Wait(0.3f);
        Assert.Equal("Hello", ui.Label_DialogNormal.text);
        Assert.False(done);
        Host.Wait(0.6f);
        Assert.True(done);
        Assert.False(stale);
        Assert.False(ui.Root_DialogNormal.activeSelf);

        int picked = -1;
        // An array of three null sprites still yields three buttons. Tapping index 1 reports 1,
        // hides the choice dialog, removes its buttons and plays the button sound.
        UIBranchChoice.ShowDialogChoice("Which one?", false, new Sprite[3], i => picked = i);
        var buttons = ui.Root_Choice.GetComponentsInChildren<Button>();
        Assert.Equal(3, buttons.Length);
        UnityEngine.EventSystems.PointerRouter.Tap(buttons[1].gameObject);
        Engine.Step();
        Assert.Equal(1, picked);
        Assert.False(ui.Root_DialogChoice.activeSelf);
        Assert.Empty(ui.Root_Choice.GetComponentsInChildren<Button>());
        Assert.Contains("button", AudioSource.PlayLog);
    }

    [Fact]
    public void ContactUsClosesWithASoundAndAVibration()
    {
        Game.Boot();
        // Closing plays the button sound and adds 1 to Vibrations.
        Open<UIContactUs>(UiWindowId.ContactUs);
        Assert.Equal("ContactUs", Game.Top);
        Host.Tap("Btn_Close");
        Assert.Null(Game.Window<UIContactUs>());
        Assert.Contains("button", AudioSource.PlayLog);
        Assert.Contains(1, FileUtils.Vibrations);
    }

    [Fact]
    public void TheNetWarningStaysWhileOfflineAndClosesWhenTheNetworkIsBack()
    {
        Game.Boot();
        Host.Wait(5);
        // While offline, the warning stays on top and the cross-promotion stays closed. Once the
        // network is back, the warning closes within 0.1 s and the cross-promotion opens.
        Application.internetReachability = NetworkReachability.NotReachable;
        Open<UINetWarning>(UiWindowId.NetWarning);
        Host.Wait(1);
        Assert.Equal("NetWarning", Game.Top);
        Assert.False(AdsManager.b_CrossIsOpening);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Wait(0.1f);
        Assert.Null(Game.Window<UINetWarning>());
        Assert.True(AdsManager.b_CrossIsOpening);
    }
}

public class SoundTests
{
    [Fact]
    public void MusicStartsWithTheGameAndCuesPlayThroughTheirClipsUnlessMuted()
    {
        // The background source is already looping the BG clip after boot. After five more seconds
        // BG has been played exactly once, so the launch does not start it again.
        Game.Boot();
        var bg = WJSound2D.BgInstance();
        Assert.True(bg.isPlaying && bg.loop);
        Assert.Equal("BG", bg.clip.name);
        Host.Wait(5);
        Assert.Single(AudioSource.PlayLog, "BG");
        Host.Tap("Btn_Hint");
        Assert.Contains("button", AudioSource.PlayLog);

        // With effects and music muted, posting the win cue plays nothing and the music source is
        // muted, and both flags are saved as 1. Unmuting effects alone lets PlayOneShot play the
        // cue.
        WJSound2D.SetMuteSoundEffect(true);
        WJSound2D.SetMuteBackground(true);
        EventTracker.Post("Common:win");
        Assert.DoesNotContain("win", AudioSource.PlayLog);
        Assert.True(bg.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound2DMuteSoundEffect"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSound2DMuteBackground"));
        WJSound2D.SetMuteSoundEffect(false);
        EventTracker.PlayOneShot("Common:win");
        Assert.Contains("win", AudioSource.PlayLog);
    }

    [Fact]
    public void CuesAreFoundByWholeKeyOrWholeSegments()
    {
        // The whole key and its two segments find the same cue object, whose volume is 0.5.
        // Common:bg finds nothing, and the Common/scan prefix lookup returns only Common:scan.
        Assert.Same(MediaCue.FindExact("Common:close"), MediaCue.FindExact("Common", "close"));
        Assert.Equal(0.5f, MediaCue.FindExact("Common:close").Volume);
        Assert.Null(MediaCue.FindExact("Common:bg"));
        Assert.Equal(new[] { "Common:scan" }, MediaCue.FindWithPrefix("Common", "scan").Select(c => c.key));
    }

    [Fact]
    public void AnAnimatorStateWithASoundKeyPlaysItsCue()
    {
        Game.Boot();
        // An Animator holding the sound behaviour plays its key as soon as Play enters a state,
        // with no wait.
        var animator = new GameObject("Door").AddComponent<Animator>();
        var sound = ScriptableObject.CreateInstance<SoundEffectStateMachine>();
        sound.m_SoundKey = "stonedoor";
        animator.behaviours = new StateMachineBehaviour[] { sound };
        animator.Play("Open");
        Assert.Contains("stonedoor", AudioSource.PlayLog);
    }
}

public class WidgetTests
{
    static GameObject Ui(string name, params System.Type[] types)
    {
        var go = new GameObject(name, typeof(RectTransform));
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void TheCoinBarCountsUpWhileCoinsFlyToItsIcon()
    {
        Game.Boot();
        Host.Wait(5);
        // A first launch shows 0 coins. Adding 100 from 500 units below the icon counts the label
        // about halfway (30 to 70) at 0.5 s while more than two coin animations fly. By 1.1 s it
        // reads 100, one CoinAnimation remains, and goldfly has played.
        var bar = Object.FindObjectOfType<PlayerInfoCurrency>();
        Assert.Equal("0", bar.Label_Num.text);
        SaveData.AddCoin(100, bar.transform.position + Vector3.down * 500);
        Host.Wait(0.5f);
        Assert.InRange(int.Parse(bar.Label_Num.text), 30, 70);
        Assert.True(Object.FindObjectsOfType<CoinAnimation>().Length > 2);
        Host.Wait(0.6f);
        Assert.Equal("100", bar.Label_Num.text);
        Assert.Single(Object.FindObjectsOfType<CoinAnimation>());
        Assert.Contains("goldfly", AudioSource.PlayLog);
        // Two coins are played from the same start with the global random state seeded to 7. They
        // must end apart, and the next Random.value must still be the first value after seed 7, so
        // playing them leaves UnityEngine.Random's global sequence where it was.
        var coins = new[] { 0, 1 }.Select(_ => Object.Instantiate(bar.Obj_Anime, bar.Root_CoinAnime)).ToArray();
        Random.InitState(7);
        var next = Random.value;
        Random.InitState(7);
        foreach (var coin in coins) coin.Play(Vector3.zero, Vector3.up * 500, null);
        Assert.NotEqual(coins[0].transform.localPosition, coins[1].transform.localPosition);   // started together, scattered apart
        Assert.Equal(next, Random.value);    // and the game's own draws go on undisturbed
    }

    [Fact]
    public void AnExpLabelMovesToItsEndThenCallsBackAndGoesAway()
    {
        Game.Boot();
        // The label moves from 0 toward x 100 and is about halfway (40 to 60) at 0.25 s. By 0.55 s
        // the callback has run and the object is destroyed, which Unity's overloaded == null
        // reports.
        var exp = Ui("Exp", typeof(ExpAnimation)).GetComponent<ExpAnimation>();
        exp.Label_txt = Ui("Label", typeof(Text)).GetComponent<Text>();
        bool done = false;
        exp.Play("+5", Vector3.zero, new Vector3(100, 0, 3), () => done = true);
        Host.Wait(0.25f);
        Assert.InRange(exp.transform.localPosition.x, 40, 60);
        Host.Wait(0.3f);
        Assert.True(done);
        Assert.True(exp == null);
    }

    [Fact]
    public void OnOffAndBouncingButtonsPlayTheirClipsWhenTapped()
    {
        Game.Boot();
        // The switch's clips and click listener are set by hand. Two taps turn it on and then off,
        // report true then false, and play the On and then the Off clip. SetStateImmediate turns
        // it on with no clip playing.
        var onOff = Ui("Switch", typeof(Image), typeof(Button), typeof(Animation), typeof(ButtonOnOff)).GetComponent<ButtonOnOff>();
        onOff.m_Animation = onOff.GetComponent<Animation>();
        onOff.m_Animation.clips = new[] { new ClipData { name = "UIButton_OnOff_On", length = 0.3f }, new ClipData { name = "UIButton_OnOff_Off", length = 0.3f } };
        onOff.GetComponent<Button>().onClick.AddListener(onOff.ButtonEvent_Click);
        var states = new List<bool>();
        onOff.OnChangeState = states.Add;
        Host.Tap("Switch");
        Host.Tap("Switch");
        Assert.False(onOff.IsOn());
        Assert.Equal(new[] { true, false }, states);
        Assert.Equal(new[] { "UIButton_OnOff_On", "UIButton_OnOff_Off" }, onOff.m_Animation.Played);
        onOff.SetStateImmediate(true);
        Assert.True(onOff.IsOn() && !onOff.m_Animation.isPlaying);

        // Nothing on the bounce button is wired by hand. After one frame, a tap plays its
        // scale-bounce clip.
        var bounce = Ui("Bounce", typeof(Image), typeof(Button), typeof(Animation), typeof(ButtonClickAnimation));
        bounce.GetComponent<Animation>().clips = new[] { new ClipData { name = "UIBtn_Click_ScaleBounce", length = 0.2f } };
        Engine.Step();
        Host.Tap("Bounce");
        Assert.Contains("UIBtn_Click_ScaleBounce", bounce.GetComponent<Animation>().Played);
    }

    [Fact]
    public void TheRootEventTriggerHandsPointerEventsToAddedHandlers()
    {
        Game.Boot();
        // Removing the click handler needs the same delegate instance, so it is kept in click and
        // counts only the first tap. The down handler is a lambda that is never removed, so it
        // counts both taps.
        var trigger = UIManager.GetInstance().m_EventTrigger;
        int clicks = 0, downs = 0;
        UGUIEvent.EventParam<UnityEngine.EventSystems.PointerEventData> click = e => clicks++;
        trigger.AddPointerClickHandler(click);
        trigger.AddPointerDownHandler(e => downs++);
        Host.Tap("m_EventTrigger");
        trigger.RemovePointerClickHandler(click);
        Host.Tap("m_EventTrigger");
        Assert.Equal(1, clicks);
        Assert.Equal(2, downs);
    }
}

public class CustomTaskTests
{
    /// <summary>
    /// An animation reference naming one clip of the given skeleton data.
    /// </summary>
    static Spine.Unity.AnimationReferenceAsset Clip(Spine.Unity.SkeletonDataAsset data, string name)
    {
        var r = ScriptableObject.CreateInstance<Spine.Unity.AnimationReferenceAsset>();
        r.skeletonDataAsset = data; r.animationName = name;
        return r;
    }

    [Fact]
    public void TheLevelZoomsItsCameraAndSpineTasksPoseAndPlayTheirClipsInTurn()
    {
        Game.Boot();
        Host.Wait(5);
        // Once the first level runs, the main camera's orthographic size is 9.6, checked to three
        // decimals.
        Assert.Equal(9.6f, Camera.main.orthographicSize, 3);

        var data = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>();
        data.slots = new Spine.SlotData[0];
        // Clip lengths are idle 1 s, walk 0.5 s and talk 0.4 s, and every wait below is measured
        // against them.
        data.animations = new[] { new Spine.Animation { name = "idle", duration = 1 }, new Spine.Animation { name = "walk", duration = 0.5f }, new Spine.Animation { name = "talk", duration = 0.4f } };
        Spine.Unity.SkeletonAnimation spine = null;
        NodeCanvas.DialogueTrees.DialogueTreeController tree = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Girl");
            spine = go.AddComponent<Spine.Unity.SkeletonAnimation>();
            spine.skeletonDataAsset = data;
            tree = go.AddComponent<NodeCanvas.DialogueTrees.DialogueTreeController>();
            // The actions run in turn. First the pose moves to (1,2,0) turned 90 degrees. Next
            // idle plays flipped in X with the win sound and is waited out. Last, a sequence plays
            // walk flipped in Y, an empty entry, then talk.
            tree.actions.Add(new NodeCanvas.Tasks.Actions.GameObjectDefaultState { Target = go, position = new Vector3(1, 2, 0), rotation = new Vector3(0, 0, 90) });
            tree.actions.Add(new NodeCanvas.Tasks.Actions.SpineAnimationPlay { TargetSpine = spine, animationReference = Clip(data, "idle"), flipX = true, waitFinish = true, audioKey = "win" });
            tree.actions.Add(new NodeCanvas.Tasks.Actions.SpinAnimationSequence { TargetSpine = spine, animationAsset = new[] {
                new NodeCanvas.Tasks.Actions.SpinAnimationSequence.AnimationEntry { Clip = Clip(data, "walk"), FlipY = true },
                new NodeCanvas.Tasks.Actions.SpinAnimationSequence.AnimationEntry(),
                new NodeCanvas.Tasks.Actions.SpinAnimationSequence.AnimationEntry { Clip = Clip(data, "talk") } } });
        });
        tree.StartDialogue();
        Engine.Step();
        Assert.Equal(new Vector3(1, 2, 0), spine.transform.position);
        Assert.Equal(90, spine.transform.eulerAngles.z, 3);
        Assert.Equal("idle", spine.AnimationState.GetCurrent(0).Animation.Name);
        Assert.Equal(-1, spine.skeleton.ScaleX);
        Assert.Contains("win", AudioSource.PlayLog);
        // At 1.1 s idle's 1 s is over and walk plays, flipped in Y with X back to 1. At 1.6 s
        // walk's 0.5 s has ended and talk plays with the tree still running. At 2.1 s talk's 0.4 s
        // is done and the tree has stopped.
        Host.Wait(1.1f);
        Assert.Equal("walk", spine.AnimationState.GetCurrent(0).Animation.Name);
        Assert.True(spine.skeleton.ScaleX == 1 && spine.skeleton.ScaleY == -1);
        Host.Wait(0.5f);
        Assert.Equal("talk", spine.AnimationState.GetCurrent(0).Animation.Name);
        Assert.True(tree.isRunning);
        Host.Wait(0.5f);
        Assert.False(tree.isRunning);
        // With the first two actions removed, only the sequence runs. At 0.6 s talk is playing,
        // since walk takes 0.5 s.
        tree.actions.RemoveRange(0, 2);
        tree.StartDialogue();
        Host.Wait(0.6f);
        Assert.Equal("talk", spine.AnimationState.GetCurrent(0).Animation.Name);
        tree.StartDialogue();                // stopped mid-clip and run again: from the first clip
        Engine.Step();
        Assert.Equal("walk", spine.AnimationState.GetCurrent(0).Animation.Name);
    }
}

public class SceneHelperTests
{
    /// <summary>
    /// Passes when the two points are within 0.001, and names both points on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    /// <summary>
    /// Like the widget helper, but also sets the local position to (x, y, 0) and returns the added
    /// component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    [Fact]
    public void PerFrameHelpersTurnSwayScrollAndFollowThePointer()
    {
        Game.Boot();
        Host.Wait(5);
        // The pointer rests at the screen centre (540, 960), unpressed, before the rope exists.
        Host.Pointer(540, 960, false);
        AutoRotate spin = null; RotateAround orbit = null; RotateUV uv = null; ScrollRawUV scroll = null;
        TrignometricRotation sway = null; ForceUpDirect upright = null; Rope rope = null;
        Engine.Build(() =>
        {
            // Spin turns 90 degrees per second about z. Orbit starts at (2,0) around spin with
            // KeepUp. Scroll moves 0.5 per second in x, and sway swings up to 10 degrees at
            // frequency 3. Upright is a child of spin.
            spin = Add<AutoRotate>("Spin"); spin.speed = new Vector3(0, 0, 90);
            orbit = Add<RotateAround>("Orbit", null, 2, 0); orbit.Target = spin.transform; orbit.AngleSpeed = 1; orbit.KeepUp = true;
            uv = Add<MeshRenderer>("Uv").gameObject.AddComponent<RotateUV>();
            scroll = Add<RawImage>("Scroll").gameObject.AddComponent<ScrollRawUV>(); scroll.Speed = new Vector2(0.5f, 0);
            sway = Add<TrignometricRotation>("Sway"); sway.AngleLimit = new Vector3(0, 0, 10); sway.RotationFrequency = new Vector3(0, 0, 3);
            upright = Add<ForceUpDirect>("Upright", spin.transform);
            rope = Add<LineRenderer>("Rope").gameObject.AddComponent<Rope>();
            rope.gameObject.AddComponent<RopeColliders>();
        });
        Host.Wait(1);
        // After one second spin is at 90 degrees and the UV angle is 10 degrees in radians. Orbit
        // has moved 60 degrees along its radius-2 circle, from (2,0) to (1, √3), and still points
        // up. Scroll's uv x is 0.5.
        Assert.Equal(90, spin.transform.eulerAngles.z, 1);
        Near(new Vector2(1, Mathf.Sqrt(3)), orbit.transform.position);
        Near(Vector3.up, orbit.transform.up);
        Assert.Equal(10 * Mathf.Deg2Rad, uv.GetComponent<MeshRenderer>().material.GetFloat("_Angle"), 3);
        Assert.Equal(0.5f, scroll.GetComponent<RawImage>().uvRect.x, 3);
        // Sway follows 10·sin(3t) of the level time. The child of the spun parent still points
        // straight up.
        Assert.Equal(10 * Mathf.Sin(Time.timeSinceLevelLoad * 3), Mathf.DeltaAngle(0, sway.transform.localEulerAngles.z), 2);
        Near(Vector3.up, upright.transform.up);

        // The rope hangs from the pointer and follows it; its collider is a closed band around the line.
        var line = rope.GetComponent<LineRenderer>();
        // 35 line points, the first at the origin where the centred pointer maps, the last more
        // than 5 units below. The edge collider's 71 points are 2 × 35 + 1: one pass down each
        // side plus a closing point.
        Assert.Equal(35, line.positionCount);
        Near(Vector3.zero, line.GetPosition(0));
        Assert.True(line.GetPosition(34).y < -5);
        Assert.Equal(71, rope.GetComponent<EdgeCollider2D>().points.Length);
        Host.Pointer(740, 960, false);
        Host.Wait(0.1f);
        // A 200 px move of the pointer to the right moves the top of the rope to x 2, so 100 px
        // make one unit here.
        Assert.Equal(2, line.GetPosition(0).x, 2);
    }

    [Fact]
    public void SetupHelpersPlaceSortHideAndForwardAsTheirSceneNeeds()
    {
        Game.Boot();
        UIManager.GetInstance().OpenWindow<UIContactUs>(UiWindowId.ContactUs);
        var window = Game.Window<UIContactUs>();
        // With the notch flag set, the test expects IgnoreXAdaptive to give the head an offsetMax
        // of (0, 107).
        FileUtils.HasNotch = true;
        GridRotateAround grid = null; IgnoreXAdaptive head = null; GameObject chinaOnly = null, worldOnly = null;
        SpineUIAutoOrder spine = null; AnimationEventInvoke forward = null; SpriteRAutoCollider fit = null;
        Engine.Build(() =>
        {
            // The centre is at (0,2) and three items sit 90 degrees apart around it at radius 2.
            // With rotation reset, item 1 lands at (2,2) and item 2 at (0,4), both unrotated.
            grid = Add<GridRotateAround>("Grid"); grid.Center = Add<Transform>("Center", null, 0, 2).transform;
            for (int i = 0; i < 3; i++) Add<Transform>("Item" + i, grid.transform);
            grid.SpaceAngle = 90; grid.ResetRotate = true;
            head = Add<IgnoreXAdaptive>("Head");
            // The test expects the object ignored on ChineseAndroid to stay active and the one
            // ignored on International to be hidden.
            chinaOnly = Add<PlatformHide>("ChinaOnly").gameObject; chinaOnly.GetComponent<PlatformHide>().IgnorePlatform = ReleaseChannel.ChineseAndroid;
            worldOnly = Add<PlatformHide>("WorldOnly").gameObject; worldOnly.GetComponent<PlatformHide>().IgnorePlatform = ReleaseChannel.International;
            // The Open clip's event at 0.2 s calls InvokeTargetMethod with ButtonEvent_Close on
            // the window. The window is still on top right after setup and gone 0.3 s later.
            forward = Add<Animation>("Opening").gameObject.AddComponent<AnimationEventInvoke>();
            forward.Target = window;
            forward.GetComponent<Animation>().clips = new[] { new ClipData { name = "Open", length = 0.5f,
                events = new[] { new AnimationEvent { time = 0.2f, functionName = "InvokeTargetMethod", stringParameter = "ButtonEvent_Close" } } } };
            fit = Add<SpriteRenderer>("Fit").gameObject.AddComponent<SpriteRAutoCollider>();
            // Sprite.Create's default is 100 pixels per unit, so the 200x100 px sprite gives a
            // fitted collider of 2 by 1.
            fit.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
            fit.gameObject.AddComponent<BoxCollider2D>();
        });
        // Added under the window after the build, the spine renderer takes an order one above the
        // window's.
        spine = Add<MeshRenderer>("Spine", window.transform).gameObject.AddComponent<SpineUIAutoOrder>();
        Engine.Step();
        grid.ArrangeItems();
        Near(new Vector3(2, 2), grid.transform.GetChild(1).position);
        Near(new Vector3(0, 4), grid.transform.GetChild(2).position);
        Assert.Equal(Quaternion.identity, grid.transform.GetChild(1).rotation);
        grid.ResetRotate = false;
        grid.ArrangeItems();
        // Without reset, item 1 is turned 90 degrees. Arranging a second time keeps it at 90
        // rather than 180.
        grid.ArrangeItems();                 // arranged again: the same turn, not twice it
        Assert.Equal(90, grid.transform.GetChild(1).eulerAngles.z, 1);
        Assert.Equal(new Vector2(0, 107), ((RectTransform)head.transform).offsetMax);
        Assert.True(chinaOnly.activeSelf);
        Assert.False(worldOnly.activeSelf);
        Assert.Equal(window.GetSortingOrder() + 1, spine.GetComponent<MeshRenderer>().sortingOrder);
        Engine.CallMessage(fit, "OnDrawGizmos", null, false); // an editor-time helper: the editor draws gizmos
        Assert.Equal(new Vector2(2, 1), fit.GetComponent<BoxCollider2D>().size);
        Assert.Equal("ContactUs", Game.Top);
        Host.Wait(0.3f);
        Assert.Null(Game.Window<UIContactUs>());
    }

    [Fact]
    public void AParticleMaskClipsItsParticlesToTheScrolledViewport()
    {
        Game.Boot();
        ScrollRect scroll = null; ParticleMask mask = null;
        Engine.Build(() =>
        {
            scroll = Add<ScrollRect>("Scroll");
            var view = Add<RectMask2D>("Viewport", scroll.transform);
            ((RectTransform)view.transform).sizeDelta = new Vector2(400, 200);
            mask = Add<ParticleSystem>("Sparks", view.transform).gameObject.AddComponent<ParticleMask>();
        });
        var clip = mask.GetComponent<Renderer>().material;
        Assert.Equal(new Vector4(-200, -100, 200, 100), clip.GetVector("_ClipRect"));
        Assert.Equal(1, clip.GetFloat("_UseClipRect"));
        // Moving the scroll 50 units right and scrolling shifts the clip rect by 50 in x, to
        // (-150,-100) to (250,100).
        scroll.transform.position = new Vector3(50, 0, 0);
        scroll.normalizedPosition = new Vector2(0, 0.5f);
        Assert.Equal(new Vector4(-150, -100, 250, 100), clip.GetVector("_ClipRect"));
    }
}

public class EffectTests
{
    [Fact]
    public void ImageEffectsGrayTheScreenAndOutlineTheirTargets()
    {
        Game.Boot();
        GrayScreen gray = null; SpriteOutline outline = null;
        Engine.Build(() =>
        {
            // The extra camera starts disabled. The outline sets it to cull only TransparentFX and
            // clear to black.
            var extra = new GameObject("OutlineCamera").AddComponent<Camera>();
            extra.enabled = false;
            var target = new GameObject("Outlined").AddComponent<SpriteRenderer>();
            target.sprite = Resources.Load<Sprite>("Texture/Level/Target");
            var cam = new GameObject("EffectCamera");
            gray = cam.AddComponent<GrayScreen>();
            gray.curShader = Shader.Find("Hidden/Gray"); gray.duration = 2;
            outline = cam.AddComponent<SpriteOutline>();
            outline.targetShader = Shader.Find("Hidden/Outline"); outline.drawOccupied = Shader.Find("Hidden/Occupied");
            outline.additionalCamera = extra; outline.targets = new[] { target.gameObject };
            outline.outlineColor = Color.red; outline.outlineWidth = 3;
        });
        Host.Wait(1);
        // A two-second gray fade reads 0.5 after one second.
        Assert.Equal(0.5f, gray.EffectMaterial.GetFloat("_LuminosityAmount"), 1);
        // EffectMaterial is made once and returned again. It carries the outline colour, width 3
        // and a scene texture.
        var m = outline.EffectMaterial;
        Assert.Same(m, outline.EffectMaterial);
        Assert.Equal(Color.red, m.GetColor("_Color"));
        Assert.Equal(3, m.GetInt("_Width"));
        Assert.NotNull(m.GetTexture("_SceneTex"));
        Assert.Equal(1 << LayerMask.NameToLayer("TransparentFX"), outline.additionalCamera.cullingMask);
        Assert.Equal(Color.black, outline.additionalCamera.backgroundColor);
    }

    [Fact]
    public void WaterDropsSpawnInTheirBoxAndDryUpAfterTheirLifetime()
    {
        Game.Boot();
        WaterCreator water = null; WaterSpawn spawn = null;
        Engine.Build(() =>
        {
            // The drop template is inactive. A drop is made every 0.1 s in a 2 by 1 box around
            // (5,5) and lives 0.5 s, so about five (4 to 6) are alive after a second, each within
            // ±1 in x and ±0.5 in y.
            var drop = new GameObject("Drop");
            drop.SetActive(false);
            var go = new GameObject("Water");
            go.transform.position = new Vector3(5, 5, 0);
            go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/water");
            water = go.AddComponent<WaterCreator>();
            water.Obj_Water = drop; water.creatInterval = 0.1f; water.lifeTime = 0.5f; water.creatRange = new Vector2(2, 1);
            spawn = new GameObject("Spawner").AddComponent<WaterSpawn>();
            spawn.transform.position = new Vector3(-5, 5, 0);
            spawn.waterPrefab = drop;
        });
        Host.Wait(1);
        Assert.Contains("water", AudioSource.PlayLog);
        var drops = Enumerable.Range(0, water.transform.childCount).Select(i => water.transform.GetChild(i).position).ToList();
        Assert.InRange(drops.Count, 4, 6);
        Assert.All(drops, p => Assert.True(Mathf.Abs(p.x - 5) <= 1 && Mathf.Abs(p.y - 5) <= 0.5f));

        // The spawner's Spawn (its context menu) places its 100 drops at once in its 4x3 box.
        spawn.SendMessage("Spawn");
        // All 100 drops lie within ±2 in x and ±1.5 in y of (-5,5).
        drops = Enumerable.Range(0, spawn.transform.childCount).Select(i => spawn.transform.GetChild(i).position).ToList();
        Assert.Equal(100, drops.Count);
        Assert.All(drops, p => Assert.True(Mathf.Abs(p.x + 5) <= 2 && Mathf.Abs(p.y - 5) <= 1.5f));
    }

    [Fact]
    public void TheFpsCounterShowsTheFrameRateAndTheLogViewerOpensFromItsGui()
    {
        Game.Boot();
        // Shown for 1.1 s, the counter must read 60 FPS, allowing 2 either way.
        var fps = UIManager.GetInstance().Root_FPS;
        fps.SetActive(true);
        Host.Wait(1.1f);
        Assert.Matches("^(58|60|62) FPS$", fps.GetComponentInChildren<Text>().text);

        Reporter reporter = null;
        // A Reporter with its GUI companion has show set after one step.
        Engine.Build(() => { reporter = new GameObject("Reporter").AddComponent<Reporter>(); reporter.gameObject.AddComponent<ReporterGUI>(); });
        Engine.Step();
        Assert.True(reporter.show);
    }
}

public class GeometryAndUtilityTests
{
    /// <summary>
    /// Converts to FixedPoint. The asserts below show a scale of 100000 per unit, with a value as
    /// small as -0.0000019 rounding to 0.
    /// </summary>
    static FixedPoint F(float x, float y) => new Vector2(x, y).ToFixed();

    [Fact]
    public void PolygonsAreTriangulatedAndSimplifiedAlongTheirBounds()
    {
        // A clockwise L: six points, four triangles, each one clockwise.
        var l = new[] { new Vector3(0, 0), new Vector3(0, 2), new Vector3(1, 2), new Vector3(1, 1), new Vector3(2, 1), new Vector3(2, 0) };
        // Indices come three per triangle. An L with six vertices gives 6 - 2 = 4 triangles, so 12
        // indices, each triple clockwise or collinear.
        var tris = Triangulator.Triangulate(l);
        Assert.Equal(12, tris.Count);
        for (int i = 0; i < tris.Count; i += 3) Assert.True(Triangulator.IsClockwiseOrCollinear(l[tris[i]], l[tris[i + 1]], l[tris[i + 2]]));

        Assert.Equal(new FixedPoint { x = 50000, y = 0 }, new Vector2(0.5f, -0.0000019f).ToFixed());
        // A line from the origin straight up has an angle of 90 and lies 3 from (-3,5).
        var up = new PointConversions.Line(Vector2.zero, Vector2.up);
        Assert.Equal(90, up.angle, 3);
        Assert.Equal(3, up.DistanceTo(new Vector2(-3, 5)), 3);

        // Bounds of 0 to 4 and a tolerance of 1000 fixed units (0.01 of a unit) are static
        // settings. The finally block sets the tolerance back to 0 for later facts.
        PathSimplifier.BoundsMin = F(0, 0); PathSimplifier.BoundsMax = F(4, 4);
        PathSimplifier.Tolerance = 1000;
        try
        {
            var shapes = new List<List<Vector2>>();
            var kept = PathSimplifier.BuildPolygons(new List<FixedPoint> { F(0, 0), F(2, 0), F(2, 1), F(2.001f, 2), F(2, 3), F(0, 3) }, shapes);
            // (2,1) lies on the chord from (2,0) to (2.001,2) and goes; the outline is cut where it runs along the bounds.
            Assert.Equal(new[] { F(0, 0), F(2, 0), F(2.001f, 2), F(2, 3), F(0, 3) }, kept);
            // The single shape starts at (2,0) and ends at (0,3). Neither (0,0) nor the left edge
            // back to it, which runs along the bounds, appears in it.
            Assert.Equal(new[] { new Vector2(2, 0), new Vector2(2.001f, 2), new Vector2(2, 3), new Vector2(0, 3) }, shapes.Single());
        }
        finally { PathSimplifier.Tolerance = 0; }
    }

    [Fact]
    public void TheTrunkFaceMakesItsTextureOnceAndBrushesSetWhereTheyDraw()
    {
        Game.Boot();
        // The render texture is 1024 wide and made only once. A stroke at (0.25, 0.5) of size
        // (0.1, 0.1) writes those four values into _ScaleOffset and leaves no render texture
        // active.
        var face = new GameObject("Face").AddComponent<DestructibleTrunkFaceRenderer>();
        face.brushMaterial = new Material(Shader.Find("Hidden/Brush"));
        var rt = face.EnsureRenderTexture();
        Assert.Equal(1024, rt.width);
        Assert.Same(rt, face.EnsureRenderTexture());
        face.DrawBrushStroke(new Mesh(), new Vector2(0.25f, 0.5f), new Vector2(0.1f, 0.1f), ArithmeticOp.Sub);
        Assert.Equal(new Vector4(0.25f, 0.5f, 0.1f, 0.1f), face.brushMaterial.GetVector("_ScaleOffset"));
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void TablesAndTimesAreComputedAsDocumented()
    {
        Game.Boot();
        // Both ContainsKey overloads are false on the empty table. Indexing a missing first key
        // and then assigning through it succeeds and makes the pair present.
        var table = new MultiKeyDictionary<int, string, int>();
        Assert.False(table.ContainsKey(1, "x"));
        Assert.False(table.ContainsKey(1));
        table[1]["x"] = 5;
        Assert.True(table.ContainsKey(1, "x"));

        // 125 s is 2 min 5 s, and 3725 s is 1 h 2 min 5 s. 90061 s is one day plus 3661 s. The
        // short format shows only the whole days when there are any and shows zeros for a negative
        // span.
        Assert.Equal("02:05", Haptics.FormatMinutesSeconds(125));
        Assert.Equal("01:02:05", Haptics.FormatHoursMinutesSeconds(3725));
        Assert.Equal("1d 01:01:01", Haptics.FormatDurationWithDays(90061));
        Assert.Equal("2d", Haptics.FormatShortDuration(2 * 86400 + 5));
        Assert.Equal("00:00:00", Haptics.FormatShortDuration(-4));
    }

    [Fact]
    public void WeightedPicksFollowTheWeights()
    {
        Game.Boot();
        // With weights 2, 0 and 1, about two thirds of 300 picks (expected 200, allowed 170 to
        // 230) are the first, and none are the zero-weight one. Excluding the first always gives
        // the third. Two weighted picks are distinct, the shuffle keeps the same members, and
        // weights 0, 1000, 0 give index 1.
        AwardConfig[] Awards(params int[] weights) => weights.Select(w => { var a = ScriptableObject.CreateInstance<AwardConfig>(); a.Weight = w; return a; }).ToArray();
        var awards = Awards(2, 0, 1);
        var picks = Enumerable.Range(0, 300).Select(_ => Haptics.PickRandomAward(awards)).ToList();
        Assert.DoesNotContain(awards[1], picks);
        Assert.InRange(picks.Count(a => a == awards[0]), 170, 230);
        Assert.All(Enumerable.Range(0, 20), _ => Assert.Same(awards[2], Haptics.PickRandomAward(awards, new List<AwardConfig> { awards[0] })));
        Assert.Equal(2, Haptics.PickWeightedAwards(awards, 2).Distinct().Count());
        Assert.Equal(awards.OrderBy(a => a.GetInstanceID()), Haptics.ShuffleWeightedAwards(awards).OrderBy(a => a.GetInstanceID()));
        Assert.Equal(1, Haptics.PickWeightedIndex(Awards(0, 1000, 0)));
    }

    [Fact]
    public void SavedPrefsAndLevelStatisticsOutliveARelaunch()
    {
        var save = Game.Boot();
        Host.Wait(5);
        PlayerPrefsHelper.SaveInt("Answer", 42);
        var stats = LevelDataManager.GetInstance();
        // Level 0 counts three starts: the game's, this manual one and one after the win.
        // First-clear times read 0 before the win and 2 afterwards, the starts before clearing.
        // Only the hint recorded before the clear counts, so the relaunch reads 1.
        stats.RecordLevelStart(0);  // the game recorded the first start
        stats.RecordFirstClearHint(0);
        Assert.Equal(0, stats.GetFirstClearTimes(0));
        Host.Tap("Target");  // the first level is won: the game marks it cleared
        stats.RecordLevelStart(0);
        stats.RecordFirstClearHint(0);
        Assert.Equal(3, stats.GetTotalTimes(0));
        Assert.Equal(2, stats.GetFirstClearTimes(0));

        Host.Quit();
        Game.Boot(save);
        Host.Wait(5);
        stats = LevelDataManager.GetInstance();
        Assert.Equal(3, stats.GetTotalTimes(0));
        Assert.Equal(1, stats.GetFirstClearHintTimes(0));
        // The saved int survives the relaunch, and a missing string key loads as "0".
        Assert.Equal(42, PlayerPrefsHelper.LoadInt("Answer"));
        Assert.Equal("0", PlayerPrefsHelper.LoadString("Missing"));
    }
}
