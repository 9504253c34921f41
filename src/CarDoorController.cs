/*
 * Animates a car model's doors, windows, hood, trunk, indicator lights and body yaw in response to
 * short string commands. The public methods parse their text argument and only store flags, a
 * pending angle, materials or colors. Update reads that state every frame and eases each part
 * toward its open or closed pose, so a command takes effect over several frames. Start must run
 * first because every target pose is built from the resting local pose it caches: closed is the
 * cached pose, and open is that pose plus a fixed offset. Door indicators and alert lights blink
 * on a shared one-second cycle taken from Time.time.
 */
using UnityEngine;
using HighlightingSystem;

public class CarDoorController : MonoBehaviour
{
    /// <summary>
    /// Doors indexed 0 to 3. Start and Update touch all four slots, so each must be assigned. Doors
    /// 0 and 1 swing opposite to doors 2 and 3.
    /// </summary>
    public GameObject[] mDoors = new GameObject[4];
    public GameObject mCar;
    public GameObject[] mDoorWindows = new GameObject[4];
    /// <summary>
    /// Door windows and indicator lights use the same indexing as the doors. Each indicator needs a
    /// Highlighter and a MeshRenderer, which Update and setLightColor fetch.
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
    /// Requested state per door index, written by the command methods and read every frame by
    /// Update. True means open for doors and windows, and blinking for the indicator lights.
    /// </summary>
    private bool[] mDoorsState = new bool[4];
    private bool[] mDoorWindowsState = new bool[4];
    private bool[] mDoorLightState = new bool[4];
    bool mHoodState;
    bool mTrunkState;
    bool mTopWindowState;
    /// <summary>
    /// Resting local poses captured in Start. Every open target is an offset from these, and every
    /// close target is the pose itself.
    /// </summary>
    Vector3[] mDoorWindowsBase = new Vector3[4];
    Quaternion[] mDoorsBase = new Quaternion[4];
    Vector3 mTopWindowBase;
    Quaternion mHoodBase;
    Quaternion mTrunkBase;
    /// <summary>
    /// Degrees per second for the doors, hood and trunk. At 35, a 25 degree door swing takes about
    /// 0.71 s.
    /// </summary>
    float mRotateSpeed = 35f;

    /// <summary>
    /// Signed degrees of car yaw still to apply. Update shrinks it toward zero a step at a time,
    /// and rotateCar or setCarRotate overwrite it.
    /// </summary>
    float mCarRotateAngles = 0;
    int mCarRotateSpeed = 10;

    /// <summary>
    /// Units per second for the door windows. The top window moves at six times this rate.
    /// </summary>
    float mMoveSpeed = 0.007f;
    /// <summary>
    /// Red outline color that setLock applies to a door.
    /// </summary>
    Color outLine = new Color(1, 0, 0);


    /// <summary>
    /// Caches the resting poses before any Update can read them, then hides the indicators, alert
    /// lights and number bands so the car starts closed and unlit.
    /// </summary>
    void Start()
    {
        for (int i = 0; i <= 3; i++)
        {
            mDoorWindowsBase[i] = mDoorWindows[i].transform.localPosition;
            mDoorsBase[i] = mDoors[i].transform.localRotation;
            mDoorLights[i].SetActive(false);
        }

        // Only the first slot is tested, but the loop then touches every slot. All six must
        // therefore be assigned whenever the first one is.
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
    /// Alert lights, blinked by Update while the alert flag above is set. That flag is changed only
    /// by setAlertLight.
    /// </summary>
    public Light[] mLights = new Light[6];
    void Update()
    {
        // Each speed is multiplied by the frame time, so the rate of motion does not depend on the
        // frame rate.
        float step = mMoveSpeed * Time.deltaTime;
        float step2 = mRotateSpeed * Time.deltaTime;
        float carStep = mCarRotateSpeed * Time.deltaTime;

        if (mCarRotateAngles != 0)
        {
            // Takes a step of at most carStep toward zero and subtracts it, clamping so the last
            // step lands exactly on zero. Example: with 5 pending and carStep 0.16, it rotates
            // 0.16 and leaves 4.84. With 0.1 pending, it rotates the whole 0.1 and leaves 0.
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

            // Snaps any float leftover to zero so this branch stops running.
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
                // RotateTowards moves at most step2 degrees and never overshoots. A toggle in
                // mid-swing therefore reverses smoothly from the current pose.
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, rotateTarget, step2);
            }
            else
            {
                mDoors[i].transform.localRotation = Quaternion.RotateTowards(mDoors[i].transform.localRotation, mDoorsBase[i], step2);
            }
            // windows part
            if (mDoorWindowsState[i])
            {
                Vector3 target;
                if (i < 2)
                {
                    // The offset is about 0.0067 units long, so at 0.007 units per second a window
                    // takes roughly a second to open or close. Windows 0 and 1 use the mirrored x
                    // offset of windows 2 and 3.
                    target = mDoorWindowsBase[i] + new Vector3(-0.0021f, -0.0062f, 0.0014f);
                }
                else
                {
                    target = mDoorWindowsBase[i] + new Vector3(0.0021f, -0.0062f, 0.0014f);
                }
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, target, step);
            }
            else
            {
                mDoorWindows[i].transform.localPosition = Vector3.MoveTowards(mDoorWindows[i].transform.localPosition, mDoorWindowsBase[i], step);
            }
            // door lights part
            Highlighter high = mDoorLights[i].GetComponent<Highlighter>();
            high.SeeThroughOff();
            if (mDoorLightState[i])
            {
                float time = Time.time;
                // One-second blink period. At Time.time 3.7 the remainder is 0.7, so the light is
                // on; at 3.2 it is 0.2, so the light is off.
                bool isSet = (time % 1) > 0.5;
                if (isSet)
                {
                    // The glow color comes from the indicator's current material, so it follows
                    // whatever setLightColor assigned.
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
                // When the door is not locked, the indicator object stays hidden.
                mDoorLights[i].SetActive(false);
            }
        }



        // alert light part

        if (mLights[0] != null)
        {
            // The alert lights blink in the same phase as the door indicators, or are held off
            // when the alert flag is clear.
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
            // Opens by an offset about 0.09 units long at 6 × 0.007 = 0.042 units per second,
            // which takes roughly 2.2 s.
            Vector3 target = mTopWindowBase + new Vector3(0, -0.009f, -0.09f);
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
            // The hood opens by tilting -15 degrees about its local x axis.
            rotateTarget.eulerAngles = mHoodBase.eulerAngles + new Vector3(-15f, 0, 0);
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
            // The trunk opens by tilting +15 degrees about its local x axis, at the same speed as
            // the hood.
            rotateTarget.eulerAngles = mTrunkBase.eulerAngles + new Vector3(15f, 0, 0);
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, rotateTarget, step2);
        }
        else
        {
            mTrunk.transform.localRotation = Quaternion.RotateTowards(mTrunk.transform.localRotation, mTrunkBase, step2);
        }
    }

    /// <summary>
    /// Expects two digits: door index, then state. For example, "21" opens door 2 and "20" closes
    /// it, and any second digit other than 1 closes. Each character becomes its code minus 48. A
    /// string shorter than two characters throws on c[1], and a first character outside '0' to '3'
    /// is ignored.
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
    /// Uses the same two-character format as openDoor and sets whether that door's window is
    /// lowered.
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
    /// Reads only the first character: "1" opens the hood and any other character closes it. An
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
    /// Reads only the first character: "1" opens the trunk and anything else closes it.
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
    /// Reads only the first character: "1" slides the top window open and anything else closes it.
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
    /// Replaces, rather than adds to, the pending turn with a relative angle in whole degrees. For
    /// example, "-90" turns 90 degrees in the negative direction at mCarRotateSpeed. Text that is
    /// not an integer throws.
    /// </summary>
    public void rotateCar(string parameters)
    {
        print(parameters);
        int key = int.Parse(parameters);
        print(key);
        mCarRotateAngles = key;
    }
    /// <summary>
    /// Multiplies the current scale, so calls compound. "2" followed by "0.5" returns the car to
    /// its starting size.
    /// </summary>
    public void scaleCar(string parmeters)
    {
        float speed = float.Parse(parmeters);
        mCar.transform.localScale = mCar.transform.localScale * speed;
    }

    /// <summary>
    /// Shows the number bands hidden in Start and writes the same text to both the front and back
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
    /// Same two-character format as openDoor. State 1 draws a constant red outline on that door's
    /// Highlighter, and any other state removes it. This is separate from the blinking indicator
    /// set by LockDoor.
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
    /// Sets the car's turn rate in degrees per second. It applies from the next frame, including to
    /// a turn already in progress.
    /// </summary>
    public void setRotateSpeed(string parameters)
    {
        int key = int.Parse(parameters);
        mCarRotateSpeed = key;
    }

    /// <summary>
    /// Same two-character format as openDoor. It sets whether that door's indicator blinks in
    /// Update.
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
    /// Turns to an absolute yaw by storing the difference from the current local yaw, truncated to
    /// whole degrees. Example: a target of 90 with a current yaw of 30.7 gives 30 and a pending
    /// turn of 60. A target of 10 with a current yaw of 350 gives -340.
    /// </summary>
    public void setCarRotate(string parameters) {

        int key = int.Parse(parameters);
        int initValue = (int)(mCar.transform.localEulerAngles.y);
       
        mCarRotateAngles = (key - initValue) % 360;
    }

    public void setLightColor(string parameters) {

        Material lightColor;

        // 0 to 3 select blue, green, yellow and red; any other integer falls back to blue. Text
        // that is not an integer throws.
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
            // Assigns the chosen material to all four indicators, and Update reads its color for
            // the glow.
            mDoorLights[i].GetComponent<MeshRenderer>().material = lightColor;
        }
    }


    /// <summary>
    /// Paint materials whose _BaseColor is set by setCarColor. The second is optional and skipped
    /// when unassigned.
    /// </summary>
    public Material mCarPaint;
    public Material mCarPaint2;
    /// <summary>
    /// Accepts "r,g,b" for the main paint, or "r,g,b,r,g,b" to set the second paint too, with
    /// components from 0 to 255. Example: "255,0,0" gives color1 (1,0,0) and the fixed default
    /// color2. "300,0,0" replaces 300 with 223, which becomes about 0.875.
    /// </summary>
    public void setCarColor(string parameters) {

        print("QXV car color =" + parameters);

        var value = parameters.Split(',');

        print("QXV length =" + value.Length);

        Color color1, color2;


        // With fewer than three parts, both colors use fixed defaults. Any part that is not an
        // integer throws before a color is written.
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

            // Only exactly six parts set a custom second color. Four, five, or seven or more parts
            // keep the default.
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
        else
        {
            color1 = new Color(0xf6 / 255f, 0xf7 / 255f, 0xf6 / 255f);
            color2 = new Color(0x3c / 255f, 0x65 / 255f, 0x94 / 255f);
        }

        // This changes the referenced Material asset, so every renderer sharing it changes color.
        mCarPaint.SetColor("_BaseColor", color1);

        if (mCarPaint2 != null)
        {
            mCarPaint2.SetColor("_BaseColor", color2);
        }

    }

    /// <summary>
    /// Any positive integer turns the alert blink on, and zero or a negative value turns it off.
    /// </summary>
    public void setAlertLight(string parameters) {

        int result = int.Parse(parameters);

        alert = result > 0;
    
    }
}
