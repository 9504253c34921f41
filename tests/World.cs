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
