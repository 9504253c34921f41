/*
 * On Start, loads two comma-separated text assets into static code-to-name lookups, and keeps the
 * static SelectIssueDic that maps part codes to their chosen issue codes. Each line's first field
 * becomes the key and its second the value. Lines with fewer than two fields are skipped, and a
 * repeated key keeps the last line's value. The static getters index the dictionaries directly, so
 * they need Start to have run and the code to exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformTxt2 : MonoBehaviour {

    public TextAsset IssueName;
    public TextAsset PartName;
    private static Dictionary<string, string> IssueNameDic = new Dictionary<string, string>();//每个问题对应的问题词条
    private static Dictionary<string, string> PartNameDic = new Dictionary<string, string>();//每个部件对应的部件词条
    public static Dictionary<string, string> SelectIssueDic = new Dictionary<string, string>();//所选的问题
    void Start ()
    {			//在最开始时将所有备选的建议列表导入IssueNameDic字典	
		SaveIssueNameToDic ();
		SavePartNameToDic ();
	}
    //储存备选的建议列表
    void SaveIssueNameToDic()
    {
        // For example, the line "12,Scratch" stores IssueNameDic["12"] = "Scratch"; any fields
        // after the second are ignored.
        string[] lineArry = IssueName.text.Split('\n');
        for (int i = 0; i< lineArry.Length; i++)
        {
            string[] tempStr = lineArry[i].Split(',');
            if (tempStr.Length < 2)
                continue;
            IssueNameDic[tempStr[0]] = tempStr[1];
        }
    }
	//储存备选的部件列表
	void SavePartNameToDic()
	{
		string[] lineArry = PartName.text.Split('\n');
		for (int i = 0; i< lineArry.Length; i++)
		{
			string[] tempStr = lineArry[i].Split(',');
			if (tempStr.Length < 2)
				continue;
			PartNameDic[tempStr[0]] = tempStr[1];
		}
	}

    /// <summary>
    /// 储存所选的建议列表
    /// </summary>
    /// <param name="partCode"></param>
    /// <param name="issueCodes"></param>
    public static void SetSelectIssueDic(string partCode, string issueCodes)
    {
        // Removing first lets a part's selection be replaced, since Add throws on an existing key.
        if (SelectIssueDic.ContainsKey(partCode))//如果这个建议里已经有了
        {
            SelectIssueDic.Remove(partCode);//删除以前的值
        }
        SelectIssueDic.Add(partCode, issueCodes);//赋值现在的值

    }
    /// <summary>
    /// 根据问题号查出词条
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetSelectIssueStr(string str)
    {
        // The indexer throws KeyNotFoundException for a code that was never selected.
        return SelectIssueDic[str];
    }
	
    /// <summary>
    /// 根据问题号查出词条
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetIssueNameStr(string str)
    {
        // Same as above for an issue code absent from the IssueName asset.
        return IssueNameDic[str];
    }
	public static string GetPartNameStr(string str)
	{
		return PartNameDic[str];
	}
	
}
