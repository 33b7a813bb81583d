/*
 * Unit tests for the input layer and the random generator. The first two tests register fake
 * devices with InputManager, which merges what each device writes into an InputInfoBuffer into the
 * shared InputManager.inputInfo on every input() call. The pad tests feed WinPadInputDevice
 * hand-built JoystickState values while changing GameManager statics, and put the old values back
 * afterward. The last two tests check GameRandom's reset and the ranges of its methods.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using drarira.canvas;
using drarira.input;
using drarira.util;
using Xunit;

public class InputTests
{
    /// <summary>
    /// Fake device whose public flags are written into the buffer on each input call: b1 into
    /// button slot 0, up into the up direction.
    /// </summary>
    class TestDevice : InputDevice
    {
        public bool b1, up;
        public void input(InputInfoBuffer buff)
        {
            if (b1) buff.button[0] = true;
            if (up) buff.up = true;
        }
    }

    /// <summary>
    /// Clears the static device list and replaces inputInfo before registering, so press state from
    /// an earlier test cannot carry into this one.
    /// </summary>
    static TestDevice[] regist(int n)
    {
        InputManager.deviceList.Clear();
        InputManager.inputInfo = new InputInfo();
        TestDevice[] devices = new TestDevice[n];
        for (int i = 0; i < n; i++)
        {
            devices[i] = new TestDevice();
            InputManager.regist(devices[i]);
        }
        return devices;
    }

    /// <summary>
    /// Sets a property by reflection. For a struct the caller must pass an already boxed object:
    /// the change lands in that box, which is then unboxed, whereas passing the struct itself would
    /// box a fresh copy and lose the change.
    /// </summary>
    static void set(object o, string name, object value)
    {
        o.GetType().GetProperty(name).SetValue(o, value);
    }

    /// <summary>
    /// Builds a connected pad with one stick at (x, y), a single hat whose up state follows hatUp,
    /// and eight buttons of which only index button is pressed.
    /// </summary>
    static JoystickState pad(int x, int y, bool hatUp, int button)
    {
        object hat = new JoystickHat();
        set(hat, "Up", hatUp ? ButtonState.Pressed : ButtonState.Released);
        ButtonState[] buttons = new ButtonState[8];
        buttons[button] = ButtonState.Pressed;
        object s = new JoystickState();
        set(s, "IsConnected", true);
        set(s, "Axes", new int[] { x, y });
        set(s, "Buttons", buttons);
        set(s, "Hats", new JoystickHat[] { (JoystickHat)hat });
        return (JoystickState)s;
    }

    [Fact]
    public void PressGivesTypeOnFirstFrameAndReleaseWhenItEnds()
    {
        TestDevice d = regist(1)[0];
        InputInfo info = InputManager.inputInfo;
        d.b1 = true;
        // Trace: frame 1 with the button down gives Type and Press; frame 2 keeps Press but drops
        // Type; the first frame up gives only Release; the frame after that clears Release.
        InputManager.input();
        Assert.True(info.b1Type && info.b1Press && !info.b1Release);
        InputManager.input();
        Assert.True(!info.b1Type && info.b1Press);
        d.b1 = false;
        InputManager.input();
        Assert.True(info.b1Release && !info.b1Press && !info.b1Type);
        InputManager.input();
        Assert.False(info.b1Release);
        InputManager.deviceList.Clear();
    }

    [Fact]
    public void DevicesCombine()
    {
        TestDevice[] d = regist(2);
        d[0].b1 = true;
        d[1].b1 = true;
        d[1].up = true;
        InputManager.input();
        // Device 0 still holds the button, so the merged state keeps Press and gives no Release
        // even though device 1 let go.
        d[1].b1 = false;
        InputManager.input();
        InputInfo info = InputManager.inputInfo;
        Assert.True(info.b1Press && !info.b1Release && info.uPress && !info.dPress);
        InputManager.deviceList.Clear();
    }

    [Fact]
    public void DeadZoneHatSwitchAndButtonConfigDecidePad()
    {
        WinPadInputDevice dev = new WinPadInputDevice();
        // The assertions below expect pad button 4 to fill slot 0 and pad button 0 to fill slot 4.
        dev.config(4, 3, 2, 1, 0);
        int allowance = GameManager.controllerAllowance;
        GameManager.controllerAllowance = 500;
        // With the hat switch off, x = -20000 is expected to give left alone, and the hat's up is
        // ignored.
        GameManager.useHatSwitch = false;
        InputInfoBuffer buff = new InputInfoBuffer();
        dev.input(buff, pad(-20000, 10000, true, 4));
        Assert.True(buff.left && !buff.right && !buff.up && !buff.down);
        Assert.Equal(new[] { true, false, false, false, false }, buff.button);
        // With the hat switch on and the stick centred, up is expected to come from the hat.
        GameManager.useHatSwitch = true;
        buff.clear();
        dev.input(buff, pad(0, 0, true, 0));
        Assert.True(buff.up && !buff.left);
        Assert.True(buff.button[4]);
        GameManager.useHatSwitch = false;
        GameManager.controllerAllowance = allowance;
    }

    [Fact]
    public void NoJoystickGivesNoInput()
    {
        WinPadInputDevice dev = new WinPadInputDevice();
        InputInfoBuffer buff = new InputInfoBuffer();
        bool manualSelect = GameManager.manualSelectController;
        int index = GameManager.controllerIndex;
        // Both controller selection modes are tried with index 0; the test expects neither to set
        // anything when no joystick is found.
        foreach (bool manual in new[] { true, false })
        {
            GameManager.manualSelectController = manual;
            GameManager.controllerIndex = 0;
            dev.input(buff);
        }
        GameManager.manualSelectController = manualSelect;
        GameManager.controllerIndex = index;
        Assert.DoesNotContain(true, buff.button);
        Assert.False(buff.up || buff.down || buff.left || buff.right);
    }

    [Fact]
    public void ResetRepeatsTheSequenceForEveryInstance()
    {
        GameRandom a = new GameRandom();
        GameRandom b = new GameRandom();
        // The test expects a reset through a to rewind b as well: draws from b after the second
        // reset must match those after the first.
        a.reset();
        List<float> first = new List<float>();
        for (int i = 0; i < 10; i++) first.Add(b.randFloat(0.0f, 360.0f) + b.randInt(3, 6));
        a.randInt();
        a.reset();
        for (int i = 0; i < 10; i++) Assert.Equal(first[i], b.randFloat(0.0f, 360.0f) + b.randInt(3, 6));
    }

    [Fact]
    public void EachMethodStaysInItsRange()
    {
        VeldariaRandom r = new GameRandom();
        // Upper bounds are exclusive, so randInt(1) can only give 0 and randInt(6, 10) gives 6 to
        // 9.
        for (int i = 0; i < 2000; i++)
        {
            Assert.InRange(r.randFloat(), 0f, 0.9999999f);
            Assert.InRange(r.randFloat(30f), 0f, 29.99999f);
            Assert.InRange(r.randFloat(-15f, 15f), -15f, 14.99999f);
            Assert.Equal(0, r.randInt(1));
            Assert.InRange(r.randInt(6, 10), 6, 9);
            Assert.InRange(r.randInt(), 0, int.MaxValue - 1);
        }
    }
}
