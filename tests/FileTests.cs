/*
 * Drives the makeup file screens through the MakeupBase helpers and checks both the UI and the
 * disk. It covers the save dialog with its name rules and overwrite question, the folder list with
 * load, delete and code import, the list file kept by FileManager, and the drag area of a long
 * list. Each test begins with Open, which loads the main scene and opens the makeup page. Rows
 * reads the rows actually built and Listed reads the FileManager dictionary, so the tests often
 * check that both hold the same names.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FileTests : MakeupBase
{
    /// <summary>
    /// Names of the rows built under the folder list root, in child order; Cast&lt;Transform&gt;
    /// works because Transform enumerates its children.
    /// </summary>
    static string[] Rows => Find("/file/folder/gui/root").transform.Cast<Transform>().Select(t => t.name).ToArray();
    /// <summary>
    /// Names FileManager holds for makeup files; the asserts expect them in the order they were
    /// added.
    /// </summary>
    string[] Listed => FileManager._instance.m_MakeupFileList.Keys.ToArray();
    string ListFile => MakeupFile("file_list");

    [Fact]
    public void FileSave_WritesListsAndAsksBeforeOverwrite()
    {
        Open();
        Save("look1");
        Assert.Equal("Saved", Prompt);
        Assert.True(On("/makeup_page/gui") && !On("/file/save/gui"));
        // Kept to compare against after the overwrite attempts. The file begins with the page's
        // makeup data as a length-prefixed BinaryWriter string, so ReadString on the raw bytes
        // gives it back.
        byte[] first = File.ReadAllBytes(MakeupFile("look1"));
        Assert.Equal(Get<MakeupPage>("/makeup_page").getMakeupData(), new BinaryReader(new MemoryStream(first)).ReadString());
        Assert.Equal(new[] { "look1" }, Listed);

        // Slider 3 is moved so the makeup data, and so the file bytes, differ if an overwrite
        // really happens.
        Slide(3, 0.9f);
        Save("look1");
        Assert.Equal("look1 already exists. Overwrite it?", Get<UILabel>("/dialog/gui/content").text);
        // Cancel must leave the file byte for byte as it was; only ok in the next round replaces
        // it, and the name is still listed once.
        Bt("/dialog", "gui/cancel");
        Assert.Equal(first, File.ReadAllBytes(MakeupFile("look1")));
        Save("look1");
        Bt("/dialog", "gui/ok");
        Assert.NotEqual(first, File.ReadAllBytes(MakeupFile("look1")));
        Assert.Equal(new[] { "look1" }, Listed);
        Pop("list");
        Assert.Equal(new[] { "look1" }, Rows);
    }

    [Fact]
    public void FileSave_RefusesBadNames()
    {
        Open();
        Page("bt_save");
        // Each bad name shows its prompt and keeps the dialog open: an empty name, a 13-letter
        // name and a name with a space. The 12-letter name below is accepted, so 12 is the longest
        // allowed.
        foreach (var (name, prompt) in new[] { ("", "Please enter a name"), ("abcdefghijklm", "文件名过长"), ("my look", "The name must not contain spaces") })
        {
            Type("/file/save/gui/name", name);
            Bt("/file/save", "gui/ok");
            Assert.Equal(prompt, Prompt);
            Assert.True(On("/file/save/gui"));
        }
        // Refused names leave neither a list entry nor a file in the makeup folder.
        Assert.Empty(Listed);
        Assert.Empty(Directory.GetFiles(Path.Combine(Dir, "makeup")));
        Type("/file/save/gui/name", "abcdefghijkl");
        Bt("/file/save", "gui/ok");
        Assert.True(File.Exists(MakeupFile("abcdefghijkl")));
    }

    [Fact]
    public void FileFolder_LoadsDeletesAndImports()
    {
        Open();
        // Slider 0.8 gives face value 0.6 and slider 0.1 gives -0.8, so both saves hold 0.6 and
        // the page then shows -0.8.
        Slide(3, 0.8f);
        Save("a");
        Save("b");
        Slide(3, 0.1f);
        Pop("list");
        Assert.Equal(new[] { "a", "b" }, Rows);
        Bt("/file/folder", "gui/root/a/load");
        // The load button only asks; the value stays -0.8 until ok, after which file a's 0.6 is
        // back and the makeup page returns.
        Assert.Equal("Load the file  a", Get<UILabel>("/dialog/gui/content").text);
        Assert.Equal(-0.8f, Face(3), 4);
        Bt("/dialog", "gui/ok");
        Assert.Equal("Makeup loaded", Prompt);
        Assert.Equal(0.6f, Face(3), 4);
        Assert.True(On("/makeup_page/gui") && !On("/file/folder/gui"));

        Pop("list");
        Bt("/file/folder", "gui/root/b/delete");
        // Delete also asks first; cancel keeps file b, while ok removes the file, its row and its
        // FileManager entry.
        Assert.Equal("Delete the file  b", Get<UILabel>("/dialog/gui/content").text);
        Bt("/dialog", "gui/cancel");
        Assert.True(File.Exists(MakeupFile("b")));
        Bt("/file/folder", "gui/root/b/delete");
        Bt("/dialog", "gui/ok");
        Assert.False(File.Exists(MakeupFile("b")));
        Assert.Equal(new[] { "a" }, Rows);
        Assert.Equal(new[] { "a" }, Listed);

        // Share copies the code of the loaded look (face value 0.6). Slider 0.5 then sets the
        // value to 0, so the import can be seen to restore 0.6.
        Page("bt_share");
        string code = GUIUtility.systemCopyBuffer;
        Slide(3, 0.5f);
        Pop("list");
        // Both import steps send the same "import" message; only the sender differs, the import
        // button or the box's ok.
        Send("/file/folder", "import", "/file/folder/gui/bt_import");
        Type("/file/folder/import/text", code);
        Send("/file/folder", "import", "/file/folder/import/ok");
        Assert.Equal(0.6f, Face(3), 4);
    }

    [Fact]
    public void FileManager_ListFileKeptAndRewritten()
    {
        // Open is called between steps so the names are read again after each change. After the
        // last delete the list file is removed rather than left empty, and the next Open lists
        // nothing.
        Open();
        foreach (string n in new[] { "a", "b", "c" }) Save(n);
        Open();
        Assert.Equal(new[] { "a", "b", "c" }, Listed);
        FileManager._instance.deleteFileList(eFileType.MAKEUP, "b");
        Open();
        Assert.Equal(new[] { "a", "c" }, Listed);
        FileManager._instance.deleteFileList(eFileType.MAKEUP, "a");
        FileManager._instance.deleteFileList(eFileType.MAKEUP, "c");
        Assert.False(File.Exists(ListFile));
        Open();
        Assert.Empty(Listed);
    }

    [Fact]
    public void FileFolder_DragAreaFrom12Files()
    {
        Open();
        // addFileList adds names without writing makeup files. Eleven rows leave the drag area
        // hidden; a twelfth shows it.
        for (int i = 1; i <= 11; i++) FileManager._instance.addFileList(eFileType.MAKEUP, "f" + i);
        Pop("list");
        Assert.Equal(11, Rows.Length);
        Assert.False(Find("/file/folder/gui/drag").activeSelf);
        // The folder is closed before the twelfth name so that opening it again builds the rows
        // anew.
        Bt("/file/folder", "gui/close");
        FileManager._instance.addFileList(eFileType.MAKEUP, "f12");
        Pop("list");
        Assert.Equal(12, Rows.Length);
        Assert.True(Find("/file/folder/gui/drag").activeSelf);
    }
}
