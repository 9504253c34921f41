/*
 * Tracks per-issue toggles for one part. On confirm, it stores the names of the selected buttons,
 * joined by "/", under this object's name in TransformTxt2, or removes that entry when none are
 * selected. It then signals "Ctrl" to reset colours.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BreakSelect : MonoBehaviour
{
	private bool[] BreakDownIssue=new bool[10];
	public bool IsResetColor;
	/// <summary>
	/// Indexed in step with the flags, so each index that can be toggled needs a button here.
	/// </summary>
	public UnityEngine.UI.Image[] BreakDownPartButton;
	private string debugstr=string.Empty;
	void Start()
	{
		for(int i=0;i<BreakDownIssue.Length-1;i++)
		{
			BreakDownIssue[i]=false;
		}
	}
	public void BreakDownIssueChooseButton(int IssueNo)
	{
		BreakDownIssue[IssueNo]=!BreakDownIssue[IssueNo];
	}
	
	
	public void GetSelectIssueButton()
	{
		string message=string.Empty;
		for(int i=0;i<BreakDownIssue.Length;i++)
		{
			if(BreakDownIssue[i]==true)
			{
				// For example, with two names selected this builds "Door/Hood/", including the
				// trailing slash.
				message=message+BreakDownPartButton[i].gameObject.name+"/";
			}
		} 
		debugstr=message;
		
		if(debugstr!=string.Empty)
		{
			TransformTxt2.SetSelectIssueDic(this.gameObject.name,debugstr);
		}
		
		if(debugstr==string.Empty)
		{
			if(TransformTxt2.SelectIssueDic.ContainsKey(this.gameObject.name))
			{
				TransformTxt2.SelectIssueDic.Remove(this.gameObject.name);
			}
		}
		

		message=string.Empty;
		GameObject.Find("Ctrl").SendMessageUpwards("SetColorBackBool",true);
	}
	public void SendBoolMessage()
	{
		GameObject.Find("Ctrl").SendMessageUpwards("SetColorBackBool",true);
	}
}
