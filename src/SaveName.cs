/*
 * Highlights a tapped car part and opens its detail panel, then restores the part's colour once
 * the panel closes. CheckRay runs every Update. It raycasts on a press, tints the hit object
 * according to its tag, and shows the DirectList entry and ImagePoint marker whose names equal the
 * hit object's name. The static isClickDetect flag blocks further picks while a panel is open.
 * TapBlankImage, SelectedCloseList and SetColorBackBool clear that flag and set isColorBack, so
 * the next CheckRay repaints TempObj with its tag's default colour. Update also reacts to flags
 * held by NewTransInfo and ClickTest, closing the panel or opening it for a list choice.
 */
using UnityEngine;

public class SaveName : MonoBehaviour {

    /// <summary>
    /// 美化面板上面图片
    /// </summary>
    public GameObject TapImage;
    /// <summary>
    /// 点击检测
    /// </summary>
    private RaycastHit HitInfo;
    /// <summary>
    /// 是否开始检测还原
    /// </summary>
    public bool isColorBack = false;
    /// <summary>
    /// 临时储存物体
    /// </summary>
    private GameObject TempObj = null;
    /// <summary>
    /// 是否检测到点击
    /// </summary>
    public static bool isClickDetect = false;
    /// <summary>
    /// 右上角查看维修建议的列表
    /// </summary>
    public GameObject RepairList;

    public GameObject[] ImagePoint;

    /// <summary>
    /// 指向SaveName脚本的实例
    /// </summary>
    public static SaveName instance = null;
    /// <summary>
    /// Replaced in Start by the objects tagged Direct. FindGameObjectsWithTag returns only active
    /// objects, so these panels must be active at start. Once they are hidden, this cached array is
    /// the only way the methods below reach them.
    /// </summary>
    private GameObject[] DirectList = new GameObject[300];

    void Start()
    {
        instance = this;//将此脚本的实例赋值给静态变量instance

        DirectList = GameObject.FindGameObjectsWithTag("Direct");
        foreach (GameObject obj in DirectList)//所有美化面板隐藏
        {
            obj.SetActive(false);
        }
    }

    void Update()
    {
        CheckRay();//检测点击的射线和颜色
        // The close is handled before the show check, and IsImageClickShow is cleared with it, so
        // the branch below cannot reopen a panel in the same frame.
        if (NewTransInfo.IsCloseList)//当点击小车左下角查看维修建议列表时
        {
            SelectedCloseList();
            //熄灭标志位
            NewTransInfo.IsCloseList = false;
            ClickTest.IsImageClickShow = false;
        }
        // While the flag stays set, this runs every frame and re-activates the matching entry each
        // time.
        if (ClickTest.IsImageClickShow)//当查看维修列表选择对应任务时
        {
            DetailImageClickShow(ClickTest.ClickName);
        }
    }
    void CheckRay()
    {
        // Only the frame of a press counts; on touch devices the first touch also drives mouse
        // button 0.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A miss, or a part without a collider, does nothing.
            if (Physics.Raycast(ray, out HitInfo))//如果点到物体
            {
                // Once a panel is open, isClickDetect stays true, so later taps neither repaint
                // nor replace TempObj until a close clears it.
                if (!isClickDetect)//检测标志位为false，避免第二次点击物体时还原为原来的颜色
                {
                    // Recorded even for tags that get no tint, so the restore branch below
                    // repaints whatever was last picked.
                    TempObj = HitInfo.collider.gameObject;
                    //画面上点到的部位修改为高亮蓝色
                    if (HitInfo.collider.gameObject.tag == "Q")
                    {
                        // Every tag gets the same highlight; tags differ only in the shader
                        // property written. Reading .material gives this renderer its own material
                        // instance, so parts sharing the material keep their colour.
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.color = new Vector4(0.2f, 0.851f, 0.569f, 1f);//国标
                    }
                    if (HitInfo.collider.gameObject.tag == "Black")
                    {
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(0.2f, 0.851f, 0.569f, 1f));//黑色
                    }
                    if (HitInfo.collider.gameObject.tag == "Window")
                    {
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Vector4(0.2f, 0.851f, 0.569f, 1f));//玻璃
                    }
                    if (HitInfo.collider.gameObject.tag == "White")
                    {
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(0.2f, 0.851f, 0.569f, 1f));//白色
                    }
                    if (HitInfo.collider.gameObject.tag == "LunTai")
                    {
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(0.2f, 0.851f, 0.569f, 1f));//轮胎
                    }
                    if (HitInfo.collider.gameObject.tag == "LunGu")
                    {
                        HitInfo.collider.gameObject.GetComponent<MeshRenderer>().material.color = new Vector4(0.2f, 0.851f, 0.569f, 1f);//轮毂
                    }
                    //点击开启美化面板上的检测标志隐藏
                    foreach (GameObject obj in DirectList)
                    {
                        // isClickDetect turns on only when a DirectList entry matches, so tapping
                        // a part without a panel leaves picking open.
                        if (obj.name == HitInfo.collider.gameObject.name)
                        {
                            RepairList.SetActive(true);//打开维修列表
                            Debug.Log(obj.name);
                            obj.SetActive(true);//打开画面上点击的标志
                            TapImage.SetActive(true);//打开美化面板
                            isClickDetect = true;//标志位打开
                            
                        } 
                    }
                    // Runs after the DirectList loop, so a name found in both lists ends with
                    // RepairList hidden; a match here does not set isClickDetect.
                    for (int i = 0; i < ImagePoint.Length; i++)
                    {
                        if (HitInfo.collider.gameObject.name == ImagePoint[i].name)
                        {
                            ImagePoint[i].SetActive(true);//打开画面上点击的标志
                            RepairList.SetActive(false);//维修列表隐藏
                        }
                    }

                }
            }
        }

        // The restore runs outside the mouse-down check, so it happens on the first Update after a
        // close. A panel opened from the list has no tapped part, so there is nothing to restore.
        if (TempObj == null) isColorBack = false;
        // Each tag returns to its own default. For example, Window goes to 79/255 ≈ 0.31 grey at
        // alpha 0.753, and the material.color tags go back to white. Untagged objects are left as
        // they are.
        if (isColorBack)
        {
            Debug.Log("get in reset color");
            //美化面板关闭时将颜色恢复
            if (TempObj.tag == "Black")
            {
                TempObj.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(0.149f, 0.149f, 0.149f, 1f));//黑色
                Debug.Log("Black");
            }
            else if (TempObj.tag == "Q")
            {
                TempObj.GetComponent<MeshRenderer>().material.color = new Vector4(1f, 1f, 1f, 1f);//国标
                Debug.Log("Q");
            }
            else if (TempObj.tag == "Window")
            {
                TempObj.GetComponent<MeshRenderer>().material.SetColor("_Color", new Vector4(79f / 255f, 79f / 255f, 79f / 255f, 0.753f));//玻璃
            }
            else if (TempObj.tag == "White")
            {
                TempObj.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(255f / 255f, 255f / 255f, 255f / 255f, 1f));//白色
            }
            else if (TempObj.tag == "LunTai")
            {
                TempObj.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Vector4(43f / 255f, 43f / 255f, 43f / 255f, 1f));//轮胎
            }
            else if (TempObj.tag == "LunGu")
            {
                TempObj.GetComponent<MeshRenderer>().material.color = new Vector4(1f, 1f, 1f, 1f);//轮毂
            }
            // Cleared after a single pass, so each close repaints once.
            isColorBack = false;//关闭美化面板时将标志位还原
        }

    }
    /// <summary>
    /// 美化面板上的还原颜色(ClickTest调用)
    /// </summary>
    /// <param name="isSetColorBack"></param>
    public void SetColorBackBool(bool isSetColorBack)
    {
        // Passing false only re-enables picking; no repaint is queued.
        isColorBack = isSetColorBack;
        isClickDetect = false;
        Debug.Log("IsColorBack:" + isColorBack);
    }
    /// <summary>
    /// 检测点击的射线的开关（ClickTest调用）
    /// </summary>
    public void SetIsDetecttoFalse()
    {
        // The highlighted part keeps its tint; only picking is re-enabled.
        isClickDetect = false;
    }
    /// <summary>
    /// 美化面板上的点击空白
    /// </summary>
    public void TapBlankImage()
    {
        // In this list-opened branch, isClickDetect is left unchanged and no colour restore is
        // queued.
        if (ClickTest.IsImageClickShow)//点击维修列表选中选项时
        {
            /*点击美化面板的空白中
             * 1、各部位以及点击的标志全部隐藏，点击维修面板隐藏
             * 2、将美化面板隐藏
             */
            foreach (GameObject obj in DirectList)
            {
                obj.SetActive(false);//将美化面板里的所有选项子项隐藏
                TapImage.SetActive(false);//将美化面板的大图隐藏
                ClickTest.IsImageClickShow = false;
             }
            RepairList.SetActive(false);//关闭维修列表
        }
        else
        {
            //当点击美化面板的空白处时
            //1、各部位以及点击的标志全部隐藏
            //2、将美化面板隐藏
            //3、将三维小车返回上个选项
            foreach (GameObject obj in DirectList)
            {
                obj.SetActive(false);//将美化面板里的所有选项子项隐藏
                TapImage.SetActive(false);//将美化面板的大图隐藏
            }
            // The actual repaint happens in the next CheckRay, not here.
            isColorBack = true;//将标志位设为true，为了在update中恢复小车颜色
            isClickDetect = false;//将点击检测标志位置为false，不发射射线
        }
        
    }
    /// <summary>
    /// 右上角维修列表的点击退出按钮（关闭美化面板）
    /// </summary>
    public void SelectedCloseList()
    {
        /*
            1、各部位以及点击的标志全部隐藏
            2、将美化面板隐藏
            3、将三维小车返回上个选项
    */

        foreach (GameObject obj in DirectList)
        {
            obj.SetActive(false);//将美化面板里的所有选项子项隐藏
            TapImage.SetActive(false);//将美化面板的大图隐藏
        }

        // Unlike the tap branch of TapBlankImage, this also hides RepairList; Update calls it when
        // NewTransInfo.IsCloseList is raised.
        RepairList.SetActive(false);
        isColorBack = true;//将标志位设为true，为了在update中恢复小车颜色
        isClickDetect = false;//将点击检测标志位置为false，不发射射线
    }
    /// <summary>
    /// 点击维修建议列表中的选项
    /// 判断列表里的名字和图片上下文里的名字是否一样
    /// </summary>
    /// <param name="name"></param>
    public void DetailImageClickShow(string name)
    {
        // Only activates the entries it finds; entries opened earlier stay visible until a close
        // hides all of DirectList.
        foreach (GameObject obj in DirectList)
        {
            if (obj.name == name)
            {
                RepairList.SetActive(true);//打开维修列表
                obj.SetActive(true);//打开对应对应选项
                TapImage.SetActive(true);//打开美化面板
            
            }
        }
    }

    /// <summary>
    /// 详情界面关闭按钮显示修订建议列表
    /// </summary>
    public void CloseInteriorImageButton()
    {
        // Shows the list again and re-enables picking, but leaves TapImage and any open entry as
        // they are and queues no colour restore.
        RepairList.SetActive(true);
        isClickDetect = false;
    }
}
