/*
 * On click, sends the parent part and this issue to the Android host as JSON. The parent's name is
 * the part code and this object's name is the issue code; the display names come from
 * TransformTxt2.
 */
using UnityEngine;



public class NewTransInfo : MonoBehaviour
{
	private string SelectedOption;
	public static bool IsCloseList=false;
	public void ClickGetInfo()
	{
		//将该配件的名称上传给安卓 
		print(transform.parent.gameObject.name);
		IsCloseList=true;
		ConvertToJson(TransformTxt2.GetPartNameStr(transform.parent.gameObject.name),transform.parent.gameObject.name,TransformTxt2.GetIssueNameStr(this.gameObject.name),this.gameObject.name);
	}
	//通讯
	private void ConvertToJson(string PartName,string PartCode,string IssueName,string IssueCode)
	{
		ZTJsonHead zt=new ZTJsonHead();
		ZTJsonPart part=new ZTJsonPart();
		ZTJsonIssue issue=new ZTJsonIssue();
		issue.damageCode=IssueCode;
		issue.damageName=IssueName;
		part.appearancePartsDamageList.Add(issue);
		part.appearancePartsCode=PartCode;
		part.appearancePartsName=PartName;
		zt.appearancePartsList.Add(part);
		// Yields one part holding one issue in appearancePartsList.
		SelectedOption= JsonUtility.ToJson(zt); 
		Debug.Log(SelectedOption);
		try
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.weldebex.tspmobile.MaintainUnityBaseActivity"); 
			jc.CallStatic("onAppearanceItemSelected", new object[] {SelectedOption}); 
		}catch(System.Exception e){
			Debug.Log(e.Message);
		}
	}
}
