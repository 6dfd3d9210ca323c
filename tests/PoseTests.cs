/*
 * Tests the pose page's round trip: sliders set girl01's bone angles, the pose is saved under a
 * name, New resets it, and loading the file brings back both the angles and the slider positions.
 * The page's folder buttons are pressed through OnPress, and the file and dialog pages through
 * click messages.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The pose page: new, save and load of girl01's pose.</summary>
public class PoseTests : SceneTest
{
    /// <summary>
    /// Sends OnPress with "true" to a folder button, which is how the page's new, save and list
    /// buttons are pressed.
    /// </summary>
    static void Pop(string bt) => Send("/pose_page/gui/folder/" + bt, "OnPress", "true");
    static UISlider Slider(string path) => Get<UISlider>("/pose_page/gui/" + path);
    static Vector3 Bone(string path) => Find("/girl01/hips/spine/" + path).transform.localEulerAngles;

    [Fact]
    public void Pose_NewSaveAndLoad()
    {
        Load("main");
        Frames(1);
        Send("/main_gui", "click", "/main_gui/gui/bt_pose");
        Frames(1);
        // Slider 0.25 gives a head angle of 345, which is -15 wrapped into 0 to 360 by
        // localEulerAngles, and 0.8 gives arm_L 48.
        Slider("head/x").value = 0.25f;
        Slider("arm_L/z").value = 0.8f;
        Assert.True(Bone("neck/head") == new Vector3(345, 0, 0) && Bone("arm_L") == new Vector3(0, 0, 48));
        Pop("save");
        // Saving with an empty name only shows a prompt.
        Send("/file/save", "click", "/file/save/gui/ok");
        Assert.Equal("Please enter a name", Get<UILabel>("/sys/prompt/text").text);
        Get<UIInput>("/file/save/gui/name").value = "wave1";
        Send("/file/save", "click", "/file/save/gui/ok");
        // The file under Dir/pose/wave1 holds a single length-prefixed string, read with
        // BinaryReader.ReadString, that lists each bone's angles.
        Assert.Contains("\"arm_L\":[0.0,0.0,48.0]", new BinaryReader(File.OpenRead(Path.Combine(Dir, "pose", "wave1"))).ReadString());
        Assert.True(Find("/pose_page/gui").activeSelf);

        // New puts both bones back to zero and both sliders back to their middle value 0.5.
        Pop("new");
        Assert.True(Bone("neck/head") == Vector3.zero && Bone("arm_L") == Vector3.zero);
        Assert.True(Slider("head/x").value == 0.5f && Slider("arm_L/z").value == 0.5f);
        Pop("list");
        // Loading needs the dialog to be confirmed before the angles and sliders come back.
        Send("/file/folder", "click", "/file/folder/gui/root/wave1/load");
        Send("/dialog", "click", "/dialog/gui/ok");
        Assert.True(Bone("neck/head") == new Vector3(345, 0, 0) && Bone("arm_L") == new Vector3(0, 0, 48));
        Assert.Equal(0.25f, Slider("head/x").value, 4);
        Assert.Equal(0.8f, Slider("arm_L/z").value, 4);
    }
}
