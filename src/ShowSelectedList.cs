/*
 * Builds one row under the object named Content for each entry in TransformTxt2.SelectIssueDic,
 * showing the part name followed by its issue names. AddTextTest copies the dictionary's keys and
 * values into parallel arrays and clones the TextContainer template for each entry. It fills each
 * clone's text through TurnTheStr and stacks the rows by the template's height. ClearPreviousText
 * destroys Content's children and relies on parent, which AddTextTest sets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShowSelectedList : MonoBehaviour {

	public GameObject TextContainer;//动态添加的文字预设物 
	private float itemHeight = 1f; //容器的高度 
	private Vector3 ItemLocalPos; //容器的相对位置
    private Vector2 contentSize;//Content的尺寸
	private GameObject parent; //Scroll View
	private GameObject obj;
    private string[] Keys = new string[200];//取出字典里的dic.Key储存
    private string[] Names = new string[200];//取出字典里的dic.Value的值储存
    private string listStr;//储存获得的选项和配件字符串
    

    /// <summary>
    /// 动态添加文本
    /// </summary>
    public void AddTextTest()
    {
        // A Dictionary enumerates Keys and Values in the same order, so Keys[i] and Names[i]
        // belong to the same part.
        Keys = TransformTxt2.SelectIssueDic.Keys.ToArray();
        Names = TransformTxt2.SelectIssueDic.Values.ToArray();
        parent = GameObject.Find("Content");
        contentSize = parent.GetComponent<RectTransform>().sizeDelta;
        itemHeight = TextContainer.GetComponent<RectTransform>().rect.height;
        ItemLocalPos = TextContainer.transform.localPosition;

        // An empty dictionary adds no rows.
        for (int i = 0; i <= TransformTxt2.SelectIssueDic.Count - 1; i++)//the child numble
        {

            obj = Instantiate(TextContainer);
            TurnTheStr(i);//将问题号转换字符串返回所选中的问题数组
            obj.GetComponentInChildren<Text>().text = TransformTxt2.GetPartNameStr(Keys[i]) + ":  " + listStr;//将取出的Value值转换成词条
            // TurnTheStr appends to listStr, so it must be emptied before the next row.
            listStr = string.Empty;//将拼接的问题字符串清零
            // Passing false keeps the clone's local values, so the template-relative position set
            // next applies inside Content.
            obj.GetComponent<Transform>().SetParent(parent.GetComponent<Transform>(), false);
            // Row i sits i row heights below the template's position.
            obj.transform.localPosition = new Vector3(ItemLocalPos.x, ItemLocalPos.y - i * itemHeight, 0);
         
        }
    }
    /// <summary>
    /// 将选项的问题转换成字符串
    /// </summary>
    /// <param name="i"></param>
    public void TurnTheStr(int i)
    {
        //转换选项里的问题转换词条，将每个选项拼接在一块在一块
        string[] issureArr = Names[i].Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);//将键值取出来，移除数值同时拆分数组
        // For example, a value of "3/7/" splits into "3" and "7", which adds each issue name
        // followed by two spaces.
        for (int j = 0; j < issureArr.Length; j++)
        {
            listStr += TransformTxt2.GetIssueNameStr(issureArr[j]) + "  ";
        }
    }

    /// <summary>
    /// 清除之前储存的所选问题文本
    /// </summary>
	public void ClearPreviousText()
	{
        // Destroy is deferred to the end of the frame, so the children still exist until then.
        foreach (Transform child in parent.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
