/*
 * These xUnit checks drive StateValue curves, RecorderInfo sequencing and loops, the Util angle,
 * length and bezier helpers, and Camera walking directly. Each result is compared with a
 * hand-worked number.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.game_object;
using drarira.util;
using Xunit;

// 効果やステージが乗っている StateValue・RecorderInfo・Util の規則
public class CoreTests
{
    [Fact]
    public void stateValueCurves()
    {
        StateValue basic = new StateValue();
        basic.initBasic(10, 2, 1, true, 30, null);
        // At frame 4 the expected value is 18, written as 10 + 2 * 4 + 8. At frame 10 it is 30,
        // the fifth argument given to initBasic.
        Assert.Equal(10 + 2 * 4 + 8, basic.getValue(4));
        Assert.Equal(30, basic.getValue(10));

        StateValue point = new StateValue();
        point.initPoint(null);
        point.addPoint(0, 0, CurvePoint.LINEAR);
        point.addPoint(10, 100, CurvePoint.FIX);
        point.addPoint(20, 50, CurvePoint.FIX);
        // All points are added before reset, and getValue is read only after it, in every curve
        // test here.
        point.reset();
        // With a LINEAR point at 0 and FIX points at 10 and 20, the expectations are 50 halfway to
        // 10, 100 held between 10 and 20, and 50 past the last point.
        Assert.Equal(50, point.getValue(5));
        Assert.Equal(100, point.getValue(15));
        Assert.Equal(50, point.getValue(25));

        StateValue spline = new StateValue();
        spline.initPoint(null);
        spline.addPoint(0, 0, CurvePoint.SPLINE);
        spline.addPoint(10, 100, CurvePoint.SPLINE);
        spline.reset();
        // The spline case only pins the two end points, to three decimal places.
        Assert.Equal(0, spline.getValue(0), 3);
        Assert.Equal(100, spline.getValue(10), 3);
    }

    [Fact]
    public void stateValueManual()
    {
        StateValue v = new StateValue();
        v.initManual(null);
        v.manualMode = StateValue.MANUAL_UNIFORM;
        v.middleFlag = true;
        v.startVal = 0; v.middleVal = 100; v.endVal = 50;
        v.frame = 20;
        v.reset();
        // With middleFlag set, start 0, middle 100 and end 50 over 20 frames, the test expects 50
        // at frame 5, 75 at frame 15 and 50 past frame 20.
        Assert.Equal(50, v.getValue(5));
        Assert.Equal(75, v.getValue(15));
        Assert.Equal(50, v.getValue(30));

        v.manualMode = StateValue.MANUAL_ADD;
        v.addVal = 3;
        // Switching the same value to MANUAL_ADD with addVal 3 gives 30 at frame 10 and 60 at
        // frame 40.
        Assert.Equal(30, v.getValue(10));
        Assert.Equal(60, v.getValue(40));

        StateValueData svd = new StateValueData();
        v.setStateValueData(svd);
        // Once the value is bound to a StateValueData, the manually set 7 is read back through
        // that data, and the before-value is expected to stay 0.
        StateValue.setManualValue(7, svd);
        Assert.Equal(7, v.getValue(0, svd));
        Assert.Equal(0, StateValue.getManualBeforeValue(svd));
    }

    class Step : RecorderInfoSub
    {
        public int length, count;
        public void init() { count = 0; }
    }

    class StepRecorder : Recorder
    {
        public List<int> log = new List<int>();
        public void init(Object o) { }
        /// <summary>
        /// Logs the step's length on each call and returns true until it has been called length
        /// times, so a length-2 step lasts two calls.
        /// </summary>
        public bool action(Object o) { Step s = (Step)o; log.Add(s.length); return ++s.count < s.length; }
        public void reset(Object o) { ((Step)o).count = 0; }
        public void dispose(Object o) { }
    }

    [Fact]
    public void recorderSequenceAndLoops()
    {
        StepRecorder r = new StepRecorder();
        RecorderInfo<Step> root = new RecorderInfo<Step>();
        root.init();
        root.handler = r;
        foreach (int length in new int[] { 2, 3 })
        {
            RecorderInfo<Step> child = new RecorderInfo<Step>();
            child.init();
            child.handler = r;
            child.info.length = length;
            root.add(child);
        }
        root.setLoop(2);
        int frames = 0;
        while (root.action())
        {
            frames++;
        }
        // Children of length 2 then 3, looped twice, give ten action calls. Only the last one
        // returns false, so 9 frames are counted.
        Assert.Equal(new int[] { 2, 2, 3, 3, 3, 2, 2, 3, 3, 3 }, r.log.ToArray());
        Assert.Equal(9, frames);

        RecorderInfo<Step> forever = new RecorderInfo<Step>();
        forever.init();
        forever.handler = r;
        forever.info.length = 1;
        // A loop count of -1 is expected never to finish; here that is checked over 50 calls.
        forever.setLoop(-1);
        for (int i = 0; i < 50; i++)
        {
            Assert.True(forever.action());
        }
    }

    [Fact]
    public void utilAnglesAndBezier()
    {
        Assert.Equal(0, Util.toDegrees(0, 0, 5, 0), 3);
        Assert.Equal(90, Util.toDegrees(0, 0, 0, 5), 3);
        Assert.Equal(-90, Util.toDegrees(0, 0, 0, -5), 3);
        Assert.Equal(135, Util.toDegrees(0, 0, -5, 5), 3);
        Assert.Equal(MathHelper.Pi, Util.toRadian(0, 0, -1, 0), 3);
        Assert.Equal(5, Util.length(1, 1, 4, 5), 3);

        Vector2 p1 = new Vector2(0, 0), p2 = new Vector2(10, 0);
        Assert.Equal(p1, Util.bezier(p1, new Vector2(0, 10), p2, new Vector2(0, 10), 0));
        Assert.Equal(p2, Util.bezier(p1, new Vector2(0, 10), p2, new Vector2(0, 10), 1));
        Assert.Equal(new Vector2(5, 7.5f), Util.bezier(p1, new Vector2(0, 10), p2, new Vector2(0, 10), 0.5f));
    }

    [Fact]
    public void cameraWalksAlongWhereItLooks()
    {
        Camera camera = new Camera(new Vector3(10, 0, 0), new Vector3(0, 0, -1), Vector3.Up, MathHelper.PiOver4, 800, 600, 1, 1000, false);
        // The camera looks along (0,0,-1), so walking 5 forward from (10,0,0) is expected to reach
        // z -5 with x unchanged.
        camera.walk(0, 0, 5);
        Assert.Equal(new Vector3(10, 0, -5), camera.cameraPos);
    }
}
