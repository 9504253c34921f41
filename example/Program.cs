/*
 * Runs the example from the console. It points persistentDataPath at a folder beside the program,
 * registers the scenes with the first argument or the default model message, opens the download
 * scene, then reads commands one line at a time until input ends. Each line is split on spaces.
 * tap, drag, wait and show drive input, the frame loop or printing; any other first word names an
 * object to send a message to. Every command ends with one more frame, so its effects have run
 * before the next line is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes, plays the frames, stands in for the phone app and turns
/// typed lines into what the app and the screen would send. The argument is Load's model
/// message "url|fileName".
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // CreateDirectory returns the existing folder when it is already there, so a second run
        // reuses the same folder and what it holds.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;
        Scenes.Install(args.Length > 0 ? args[0] : Scenes.DefaultModel);
        SceneManager.Open("HttpDownLoad");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length > 0) Run(w);
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "tap":
                // The mouse is held for exactly one frame and released before the extra frame that
                // Run adds at its end.
                Input.PressMouse(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0));
                PlayerLoop.RunFrame();
                Input.ReleaseMouse();
                break;
            case "drag":
                Drag(new Vector2(float.Parse(w[1]), float.Parse(w[2])), new Vector2(float.Parse(w[3]), float.Parse(w[4])));
                break;
            case "wait":
                // Sixty frames per second of the argument, each followed by a sleep of 16 ms
                // (integer 1000 / 60). For example, wait 0.5 runs 30 frames. The bound is parsed
                // again on each pass.
                for (int i = 0; i < float.Parse(w[1]) * 60; i++)
                {
                    PlayerLoop.RunFrame();
                    Thread.Sleep(1000 / 60);
                }
                break;
            case "show":
                Show(string.Join(" ", w.Skip(1)));
                break;
            default:
                GameObject target = GameObject.Find(w[0]);
                if (target == null) Console.WriteLine("no active object " + w[0]);
                else if (w.Length > 1) target.SendMessage(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                break;
        }
        PlayerLoop.RunFrame();
    }

    /// <summary>One finger moved from a to b over ten frames, the mouse held and its axes following.</summary>
    static void Drag(Vector2 a, Vector2 b)
    {
        const int steps = 10;
        Input.PressMouse(new Vector3(a.x, a.y, 0));
        for (int i = 0; i <= steps; i++)
        {
            var p = new Vector2(a.x + (b.x - a.x) * i / steps, a.y + (b.y - a.y) * i / steps);
            Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = p });
            Input.mousePosition = new Vector3(p.x, p.y, 0);
            if (i > 0)
            {
                // The axes carry one step's movement scaled by 0.1. They are skipped on point 0,
                // where nothing has moved yet. A drag from (0,0) to (100,50) visits x = 0, 10 …
                // 100 and gives Mouse X 1 and Mouse Y 0.5 on each later frame.
                Input.SetAxis("Mouse X", (b.x - a.x) / steps * 0.1f);
                Input.SetAxis("Mouse Y", (b.y - a.y) / steps * 0.1f);
            }
            PlayerLoop.RunFrame();
        }
        Input.ReleaseMouse();
    }

    static void Show(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("no active object " + name); return; }
        Transform t = go.transform;
        Console.WriteLine($"{go.name}: active={go.activeInHierarchy} position={t.position} rotation={t.rotation.eulerAngles} scale={t.localScale}");
        if (go.GetComponent<Text>() is Text text) Console.WriteLine("  text: " + text.text);
        if (go.GetComponent<TextMesh>() is TextMesh mesh) Console.WriteLine("  text mesh: " + mesh.text);
        if (go.GetComponent<Image>() is Image image) Console.WriteLine($"  image: enabled={image.enabled} fill={image.fillAmount:0.###} sprite={image.sprite}");
        if (go.GetComponent<MeshRenderer>() is MeshRenderer r && r.sharedMaterial is Material m)
            Console.WriteLine($"  material: color={m.color} _BaseColor={m.GetColor("_BaseColor")} texture={m.mainTexture}");
        if (t is RectTransform rt) Console.WriteLine($"  rect: anchors={rt.anchorMin}-{rt.anchorMax} anchoredPosition={rt.anchoredPosition} size={rt.rect.width}x{rt.rect.height}");
        if (go.GetComponent<Light>() is Light light) Console.WriteLine("  light: enabled=" + light.enabled);
        if (go.GetComponent<Highlighter>() is Highlighter h) Console.WriteLine($"  outline: constant={h.constant} color={h.constantColor}");
    }
}
