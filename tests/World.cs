using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: an empty scene to start from, and frames of the player loop.</summary>
static class World
{
    public static void Empty()
    {
        SceneManager.Register("empty", () => { });
        SceneManager.Open("empty");
        PlayerLoop.RunFrame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) PlayerLoop.RunFrame();
    }

    public static void Seconds(float s) { Frames((int)(s * 60)); }

    /// <summary>A press on the screen point where the main camera sees world, released in the next frame.</summary>
    public static void Tap(Vector3 world)
    {
        Transform cam = Camera.main.transform;
        Vector3 r = Quaternion.Inverse(cam.rotation) * (world - cam.position);
        float t = MathF.Tan(Camera.main.fieldOfView * MathF.PI / 360f);
        Input.PressMouse(new Vector3((r.x / r.z / t * Screen.height / Screen.width + 1) / 2 * Screen.width, (r.y / r.z / t + 1) / 2 * Screen.height, 0));
        PlayerLoop.RunFrame();
        Input.ReleaseMouse();
        PlayerLoop.RunFrame();
    }

    /// <summary>Frames paced in real time until done() holds, for work on other threads; false on time-out.</summary>
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            PlayerLoop.RunFrame();
            System.Threading.Thread.Sleep(2);
        }
        return true;
    }

    /// <summary>What act prints to standard output.</summary>
    public static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>A file of the repository, found above the test's output folder.</summary>
    public static string Repo(string path)
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, path);
    }

    public static GameObject Child(GameObject go, string name)
    {
        foreach (Transform t in go.transform)
        {
            if (t.gameObject.name == name) return t.gameObject;
            GameObject found = Child(t.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }
}
