/*
 * Loads the T600 resource into a shared static and loads CarMain in the background. It holds
 * activation until a bar that advances each frame reaches 100%.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
public class LoadAsync : MonoBehaviour {

    #region
	public static GameObject CarObj;
	public Text text;
	public Image LoadLineImage;
	#endregion
	public int Progress;
	private int displayProgress;
	private AsyncOperation async;
	private ResourceRequest car;
    void Start()
	{
		StartCoroutine(LoadBundleAsync());
	}
	IEnumerator LoadBundleAsync()
    {
    	CarObj= Resources.Load("T600") as GameObject;
		async = SceneManager.LoadSceneAsync("CarMain");	//读取进度
		// With activation held, progress stops at 0.9, which Update treats as 100.
		async.allowSceneActivation = false;
		yield return async;
		
    }

	#region 不读取进度

	void Update()
	{
		if(async == null)
		{
			return;
		}
		if(async.progress < 0.9f)
		{
			// For example, progress 0.45 gives 45.
			Progress = (int)(async.progress*100);
		}else{
			Progress = 100;
		}
		if(displayProgress < Progress)
		{
			// Climbs one point per frame, so the switch takes at least 100 frames.
			displayProgress = displayProgress+1;				//加多1%这个用于看起来的Loading效果
		}
		if(displayProgress == 100)
		{  
			async.allowSceneActivation = true;
		}
		// The status text changes once any progress is reported.
		if(Progress==0)
		{
			text.text="正在读取资源文件";
		}
		else if(Progress!=0)
		{
			text.text="正在加载模型资源";
		}

		LoadLineImage.fillAmount=displayProgress*0.01f;  //加载进度条的当前值number
	}

	#endregion
}
