/*
 * Collects the UI helpers that the makeup, file and photo tests share, then checks the makeup page
 * itself. The helpers act like a player: they send click, OnPress and import messages with the
 * pressed control's path as sender, set slider and input values directly, and read back prompts,
 * face edit values, player values and textures. MakeupTests walks through the face editor, the
 * shops, the new-makeup reset, sharing and importing makeup codes with their checks, and the
 * folder pop list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Helpers of the makeup, file and photo tests: the main scene with the makeup page open.</summary>
public abstract class MakeupBase : SceneTest
{
    protected const string F = "/makeup_page/gui/folder";
    /// <summary>
    /// Loads the main scene, waits two frames, clicks the named main-menu button (the makeup page
    /// by default) and waits one more frame.
    /// </summary>
    protected void Open(string bt = "bt_makeup") { Load("main"); Frames(2); Send("/main_gui", "click", "/main_gui/gui/" + bt); Frames(1); }
    protected static void Bt(string root, string bt) => Send(root, "click", root + "/" + bt);
    protected static void Page(string bt) => Bt("/makeup_page", "gui/" + bt);
    protected static void Type(string path, string text) => Get<UIInput>(path).value = text;
    protected static string Prompt => Get<UILabel>("/sys/prompt/text").text;
    protected static bool On(string path) => Find(path).activeInHierarchy;
    /// <summary>
    /// The stored edit value: slider v gives 2v − 1, so 0.8 gives 0.6, 0.5 gives 0 and 0.1 gives
    /// -0.8, while the blend shape weight is 100v (80 for 0.8).
    /// </summary>
    protected static float Face(int id) => Get<edit_face>("/girl01").m_dicEditValue[id];
    protected static int Val(string key) => game_player._instance.get_value_int(key);
    /// <summary>
    /// Name of the lip texture on the face material, or null when none is set.
    /// </summary>
    protected static string Lip => Get<unit>("/girl01").m_face.material.GetTexture("_LipTex")?.name;
    /// <summary>
    /// Clicks the folder to open its pop list, then presses the item; f picks another page's
    /// folder.
    /// </summary>
    protected static void Pop(string bt, string f = F) { Send(f, "click", f); Send(f + "/" + bt, "OnPress", "true"); }
    /// <summary>
    /// Opens the cosmetic editor, sets the slider of edit item id and closes the editor, so the
    /// makeup page shows again.
    /// </summary>
    protected static void Slide(int id, float v)
    {
        Page("bt_cosmetic");
        Get<UISlider>("/makeup_page/edit_roles/root/" + id + "/slider").value = v;
        Bt("/makeup_page/edit_roles", "close");
    }
    /// <summary>
    /// Types the name and presses ok; an existing name raises the overwrite dialog, which the
    /// caller answers.
    /// </summary>
    protected static void Save(string name) { Page("bt_save"); Type("/file/save/gui/name", name); Bt("/file/save", "gui/ok"); }
    protected void Import(string code) { Pop("import"); Type("/file/folder/import/text", code); Send("/file/folder", "import", "/file/folder/import/ok"); }
    /// <summary>
    /// One file per saved makeup under Dir/makeup, next to the file_list read by the FileManager
    /// tests.
    /// </summary>
    protected string MakeupFile(string name) => Path.Combine(Dir, "makeup", name);
}

public class MakeupTests : MakeupBase
{
    [Fact]
    public void MakeupPage_FaceEditorShopsAndNew()
    {
        Open();
        Page("bt_main");
        Assert.True(On("/main_gui/gui") && !On("/makeup_page/gui"));
        Bt("/main_gui", "gui/bt_makeup");
        Assert.True(On("/makeup_page/gui"));

        Vector3 home = Find("/cam_root").transform.position;
        Page("bt_cosmetic");
        Assert.True(On("/makeup_page/edit_roles") && !On("/makeup_page/gui"));
        // The editor moves the camera root to m_makeupPos; closing it restores the earlier world
        // position.
        Assert.Equal(Get<CamRootControl>("/cam_root").m_makeupPos, Find("/cam_root").transform.localPosition);
        Send("/makeup_page/edit_roles", "select", "/makeup_page/edit_roles/select/yj");
        Assert.Equal(7, Find("/makeup_page/edit_roles/root").transform.childCount);
        Get<UISlider>("/makeup_page/edit_roles/root/12/slider").value = 0.8f;
        Assert.Equal(0.6f, Face(12), 4);
        Assert.Equal(80f, Get<SkinnedMeshRenderer>("/girl01/face").GetBlendShapeWeight(12), 3);
        // The value is written to PlayerPrefs under editRoles plus the id as soon as the slider
        // moves.
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("editRoles12"), 4);
        Bt("/makeup_page/edit_roles", "close");
        Assert.Equal(home, Find("/cam_root").transform.position);
        Assert.True(On("/makeup_page/gui") && !On("/makeup_page/edit_roles"));

        Page("bt_shop");
        Assert.True(On("/shop/shop_gui") && !On("/makeup_page/gui"));
        Bt("/shop", "shop_gui/close");
        Page("bt_makeup");
        Assert.True(On("/shop/makeup_gui") && Find("/cam_root").transform.position != home);
        Transform cells = Find("/shop/makeup_gui/root").transform;
        Assert.Equal("Pink gloss Red gloss Soft brows Arched brows Rose shadow Brown lenses",
            string.Join(" ", cells.Cast<Transform>().Select(c => c.Find("name").GetComponent<UILabel>().text)));
        Send("/shop/makeup_gui/root/150001", "click", "/shop/makeup_gui/root/150001");
        Send("/shop/makeup_gui/root/160002", "click", "/shop/makeup_gui/root/160002");
        // Chosen items change the face textures at once and are stored in the player's slot
        // values.
        Assert.Equal("lipgloss_01", Lip);
        Assert.Equal("eyebrow_02", Get<unit>("/girl01").m_face.material.GetTexture("_BrowTex").name);
        Assert.True(Val("sz_15") == 150001 && Val("sz_16") == 160002 && Val("used_16") == 1);
        Bt("/shop", "makeup_gui/close");
        // Closing the shop returns to the page, removes its cells and puts the camera back.
        Assert.True(On("/makeup_page/gui") && !On("/shop/makeup_gui") && cells.childCount == 0);
        Assert.Equal(home, Find("/cam_root").transform.position);

        Pop("new");
        Assert.Equal("Save the current makeup before starting a new one?", Get<UILabel>("/dialog/gui/content").text);
        // Cancel only declines saving; the new makeup still starts with default items, lip gloss
        // 02, face value 0 at weight 50, and the stored pref set to 0 rather than removed, since
        // the default 9 is not returned.
        Bt("/dialog", "gui/cancel");
        Assert.Equal(new[] { 150002, 160002, 170001, 180001 }, new[] { Val("sz_15"), Val("sz_16"), Val("sz_17"), Val("sz_18") });
        Assert.Equal("lipgloss_02", Lip);
        Assert.Equal("eyelens_01", Get<unit>("/girl01").m_face.material.GetTexture("_EyeTex").name);
        Assert.Equal(0f, Face(12));
        Assert.Equal(50f, Get<SkinnedMeshRenderer>("/girl01/face").GetBlendShapeWeight(12), 3);
        Assert.Equal(0f, PlayerPrefs.GetFloat("editRoles12", 9));
    }

    [Fact]
    public void MakeupCode_SharedThenImported()
    {
        Open();
        Pop("new"); Bt("/dialog", "gui/cancel");
        Slide(3, 0.8f);
        Page("bt_share");
        string code = GUIUtility.systemCopyBuffer;
        Assert.Equal("Makeup code copied to the clipboard", Prompt);
        // Clearing the clipboard shows that the pop list's share item copies the same code again.
        GUIUtility.systemCopyBuffer = "";
        Pop("share");
        Assert.Equal(code, GUIUtility.systemCopyBuffer);

        // Slot 15 and the face value are changed after sharing so the import can be seen to
        // restore both.
        game_player._instance.set_value_int("sz_15", 150001, true);
        Slide(3, 0.2f);
        Import(code);
        Assert.Equal("Makeup loaded", Prompt);
        Assert.Equal(0.6f, Face(3), 4);
        Assert.Equal(150002, Val("sz_15"));
        Assert.Equal("lipgloss_02", Lip);
        Assert.True(On("/makeup_page/gui") && !On("/file/folder/gui"));

        // the next run shows the imported look
        Load("main");
        Frames(1);
        Assert.Equal("lipgloss_02", Lip);
        Assert.Equal(0.6f, Face(3), 4);
        Assert.Equal(80f, Get<SkinnedMeshRenderer>("/girl01/face").GetBlendShapeWeight(3), 3);
    }

    [Fact]
    public void MakeupCode_ShortOrAlteredIsWrong()
    {
        Open();
        Page("bt_share");
        // Decoded, the shared code is JSON, then a #, then the MD5 of that JSON; only the JSON
        // part is kept for building altered codes.
        string json = sys.Dec_data(GUIUtility.systemCopyBuffer).Split('#')[0];
        string bad = json.Replace("\"Face03\":0.0", "\"Face03\":0.5");
        Assert.NotEqual(json, bad);
        // Rejected inputs: an empty code, a short fixed string, altered JSON with the old hash,
        // altered JSON with no hash, and a valid code with a leading character. Each one leaves
        // face value 0.
        foreach (string code in new[] { "", "H4sIAAAAAAAAA03O", sys.Gzip_data(bad + "#" + lr_tool.MD5Encrypt(json)), sys.Gzip_data(bad), "x" + GUIUtility.systemCopyBuffer })
        {
            Import(code);
            Assert.Equal("This makeup code is not valid", Prompt);
            Assert.Equal(0f, Face(3));
        }
        // Altered JSON with its own matching hash is accepted and loads 0.5.
        Import(sys.Gzip_data(bad + "#" + lr_tool.MD5Encrypt(bad)));
        Assert.Equal(0.5f, Face(3), 4);
    }

    [Fact]
    public void MakeupPopList_ShowsRunsAndHides()
    {
        Open();
        folder_popList list = Get<folder_popList>(F);
        // Clicking the folder toggles its pop list, and OnSelect false hides it too.
        Send(F, "click", F);
        Assert.True(list.m_bIsShow && On(F + "/new") && On(F + "/share"));
        Send(F, "click", F);
        Assert.False(list.m_bIsShow || On(F + "/new"));
        Send(F, "click", F);
        Send(F, "OnSelect", "false");
        Assert.False(list.m_bIsShow || On(F + "/list") || On(F + "/import"));
        Pop("list");
        // Choosing list hides the pop list and the makeup page and opens the folder titled Makeup.
        Assert.False(On(F + "/list") || On("/makeup_page/gui"));
        Assert.Equal("Makeup", Get<UILabel>("/file/folder/gui/theme/Label").text);

        Open("bt_pose");
        // The pose page's folder opens the same save dialog and hides its own page and pop list.
        Pop("save", "/pose_page/gui/folder");
        Assert.True(On("/file/save/gui") && !On("/pose_page/gui") && !On("/pose_page/gui/folder/save"));
    }
}
