/*
 * Downloads a file over HTTP into persistent storage, then loads it as an AssetBundle and switches
 * to a fixed scene, showing progress on a fill bar and a spinning circle. Start passes
 * ModelMessage to loadModel, which splits it into a url and a file name and starts HttpDownLoad
 * with a completion callback. The callback only sets flags; Update checks them together with the
 * downloader's own isDone, marks the file in PlayerPrefs and starts the LoadScene coroutine. It
 * also offers orientation switches and removal of a cached file, and OnDisable closes the
 * downloader and unloads a loaded bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Load : MonoBehaviour {
    public float speed = 1;
    /// <summary>
    /// Set by the download callback and cleared in Update, so the scene coroutine is started once
    /// per completed download.
    /// </summary>
    bool isDone = false;
    private Text text1;
    private Image loadingcircle;
    private Image loadingline;
    private WWW www;
    public int Progress = 0; //下载进度
    private int displayProgress = 0;
    private AsyncOperation async;
    HttpDownLoad http1;
    private bool clearProgress = true;

    /// 打包 apk ，data 文件路径
    public string ApplicationStreamingPath = string.Empty;
    /// 下载后保存的路径
    private string savePath = string.Empty;
    ///更新地址
    private string url = string.Empty;
    private bool http1Finish = false;
    private bool loading = false;
    /// <summary>
    /// Static, so these are shared by every Load instance.
    /// </summary>
    private static string fileName1;
    private static string remoteUrl;
    /// Model message "url|fileName" that Start passes to loadModel; set in the inspector
    public string ModelMessage = "http://192.168.1.101:8080/zt500_android|zt50012";
    void Awake()
    {
        // Needs scene objects named "Text", "loadingline" and "loading" carrying Text or Image; a
        // missing one makes Awake throw.
        text1 = GameObject.Find("Text").GetComponent<Text>();

        loadingline = GameObject.Find("loadingline").GetComponent<Image>();
        loadingcircle = GameObject.Find("loading").GetComponent<Image>();
        ApplicationStreamingPath = "file://" + Application.dataPath + "!/assets/";
    }

    public void loadModel(string msg)
    {
        Debug.Log("loadModel:"+ msg);
        // A message without exactly one '|' gives a length other than 2 and is ignored without any
        // error.
        string[] strArr = msg.Split('|');
        if (strArr.Length==2)
        {
            startToLoad(strArr[0], strArr[1]);
        }
    }

    public void setDisplayLandspace()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        //关闭竖屏横屏
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    public void setDisplayPortrait()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }

    public void setDisplayAutoRotate()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }

    public void removeCacheFile(string fileName)
    {
        Debug.Log("removeCacheFile:" + fileName);
        string path = Application.persistentDataPath+"/"+fileName;
        if (path != string.Empty)
        {
            Debug.Log("remove" + path);
            // Clears the marker that Update writes after a finished download, then deletes the
            // file itself.
            PlayerPrefs.DeleteKey(fileName);
            File.Delete(path);
        }
    }

    void startToLoad(string url, string fileName)
    {
        savePath = Application.persistentDataPath;
        http1 = new HttpDownLoad();
        remoteUrl = url;
        fileName1 = fileName;
        Debug.Log("download:" + savePath);
        // When the download finishes, http1DownLoadState runs and sets the flags that Update
        // polls.
        http1.DownLoad(remoteUrl, savePath, fileName1, http1DownLoadState, System.Threading.ThreadPriority.Highest);
        // Update does nothing until this is set, so progress only shows once a download has begun.
        loading = true;
    }

    void Start()
    {
        loadModel(ModelMessage);
    }
    void OnDisable()
    {
        print("OnDisable");
        // http1 stays null if startToLoad never ran.
        if (http1 != null)
        {

            http1.Close();
        }

        if (www != null && www.assetBundle != null)
        {

            // Unload(false) frees the bundle but keeps objects already loaded from it.
            www.assetBundle.Unload(false);
            Debug.Log("unload ab");
        }
    }




    void http1DownLoadState()
    {
        http1Finish = true;
        Debug.Log("http1Finish:" + http1Finish);
        LoadLevel();

    }

    void LoadLevel()
    {
        isDone = true;
    }

    void Update()
    {
        if (loading == true)
        {
            // Both the callback flag and the downloader's own isDone must be true before the scene
            // load starts.
            if (isDone == true && http1.isDone)
            {
                PlayerPrefs.SetInt(fileName1, 1);
                isDone = false;
                url = "file://" + Application.persistentDataPath + "/" + fileName1;
                StartCoroutine(LoadScene(url));
            }

            ShowProgress();
        }
            
    }

    void ShowProgress()
    {
        // After the callback fires, both fills stay at 1 and the label changes.
        if (http1Finish==true)
        {
            text1.text = "正在加载场景";
            loadingline.fillAmount = 1;
            loadingcircle.fillAmount = 1;
        }

        // While downloading, the bar follows http1.progress as a fill of 0 to 1 and the circle
        // keeps spinning.
        if (http1.isDone == false)
        {
            loadingline.fillAmount = http1.progress;
            UpdataLoadingCircle();
        }


    }


    void UpdataLoadingCircle()
    {
        // With speed 1 at 60 frames per second this adds about 0.0167 per frame, so the circle
        // wraps to empty about once a second.
        loadingcircle.fillAmount += Time.deltaTime * speed;
        if (loadingcircle.fillAmount >= 1)
        {
            loadingcircle.fillAmount = 0;
        }
    }

    IEnumerator LoadScene(string url)
    {
        Debug.Log("LoadScene:"+url);
        // Read from the file itself, not Unity's cache, so a newer download under the same name loads.
        www = new WWW(url);
        yield return www;
        // Reading assetBundle loads the bundle, which lets the next line load its scene "zt" by
        // name.
        AssetBundle ab = www.assetBundle;
        SceneManager.LoadScene("zt");
        www.Dispose();
        isDone = false;
    }

    void OnDestroy()
    {

        http1 = null;
    }

    void OnGUI()
    {

    }

}
