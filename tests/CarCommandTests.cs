using System;
using HighlightingSystem;
using UnityEngine;
using Xunit;

/// <summary>J1 to J9: the host app's commands on a car of each of the four controllers.</summary>
public class CarCommandTests
{
    /// <summary>
    /// Every theory runs once per controller, so a command must act the same on all four.
    /// </summary>
    public static TheoryData<Type> Cars = new TheoryData<Type>
    {
        typeof(CarDoorController), typeof(FourDoorCarController), typeof(TwoDoorCarController), typeof(ZtCarBehaviourScript),
    };

    static GameObject NewCar(Type controller)
    {
        World.Empty();
        GameObject car = CarBuilder.Build(controller);
        // One frame lets the player loop call Awake and Start on the new car before any command
        // arrives.
        World.Frames(1);
        return car;
    }

    [Theory, MemberData(nameof(Cars))]
    public void DoorsAndWindowsOpenAndOutOfRangeIndexIsIgnored(Type controller)
    {
        GameObject car = NewCar(controller);
        GameObject door = World.Child(car, "door0"), window = World.Child(car, "window0");
        Vector3 closed = window.transform.localPosition;
        // The first digit picks the door, the second opens (1) or closes (0) it.
        car.SendMessage("openDoor", "01");
        car.SendMessage("openDoorWindow", "01");
        // The car has no door 9, so this must change nothing, door1 included.
        car.SendMessage("openDoor", "91");
        World.Seconds(1);
        Assert.Equal(25f, door.transform.localEulerAngles.y, 2);
        Assert.Equal(0f, World.Child(car, "door1").transform.localEulerAngles.y, 2);
        World.Seconds(5);
        Assert.True((window.transform.localPosition - closed).magnitude > 0.005f);
        car.SendMessage("openDoor", "00");
        World.Seconds(1);
        Assert.Equal(0f, door.transform.localEulerAngles.y, 2);
    }

    [Theory, MemberData(nameof(Cars))]
    public void HoodTrunkAndSunroofOpenAndClose(Type controller)
    {
        GameObject car = NewCar(controller);
        GameObject hood = World.Child(car, "Hood"), top = World.Child(car, "TopWindow"), trunk = World.Child(car, "Trunk");
        car.SendMessage("openHood", "1");
        car.SendMessage("openTrunk", "1");
        car.SendMessage("openTopWindow", "1");
        World.Seconds(2);
        // Opened lids end between 15° and 20°, with 0.1° slack, after two seconds.
        Assert.InRange(Quaternion.Angle(trunk.transform.localRotation, Quaternion.identity), 14.9f, 20.1f);
        // Builds without a hood give null here and only the trunk is checked.
        if (hood != null)
        {
            Assert.InRange(Quaternion.Angle(hood.transform.localRotation, Quaternion.identity), 14.9f, 20.1f);
            Assert.True(top.transform.localPosition.z < 0);
        }
        car.SendMessage("openTrunk", "0");
        World.Seconds(1);
        Assert.Equal(0f, Quaternion.Angle(trunk.transform.localRotation, Quaternion.identity), 2);
    }

    [Theory, MemberData(nameof(Cars))]
    public void TurnDrainsAtTheSetSpeedAndStopsExactly(Type controller)
    {
        GameObject car = NewCar(controller);
        car.SendMessage("setRotateSpeed", "30");
        car.SendMessage("setCarRotate", "45");
        World.Seconds(1);
        // 30°/s toward 45°: one second gives 30°, and three settle on exactly 45° with no
        // overshoot.
        Assert.Equal(30f, car.transform.localEulerAngles.y, 0);
        World.Seconds(2);
        Assert.Equal(45f, car.transform.localEulerAngles.y, 2);
        // rotateCar turns from the current heading: 45 − 15 = 30.
        car.SendMessage("rotateCar", "-15");
        World.Seconds(1);
        Assert.Equal(30f, car.transform.localEulerAngles.y, 2);
    }

    [Theory, MemberData(nameof(Cars))]
    public void ScaleMultipliesAndPlateShowsBothBands(Type controller)
    {
        GameObject car = NewCar(controller);
        Assert.False(World.Child(car, "CarBand").activeSelf);
        car.SendMessage("scaleCar", "2");
        car.SendMessage("scaleCar", "1.5");
        car.SendMessage("setCarNumber", "A12345");
        World.Frames(1);
        // Scales multiply rather than replace: 2 × 1.5 = 3.
        Assert.Equal(3f, car.transform.localScale.x, 4);
        Assert.True(World.Child(car, "CarBand").activeSelf && World.Child(car, "CarBandBack").activeSelf);
        Assert.Equal("A12345", World.Child(car, "CarNumber").GetComponent<TextMesh>().text);
        Assert.Equal("A12345", World.Child(car, "CarNumberBack").GetComponent<TextMesh>().text);
    }

    [Theory, MemberData(nameof(Cars))]
    public void LockPutsAndRemovesARedOutline(Type controller)
    {
        GameObject car = NewCar(controller);
        Highlighter outline = World.Child(car, "door0").GetComponent<Highlighter>();
        car.SendMessage("setLock", "01");
        // No frame runs before the assert, so the outline must change at once.
        Assert.True(outline.constant);
        Assert.Equal(new Color(1, 0, 0), outline.constantColor);
        car.SendMessage("setLock", "00");
        Assert.False(outline.constant);
    }

    /// <summary>Frame by frame, on exactly in the second half of each second.</summary>
    static void AssertBlinksForASecond(Func<bool> on)
    {
        for (int i = 0; i < 60; i++)
        {
            // Read before the frame because the player loop advances Time.time after Update. The
            // test uses a strict >, so a time of exactly 0.5 s must read off.
            float t = Time.time;
            World.Frames(1);
            Assert.Equal(t % 1f > 0.5f, on());
        }
    }

    [Theory, MemberData(nameof(Cars))]
    public void DoorLightBlinksInTheSecondHalfOfEachSecondInTheChosenColour(Type controller)
    {
        GameObject car = NewCar(controller);
        GameObject light = World.Child(car, "doorLight0");
        car.SendMessage("setLightColor", "3");
        car.SendMessage("LockDoor", "01");
        AssertBlinksForASecond(() => light.activeSelf);
        Assert.Equal(new Color(1, 0, 0), light.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(new Color(1, 0, 0), light.GetComponent<Highlighter>().constantColor);
        Assert.False(World.Child(car, "doorLight1").activeSelf);
    }

    [Theory, MemberData(nameof(Cars))]
    public void PaintTakesSixChannelsAndOutOfRangeBecomes223(Type controller)
    {
        GameObject car = NewCar(controller);
        dynamic ctrl = car.GetComponent<MonoBehaviour>();
        // Six values make two colours, the first three for mCarPaint and the next three for
        // mCarPaint2. A channel above 255 becomes 223.
        car.SendMessage("setCarColor", "300,0,0,0,10,0");
        Color paint = ctrl.mCarPaint.GetColor("_BaseColor"), paint2 = ctrl.mCarPaint2.GetColor("_BaseColor");
        Assert.Equal(new Color(223 / 255f, 0, 0), paint);
        Assert.Equal(new Color(0, 10 / 255f, 0), paint2);
        // With three values the second paint takes a fixed colour. With two, the first paint does
        // too.
        car.SendMessage("setCarColor", "0,0,255");
        Assert.Equal(new Color(0, 0, 1), (Color)ctrl.mCarPaint.GetColor("_BaseColor"));
        Assert.Equal(new Color(0x3c / 255f, 0x65 / 255f, 0x94 / 255f), (Color)ctrl.mCarPaint2.GetColor("_BaseColor"));
        car.SendMessage("setCarColor", "1,2");
        Assert.Equal(new Color(0xf6 / 255f, 0xf7 / 255f, 0xf6 / 255f), (Color)ctrl.mCarPaint.GetColor("_BaseColor"));
    }

    [Theory, MemberData(nameof(Cars))]
    public void AlertLightsBlinkWhilePositive(Type controller)
    {
        GameObject car = NewCar(controller);
        Light alert = World.Child(car, "alertLight5").GetComponent<Light>();
        car.SendMessage("setAlertLight", "2");
        AssertBlinksForASecond(() => alert.enabled);
        car.SendMessage("setAlertLight", "0");
        // After zero, 40 frames must leave the light off.
        World.Frames(40);
        Assert.False(alert.enabled);
    }
}
