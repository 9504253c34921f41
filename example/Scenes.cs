/*
 * Builds each scene of the example in code and registers the builders with SceneManager by name,
 * so opening a scene runs its builder. Install also sets up the Java side, the T600 car prefab and
 * one texture per panorama view. CarMain wires together the prefab's tappable parts, one issue
 * panel per part, the hidden repair list, the view buttons and the panorama markers. Parts and
 * Views feed the prefab, the panels, the list and the markers alike, so an entry added to either
 * array appears in each of them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes and assets the Unity project holds, built as objects: the build settings register
/// each scene by name. The tests build their scenes with the same builders.
/// </summary>
public static class Scenes
{
    public const string DefaultModel = "http://127.0.0.1:8080/zt500_android|zt50012";

    /// <summary>Registers the scenes and the app's Java side; opens nothing.</summary>
    public static void Install(string modelMessage = DefaultModel)
    {
        HostApp.Install();
        // The message is captured by the lambda, so every opening of HttpDownLoad uses the one
        // given to Install.
        SceneManager.Register("HttpDownLoad", () => HttpDownLoad(modelMessage));
        SceneManager.Register("zt", Zt);
        SceneManager.Register("Loading", Loading);
        SceneManager.Register("CarMain", CarMain);
        // Resources.Register takes the built car out of the open scene, so it exists only as a
        // prefab under "T600".
        Resources.Register("T600", T600());
        // Each view name gets a texture of the same name, so Resources.Load with a marker's name
        // finds its panorama.
        foreach (string view in Views) Resources.Register(view, new Texture { name = view });
    }

    /// <summary>Body parts of "T600": code (as in PartName.txt), tag, and the colour its tag restores.</summary>
    public static readonly (string code, string tag, string property, Color color)[] Parts =
    {
        ("P01", "Q", "_Color", new Color(1, 1, 1)),
        ("P02", "Black", "_BaseColor", new Color(0.149f, 0.149f, 0.149f)),
        ("P03", "Window", "_Color", new Color(79f / 255f, 79f / 255f, 79f / 255f, 0.753f)),
        ("P04", "White", "_BaseColor", new Color(1, 1, 1)),
        ("P05", "LunTai", "_BaseColor", new Color(43f / 255f, 43f / 255f, 43f / 255f)),
        ("P06", "LunGu", "_Color", new Color(1, 1, 1)),
    };

    /// <summary>The panoramas: Resources textures and the markers of the same names.</summary>
    public static readonly string[] Views = { "Backseat", "Frontseat", "Trunkbackbag" };

    /// <summary>The car prefab: a four-door car whose body parts take taps.</summary>
    static GameObject T600()
    {
        GameObject car = CarBuilder.Build(typeof(FourDoorCarController), "T600");
        car.tag = "MainCar";
        car.AddComponent<CarPinch>();
        car.AddComponent<touchAction>();
        for (int i = 0; i < Parts.Length; i++)
        {
            // Each part gets a 0.3 box collider so a tap can hit it. The parts are spaced 0.4
            // apart along x starting from -1, so P01 sits at -1 and P06 at 1.
            GameObject part = CarBuilder.Part(car, Parts[i].code, typeof(Collider), typeof(MeshRenderer));
            part.tag = Parts[i].tag;
            part.transform.localPosition = new Vector3(0.4f * i - 1f, 0, 0);
            part.GetComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            var paint = new Material();
            // Only the part's own property is set. For example, P02 gets _BaseColor 0.149 grey,
            // while P01 gets _Color white.
            paint.SetColor(Parts[i].property, Parts[i].color);
            part.GetComponent<MeshRenderer>().sharedMaterial = paint;
        }
        return car;
    }

    /// <summary>The loading screen the app opens by name; LoadAsync loads "CarMain".</summary>
    public static void Loading()
    {
        var load = new GameObject("LoadAsync", typeof(LoadAsync)).GetComponent<LoadAsync>();
        load.text = new GameObject("LoadText", typeof(Text)).GetComponent<Text>();
        load.LoadLineImage = new GameObject("LoadLine", typeof(Image)).GetComponent<Image>();
    }

    /// <summary>The damage inspection scene.</summary>
    public static void CarMain()
    {
        MainCamera().transform.position = new Vector3(0, 10.4f, -10);
        new GameObject("SplitLoad", typeof(SplitLoad));
        HostScripts();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(800, 600);
        CarBuilder.Part(canvas, "ETCArea", typeof(RectTransform), typeof(Image), typeof(ETCArea));

        var content = new GameObject("Content", typeof(RectTransform));
        ((RectTransform)content.transform).sizeDelta = new Vector2(400, 300);
        var row = new GameObject("TextContainer", typeof(RectTransform));
        ((RectTransform)row.transform).sizeDelta = new Vector2(400, 30);
        row.transform.localPosition = new Vector3(0, 135, 0);
        CarBuilder.Part(row, "RowText", typeof(Text));

        // IssueName.txt and PartName.txt are read from the program folder when CarMain opens. A
        // missing file throws there. Each non-empty line contributes the text before its first
        // comma, so a line "X,Y" yields the issue X.
        var issueTable = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "IssueName.txt")));
        string[] issues = issueTable.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(',')[0]).ToArray();
        var ctrl = new GameObject("Ctrl", typeof(SaveName), typeof(TransformTxt2), typeof(ShowSelectedList), typeof(JoystickCtrl));
        foreach (var part in Parts)
        {
            // One panel per part, named by its code and tagged Direct. Each holds one Image button
            // per issue, in the file's order, and the buttons are handed to its BreakSelect.
            var panel = new GameObject(part.code, typeof(BreakSelect)) { tag = "Direct" };
            panel.GetComponent<BreakSelect>().BreakDownPartButton = issues
                .Select(issue => CarBuilder.Part(panel, issue, typeof(Image), typeof(NewTransInfo)).GetComponent<Image>()).ToArray();
        }

        // After the panels, so that a part code names the panel first, then the list's button.
        GameObject tapImage = Hidden(new GameObject("TapImage", typeof(Image)));
        GameObject repairList = new GameObject("RepairList");
        foreach (var part in Parts) CarBuilder.Part(repairList, part.code, typeof(ClickTest));
        Hidden(repairList);

        var textPanel = new GameObject("TextPanel");
        var joystick = new GameObject("Joystick");
        var switchPanel = Hidden(new GameObject("QuanjinSwitchPanel"));
        // One marker per view, named after it, under the hidden switch panel. This same array goes
        // to both view buttons and to SaveName.ImagePoint.
        GameObject[] markers = Views.Select(v => CarBuilder.Part(switchPanel, v)).ToArray();
        var sphere = new GameObject("QuanJinSphere", typeof(MeshRenderer));
        sphere.transform.position = new Vector3(0, -3, 0);
        foreach (string name in new[] { "3DView", "InteriorView" })
        {
            // The two view buttons get identical sprites and targets and differ only by name.
            SwitchView view = new GameObject(name, typeof(Image), typeof(SwitchView)).GetComponent<SwitchView>();
            view.Black_Out = new Sprite { name = "Black_Out" };
            view.White_Out = new Sprite { name = "White_Out" };
            view.Black_In = new Sprite { name = "Black_In" };
            view.White_In = new Sprite { name = "White_In" };
            view.TextPanel = textPanel;
            view.QuanjinSwitchPanel = switchPanel;
            view.Joystick = joystick;
            view.QuanJinSphere = sphere;
            view.QuanjinPoint = markers;
        }

        SaveName save = ctrl.GetComponent<SaveName>();
        save.TapImage = tapImage;
        save.RepairList = repairList;
        save.ImagePoint = markers;
        TransformTxt2 tables = ctrl.GetComponent<TransformTxt2>();
        tables.PartName = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PartName.txt")));
        tables.IssueName = issueTable;
        ctrl.GetComponent<ShowSelectedList>().TextContainer = row;

        new GameObject("loadingtext", typeof(RectTransform), typeof(Image), typeof(loadingtext));
        new GameObject("ImpactEffect", typeof(ParticleSystem), typeof(ImpactEffect));
        var gesture = new GameObject("GestureControl", typeof(Collider), typeof(GestureControl));
        // Placed near the camera set at (0, 10.4, -10), with a small collider like the car parts.
        gesture.transform.position = new Vector3(0, 10.9f, -7.8f);
        gesture.GetComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
    }

    static GameObject Hidden(GameObject go)
    {
        // Deactivates the object and returns it, so a hidden object can be created and stored in
        // one expression.
        go.SetActive(false);
        return go;
    }

    /// <summary>The first scene: Load downloads the model and opens "zt".</summary>
    public static void HttpDownLoad(string modelMessage)
    {
        MainCamera();
        new GameObject("Text", typeof(Text));
        new GameObject("loadingline", typeof(Image));
        new GameObject("loading", typeof(Image));
        new GameObject("Load", typeof(Load)).GetComponent<Load>().ModelMessage = modelMessage;
    }

    /// <summary>The scene the downloaded bundle holds: the car and its turn buttons.</summary>
    public static void Zt()
    {
        MainCamera();
        GameObject car = CarBuilder.Build(typeof(ZtCarBehaviourScript));
        car.transform.position = new Vector3(0, 0, 10);
        foreach (string side in new[] { "Left", "Right" })
        {
            var button = new GameObject(side, typeof(RotateCtrl), typeof(Collider));
            // The turn buttons sit 6 units either side of the car's x, 3 below it and at the car's
            // depth of 10. Each is given the car to turn.
            button.transform.position = new Vector3(side == "Left" ? -6 : 6, -3, 10);
            button.GetComponent<RotateCtrl>().Car = car;
        }
        HostScripts();
    }

    /// <summary>The scripts the app reaches by object name, one object each, named after the script.</summary>
    static void HostScripts()
    {
        var typeText = new GameObject("typeText", typeof(Text));
        new GameObject("ScreenOrientation", typeof(ScreenOrientation)).GetComponent<ScreenOrientation>().typeText = typeText;
        new GameObject("sceneLoadedNotify", typeof(sceneLoadedNotify));
        new GameObject("removeCover", typeof(removeCover));
        new GameObject("ReciveMessage", typeof(ReciveMessage));
        new GameObject("QianTaoJson", typeof(QianTaoJson));
    }

    static GameObject MainCamera()
    {
        // Tagged MainCamera, the tag Unity's Camera.main looks up. Each scene builder makes its
        // own camera.
        return new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
    }
}
