/*
 * Switches between the exterior 3D view and the interior panorama, and handles looking around
 * inside. One OnValueChange handler serves both toggles and branches on its GameObject's name to
 * set the sprite, camera pose and panels. It also sets the static IsInteriorViewOn flag that
 * InteriorView reads each Update. InteriorView turns the main camera on touch drags only while
 * that flag is set and SaveName.isClickDetect is false. ChangeQuanjinButton swaps the sphere's
 * panorama texture, resets the camera angle for three known names and shows only the matching
 * markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchView : MonoBehaviour {
	public Sprite Black_Out;//F外部未选中的图片
	public Sprite White_Out;//F外部选中的图片
	public Sprite Black_In;//内部未选中的图片
	public Sprite White_In;//内部选中的图片
	public static bool IsInteriorViewOn=false;//内部视角打开的判定
	public GameObject TextPanel;//右上角文字面板
	public GameObject[] QuanjinPoint;//里程碑
	public GameObject QuanjinSwitchPanel;
	public GameObject Joystick;//摇杆
	public GameObject QuanJinSphere;//全景图片所在的球体
	
	// Update is called once per frame
	void Update () {
		InteriorView ();//启动内部视角旋转
	}
		
	/// <summary>
	/// 外部视角内部视角转换按钮
	/// </summary>
	/// <param name="isOn"></param>
	public void OnValueChange(bool isOn){//根据isOn的值更改图片和显示面板
		// When deselected, only the sprite changes; the camera and panels stay as the other toggle
		// left them.
		if (isOn) {//当按下
            if (gameObject.name == "3DView")
            {
                gameObject.GetComponent<Image>().sprite = White_Out;
                // Places the camera behind and above the car looking forward; the interior branch
                // moves it to the sphere and pitches it 25 degrees.
                Camera.main.transform.position = new Vector3(0, 10.4f, -10f);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                TextPanel.SetActive(true);
                QuanjinSwitchPanel.SetActive(false);
                Joystick.SetActive(true);
                IsInteriorViewOn = false;
            }
            if (gameObject.name == "InteriorView")
            {
                gameObject.GetComponent<Image>().sprite = White_In;
                Camera.main.transform.position = new Vector3(0f, -3f, 0f);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(25, 180, 0));
                TextPanel.SetActive(false);
                QuanjinSwitchPanel.SetActive(true);
                Joystick.SetActive(false);
                IsInteriorViewOn = true;
            }
		} else {
			//恢复未选中的图片
			if(this.gameObject.name.Equals("3DView"))
			{
				this.gameObject.GetComponent<Image> ().sprite = Black_Out;
			}
			if(this.gameObject.name.Equals("InteriorView"))
			{
				this.gameObject.GetComponent<Image> ().sprite = Black_In;
			}
		}

	}

	void InteriorView()//内部视角
	{
		
        if (Input.touchCount > 0)//当触摸出现时
        {
            if (IsInteriorViewOn&&!SaveName.isClickDetect)//当为内部视角时且不处于检测状态时
            {
                // Both conditions must hold: touch 0 is moving and the simulated mouse button is
                // down.
                if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetMouseButton(0))//且没有停止触控
                {
                    float MoveX = Input.GetAxis("Mouse X");
                    float MoveY = Input.GetAxis("Mouse Y");
                    // Only the dominant axis turns the camera, and a tie goes to yaw. For example,
                    // MoveX -0.5 with MoveY 0.2 yaws only.
                    if (Mathf.Abs(MoveX) >= Mathf.Abs(MoveY))
                    {
                        // The turn rate is a fixed 65 degrees per second whatever the drag size,
                        // about 1.08 degrees per frame at 60 fps.
                        if (MoveX < 0)
                            Camera.main.transform.Rotate(Vector3.up, 65 * Time.deltaTime, Space.World);
                        if (MoveX > 0)
                            Camera.main.transform.Rotate(-Vector3.up, 65 * Time.deltaTime, Space.World);
                    }
                    else
                    {
                        // Pitch is applied in local space and yaw in world space, so looking
                        // around does not add roll.
                        if (MoveY < 0)
                            Camera.main.transform.Rotate(Vector3.left, 65 * Time.deltaTime, Space.Self);
                        if (MoveY > 0)
                            Camera.main.transform.Rotate(-Vector3.left, 65 * Time.deltaTime, Space.Self);
                    }
                }
            }
        }
    }
    //转换全景图按钮
    public void ChangeQuanjinButton(string quanjinName)
	{
        QuanJinSphere.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load(quanjinName) as Texture;

        // Other names keep the current camera rotation.
        if (quanjinName== "Backseat")
        {
			Camera.main.transform.rotation = Quaternion.Euler(new Vector3(20, 180, 0));
		}
        if (quanjinName == "Frontseat")
        {
			Camera.main.transform.rotation = Quaternion.Euler(new Vector3(25, 180, 0));
        }
		if (quanjinName == "Trunkbackbag")
		{
			Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}
        // Marker names must equal the panorama name to be shown; all other markers are hidden.
        foreach(GameObject go in QuanjinPoint)//根据全景图变换里程碑
        {
            if (go.name.Equals(quanjinName))
                go.SetActive(true);
            else
                go.SetActive(false);
        }
	}


}
