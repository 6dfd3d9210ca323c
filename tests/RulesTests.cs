/*
 * Tests edge rules on PhysicsBase's helpers: the mask fade stops at 1 and runs its callback only
 * once, pose_value maps letters from the range name, the bear stays put when it is pressed without
 * moving, and short or empty film files are rejected.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : PhysicsBase
{
    [Fact]
    public void MaskFadeClampsRunsCallbackOnceAndResets()
    {
        Load("main");
        Frames(2);
        // Sixty frames is more than the fifty that 0.02 per frame needs, so alpha must stop at 1
        // rather than go past it.
        Send("/mask", "maskIn", "/director:girl01PlayStandby");
        Frames(60);
        Assert.Equal(1f, Alpha());
        Assert.True(Standby());
        // Stopping the animation and waiting five frames shows the callback does not run again
        // while the mask stays in.
        Get<Animation>("/girl01").Stop();
        Frames(5);
        Assert.False(Standby());
        Send("/mask", "maskOut");
        Frames(60);
        Assert.False(Find("/mask/gui").activeSelf);
        // A second maskOut on a hidden mask keeps it hidden.
        Send("/mask", "maskOut");
        Frames();
        Assert.False(Find("/mask/gui").activeSelf);
        // maskIn with no callback starts from zero again, so one frame reads 0.02.
        Send("/mask", "maskIn");
        Frames();
        Assert.Equal(0.02, Alpha(), 4);
    }

    [Fact]
    public void PoseValueMapsOnlyXyzOfFirstThreeRanges()
    {
        // In yzqx, q is no axis letter and x is the fourth letter; reset leaves m_add.x at 0.
        var p = new pose_value { m_range_name = "yzqx" };
        p.m_range.AddRange(new[] { new Vector3(-30, 30, 0), new Vector3(10, 50, 0), new Vector3(0, 20, 0), new Vector3(-10, 10, 0) });
        p.reset();
        Assert.Equal(new[] { 0.5f, 1.25f, 1f, 0.5f }, p.m_range.Select(r => r.z));
        Assert.Equal(new Vector3(0, 60, 100), p.m_add);
        p.m_add = new Vector3(7, 30, 90);
        p.refresh();
        Assert.Equal(new[] { 0f, 1f, -1f, -0.15f }, p.m_range.Select(r => (float)Math.Round(r.z, 4)));
    }

    [Fact]
    public void BearStaysAboveClampAndCarriesOnlyItsLastStep()
    {
        Load("bear");
        Frames(2);
        // Pressing at (100, 100) for two frames leaves the bear at the origin.
        Mouse(100, 100, true, 2);
        Assert.Equal(Vector3.zero, Pos("/bear"));
        Mouse(640, 360, false);
        Mouse(640, 360, true, 2);
        // Pressing at the centre for two frames moves the bear to y -0.04, and three released
        // frames leave it there.
        Assert.True(Vector3.Distance(new Vector3(0, -0.04f, 0), Pos("/bear")) < 1e-5f);
        Mouse(640, 360, false, 3);
        Assert.True(Vector3.Distance(new Vector3(0, -0.04f, 0), Pos("/bear")) < 1e-5f);
    }

    [Fact]
    public void FilmFileShortOrEmptyIsRejected()
    {
        Load("main");
        Frames(2);
        // Only the record time, a count of 1 and an action id 3 are present with no time after
        // them, so loadData returns false; an empty file returns false as well.
        byte[] d = BitConverter.GetBytes(8.0).Concat(BitConverter.GetBytes(1)).Concat(BitConverter.GetBytes(3)).ToArray();
        Assert.False(Film("short", d).loadData("short"));
        Assert.False(Film("empty", new byte[0]).loadData("empty"));
    }
}
