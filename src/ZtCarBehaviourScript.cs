/*
 * Drives a car model's moving parts from text commands. Doors, door windows, hood, trunk, top
 * window, indicator lights, alert lights and body yaw are each controlled this way. Command
 * methods parse their string and only update state fields or materials. Update then moves every
 * part toward the pose that state selects, using RotateTowards or MoveTowards with
 * frame-time-scaled steps. Start must run before Update, because open poses are fixed offsets from
 * the resting poses it caches. Door indicators and alert lights blink together, lit during the
 * second half of each second of Time.time.
 */
using UnityEngine;
using HighlightingSystem;

public class ZtCarBehaviourScript : MonoBehaviour
{
    /// <summary>
    /// Doors use indices 0 to 3, and all four slots are read in Start and Update. Doors 0 and 1
    /// swing opposite to doors 2 and 3.
    /// </summary>
    public GameObject[] mDoors = new GameObject[4];
    public GameObject mCar;
    public GameObject[] mDoorWindows = new GameObject[4];
    /// <summary>
    /// Indicators share the door indexing. Each needs a Highlighter and a MeshRenderer.
    /// </summary>
    public GameObject[] mDoorLights = new GameObject[4];
    public GameObject mHood;
    public GameObject mTopWindow;
    public GameObject mTrunk;
    public GameObject mCarNumber;
    public GameObject mCarNumberBack;
    public GameObject mCarBand;
    public GameObject mCarBandBack;
    public Material mBlue;
    public Material mGreen;
    public Material mYellow;
    public Material mRed;
    /// <summary>
    /// Per-door state flags set by the command methods and consumed by Update. True means open, or
    /// blinking for the indicators.
    /// </summary>
    private bool[] mDoorsState = new bool[4];
    private bool[] mDoorWindowsState = new bool[4];
    private bool[] mDoorLightState = new bool[4];
    bool mHoodState;
    bool mTrunkState;
    bool mTopWindowState;
    /// <summary>
    /// Resting local poses cached in Start. Closing returns to them, and opening adds a fixed
    /// offset to them.
    /// </summary>
    Vector3[] mDoorWindowsBase = new Vector3[4];
    Quaternion[] mDoorsBase = new Quaternion[4];
    Vector3 mTopWindowBase;
    Quaternion mHoodBase;
    Quaternion mTrunkBase;
    /// <summary>
    /// Degrees per second for the doors, hood and trunk. A 20 degree hood or trunk swing takes
    /// about 0.57 s.
    /// </summary>
    float mRotateSpeed = 35f;

    /// <summary>
    /// Signed yaw in degrees still to apply to the car. Update consumes it step by step until it
    /// reaches zero.
    /// </summary>
    float mCarRotateAngles = 0;
    int mCarRotateSpeed = 10;

    /// <summary>
    /// Base movement rate in units per second. Windows and the top window move at six times this,
    /// 0.12 units per second.
    /// </summary>
    float mMoveSpeed = 0.02f;
    /// <summary>
    /// Red outline color used by setLock.
    /// </summary>
    Color outLine = new Color(1, 0, 0);


    /// <summary>
    /// Caches the resting poses first, because Update builds every target from them. It also hides
    /// the indicators, alert lights and number bands.
    /// </summary>
    void Start()
    {
        for (int i = 0; i <= 3; i++)
        {
            mDoorWindowsBase[i] = mDoorWindows[i].transform.localPosition;
            mDoorsBase[i] = mDoors[i].transform.localRotation;
            mDoorLights[i].SetActive(false);
        }

        // Only slot 0 is checked before every slot is used. If the first light is assigned, the
        // other five must be as well.
        if (mLights[0] != null)
        {
            for (int i = 0; i < mLights.Length; i++)
            {
                mLights[i].enabled = false;
            }
        }

        mTopWindowBase = mTopWindow.transform.localPosition;
        mHoodBase = mHood.transform.localRotation;
        mTrunkBase = mTrunk.transform.localRotation;
        mCarBand.SetActive(false);
        mCarBandBack.SetActive(false);
    }

    // Update is called once per frame
    bool alert = false;
    /// <summary>
    /// Alert lights, blinked by Update while the alert flag above is set; setAlertLight is the only
    /// method that changes that flag.
    /// </summary>
    public Light[] mLights = new Light[6];
    void Update()
    {
        // Step sizes per frame: units for windows, and degrees for parts and the car.
        float step = mMoveSpeed * Time.deltaTime;
        float step2 = mRotateSpeed * Time.deltaTime;
        float carStep = mCarRotateSpeed * Time.deltaTime;

        if (mCarRotateAngles != 0)
        {
            // Moves the pending angle toward zero by at most carStep and never past it. Example:
            // with -3 pending and carStep 0.16, it rotates -0.16 and leaves -2.84. With -0.05
            // pending, it rotates -0.05 and leaves 0.
            float tStep = (mCarRotateAngles > 0) ? carStep : -carStep;
            float rotate;
            if (mCarRotateAngles >= 0)
            {
                rotate = (mCarRotateAngles - tStep > 0) ? tStep : mCarRotateAngles;
                mCarRotateAngles = (mCarRotateAngles - rotate) > 0 ? (mCarRotateAngles - rotate) : 0;
            }
            else
            {
                rotate = (mCarRotateAngles - tStep < 0) ? tStep : mCarRotateAngles;
                mCarRotateAngles = (mCarRotateAngles - rotate) < 0 ? (mCarRotateAngles - rotate) : 0;
            }

            mCar.gameObject.transform.Rotate(new Vector3(0, rotate, 0));

            // Clears tiny float remainders so the rotation branch ends.
            if (Mathf.Abs(mCarRotateAngles) < 0.001)
            {
                mCarRotateAngles = 0;
            }
        }

        for (int i = 0; i <= 3; i++)
        {
            if (mDoorsState[i])
            {
                Quaternion rotateTarget = mDoorsBase[i];
                // Doors 0 and 1 open to +25 degrees of yaw from their resting pose, and doors 2
                // and 3 to -25.
                if (i < 2)
                {
                    rotateTarget.eulerAngles = mDoorsBase[i].eulerAngles + new Vector3(0f, 25f, 0f);
                }
                else
                {
                    rotateTarget.eulerAngles = mDoorsBase[i].eulerAngles + new Vector3(0f, -25f, 0f);
                }
                // RotateTowards caps each frame at step2 degrees without overshooting. Reversing a
                // command mid-swing turns back from the current pose.
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, rotateTarget, step2);
            }
            else
            {
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, mDoorsBase[i], step2);
            }
            // windows part
            if (mDoorWindowsState[i])
            {
                // Offset (±0.08, ±0.15, -0.52) is about 0.55 units long. At 0.12 units per second
                // a window takes roughly 4.6 s to travel. Windows 0 and 1 mirror the x and y of
                // windows 2 and 3.
                Vector3 target = mDoorWindowsBase[i] + new Vector3((i < 2) ? 0.08f : -0.08f,
                                                                            (i < 2) ? 0.15f : -0.15f,
                                                                            -0.52f);
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition,
                                                                                        target, 6 * step);
            }
            else
            {
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition,
                                                                                          mDoorWindowsBase[i], 6 * step);
            }
            // door lights part
            Highlighter high = mDoorLights[i].GetComponent<Highlighter>();
            high.SeeThroughOff();
            if (mDoorLightState[i])
            {
                float time = Time.time;
                // Blink phase: on when Time.time modulo 1 exceeds 0.5. For example, 12.8 is on and
                // 12.4 is off.
                bool isSet = (time % 1) > 0.5;
                if (isSet)
                {
                    // The glow reuses the indicator material's color, so it matches the material
                    // chosen by setLightColor.
                    Material material = mDoorLights[i].GetComponent<MeshRenderer>().sharedMaterial;
                    mDoorLights[i].SetActive(true);
                    high.ConstantOn(material.color);
                }
                else
                {
                    mDoorLights[i].SetActive(false);
                    high.ConstantOff();

                }
            }
            else
            {
                // When the door is not locked, the indicator object is kept inactive.
                mDoorLights[i].SetActive(false);
            }
        }



        // alert light part

        if (mLights[0] != null)
        {
            // The alert lights all switch in the same phase as the door indicators, or are forced
            // off when the alert is clear.
            if (alert)
            {
                float time = Time.time;
                bool isSet = (time % 1) > 0.5;

                for (int i = 0; i < mLights.Length; i++)
                {
                    if (isSet)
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
                for (int i = 0; i < mLights.Length; i++)
                {
                    mLights[i].enabled = false;
                }
            }
        }


        // top window part
        if (mTopWindowState)
        {
            // Opens by an offset about 0.55 units long at 0.12 units per second, which takes
            // roughly 4.6 s.
            Vector3 target = mTopWindowBase + new Vector3(0, -0.01f, -0.55f);
            mTopWindow.transform.localPosition = Vector3.MoveTowards(mTopWindow.transform.localPosition,
                                                                                        target, 6 * step);
        }
        else
        {
            mTopWindow.transform.localPosition = Vector3.MoveTowards(mTopWindow.transform.localPosition,
                                                                                          mTopWindowBase, 6 * step);
        }

        // hood part
        if (mHoodState)
        {
            Quaternion rotateTarget = mHoodBase;
            // The hood opens by +20 degrees about its local x axis.
            rotateTarget.eulerAngles = mHoodBase.eulerAngles + new Vector3(20f, 0, 0);
            mHood.transform.localRotation = Quaternion.RotateTowards(mHood.transform.localRotation, rotateTarget, step2);
        }
        else
        {
            mHood.transform.localRotation = Quaternion.RotateTowards(mHood.transform.localRotation, mHoodBase, step2);
        }

        //trunk part
        if (mTrunkState)
        {
            Quaternion rotateTarget = mTrunkBase;
            // The trunk opens by -20 degrees about its local x axis, at the same rate as the hood.
            rotateTarget.eulerAngles = mTrunkBase.eulerAngles + new Vector3(-20f, 0, 0);
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, rotateTarget, step2);
        }
        else
        {
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, mTrunkBase, step2);
        }
    }

    /// <summary>
    /// Takes two digits, door index then state, read as character code minus 48. "11" opens door 1,
    /// and "10" or "19" closes it. The second character is read before the range check, so fewer
    /// than two characters throws. A first character other than '0' to '3' is ignored.
    /// </summary>
    public void openDoor(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int index = System.Convert.ToInt32(c[0]) - 48;
        int target = System.Convert.ToInt32(c[1]) - 48;
        print("id=" + index + " open=" + target);
        if (index < 0 || index > 3)
        {
            return;
        }

        mDoorsState[index] = target == 1;
    }

    /// <summary>
    /// Same two-digit format as openDoor, setting whether that door's window is lowered.
    /// </summary>
    public void openDoorWindow(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int index = System.Convert.ToInt32(c[0]) - 48;
        int target = System.Convert.ToInt32(c[1]) - 48;
        print("id=" + index + " open=" + target);
        if (index < 0 || index > 3)
        {
            return;
        }

        mDoorWindowsState[index] = target == 1;
    }

    /// <summary>
    /// Only the first character counts: "1" opens the hood and any other character closes it. An
    /// empty string throws.
    /// </summary>
    public void openHood(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int target = System.Convert.ToInt32(c[0]) - 48;
        print(target);
        mHoodState = (target == 1);
    }

    /// <summary>
    /// Only the first character counts: "1" opens the trunk and anything else closes it.
    /// </summary>
    public void openTrunk(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int target = System.Convert.ToInt32(c[0]) - 48;
        print(target);
        mTrunkState = (target == 1);
    }

    /// <summary>
    /// Only the first character counts: "1" opens the top window and anything else closes it.
    /// </summary>
    public void openTopWindow(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int target = System.Convert.ToInt32(c[0]) - 48;
        print(target);
        mTopWindowState = (target == 1);
    }

    /// <summary>
    /// Sets the pending turn to a relative integer angle, discarding any turn still in progress.
    /// For example, "45" turns 45 degrees positive. Text that is not an integer throws.
    /// </summary>
    public void rotateCar(string parameters)
    {
        print(parameters);
        int key = int.Parse(parameters);
        print(key);
        mCarRotateAngles = key;
    }
    /// <summary>
    /// Scales relative to the current size, so repeated calls compound. "1.5" twice gives 2.25
    /// times the original.
    /// </summary>
    public void scaleCar(string parmeters)
    {
        float speed = float.Parse(parmeters);
        mCar.transform.localScale = mCar.transform.localScale * speed;
    }

    /// <summary>
    /// Reveals the number bands hidden in Start and puts the same text on both the front and back
    /// TextMesh.
    /// </summary>
    public void setCarNumber(string parameters)
    {
        mCarBand.SetActive(true);
        mCarBandBack.SetActive(true);
        mCarNumber.GetComponent<TextMesh>().text = parameters;
        mCarNumberBack.GetComponent<TextMesh>().text = parameters;
    }

    /// <summary>
    /// Same two-digit format as openDoor. State 1 gives that door a constant red outline, and any
    /// other state turns the outline off. This is independent of the blinking indicator set by
    /// LockDoor.
    /// </summary>
    public void setLock(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int index = System.Convert.ToInt32(c[0]) - 48;
        int target = System.Convert.ToInt32(c[1]) - 48;
        print("id=" + index + " open=" + target);
        if (index < 0 || index > 3)
        {
            return;
        }

        Highlighter currentHighlighter = mDoors[index].GetComponent<Highlighter>();
        if (target == 1)
        {
            currentHighlighter.SeeThroughOff();
            currentHighlighter.ConstantOn(outLine);
        }
        else
        {
            currentHighlighter.ConstantOff();
        }
    }

    /// <summary>
    /// Sets the car's turn speed in degrees per second. A turn already underway uses the new speed
    /// from the next frame.
    /// </summary>
    public void setRotateSpeed(string parameters)
    {
        int key = int.Parse(parameters);
        mCarRotateSpeed = key;
    }
    
    /// <summary>
    /// Same two-digit format as openDoor, setting whether that door's indicator blinks.
    /// </summary>
    public void LockDoor(string parameters)
    {
        print(parameters);
        char[] c = parameters.ToCharArray();
        int index = System.Convert.ToInt32(c[0]) - 48;
        int target = System.Convert.ToInt32(c[1]) - 48;
        print("id=" + index + " lock=" + target);
        if (index < 0 || index > 3)
        {
            return;
        }

        mDoorLightState[index] = target == 1;
    }

    /// <summary>
    /// Targets an absolute yaw by subtracting the current local yaw, truncated to an integer.
    /// Example: a target of 180 with a current yaw of 90.9 gives 90 and a pending turn of 90. A
    /// target of 0 with a current yaw of 270 gives -270.
    /// </summary>
    public void setCarRotate(string parameters) {

        int key = int.Parse(parameters);
        int initValue = (int)(mCar.transform.localEulerAngles.y);
        mCarRotateAngles = (key - initValue) % 360;
    }

    public void setLightColor(string parameters) {

        Material lightColor;

        // 0 to 3 select blue, green, yellow and red, and any other integer selects blue. Text that
        // is not an integer throws.
        switch (int.Parse(parameters))
        {
            case 0:
                lightColor = mBlue;
                break;
            case 1:
                lightColor = mGreen;
                break;
            case 2:
                lightColor = mYellow;
                break;
            case 3:
                lightColor = mRed;
                break;
            default:
                lightColor = mBlue;
                break;
        }

        for (int i = 0; i < 4; i++)
        {
            // Applies the chosen material to every indicator, and Update takes its color for the
            // glow.
            mDoorLights[i].GetComponent<MeshRenderer>().material = lightColor;
        }
    }


    /// <summary>
    /// Materials whose _BaseColor setCarColor writes. The second may be left unassigned.
    /// </summary>
    public Material mCarPaint;
    public Material mCarPaint2;
    /// <summary>
    /// Takes "r,g,b" or "r,g,b,r,g,b" with components from 0 to 255. Example: "0,128,255" gives
    /// color1 (0, about 0.502, 1) and the default color2. A component of -5 or 256 is replaced by
    /// 223.
    /// </summary>
    public void setCarColor(string parameters) {

        print("QXV car color =" + parameters);

        var value = parameters.Split(',');

        print("QXV length =" + value.Length);

        Color color1, color2;


        // With fewer than three parts, both colors use the fixed defaults. A part that is not an
        // integer throws, and neither material changes.
        if (value.Length >= 3)
        {
            int r1 = int.Parse(value[0]);
            if (r1 < 0 || r1 > 255)
            {
                r1 = 223;
            }
            int g1 = int.Parse(value[1]);
            if (g1 < 0 || g1 > 255)
            {
                g1 = 223;
            }
            int b1 = int.Parse(value[2]);
            if (b1 < 0 || b1 > 255)
            {
                b1 = 223;
            }

            color1 = new Color(r1 / 255f, g1 / 255f, b1 / 255f);

            // Only exactly six parts give a custom second color. Four, five, or seven or more
            // parts keep the default.
            if (value.Length == 6)
            {
                int r2 = int.Parse(value[3]);
                if (r2 < 0 || r2 > 255)
                {
                    r2 = 223;
                }
                int g2 = int.Parse(value[4]);
                if (g2 < 0 || g2 > 255)
                {
                    g2 = 223;
                }
                int b2 = int.Parse(value[5]);
                if (b2 < 0 || b2 > 255)
                {
                    b2 = 223;
                }

                color2 = new Color(r2 / 255f, g2 / 255f, b2 / 255f);

            }
            else
            {
                color2 = new Color(0x3c / 255f, 0x65 / 255f, 0x94 / 255f);
            }
        }
        else {
            color1 = new Color(0xf6 / 255f, 0xf7 / 255f, 0xf6 / 255f);
            color2 = new Color(0x3c / 255f, 0x65 / 255f, 0x94 / 255f);
        }

        // This writes to the referenced Material asset, so every renderer using it shows the new
        // color.
        mCarPaint.SetColor("_BaseColor", color1);

        if (mCarPaint2 != null)
        {
            mCarPaint2.SetColor("_BaseColor", color2);
        }

    }

    /// <summary>
    /// A positive integer turns the alert blink on, and zero or below turns it off.
    /// </summary>
    public void setAlertLight(string parameters) {

        int result = int.Parse(parameters);

        alert = result > 0;
    
    }
}
