/*
 * Drives a two-door car model from short text commands: each public method takes a string and
 * either sets a target state or acts at once. Start records the rest poses of the doors, door
 * windows and trunk. Update eases those parts every frame towards rest or towards rest plus a
 * fixed offset, and spends a pending body yaw. Update also blinks door highlights and alert lights
 * on a half-second cycle. Paint, plate text, scale, lock outlines and door-light material change
 * immediately.
 */
using UnityEngine;

public class TwoDoorCarController : MonoBehaviour
{
    public GameObject mCar;//车身主体
    public GameObject mTrunk;//尾盖

    public GameObject mCarNumber;
    public GameObject mCarNumberBack;
    public GameObject mCarBand;
    public GameObject mCarBandBack;

    public Material mBlue;//蓝
    public Material mGreen;//绿
    public Material mYellow;//黄
    public Material mRed;//红

    public Material mCarPaint;// 车颜色1
    public Material mCarPaint2;// 车颜色2

    /// <summary>
    /// Two door slots, ids 0 and 1. Start and Update switch every mLights entry without a null
    /// test, so each of those slots is expected to be filled.
    /// </summary>
    public GameObject[] mDoors = new GameObject[2];
    public GameObject[] mDoorWindows = new GameObject[2];
    public GameObject[] mDoorLights = new GameObject[2];
    public Light[] mLights = new Light[6];

    /// <summary>
    /// Targets set by the commands and read each frame by Update; true means open or, for
    /// mDoorLightState, blinking.
    /// </summary>
    bool[] mDoorsState = new bool[2];
    bool[] mDoorWindowsState = new bool[2];
    bool[] mDoorLightState = new bool[2];

    bool mHoodState;
    bool mTrunkState;
    bool mTopWindowState;

    /// <summary>
    /// Rest poses captured in Start. Open targets are rest plus a fixed offset, so repeating a
    /// command cannot move a part further.
    /// </summary>
    Vector3[] mDoorWindowsBase = new Vector3[2];// 车窗动画的基础坐标
    Vector3 mTopWindowBase;//天窗动画的基础坐标

    Quaternion[] mDoorsBase = new Quaternion[2];
    Quaternion mHoodBase;
    Quaternion mTrunkBase;// 尾盖基础坐标

    float mCarRotateAngles = 0;
    bool alert;


    float mRotateSpeed = 35;//车门动画速率

    int mCarRotateSpeed = 10;//车旋转速度

    /// <summary>
    /// Window travel in local units per second. The window drops 12 units, so a full open or close
    /// takes 1.2 s.
    /// </summary>
    float mMoveSpeed = 10;// 车窗动画速率

    Color outLine = new Color(1.0f, 0.0f, 0.0f);



    void Start()
    {


        // 设置车门和车门窗的基础坐标，旋转角度以及隐藏车门亮灯
        for (int i = 0; i <= 1; i++)
        {
            // Whatever pose a door or window has at scene start is the pose its closed state
            // returns to.
            mDoorWindowsBase[i] = mDoorWindows[i].transform.localPosition;
            mDoorsBase[i] = mDoors[i].transform.localRotation;
            mDoorLights[i].SetActive(false);
        }
        for (int i = 0; i < mLights.Length; i++)
        {
            mLights[i].enabled = false;
        }
        // The trunk is the only lid whose rest pose is recorded and animated.
        mTrunkBase = mTrunk.transform.localRotation;



        // The plate holders stay hidden until setCarNumber shows them.
        mCarBand.SetActive(false);
        mCarBandBack.SetActive(false);

    }
    void Update()
    {
        // Speeds multiplied by frame time give the step for this frame.
        float iMove = mMoveSpeed * Time.deltaTime;
        float iRotate = mRotateSpeed * Time.deltaTime;
        float iCarRotateSpeed = mCarRotateSpeed * Time.deltaTime;
        // mCarRotateAngles is the yaw still left to turn, in degrees, signed by direction; it
        // counts down to zero.
        if (mCarRotateAngles != 0)
        {
            // With -45 remaining, speed 10 and deltaTime 0.05, the step is -0.5 and -44.5 remain.
            // When -0.3 remains the step shrinks to -0.3 and the remainder becomes 0, so the turn
            // never overshoots.
            float temp = mCarRotateAngles > 0 ? iCarRotateSpeed : -iCarRotateSpeed;
            float real = 0;
            if (mCarRotateAngles >= 0)
            {
                real = (mCarRotateAngles - temp) > 0 ? temp : mCarRotateAngles;
                mCarRotateAngles = (mCarRotateAngles - real) > 0 ? mCarRotateAngles - real : 0;
            }
            else
            {
                real = (mCarRotateAngles - temp) < 0 ? temp : mCarRotateAngles;
                mCarRotateAngles = (mCarRotateAngles - real) < 0 ? mCarRotateAngles - real : 0;
            }

            mCar.gameObject.transform.Rotate(new Vector3(0, real, 0));

            // Clears floating-point residue so the turn counts as done.
            if (Mathf.Abs(mCarRotateAngles) < 0.001)
            {
                mCarRotateAngles = 0;
            }
        }
        for (var i = 0; i <= 1; i++)
        {

            // 车门开关
            if (mDoorsState[i])
            {
                // Door 0 opens with +25 degrees of yaw and door 1 with -25, so the two swing in
                // opposite directions.
                Quaternion final = mDoorsBase[i];
                if (i < 1)
                {
                    final.eulerAngles = mDoorsBase[i].eulerAngles + new Vector3(0, 25, 0);
                }
                else
                {
                    final.eulerAngles = mDoorsBase[i].eulerAngles + new Vector3(0, -25, 0);
                }
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, final, iRotate);
            }
            else
            {
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, mDoorsBase[i], iRotate);
            }

            // 车门窗开关
            if (mDoorWindowsState[i])
            {
                // The open window target is 12 local units below rest.
                var targetPosition = mDoorWindowsBase[i] + new Vector3(0, -12f, 0);
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, targetPosition, iMove);
            }
            else
            {
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, mDoorWindowsBase[i], iMove);
            }
            // 车门闪烁透视框
            var _Highlighter = mDoorLights[i].GetComponent<HighlightingSystem.Highlighter>();
            // See-through is switched off every frame for both door lights.
            _Highlighter.SeeThroughOff();
            if (mDoorLightState[i])
            {

                var seconds = Time.time;
                // At 1.25 s the remainder 0.25 hides the light, and at 1.75 s it shows. Alert
                // lights use the same test and blink in step.
                bool show = seconds % 1f > 0.5;
                if (show)
                {
                    // Reading .sharedMaterial makes no copy, and the colour follows what
                    // setLightColor assigned.
                    var material = mDoorLights[i].GetComponent<MeshRenderer>().sharedMaterial;

                    mDoorLights[i].SetActive(true);
                    _Highlighter.ConstantOn(material.color);
                }
                else
                {
                    mDoorLights[i].SetActive(false);
                    _Highlighter.ConstantOff();
                }
            }
            else
            {
                mDoorLights[i].SetActive(false);
            }
        }
        // 设置车警灯开关
        if (alert)
        {
            var seconds = Time.time;
            bool show = seconds % 1f > 0.5;
            for (var i = 0; i < mLights.Length; i++)
            {
                if (show)
                {
                    mLights[i].enabled = true;
                }
                else
                {
                    mLights[i].enabled = false;
                }
            }
        }
        else
        {
            for (var i = 0; i < mLights.Length; i++)
            {
                mLights[i].enabled = false;
            }
        }


        // The trunk tilts +20 degrees about local x; at 35 degrees per second that takes about
        // 0.57 s.
        if (mTrunkState)
        {
            Quaternion final = mTrunkBase;
            final.eulerAngles = mTrunkBase.eulerAngles + new Vector3(20, 0, 0);
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, final, iRotate);
        }
        else
        {
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, mTrunkBase, iRotate);
        }





    }
    /// <summary>
    /// 设置车门 开关
    /// </summary>
    /// <param name="parameters"></param>
    public void openDoor(string parameters)
    {
        // Two digits, id then state, each converted by subtracting the code of '0'. "11" opens
        // door 1, while "21" fails the range check and is ignored. Input shorter than two
        // characters throws.
        print(parameters);//"开门id，开关"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;
        print("id=" + index + " open=" + open);
        if (index < 0 || index > 1)
        {
            return;
        }
        mDoorsState[index] = open == 1;
    }
    /// <summary>
    /// 设置车窗 开关
    /// </summary>
    /// <param name="parameters"></param>
    public void openDoorWindow(string parameters)
    {
        // Same format as openDoor; "01" lowers window 0 and "00" raises it.
        print(parameters);//"开门窗id，开关"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;

        print("id=" + index + " open=" + open);
        if (index < 0 || index > 1)
        {
            return;
        }
        mDoorWindowsState[index] = open == 1;
    }
    /// <summary>
    /// 设置引擎盖 开关
    /// </summary>
    /// <param name="parameters"></param>
    public void openHood(string parameters)
    {
        print(parameters);//"开关1为开 0 为关"                   
        char[] charArray = parameters.ToCharArray();
        int open = System.Convert.ToInt32(charArray[0]) - 48;


        print(open);
        mHoodState = open == 1;
    }

    /// <summary>
    /// 设置尾盖 开关
    /// </summary>
    /// <param name="parameters"></param>
    public void openTrunk(string parameters)
    {
        // Only the first character is read; "1" opens the trunk and anything else closes it.
        print(parameters);//"开关1为开 0 为关"                   
        char[] charArray = parameters.ToCharArray();
        int open = System.Convert.ToInt32(charArray[0]) - 48;


        print(open);
        mTrunkState = open == 1;
    }
    /// <summary>
    /// 设置天窗 开关
    /// </summary>
    /// <param name="parameters"></param>
    public void openTopWindow(string parameters)
    {
        print(parameters);//"开关1为开 0 为关"                   
        char[] charArray = parameters.ToCharArray();
        int open = System.Convert.ToInt32(charArray[0]) - 48;


        print(open);
        mTopWindowState = open == 1;
    }

    /// <summary>
    /// 旋转行驶方向
    /// </summary>
    /// <param name="parameters">角度</param>
    public void rotateCar(string parameters)
    {

        print(parameters);
        // Relative turn in whole degrees, overwriting any remainder; non-integer text throws.
        int angle = int.Parse(parameters);
        print(angle);
        mCarRotateAngles = angle;
    }

    /// <summary>
    /// 改变模型大小
    /// </summary>
    /// <param name="parmeters">大小倍率</param>
    public void scaleCar(string parmeters)
    {
        float scale = float.Parse(parmeters);
        // Scaling compounds with the current size, so "0.5" sent twice leaves a quarter.
        mCar.transform.localScale = mCar.transform.localScale * scale;
    }

    /// <summary>
    /// 车牌号 
    /// </summary>
    /// <param name="parameters">车牌号</param>
    public void setCarNumber(string parameters)
    {
        // Reveals both plate holders and writes identical text to the front and back plates.
        mCarBand.SetActive(true);
        mCarBandBack.SetActive(true);
        mCarNumber.GetComponent<TextMesh>().text = parameters;
        mCarNumberBack.GetComponent<TextMesh>().text = parameters;


    }
    /// <summary>
    /// 车门上锁或者解锁
    /// </summary>
    /// <param name="parameters"></param>
    public void setLock(string parameters)
    {
        print(parameters);//"开门锁id，锁状态"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;

        print("id=" + index + " open=" + open);
        if (index < 0 || index > 1)
        {
            return;
        }

        // State 1 outlines the door itself in red; any other state removes the outline.
        var _Highlighter = mDoors[index].GetComponent<HighlightingSystem.Highlighter>();
        if (open == 1)
        {
            _Highlighter.SeeThroughOff();
            _Highlighter.ConstantOn(outLine);
        }
        else
        {
            _Highlighter.ConstantOff();
        }
    }
    /// <summary>
    /// 设置旋转速度
    /// </summary>
    /// <param name="parameters">旋转速度</param>
    public void setRotateSpeed(string parameters)
    {
        // Read by Update on the next frame. Zero stalls any pending turn, because every step
        // becomes zero.
        int speed = int.Parse(parameters);
        mCarRotateSpeed = speed;
    }

    /// <summary>
    /// 设置车门闪烁
    /// </summary>
    /// <param name="parameters"></param>
    public void LockDoor(string parameters)
    {
        print(parameters);//"开门锁id，锁状态"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        // Same two-digit format; state 1 makes that door light blink in Update.
        int open = System.Convert.ToInt32(charArray[1]) - 48;

        print("id=" + index + " lock=" + open);
        if (index < 0 || index > 1)
        {
            return;
        }

        mDoorLightState[index] = open == 1;

    }
    /// <summary>
    /// 设置车辆朝向
    /// </summary>
    /// <param name="parameters">角度</param>
    public void setCarRotate(string parameters)
    {
        int angle = int.Parse(parameters);
        // Heading 270 from yaw 90.5 truncates the yaw to 90 and yields a pending turn of 180. C# %
        // keeps the sign, so the result can be negative.
        int center = (int)mCar.transform.localEulerAngles.y;
        mCarRotateAngles = (angle - center) % 360;
    }

    /// <summary>
    /// 设置车门灯颜色
    /// </summary>
    /// <param name="parameters">3(红),2(黄)，1(绿)，0(蓝)</param>
    public void setLightColor(string parameters)
    {
        Material mMaterial;
        // 0 blue, 1 green, 2 yellow, 3 red; any other number gives blue, and non-numeric text
        // throws.
        switch (int.Parse(parameters))
        {
            case 0:  // 蓝色
                mMaterial = mBlue;
                break;
            case 1:  // 绿色
                mMaterial = mGreen;
                break;

            case 2:  // 黄色
                mMaterial = mYellow;
                break;

            case 3:  // 红色
                mMaterial = mRed;
                break;

            default:// 蓝色
                mMaterial = mBlue;
                break;
        }
        for (int i = 0; i < mDoorLights.Length; i++)
        {
            // Each renderer receives its own instance of the chosen material, and Update reads its
            // colour for the blinking outline.
            mDoorLights[i].GetComponent<MeshRenderer>().material = mMaterial;
        }
    }
    /// <summary>
    /// 设置车体颜色
    /// </summary>
    /// <param name="parameters">c1,c2,c3,c4,c5，c6白黑分割,最后两个数字可有可无c1[0-255],c2[0-255],c3[0-255],c4[0-255],c5[0-255],c6[0-255]</param>
    public void setCarColor(string parameters)
    {
        print("DALTETEC car color =" + parameters);
        // Parts are split on commas; int.Parse accepts surrounding spaces and throws on other
        // text. Fewer than three parts falls through to the defaults in the else branch.
        string[] colors = parameters.Split(',');
        print("DALTETEC length =" + colors.Length);
        Color iColor;
        Color iColor2;
        if (colors.Length >= 3)
        {
            int red = int.Parse(colors[0]);
            if (red < 0 || red > 255)
            {
                red = 0xdf;
            }
            int green = int.Parse(colors[1]);
            if (green < 0 || green > 255)
            {
                green = 0xdf;
            }
            int blue = int.Parse(colors[2]);
            if (blue < 0 || blue > 255)
            {
                blue = 0xdf;
            }

            // With exactly six parts the second colour comes from parts 3 to 5. Otherwise it is
            // 0x3c, 0x65, 0x94, which divided by 255 equals the constant in the else branch.
            // Out-of-range values become 0xdf, as for the main colour.
            int blackred = colors.Length == 6 ? int.Parse(colors[3]) : 0x3c;
            if (blackred < 0 || blackred > 255)
            {
                blackred = 0xdf;
            }
            int blackgreen = colors.Length == 6 ? int.Parse(colors[4]) : 0x65;
            if (blackgreen < 0 || blackgreen > 255)
            {
                blackgreen = 0xdf;
            }
            int blackblue = colors.Length == 6 ? int.Parse(colors[5]) : 0x94;
            if (blackblue < 0 || blackblue > 255)
            {
                blackblue = 0xdf;
            }
            // For example, "255,0,0" gives a pure red main colour, with the second colour at its
            // default.
            iColor = new Color(red / 255f, green / 255f, blue / 255f);
            iColor2 = new Color(blackred / 255f, blackgreen / 255f, blackblue / 255f);
        }
        else
        {
            // Used when there are fewer than three parts, such as "255,0".
            iColor = new Color((0xf6 / 255f), (0xf7 / 255f), (0xf6 / 255f));
            iColor2 = new Color(0.23529412f, 0.39607844f, 0.5803922f);

        }

        // Both paint materials are written without a null test, so each must be assigned. The
        // change reaches every renderer sharing them.
        mCarPaint.SetColor("_BaseColor", iColor);
        mCarPaint2.SetColor("_BaseColor", iColor2);


    }
    /// <summary>
    /// 设置车顶警灯变化
    /// </summary>
    /// <param name="parameters">0关闭 1打开</param>
    public void setAlertLight(string parameters)
    {
        int result = int.Parse(parameters);
        // Positive values enable the blinking alert lights; zero or negative values switch them
        // off.
        alert = result > 0;
    }

}
