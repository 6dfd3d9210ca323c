/*
 * Tests physics-driven scene behaviour frame by frame through simulated mouse, axis and key input.
 * It covers dragging the bear, the rope end, the walking body and its wind, hair bone setup, the
 * ball click, the mask fade, reading a film file and pose_value maths. PhysicsBase's helpers are
 * shared with RulesTests.
 */
using System.IO;
using System.Linq;
using MelroNex;
using UnityEngine;
using Xunit;

public abstract class PhysicsBase : SceneTest
{
    /// <summary>
    /// Sets the cursor and the left button state, then runs n frames so scripts see the new input
    /// before the caller asserts.
    /// </summary>
    protected static void Mouse(float x, float y, bool down, int n = 1)
    {
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.SetMouseButton(0, down);
        Frames(n);
    }
    protected static Vector3 Pos(string path) => Find(path).transform.position;
    protected static bool Standby() => Get<Animation>("/girl01").IsPlaying("girl01_standby");
    protected static float Alpha() => Get<MeshRenderer>("/mask/gui").material.GetColor("_TintColor").a;
    /// <summary>
    /// Writes the bytes under persistentDataPath with the given name and returns the /film/file
    /// component; the caller then calls loadData with that same name.
    /// </summary>
    protected FilmFilePart Film(string name, byte[] data)
    {
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), data);
        return Get<FilmFilePart>("/film/file");
    }
}

public class PhysicsTests : PhysicsBase
{
    [Fact]
    public void BearDragsCarriesStopsAndRebuilds()
    {
        Load("bear");
        Frames(2);
        // The first pressed frame sets the anchor, and moving 100 pixels right puts the bear at x
        // 1.62.
        Mouse(640, 360, true);
        Mouse(740, 360, true);
        Assert.Equal(1.62, Pos("/bear").x, 2);
        // After release the bear keeps moving: the expected 4.86 is the 1.62 reached while
        // dragging plus two more steps of 1.62.
        Mouse(840, 360, false);
        Mouse(840, 360, false);
        Assert.Equal(4.86, Pos("/bear").x, 2);
        // A collision stops the carried motion, so two more frames leave x at 4.86.
        Send("/bear", "OnCollisionEnter");
        Frames(2);
        Assert.Equal(4.86, Pos("/bear").x, 2);
        // ButtonDown puts the bear back at the origin.
        Send("/bear", "ButtonDown");
        Assert.Equal(Vector3.zero, Pos("/bear"));
    }

    [Fact]
    public void RopeEndFollowsCursorAndBearFollowsRope()
    {
        Load("rope");
        Frames(2);
        Mouse(640, 360, true);
        // A drag of 100 pixels right and 100 up puts the rope end at x and z 1.76 with y held at
        // 2, and the bear hangs 1.5 below it.
        Mouse(740, 460, true);
        Vector3 end = Pos("/ropeEnd");
        Assert.Equal(1.76, end.x, 2);
        Assert.Equal(1.76, end.z, 2);
        Assert.Equal(2, end.y, 4);
        Assert.Equal(end + new Vector3(0, -1.5f, 0), Pos("/bear"));
        Mouse(740, 460, false);
        // Once released, the rope end stays where it was even though the cursor moves.
        Mouse(100, 100, false);
        Assert.Equal(end, Pos("/ropeEnd"));
    }

    [Fact]
    public void BodyWalksJumpsActsAndTurnsWind()
    {
        Load("body");
        Frames(2);
        Animator a = Get<Animator>("/body");
        // With both axes at 1, Speed reads 1 and one frame moves the body 0.1 along its own
        // forward, which has turned away from the start direction since step.x is above 0.01.
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Frames();
        Assert.Equal(1, a.GetFloat("Speed"));
        Vector3 step = Pos("/body");
        Assert.Equal(0.1, step.magnitude, 4);
        Assert.True(Vector3.Distance(Find("/body").transform.forward * 0.1f, step) < 1e-5f && step.x > 0.01f);
        // The wind object follows the body at a fixed offset of (0, 1, -2).
        Assert.Equal(new Vector3(0, 1, -2) + step, Pos("/wind"));
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        // Holding Space, Alpha2 and Q for three frames sets Jump, leaves Action at 0 and turns the
        // wind to 3 degrees, one degree per frame of Q.
        Input.SetKey(KeyCode.Space, true);
        Input.SetKey(KeyCode.Alpha2, true);
        Input.SetKey(KeyCode.Q, true);
        Frames(3);
        Assert.True(a.GetBool("Jump"));
        Assert.Equal(0, a.GetInteger("Action"));
        Assert.Equal(3, Find("/wind").transform.eulerAngles.y, 3);
        Input.SetKey(KeyCode.Space, false);
        // One frame of E brings the wind back from 3 to 2 degrees, Alpha1 sets Action to 1, and
        // zero axes leave the body at its last step.
        Input.SetKey(KeyCode.Alpha1, true);
        Input.SetKey(KeyCode.Q, false);
        Input.SetKey(KeyCode.E, true);
        Frames();
        Assert.False(a.GetBool("Jump"));
        Assert.Equal(1, a.GetInteger("Action"));
        Assert.Equal(2, Find("/wind").transform.eulerAngles.y, 3);
        Assert.Equal(step, Pos("/body"));
        Send("/body", "ButtonDown");
        Assert.Equal(Vector3.zero, Pos("/body"));
    }

    [Fact]
    public void HairIsSetUpOnce()
    {
        Load("hair");
        Frames(2);
        // Single fails if more than one PhysicalBoneManager sits on /hair, which is how the test
        // checks that setup ran once.
        PhysicalBoneManager m = Find("/hair").GetComponents<PhysicalBoneManager>().Single();
        PhysicalBone root = Assert.Single(m.boneRoots);
        Assert.Same(Get<PhysicalBone>("/hairRoot"), root);
        Assert.Equal((10f, 14f, 0.04f), (root.stiffness, root.airFriction, root.radius));
        Assert.True(root.getBoneAttribute("hairPlait_L").freezed);
        PhysicalBoneCollider c = Assert.Single(m.globalColliders);
        Assert.Same(Get<PhysicalBoneCollider>("/sphere"), c);
        Assert.Equal(0.5f, c.radius);
        Assert.NotNull(Get<PhysicalBoneWindZone>("/wind"));
    }

    [Fact]
    public void BallClickPlaysStandbyAndStopsSound()
    {
        Load("main");
        Frames(2);
        AudioSource s = Get<AudioSource>("/sys");
        // A 16000-sample clip at 16000 Hz lasts one second, so it is still playing when the clicks
        // happen.
        s.clip = AudioClip.Create("s", 16000, 1, 16000, false);
        s.Play();
        // A press away from the centre starts no standby and leaves the sound running.
        Mouse(100, 100, true);
        Assert.False(Standby());
        Assert.True(s.isPlaying);
        // Releasing, then pressing at the screen centre plays standby and stops the sound.
        Mouse(640, 360, false);
        Mouse(640, 360, true);
        Assert.True(Standby());
        Assert.False(s.isPlaying);
    }

    [Fact]
    public void MaskFadesInRunsCallbackThenFadesOut()
    {
        Load("main");
        Frames(2);
        // The argument names a callback as path:method. The expected alphas fit 0.02 per frame: 25
        // frames give 0.5, and 51 frames reach 1, where the callback has started standby.
        Send("/mask", "maskIn", "/director:girl01PlayStandby");
        Frames(25);
        Assert.Equal(0.5, Alpha(), 3);
        Assert.False(Standby());
        Frames(26);
        Assert.Equal(1, Alpha());
        Assert.True(Standby());
        // Fading out runs at the same rate back down to 0.5, and the mask gui is hidden once it
        // ends.
        Send("/mask", "maskOut");
        Frames(25);
        Assert.Equal(0.5, Alpha(), 3);
        Frames(26);
        Assert.False(Find("/mask/gui").activeSelf);
    }

    [Fact]
    public void FilmFileLoadsOrReportsMissing()
    {
        Load("main");
        Frames(2);
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // BinaryWriter writes double 8.0 as the record time, int 2 as the pose count, then the
        // pairs (3, 1.5) and (5, 4.25) as int action id and double time, followed by an int 1 and
        // a double 0.5; the progress scale 0.125 is 1 / 8.0.
        w.Write(8.0); w.Write(2); w.Write(3); w.Write(1.5); w.Write(5); w.Write(4.25); w.Write(1); w.Write(0.5);
        Assert.True(Film("f1", ms.ToArray()).loadData("f1"));
        Assert.Equal(8, FilmSoundPart._instance.m_record_time);
        Assert.Equal(0.125f, FilmManager._instance.m_progressScale);
        Assert.Equal(new[] { (3, 1.5f), (5, 4.25f) }, FilmActPart._instance.m_listPose.Select(p => (p.actionID, p.time)));
        // A missing file returns false and shows the not-found prompt with the file name.
        Assert.False(Get<FilmFilePart>("/film/file").loadData("nofile"));
        Assert.True(Find("/sys/prompt").activeSelf);
        Assert.Equal("nofile was not found", Get<UILabel>("/sys/prompt/text").text);
    }

    [Fact]
    public void PoseValueResetAndRefresh()
    {
        // With the range (-30, 30), reset gives z 0.5 and m_add.x 60; the expected values fit z =
        // (m_add.x - 30) / 60, so 45 gives 0.25.
        var p = new pose_value { m_range_name = "x" };
        p.m_range.Add(new Vector3(-30, 30, 0));
        p.reset();
        Assert.Equal(0.5f, p.m_range[0].z);
        Assert.Equal(new Vector3(60, 0, 0), p.m_add);
        p.m_add.x = 45;
        p.refresh();
        Assert.Equal(0.25f, p.m_range[0].z);
    }
}
