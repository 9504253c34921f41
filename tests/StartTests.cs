/*
 * Tests the first scene's model download and the commands and calls passed between the scenes and
 * the host app. ModelServer serves a bundle over loopback HTTP but holds back its second half, so
 * a test can watch the download while it is stalled. Open gives each test a fresh persistent
 * folder, installs the scenes with a model message, clears the recorded host calls and opens a
 * scene. The tests then pump frames, mostly with World.Until, and check files, PlayerPrefs keys,
 * UI text and HostApp.Calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J10 to J12 and J14 to J17: the first scene's download, the app's commands and calls.</summary>
public class StartTests
{
    /// <summary>Serves the placeholder bundle from 127.0.0.1, holding back its second half until Release.</summary>
    sealed class ModelServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Starts at zero, so the serving task blocks after the first half until Release is called.
        /// </summary>
        readonly SemaphoreSlim gate = new SemaphoreSlim(0);
        public readonly string Url;

        public ModelServer(byte[] bundle)
        {
            // Binding to port 0 lets the OS pick a free port. The port is read and then released
            // for HttpListener to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(() =>
            {
                // Answers exactly one request, blocking until it arrives.
                HttpListenerContext ctx = listener.GetContext();
                // The full length is announced up front, so the client can report the first half
                // as 0.5.
                ctx.Response.ContentLength64 = bundle.Length;
                ctx.Response.OutputStream.Write(bundle, 0, bundle.Length / 2);
                ctx.Response.OutputStream.Flush();
                // Waits up to 10 seconds. After that the rest is sent even if Release was never
                // called.
                gate.Wait(10000);
                ctx.Response.OutputStream.Write(bundle, bundle.Length / 2, bundle.Length - bundle.Length / 2);
                ctx.Response.Close();
            });
        }

        public void Release() { gate.Release(); }
        public void Dispose() { listener.Close(); }
    }

    static void Open(string scene, string modelMessage = "no-bar")
    {
        // A new temporary folder, so each test starts with no cached files.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Install(modelMessage);
        HostApp.Calls.Clear();
        SceneManager.Open(scene);
        World.Frames(1);
    }

    [Fact]
    public void FirstSceneDownloadsTheModelWithTheBarFillingThenOpensZt()
    {
        byte[] bundle = File.ReadAllBytes(World.Repo("stubs/server/zt500_android"));
        using (var server = new ModelServer(bundle))
        {
            // The message is "url|key". The key zt50012 names the cached file and its PlayerPrefs
            // flag.
            Open("HttpDownLoad", server.Url + "zt500_android|zt50012");
            Image bar = GameObject.Find("loadingline").GetComponent<Image>(), circle = GameObject.Find("loading").GetComponent<Image>();
            Text text = GameObject.Find("Text").GetComponent<Text>();
            Assert.True(World.Until(() => bar.fillAmount == 0.5f));
            // The spinner keeps moving while the download is stalled at half.
            float turn = circle.fillAmount;
            World.Frames(1);
            Assert.NotEqual(turn, circle.fillAmount);
            // The flag stays 0 until the download completes.
            Assert.Equal(0, PlayerPrefs.GetInt("zt50012"));
            server.Release();
            bool loadingText = false;
            Assert.True(World.Until(() =>
            {
                // The loading text may show for only a few frames, so it is latched with |= on any
                // frame it appears.
                loadingText |= text.text == "正在加载场景";
                return SceneManager.GetActiveScene().name == "zt";
            }));
            Assert.True(loadingText);
        }
        // After the server closes, the cached file holds exactly the served bytes and the flag is
        // 1.
        Assert.Equal(bundle, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "zt50012")));
        Assert.Equal(1, PlayerPrefs.GetInt("zt50012"));
        Assert.NotNull(GameObject.Find("car"));
    }

    [Fact]
    public void MessageWithoutExactlyOneBarOrAFailedDownloadLoadsNothing()
    {
        Open("HttpDownLoad", "no-bar");
        // Three parts, like a message with no '|', write no file and leave the bar full.
        GameObject.Find("Load").SendMessage("loadModel", "http://127.0.0.1:9/a|b|c");
        World.Frames(10);
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
        Assert.Equal(1f, GameObject.Find("loadingline").GetComponent<Image>().fillAmount);

        // Console output is captured by hand so the wait can watch it, and it is restored before
        // the asserts run.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // A failed download logs "download failed", stays in HttpDownLoad and never sets the key.
        Open("HttpDownLoad", "http://127.0.0.1:9/zt500_android|failed");
        bool logged = World.Until(() => log.ToString().Contains("download failed"));
        Console.SetOut(console);
        Assert.True(logged);
        Assert.Equal("HttpDownLoad", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("failed"));
    }

    [Fact]
    public void RemoveCacheFileDeletesFileAndKey()
    {
        Open("HttpDownLoad");
        string file = Path.Combine(Application.persistentDataPath, "zt50012");
        File.WriteAllText(file, "bundle");
        PlayerPrefs.SetInt("zt50012", 1);
        GameObject.Find("Load").SendMessage("removeCacheFile", "zt50012");
        Assert.False(File.Exists(file));
        // GetInt returns 0 when the key is gone or holds zero.
        Assert.Equal(0, PlayerPrefs.GetInt("zt50012"));
    }

    [Fact]
    public void OrientationCommandsSetAutorotationAndZtLocksLandscape()
    {
        Open("HttpDownLoad");
        GameObject load = GameObject.Find("Load");
        load.SendMessage("setDisplayPortrait");
        Assert.True(Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown && !Screen.autorotateToLandscapeLeft);
        load.SendMessage("setDisplayLandspace");
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight && !Screen.autorotateToPortrait);
        load.SendMessage("setDisplayAutoRotate");
        Assert.True(Screen.autorotateToPortrait && Screen.autorotateToLandscapeRight);
        // Opening zt locks the screen to landscape.
        Open("zt");
        Assert.True(Screen.autorotateToLandscapeLeft && !Screen.autorotateToPortrait && !Screen.autorotateToPortraitUpsideDown);
    }

    [Fact]
    public void AppSwitchesScenesByNameAndUnknownNamesChangeNothing()
    {
        Open("zt");
        string log = World.Log(() =>
        {
            // An unknown scene name is only logged. The scene and its car stay in place.
            GameObject.Find("ReciveMessage").SendMessage("ReceiveMsgFromIosOrAndroid", "NoSuchScene");
            World.Frames(1);
        });
        Assert.Contains("NoSuchScene", log);
        Assert.Equal("zt", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("car"));
        GameObject.Find("ReciveMessage").SendMessage("ReceiveMsgFromIosOrAndroid", "HttpDownLoad");
        World.Frames(1);
        Assert.Equal("HttpDownLoad", SceneManager.GetActiveScene().name);
        // Both objects answer backToMainScene by returning to the scene that holds Load.
        foreach (string script in new[] { "ScreenOrientation", "sceneLoadedNotify" })
        {
            Open("zt");
            GameObject.Find(script).SendMessage("backToMainScene");
            World.Frames(1);
            Assert.NotNull(GameObject.Find("Load"));
        }
    }

    [Fact]
    public void SceneReadyCallsReachTheAppAndAMissingMethodIsCaught()
    {
        Open("zt");
        // Opening zt reports sceneLoaded twice and then removeCover.
        Assert.Equal(new[] { "sceneLoaded()", "sceneLoaded()", "removeCover()" }, HostApp.Calls.ToArray());

        // An activity with no methods makes each host call fail inside the scene.
        AndroidJavaClass.Register(new AndroidJavaObject("com.unity3d.player.UnityPlayer", new Dictionary<string, Action<object[]>>(),
            new Dictionary<string, object> { ["currentActivity"] = new AndroidJavaObject("Bare", new Dictionary<string, Action<object[]>>()) }));
        HostApp.Calls.Clear();
        SceneManager.Register("zt", Scenes.Zt);
        string log = World.Log(() => { SceneManager.Open("zt"); World.Frames(1); });
        // A newline is prefixed so that an "Error: " line is matched even at the start of the log.
        Assert.DoesNotContain("\nError: ", "\n" + log);
        Assert.Empty(HostApp.Calls);

        Scenes.Install();
        // On a platform that is neither mobile target, opening zt makes no host calls.
        Application.platform = RuntimePlatform.LinuxPlayer;
        SceneManager.Open("zt");
        World.Frames(1);
        Assert.Empty(HostApp.Calls);
    }

    [Fact]
    public void LeavingForTheAppCallsBackToAppAndAMissingHostIsLogged()
    {
        Open("zt");
        HostApp.Calls.Clear();
        GameObject.Find("QianTaoJson").SendMessage("SendOutMessageToAndroidiOS");
        Assert.Equal(new[] { "BackToAPP(OutUnity)" }, HostApp.Calls.ToArray());
        // Against a host with no methods, the call is logged by name and no error line appears.
        AndroidJavaClass.Register(new AndroidJavaObject(HostApp.Activity, new Dictionary<string, Action<object[]>>()));
        string log = World.Log(() => GameObject.Find("QianTaoJson").SendMessage("SendOutMessageToAndroidiOS"));
        Assert.Contains("BackToAPP", log);
        Assert.DoesNotContain("\nError: ", "\n" + log);
    }

    [Fact]
    public void CarTypeNameWritesTheLabel()
    {
        Open("zt");
        GameObject.Find("ScreenOrientation").SendMessage("setCarTypeName", "SUV");
        Assert.Equal("SUV", GameObject.Find("typeText").GetComponent<Text>().text);
    }
}
