/*
 * Drives the car scene the way the host app reaches it and checks loading, part taps, issue
 * choices, the selected list, view toggles, joystick, touch turns, pinch clamping, gesture polling
 * and small UI effects. Each test installs the scenes with Scenes.Install, pumps player-loop
 * frames through World, and then reads results through GameObject.Find, component state and static
 * fields. OpenCarMain resets the static flags and the static issue dictionary first, because
 * statics survive scene loads and would otherwise carry over between tests. Many asserts wait one
 * frame after a message, because the scripts apply those changes in their next update.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J13 and J18 to J32: the loading screen, damage inspection, views and UI pieces.</summary>
public class CarMainTests
{
    /// <summary>
    /// The colour a tapped part's material property must hold. It is built from a Vector4, which
    /// Unity converts implicitly to a Color.
    /// </summary>
    static readonly Color Tint = new Vector4(0.2f, 0.851f, 0.569f, 1f);
    /// <summary>
    /// Set by OpenCarMain to the object tagged MainCar. It stays null in tests that open their
    /// scene another way.
    /// </summary>
    GameObject car;

    /// <summary>Reaches "CarMain" as the app does: the loading scene by name, then LoadAsync.</summary>
    void OpenCarMain()
    {
        // The model message has no '|'. StartTests shows that the download scene loads nothing for
        // a message in this form.
        Scenes.Install("no-bar");
        SaveName.isClickDetect = false;
        ClickTest.IsImageClickShow = NewTransInfo.IsCloseList = SwitchView.IsInteriorViewOn = false;
        TransformTxt2.SelectIssueDic.Clear();
        SceneManager.Open("zt");
        World.Frames(1);
        GameObject.Find("ReciveMessage").SendMessage("ReceiveMsgFromIosOrAndroid", "Loading");
        // Waits up to 5 seconds of real time, because the asynchronous load can finish several
        // frames after the message.
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "CarMain", 5));
        // The loading test shows that the tagged car can be found two frames after CarMain becomes
        // active.
        World.Frames(2);
        car = GameObject.FindWithTag("MainCar");
    }

    /// <summary>
    /// Returns null for an unknown code, so callers that read .transform then throw.
    /// </summary>
    GameObject Part(string code) { return GameObject.Find("T600(Clone)/" + code); }

    [Fact]
    public void LoadingScreenLoadsTheCarAndActivatesCarMainAtFullBar()
    {
        Scenes.Install("no-bar");
        SceneManager.Open("Loading");
        World.Frames(1);
        Text text = GameObject.Find("LoadText").GetComponent<Text>();
        Image bar = GameObject.Find("LoadLine").GetComponent<Image>();
        Assert.Equal("正在读取资源文件", text.text);
        // Fifty frames reach the halfway point: the second message shows, the bar reads 0.5, and
        // the model resource has been loaded.
        World.Frames(50);
        Assert.Equal("正在加载模型资源", text.text);
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Assert.Same(Resources.Load("T600"), LoadAsync.CarObj);
        World.Frames(50);
        Assert.Equal("CarMain", SceneManager.GetActiveScene().name);
        World.Frames(2);
        GameObject car = GameObject.FindWithTag("MainCar");
        Assert.Equal("T600(Clone)", car.name);
        // The clone is placed at a fixed spot and turned 180° about Y.
        Assert.Equal(new Vector3(0, 9.95f, -7.8f), car.transform.position);
        Assert.Equal(180f, car.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void TapTintsThePartThroughItsTagsPropertyOpensItsPanelAndClosingRestores()
    {
        OpenCarMain();
        GameObject tapImage = null, repairList = null;
        foreach (var p in Scenes.Parts)
        {
            GameObject part = Part(p.code);
            World.Tap(part.transform.position);
            // Both objects are looked up once and kept, because GameObject.Find returns only
            // active objects and they are inactive after each close.
            tapImage = tapImage ?? GameObject.Find("TapImage");
            repairList = repairList ?? GameObject.Find("RepairList");
            Material paint = part.GetComponent<MeshRenderer>().material;
            Assert.Equal(Tint, paint.GetColor(p.property));
            Assert.True(GameObject.Find(p.code).tag == "Direct" && tapImage.activeSelf && repairList.activeSelf);
            Assert.Single(GameObject.FindGameObjectsWithTag("Direct"));
            // Tapping a second part (P02 when the first was P01, otherwise P01) must still leave
            // exactly one panel tagged Direct.
            World.Tap(Part(p.code == "P01" ? "P02" : "P01").transform.position);
            Assert.Single(GameObject.FindGameObjectsWithTag("Direct"));
            // P03 closes through the list's close button and every other part through the blank
            // image, so both paths are covered.
            GameObject.Find("Ctrl").SendMessage(p.code == "P03" ? "SelectedCloseList" : "TapBlankImage");
            // The tint stays until the next frame, and only then does the material go back to the
            // part's own colour.
            Assert.Equal(Tint, paint.GetColor(p.property));
            World.Frames(1);
            Assert.Equal(p.color, paint.GetColor(p.property));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Direct"));
            Assert.False(tapImage.activeSelf);
        }
    }

    [Fact]
    public void ChosenIssuesAreStoredByNameAndAnEmptyChoiceRemovesThePart()
    {
        OpenCarMain();
        World.Tap(Part("P02").transform.position);
        GameObject panel = GameObject.Find("P02");
        // Issues are chosen by index. Indexes 0 and 2 are stored as "I00/I02/", each with a
        // two-digit code and a trailing slash.
        panel.SendMessage("BreakDownIssueChooseButton", "0");
        panel.SendMessage("BreakDownIssueChooseButton", "2");
        panel.SendMessage("GetSelectIssueButton");
        Assert.Equal("I00/I02/", TransformTxt2.SelectIssueDic["P02"]);
        Assert.True(GameObject.Find("Ctrl").GetComponent<SaveName>().isColorBack);
        World.Frames(1);
        // One frame after the choice is confirmed, isColorBack has turned the part dark grey.
        Assert.Equal(new Color(0.149f, 0.149f, 0.149f), Part("P02").GetComponent<MeshRenderer>().material.GetColor("_BaseColor"));
        // Pressing the same two buttons again clears both choices, and confirming an empty choice
        // removes the part's key.
        panel.SendMessage("BreakDownIssueChooseButton", "0");
        panel.SendMessage("BreakDownIssueChooseButton", "2");
        panel.SendMessage("GetSelectIssueButton");
        Assert.False(TransformTxt2.SelectIssueDic.ContainsKey("P02"));
    }

    [Fact]
    public void TheLastIssueIsStored()
    {
        OpenCarMain();
        World.Tap(Part("P01").transform.position);
        // Index 9 is stored as "I09/".
        GameObject.Find("P01").SendMessage("BreakDownIssueChooseButton", "9");
        GameObject.Find("P01").SendMessage("GetSelectIssueButton");
        Assert.Equal("I09/", TransformTxt2.SelectIssueDic["P01"]);
    }

    [Fact]
    public void SelectedListShowsOneRowAPartByNameAndClears()
    {
        OpenCarMain();
        TransformTxt2.SetSelectIssueDic("P01", "I00/I02/");
        TransformTxt2.SetSelectIssueDic("P05", "I09/");
        GameObject ctrl = GameObject.Find("Ctrl");
        // AddTextTest adds one row under Content for each stored part: the part's name, then each
        // issue name followed by two spaces.
        ctrl.SendMessage("AddTextTest");
        Transform[] rows = GameObject.Find("Content").transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "前保险杠:  划痕  裂纹  ", "左前轮胎:  松动  " }, rows.Select(r => r.gameObject.GetComponentInChildren<Text>().text));
        ctrl.SendMessage("ClearPreviousText");
        // The rows are gone one frame after ClearPreviousText.
        World.Frames(1);
        Assert.Empty(GameObject.Find("Content").transform.Cast<Transform>());
    }

    [Fact]
    public void RowsStandOneRowHeightApart()
    {
        OpenCarMain();
        TransformTxt2.SetSelectIssueDic("P01", "I00/");
        TransformTxt2.SetSelectIssueDic("P02", "I01/");
        GameObject.Find("Ctrl").SendMessage("AddTextTest");
        Transform[] rows = GameObject.Find("Content").transform.Cast<Transform>().ToArray();
        // The first row sits at y 135 and each later row sits 30 lower, so the second is at 105.
        Assert.Equal(135f, rows[0].localPosition.y);
        Assert.Equal(105f, rows[1].localPosition.y);
    }

    [Fact]
    public void IssueButtonSendsThePartAndIssueAsJsonToTheAppAndClosesTheList()
    {
        OpenCarMain();
        World.Tap(Part("P03").transform.position);
        HostApp.Calls.Clear();
        // Choosing an issue makes exactly one call to the app, carrying the part and the issue as
        // JSON. The next frame removes the list and the Direct tag.
        GameObject.Find("I01").SendMessage("ClickGetInfo");
        Assert.Equal("onAppearanceItemSelected({\"appearancePartsList\":[{\"appearancePartsCode\":\"P03\",\"appearancePartsName\":\"前挡风玻璃\","
            + "\"appearancePartsDamageList\":[{\"damageCode\":\"I01\",\"damageName\":\"凹陷\"}]}]})", Assert.Single(HostApp.Calls));
        World.Frames(1);
        Assert.Null(GameObject.Find("RepairList"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Direct"));
    }

    [Fact]
    public void RepairListItemShowsItsPanelEveryFrameUntilTapBlank()
    {
        OpenCarMain();
        World.Tap(Part("P01").transform.position);
        GameObject.Find("Ctrl").SendMessage("TapBlankImage");
        World.Frames(1);
        // Opening P04 from the list after the tapped part was closed shows P04's panel and the tap
        // image.
        GameObject.Find("RepairList/P04").SendMessage("OnButtonClick");
        World.Frames(1);
        GameObject panel = GameObject.Find("P04");
        Assert.True(panel.activeSelf && GameObject.Find("TapImage") != null);
        // The panel is hidden by hand, and it is active again one frame later, which shows it is
        // re-shown every frame.
        panel.SetActive(false);
        World.Frames(1);
        Assert.True(panel.activeSelf);
        // TapBlankImage stops the re-showing. After two frames the panel is hidden and the list is
        // gone.
        GameObject.Find("Ctrl").SendMessage("TapBlankImage");
        World.Frames(2);
        Assert.False(panel.activeSelf);
        Assert.Null(GameObject.Find("RepairList"));
    }

    [Fact]
    public void ChoosingAnIssueOnAPanelOpenedFromTheListWithoutATapClosesIt()
    {
        OpenCarMain();
        // No part is tapped before the list item opens P04, so no part is tinted.
        GameObject.Find("Ctrl").SendMessage("CloseInteriorImageButton");
        GameObject.Find("RepairList/P04").SendMessage("OnButtonClick");
        World.Frames(1);
        GameObject.Find("P04/I01").SendMessage("ClickGetInfo");
        World.Frames(2);
        // With nothing tinted, choosing the issue leaves isColorBack false and still closes the
        // list.
        Assert.False(GameObject.Find("Ctrl").GetComponent<SaveName>().isColorBack);
        Assert.Null(GameObject.Find("RepairList"));
    }

    [Fact]
    public void ViewToggleSwapsSpritesPoseAndPanelsAndInteriorDragTurnsTheCamera()
    {
        OpenCarMain();
        GameObject interior = GameObject.Find("InteriorView");
        interior.SendMessage("OnValueChange", "true");
        Transform cam = Camera.main.transform;
        Assert.Equal("White_In", interior.GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector3(0, -3, 0), cam.position);
        Assert.True(GameObject.Find("QuanjinSwitchPanel") != null && GameObject.Find("TextPanel") == null && GameObject.Find("Joystick") == null);
        Quaternion before = cam.rotation;
        // Holds the mouse down and, for each frame, adds a moved touch and sets both mouse axes,
        // then releases and runs one more frame.
        void Drag(int frames, float x, float y)
        {
            Input.PressMouse(new Vector3(100, 100, 0));
            for (int i = 0; i < frames; i++)
            {
                Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(100 - i, 100 + i / 2) });
                Input.SetAxis("Mouse X", x);
                Input.SetAxis("Mouse Y", y);
                World.Frames(1);
            }
            Input.ReleaseMouse();
            World.Frames(1);
        }
        // Sixty frames are one second at World's 60 frames a second, so the two 65°/s turns add up
        // to 130°.
        Drag(60, -0.1f, 0.05f);
        // Both toggles carry a SwitchView, and each turns the camera 65°/s; neither turn rolls it.
        Assert.Equal(2 * 65f, Quaternion.Angle(before, cam.rotation), 1);
        // Camera-left has no Y component, so the turn has no roll.
        Assert.Equal(0f, (cam.rotation * Vector3.left).y, 4);
        before = cam.rotation;
        Drag(20, 0, 0.1f);
        // Twenty frames are a third of a second, so the camera turns 130/3 ≈ 43.3°.
        Assert.Equal(2 * 65f / 3, Quaternion.Angle(before, cam.rotation), 1);
        Assert.Equal(0f, (cam.rotation * Vector3.left).y, 4);
        interior.SendMessage("OnValueChange", "false");
        Assert.Equal("Black_In", interior.GetComponent<Image>().sprite.name);
        // Switching to the 3D view moves the camera back, shows the text panel and the joystick,
        // and clears the interior flag.
        GameObject.Find("3DView").SendMessage("OnValueChange", "true");
        Assert.Equal(new Vector3(0, 10.4f, -10), cam.position);
        Assert.True(GameObject.Find("TextPanel") != null && GameObject.Find("Joystick") != null && GameObject.Find("QuanjinSwitchPanel") == null);
        Assert.False(SwitchView.IsInteriorViewOn);
    }

    [Fact]
    public void PanoramaPutsItsTextureOnTheSphereAndShowsOnlyItsMarker()
    {
        OpenCarMain();
        GameObject view = GameObject.Find("InteriorView");
        view.SendMessage("OnValueChange", "true");
        view.SendMessage("ChangeQuanjinButton", "Frontseat");
        // The panorama name selects a Resources texture, which goes onto the sphere's material.
        Assert.Same(Resources.Load("Frontseat"), GameObject.Find("QuanJinSphere").GetComponent<MeshRenderer>().material.mainTexture);
        // The angles are compared as formatted strings, so the check goes by the printed digits
        // rather than exact floats.
        Assert.Equal(new Vector3(25, 180, 0).ToString(), Camera.main.transform.rotation.eulerAngles.ToString());
        Assert.Equal(new[] { "Frontseat" }, Scenes.Views.Where(v => GameObject.Find(v) != null));
        // A name with no texture clears the sphere's texture and hides every marker.
        view.SendMessage("ChangeQuanjinButton", "Nowhere");
        Assert.Null(GameObject.Find("QuanJinSphere").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.DoesNotContain(Scenes.Views, v => GameObject.Find(v) != null);
    }

    [Fact]
    public void JoystickSetsCameraPosesAndTurnsTheCar()
    {
        OpenCarMain();
        GameObject ctrl = GameObject.Find("Ctrl");
        // Down sets a fixed camera position and a 20° pitch, and Up puts the rotation back to
        // identity.
        ctrl.SendMessage("Down");
        Assert.Equal(new Vector3(0, 11, -10), Camera.main.transform.position);
        Assert.Equal(20f, Camera.main.transform.rotation.eulerAngles.x, 2);
        ctrl.SendMessage("Up");
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, Camera.main.transform.rotation), 2);
        // Each Left or Right turns the car 3°: 180 becomes 183, and two Rights bring it to 177.
        ctrl.SendMessage("Left");
        Assert.Equal(183f, car.transform.rotation.eulerAngles.y, 2);
        ctrl.SendMessage("Right");
        ctrl.SendMessage("Right");
        Assert.Equal(177f, car.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void HoldingLeftOrRightTurnsTheCarWhileHeld()
    {
        // Opens zt directly and uses its object named car, so the car field is not set here.
        Scenes.Install("no-bar");
        SceneManager.Open("zt");
        World.Frames(1);
        GameObject zt = GameObject.Find("car");
        // Held at this point, the car turns 3° a frame: 30 frames give 90°, and the 30 frames
        // after release add nothing.
        Input.PressMouse(new Vector3(265, 173, 0));
        World.Frames(30);
        Input.ReleaseMouse();
        World.Frames(30);
        Assert.Equal(90f, zt.transform.rotation.eulerAngles.y, 0);
        // Held at this point, the car turns the other way: 15 frames take off 45°.
        Input.PressMouse(new Vector3(1015, 173, 0));
        World.Frames(15);
        Input.ReleaseMouse();
        World.Frames(1);
        Assert.Equal(45f, zt.transform.rotation.eulerAngles.y, 0);
    }

    void Touch(float x)
    {
        // A negative x adds no touch, so that frame is a lift. Every call runs exactly one frame.
        if (x >= 0) Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(x, 300) });
        World.Frames(1);
    }

    [Fact]
    public void SwipeTurnsTheCarAboutWorldYAndIgnoresJumps()
    {
        OpenCarMain();
        Touch(100);
        // Moving 10 pixels right turns the car 3° down from 180 to 177.
        Touch(110);
        Assert.Equal(177f, car.transform.rotation.eulerAngles.y, 2);
        // A 140-pixel jump from 110 turns nothing. The next 10-pixel move left then turns the car
        // back to 180.
        Touch(250);
        Touch(240);
        Assert.Equal(180f, car.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void FirstMoveAfterALiftTurnsNothing()
    {
        OpenCarMain();
        // After a frame with no touch, the first move has no earlier position to measure from, so
        // the car keeps 180°.
        Touch(-1);
        Touch(50);
        Assert.Equal(180f, car.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void PinchScaleIsClampedBetween3And4Point5()
    {
        OpenCarMain();
        car.transform.localScale = new Vector3(5.2f, 5.2f, 5.2f);
        // The scale is clamped to 3 to 4.5 and made uniform: 5.2 becomes 4.5, (1,2,1) becomes 3 on
        // every axis, and 4 is left alone.
        car.SendMessage("CarPinchScaleCtrlEvent");
        Assert.Equal(new Vector3(4.5f, 4.5f, 4.5f), car.transform.localScale);
        car.transform.localScale = new Vector3(1, 2, 1);
        car.SendMessage("CarPinchScaleCtrlEvent");
        Assert.Equal(new Vector3(3, 3, 3), car.transform.localScale);
        car.transform.localScale = new Vector3(4, 4, 4);
        car.SendMessage("CarPinchScaleCtrlEvent");
        Assert.Equal(new Vector3(4, 4, 4), car.transform.localScale);
    }

    class GestureProbe : GestureControl
    {
        public int checks;
        /// <summary>
        /// Counts each InputCheck call and skips the base check.
        /// </summary>
        protected override void InputCheck() { checks++; }
    }

    [Fact]
    public void GestureIsSelectedOnPressPollsWhileIdleAndResetsOnRelease()
    {
        OpenCarMain();
        GameObject gesture = GameObject.Find("GestureControl");
        GestureProbe probe = gesture.AddComponent<GestureProbe>();
        World.Frames(3);
        // The control does not poll before any press.
        Assert.Equal(0, probe.checks);
        World.Tap(gesture.transform.position);
        Input.PressMouse(Input.mousePosition);
        World.Frames(3);
        // The tap's frames and the three held frames give four checks.
        Assert.Equal(4, probe.checks);
        // With status 2 and a touch time set, polling stops while the mouse is still held.
        GestureControl.status = 2;
        GestureControl.TouchTime = 1.5f;
        World.Frames(3);
        Assert.Equal(4, probe.checks);
        Input.ReleaseMouse();
        World.Frames(3);
        // Releasing the mouse resets status to -1 and TouchTime to 0, and polling does not resume.
        Assert.Equal(-1, GestureControl.status);
        Assert.Equal(0f, GestureControl.TouchTime);
        Assert.Equal(4, probe.checks);
    }

    [Fact]
    public void LoadingImageFillsAtItsSpeedAndStartsAgainWhenFull()
    {
        OpenCarMain();
        GameObject go = GameObject.Find("loadingtext");
        go.GetComponent<loadingtext>().speed = 30;
        Image image = go.GetComponent<Image>();
        // Two frames at the default speed, one fill a second.
        Assert.Equal(2 / 60f, image.fillAmount, 3);
        // At speed 30, one frame adds 30/60 = 0.5.
        World.Frames(1);
        Assert.Equal(0.5f + 2 / 60f, image.fillAmount, 3);
        World.Frames(1);
        // The next step would pass 1, and the fill shows exactly 1.
        Assert.Equal(1f, image.fillAmount);
        World.Frames(1);
        // A full image starts again from 0 on the following frame.
        Assert.Equal(0f, image.fillAmount);
    }

    [Fact]
    public void ImpactEffectIsDestroyedOnceItsParticlesDie()
    {
        OpenCarMain();
        // The duration is cut to 0.5 s. The effect is still there after 20 frames (a third of a
        // second) and gone after 40.
        GameObject.Find("ImpactEffect").GetComponent<ParticleSystem>().duration = 0.5f;
        World.Frames(20);
        Assert.NotNull(GameObject.Find("ImpactEffect"));
        World.Frames(20);
        Assert.Null(GameObject.Find("ImpactEffect"));
    }

    [Fact]
    public void AreaShowsItsImageByShowAndPresetPinsHalfTheCanvasToACorner()
    {
        OpenCarMain();
        GameObject area = GameObject.Find("Canvas/ETCArea");
        Assert.True(area.GetComponent<Image>().enabled);
        // TopRight gives a 400×300 size, an anchored position of minus half that size, and both
        // anchors at the top-right corner.
        area.SendMessage("ApplyPreset", "TopRight");
        var rect = (RectTransform)area.transform;
        Assert.Equal(new Vector2(400, 300).ToString(), rect.sizeDelta.ToString());
        Assert.Equal(new Vector2(-200, -150).ToString(), rect.anchoredPosition.ToString());
        Assert.Equal(new Vector2(1, 1).ToString(), rect.anchorMax.ToString());
        GameObject hidden = CarBuilder.Part(GameObject.Find("Canvas"), "hidden", typeof(RectTransform), typeof(Image));
        // An area with show off disables its Image by the next frame.
        hidden.AddComponent<ETCArea>().show = false;
        World.Frames(1);
        Assert.False(hidden.GetComponent<Image>().enabled);
    }
}
