/*
 * Registers the Java classes the scripts reach through the bridge and records every call made to
 * them. The activity held in UnityPlayer's static currentActivity field answers sceneLoaded and
 * removeCover. The class named by Activity answers BackToAPP and onAppearanceItemSelected. All
 * four route to Receive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The phone app's Java side: the classes the scripts reach through the Java bridge. Each call
/// is printed and kept in Calls.
/// </summary>
public static class HostApp
{
    public const string Activity = "com.weldebex.tspmobile.MaintainUnityBaseActivity";
    public static readonly List<string> Calls = new List<string>();

    public static void Install()
    {
        Application.platform = RuntimePlatform.Android;
        var currentActivity = new AndroidJavaObject("UnityPlayerActivity", new Dictionary<string, Action<object[]>>
        {
            ["sceneLoaded"] = a => Receive("sceneLoaded", a),
            ["removeCover"] = a => Receive("removeCover", a),
        });
        // Found by this name when a script creates an AndroidJavaClass. It has no methods, so any
        // Call on it throws NoSuchMethodError.
        AndroidJavaClass.Register(new AndroidJavaObject("com.unity3d.player.UnityPlayer",
            new Dictionary<string, Action<object[]>>(), new Dictionary<string, object> { ["currentActivity"] = currentActivity }));
        AndroidJavaClass.Register(new AndroidJavaObject(Activity, new Dictionary<string, Action<object[]>>
        {
            ["BackToAPP"] = a => Receive("BackToAPP", a),
            ["onAppearanceItemSelected"] = a => Receive("onAppearanceItemSelected", a),
        }));
    }

    static void Receive(string method, object[] args)
    {
        // A null argument array records as method(). For example, sceneLoaded with "zt" records
        // sceneLoaded(zt).
        string call = method + "(" + string.Join(", ", args ?? new object[0]) + ")";
        Calls.Add(call);
        Console.WriteLine("[app] " + call);
    }
}
