using System;
using System.Reflection;
using HighlightingSystem;
using UnityEngine;

/// <summary>
/// Builds a car for any of the four controllers, as the car prefab in the Unity project holds it:
/// doors, door windows, door lights, hood, sunroof, trunk, plates, bands, light materials, body
/// meshes with the paints and roof alert lights. Parts the controller has no field for are left out.
/// </summary>
public static class CarBuilder
{
    public static GameObject Build(Type controller, string name = "car")
    {
        var car = new GameObject(name);
        Component ctrl = car.AddComponent(controller);
        Wire(ctrl, "mCar", car);
        int doors = ((Array)ctrl.GetType().GetField("mDoors").GetValue(ctrl)).Length;
        var door = new GameObject[doors];
        var window = new GameObject[doors];
        var light = new GameObject[doors];
        for (int i = 0; i < doors; i++)
        {
            door[i] = Part(car, "door" + i, typeof(Highlighter));
            window[i] = Part(door[i], "window" + i);
            light[i] = Part(door[i], "doorLight" + i, typeof(MeshRenderer), typeof(Highlighter));
        }
        Wire(ctrl, "mDoors", door);
        Wire(ctrl, "mDoorWindows", window);
        Wire(ctrl, "mDoorLights", light);
        foreach (string part in new[] { "mHood", "mTopWindow", "mTrunk", "mCarBand", "mCarBandBack" })
            if (ctrl.GetType().GetField(part) != null) Wire(ctrl, part, Part(car, part.Substring(1)));
        Wire(ctrl, "mCarNumber", Part(car, "CarNumber", typeof(TextMesh)));
        Wire(ctrl, "mCarNumberBack", Part(car, "CarNumberBack", typeof(TextMesh)));
        Wire(ctrl, "mBlue", Paint("blue", new Color(0, 0, 1)));
        Wire(ctrl, "mGreen", Paint("green", new Color(0, 1, 0)));
        Wire(ctrl, "mYellow", Paint("yellow", new Color(1, 1, 0)));
        Wire(ctrl, "mRed", Paint("red", new Color(1, 0, 0)));
        Wire(ctrl, "mCarPaint", Body(car, "body", Paint("paint", new Color(1, 1, 1))));
        Wire(ctrl, "mCarPaint2", Body(car, "body2", Paint("paint2", new Color(0, 0, 0))));
        foreach (GameObject l in light) l.GetComponent<MeshRenderer>().sharedMaterial = Paint("doorLight", new Color(0, 0, 1));
        var alert = new Light[6];
        for (int i = 0; i < alert.Length; i++) alert[i] = Part(car, "alertLight" + i, typeof(Light)).GetComponent<Light>();
        Wire(ctrl, "mLights", alert);
        return car;
    }

    /// <summary>A child object of that name under parent, with the given components.</summary>
    public static GameObject Part(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A body mesh under the car that carries the paint, as the prefab's body meshes do.</summary>
    static Material Body(GameObject car, string name, Material paint)
    {
        return Part(car, name, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = paint;
    }

    static Material Paint(string name, Color color)
    {
        var m = new Material { name = name };
        m.color = color;
        m.SetColor("_BaseColor", color);
        return m;
    }

    static void Wire(Component ctrl, string field, object value)
    {
        ctrl.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public).SetValue(ctrl, value);
    }
}
