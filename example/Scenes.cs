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
        SceneManager.Register("HttpDownLoad", () => HttpDownLoad(modelMessage));
        SceneManager.Register("zt", Zt);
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
        return new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
    }
}
