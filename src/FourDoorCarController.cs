/*
 * Animates a four-door car model from short text commands: each public method takes a string and
 * either sets a target state or acts at once. Start records the rest pose of every door, window,
 * hood, trunk and sunroof. Update then moves each part every frame towards either its rest pose or
 * rest plus a fixed offset, at speeds scaled by Time.deltaTime. Update also spends a pending body
 * yaw set by rotateCar or setCarRotate, and blinks the door highlights and alert lights on a
 * half-second cycle. Paint colour, plate text, scale, lock outlines and door-light material change
 * immediately, without going through Update.
 */
using UnityEngine;

public class FourDoorCarController : MonoBehaviour
{
    public GameObject mCar;// 车身主体
    public GameObject mHood;//前机盖
    public GameObject mTopWindow;//天窗上盖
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
    /// Slots are indexed by the door id that the commands take, 0 to 3. Start and Update index
    /// slots 0 to 3 of mDoors, mDoorWindows and mDoorLights, so all four must be assigned. mLights
    /// is walked by its length.
    /// </summary>
    public GameObject[] mDoors = new GameObject[4];
    public GameObject[] mDoorWindows = new GameObject[4];
    public GameObject[] mDoorLights = new GameObject[4];
    public Light[] mLights = new Light[6];

    /// <summary>
    /// Target states written by the commands and read every frame by Update. True means open, or
    /// blinking for mDoorLightState. Each part approaches its target over several frames rather
    /// than jumping.
    /// </summary>
    bool[] mDoorsState = new bool[4];
    bool[] mDoorWindowsState = new bool[4];
    bool[] mDoorLightState = new bool[4];

    bool mHoodState;
    bool mTrunkState;
    bool mTopWindowState;

    /// <summary>
    /// Rest poses are captured once in Start. Every open target is rest plus a fixed offset, so
    /// repeated open commands never push a part further than that offset.
    /// </summary>
    Vector3[] mDoorWindowsBase = new Vector3[4];// 车窗动画的基础坐标
    Vector3 mTopWindowBase;//天窗动画的基础坐标

    Quaternion[] mDoorsBase = new Quaternion[4];

    Quaternion mHoodBase;
    Quaternion mTrunkBase;// 尾盖基础坐标

    /// <summary>
    /// Yaw in degrees still to be applied to the body, signed by direction. Update spends it at
    /// mCarRotateSpeed degrees per second until it reaches zero.
    /// </summary>
    float mCarRotateAngles = 0;
    bool alert;


    /// <summary>
    /// Degrees per second for doors, hood and trunk, so a 25-degree door swing takes about 0.71 s.
    /// </summary>
    float mRotateSpeed = 35;//车门动画速率
    int mCarRotateSpeed = 10;//车旋转速度

    /// <summary>
    /// Local units per second. The door-window offset in Update is about 0.0077 long, so a window
    /// takes roughly 1.5 s to travel.
    /// </summary>
    float mMoveSpeed = 0.005f;// 车窗动画速率

    /// <summary>
    /// Red outline colour that setLock applies to a door.
    /// </summary>
    Color outLine = new Color(1.0f, 0.0f, 0.0f);
    void Start()
    {


        // 设置车门和车门窗的基础坐标，旋转角度以及隐藏车门亮灯
        for (int i = 0; i <= 3; i++)
        {
            // The pose each part has when the scene starts is the pose its closed state returns
            // to.
            mDoorWindowsBase[i] = mDoorWindows[i].transform.localPosition;
            mDoorsBase[i] = mDoors[i].transform.localRotation;
            mDoorLights[i].SetActive(false);
        }
        // Only slot 0 is tested, so the light loops run whenever the first light is assigned.
        if (mLights[0] != null)
        {
            for (int i = 0; i < mLights.Length; i++)
            {
                mLights[i].enabled = false;
            }
        }

        // 设置前机盖和天窗上盖以及尾盖的基础坐标
        mTopWindowBase = mTopWindow.transform.localPosition;
        mHoodBase = mHood.transform.localRotation;
        mTrunkBase = mTrunk.transform.localRotation;



        // The plate holders stay hidden until setCarNumber shows them.
        mCarBand.SetActive(false);
        mCarBandBack.SetActive(false);

    }
    void Update()
    {
        // Per-frame step sizes, so motion speed does not depend on frame rate.
        float iMove = mMoveSpeed * Time.deltaTime;
        float iRotate = mRotateSpeed * Time.deltaTime;
        float iCarRotateSpeed = mCarRotateSpeed * Time.deltaTime;
        if (mCarRotateAngles != 0)
        {
            // With 90 degrees remaining, speed 10 and deltaTime 0.02, the step is 0.2 and 89.8
            // remain. When only 0.1 remains the step is cut to 0.1, so the body stops exactly on
            // target and the remainder becomes 0. Negative turns mirror this with the signs
            // flipped.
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

            // Snaps float residue below 0.001 degree to zero so the turn is treated as finished.
            if (Mathf.Abs(mCarRotateAngles) < 0.001)
            {
                mCarRotateAngles = 0;
            }
        }
        for (var i = 0; i <= 3; i++)
        {

            // 四车门开关
            if (mDoorsState[i])
            {
                // Doors 0 and 1 open with +25 degrees of yaw and doors 2 and 3 with -25, added to
                // the rest Euler angles. RotateTowards stops at the target without overshooting.
                Quaternion final = mDoorsBase[i];
                if (i < 2)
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

            // 四车门窗开关
            if (mDoorWindowsState[i])
            {
                // The open window target is a fixed local offset from rest, mostly along -y.
                var targetPosition = mDoorWindowsBase[i] + new Vector3(-0.0021f, -0.0073f, 0.0012f);
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, targetPosition, iMove);
            }
            else
            {
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, mDoorWindowsBase[i], iMove);
            }
            // 车门闪烁透视框
            var _Highlighter = mDoorLights[i].GetComponent<HighlightingSystem.Highlighter>();
            _Highlighter.SeeThroughOff();
            if (mDoorLightState[i])
            {

                // Time.time % 1 > 0.5 holds in the second half of each second. At 3.7 s the
                // remainder is 0.7, so the light shows; at 4.2 s it is hidden. The alert lights
                // use the same test, so everything blinks in step.
                var seconds = Time.time;
                bool show = seconds % 1f > 0.5;
                if (show)
                {
                    // The outline takes the colour of this door light's own material, which
                    // setLightColor last assigned.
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
        if (mLights[0] != null)
        {
            // All alert lights switch together, and they are forced off whenever alert is false.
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
        }

        // 设置天窗上盖 开关
        if (mTopWindowState)
        {
            // The sunroof slides 0.09 back along local z at six times the window rate (0.03 units
            // per second), so it takes about 3 s.
            var targetPosition = mTopWindowBase + new Vector3(0, 0f, -0.09f);
            mTopWindow.transform.localPosition = Vector3.MoveTowards(mTopWindow.transform.localPosition, targetPosition, 6f * iMove);
        }
        else
        {
            mTopWindow.transform.localPosition = Vector3.MoveTowards(mTopWindow.transform.localPosition, mTopWindowBase, 6f * iMove);
        }

        // 设置前机盖/尾盖开关
        if (mHoodState)
        {
            // The hood tilts -20 degrees about local x from rest, and the trunk below tilts +20.
            Quaternion final = mHoodBase;
            final.eulerAngles = mHoodBase.eulerAngles + new Vector3(-20, 0, 0);
            mHood.transform.localRotation = Quaternion.RotateTowards(mHood.transform.localRotation, final, iRotate);
        }
        else
        {
            mHood.transform.localRotation = Quaternion.RotateTowards(mHood.transform.localRotation, mHoodBase, iRotate);
        }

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
        // Expects a door-id digit followed by a state digit. Subtracting 48, the code of '0',
        // turns a digit character into its value, so "21" opens door 2 and "20" closes it. An id
        // outside 0 to 3 is ignored, and any state other than 1 means closed. A string shorter
        // than two characters throws before the range check.
        print(parameters);//"开门id，开关"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;
        print("id=" + index + " open=" + open);
        if (index < 0 || index > 3)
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
        // Same two-digit format as openDoor; "31" lowers window 3.
        print(parameters);//"开门窗id，开关"                   
        char[] charArray = parameters.ToCharArray();
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;

        print("id=" + index + " open=" + open);
        if (index < 0 || index > 3)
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
        // Only the first character is read: "1" opens, and anything else closes.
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
        // Same one-digit format as openHood; Update then tilts the trunk towards the new state.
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
        // Same one-digit format; Update slides the sunroof towards the new state.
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
        // Sets a relative turn in whole degrees and replaces any turn still in progress. "-90"
        // turns the other way, and int.Parse throws on text that is not an integer.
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
        // Multiplies the current scale, so calls compound: sending "2" twice leaves the body at
        // four times its size.
        mCar.transform.localScale = mCar.transform.localScale * scale;
    }

    /// <summary>
    /// 车牌号 
    /// </summary>
    /// <param name="parameters">车牌号</param>
    public void setCarNumber(string parameters)
    {
        // Shows the plate holders hidden in Start and writes the same text on the front and back
        // plates.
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
        if (index < 0 || index > 3)
        {
            return;
        }

        // The outline goes on the door object itself. "11" outlines door 1 in red, and any other
        // state removes the outline.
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
        // Degrees per second for the body turn, picked up on the next frame even in mid-turn. Zero
        // makes every step zero, so a pending turn stays unfinished.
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
        // Same two-digit format; state 1 starts that door light blinking in Update, and anything
        // else stops it.
        int index = System.Convert.ToInt32(charArray[0]) - 48;
        int open = System.Convert.ToInt32(charArray[1]) - 48;

        print("id=" + index + " lock=" + open);
        if (index < 0 || index > 3)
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
        // Turns to an absolute heading: the difference from the current local yaw, truncated to
        // whole degrees, becomes the pending turn. Heading 90 from yaw 30 gives 60. C# % keeps the
        // sign of the dividend, so heading 10 from yaw 350 gives -340.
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
        // Values outside 0 to 3 fall back to blue, and text that is not a number throws.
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
        for (int i = 0; i < 4; i++)
        {
            // Assigning .material gives each renderer its own instance of the chosen material.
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
        // Accepts "r,g,b" or "r,g,b,r2,g2,b2" with each part from 0 to 255, and any part outside
        // that range becomes 0xdf. int.Parse accepts surrounding spaces but throws on other text.
        // With fewer than three parts both colours use defaults, and with any count other than six
        // the second colour keeps its default.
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
            iColor = new Color(red / 255f, green / 255f, blue / 255f);

            if (colors.Length == 6)
            {
                int blackred = int.Parse(colors[3]);
                if (blackred < 0 || blackred > 255)
                {
                    blackred = 0xdf;
                }
                int blackgreen = int.Parse(colors[4]);
                if (blackgreen < 0 || blackgreen > 255)
                {
                    blackgreen = 0xdf;
                }
                int blackblue = int.Parse(colors[5]);
                if (blackblue < 0 || blackblue > 255)
                {
                    blackblue = 0xdf;
                }
                iColor2 = new Color(blackred / 255f, blackgreen / 255f, blackblue / 255f);
            }
            else
            {
                iColor2 = new Color(0.23529412f, 0.39607844f, 0.5803922f);
            }

        }
        else
        {
            iColor = new Color((0xf6 / 255f), (0xf7 / 255f), (0xf6 / 255f));
            iColor2 = new Color(0.23529412f, 0.39607844f, 0.5803922f);

        }

        // Sets _BaseColor on the material objects themselves, so every renderer sharing them
        // changes.
        mCarPaint.SetColor("_BaseColor", iColor);
        // The second paint is optional here; without it only the main colour is applied.
        if (mCarPaint2!=null)
        {
            mCarPaint2.SetColor("_BaseColor", iColor2);
        }
        


    }
    /// <summary>
    /// 设置车顶警灯变化
    /// </summary>
    /// <param name="parameters">0关闭 1打开</param>
    public void setAlertLight(string parameters)
    {
        int result = int.Parse(parameters);
        // Any positive number turns the alert lights on, and zero or a negative number turns them
        // off.
        alert = result > 0;
    }

}
