using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The pose page: new, save and load of girl01's pose.</summary>
public class PoseTests : SceneTest
{
    static void Pop(string bt) => Send("/pose_page/gui/folder/" + bt, "OnPress", "true");
    static Vector3 Bone(string path) => Find("/girl01/hips/spine/" + path).transform.localEulerAngles;

    [Fact]
    public void Pose_NewSaveAndLoad()
    {
        Load("main");
        Frames(1);
        Send("/main_gui", "click", "/main_gui/gui/bt_pose");
        Frames(1);
        PoseManager._instance.importPoseData("{\"head\":[10,5,0],\"arm_L\":[-20,0,30]}");
        Pop("save");
        Send("/file/save", "click", "/file/save/gui/ok");
        Assert.Equal("Please enter a name", Get<UILabel>("/sys/prompt/text").text);
        Get<UIInput>("/file/save/gui/name").value = "wave1";
        Send("/file/save", "click", "/file/save/gui/ok");
        Assert.Contains("\"arm_L\":[-20.0,0.0,30.0]", new BinaryReader(File.OpenRead(Path.Combine(Dir, "pose", "wave1"))).ReadString());
        Assert.True(Find("/pose_page/gui").activeSelf);

        Pop("new");
        Assert.True(Bone("neck/head") == Vector3.zero && Bone("arm_L") == Vector3.zero);
        Pop("list");
        Send("/file/folder", "click", "/file/folder/gui/root/wave1/load");
        Send("/dialog", "click", "/dialog/gui/ok");
        Assert.True(Bone("neck/head") == new Vector3(10, 5, 0) && Bone("arm_L") == new Vector3(340, 0, 30));
        Assert.Equal(-20f, PoseManager._instance.m_poses.Find(p => p.m_name == "arm_L").m_add.x);
    }
}
