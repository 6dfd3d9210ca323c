/*
 * Runs the naming dialog used to save makeup, sing and pose data. An open*Dialog call hides an
 * optional caller, clears the name field and records the type. The ok button checks the name, and
 * the matching save*Data then either writes at once or, when the target already exists, opens a
 * confirm dialog whose ok delegate calls the write method with the path. Each write method stores
 * the data, adds the name to FileManager's list and marks it as opened. closeDialog shows the
 * caller again and resets the type to NULL.
 */
using UnityEngine;
using System;
using System.IO;

public class save_file : MonoBehaviour {
    public static save_file _instance = null;
    public GameObject m_common_root;
    public UIInput m_fileName;
    public GameObject m_gui;
    /// <summary>
    /// Screen hidden while the dialog is open and shown again by closeDialog.
    /// </summary>
    GameObject m_callTarget;
    /// <summary>
    /// Chooses which save runs on ok. After closeDialog it is NULL, and ok then saves nothing.
    /// </summary>
    eFileType m_type;
    string m_curFileName = string.Empty;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            Destroy(gameObject);
            _instance = null;
        }
    }
    void closeGUI()
    {
        closeDialog();
    }
    /// <summary>
    /// The name checks run in order: empty, longer than 12 characters, then containing a space. A
    /// 13-character name is refused and a 12-character one accepted. Each failure shows a prompt
    /// and leaves the dialog open.
    /// </summary>
    void click(GameObject obj)
    {
        if (obj.name == "close")
        {
            closeGUI();
        }
        else if (obj.name == "ok")
        {
            if (m_fileName.value == string.Empty)
            {
                sys._instance.prompt_dialog_box(game_data._instance.get_t_language("pay_list3"));
            }
            else
            {
                if (m_fileName.value.Length > 12)
                {
                    sys._instance.prompt_dialog_box("文件名过长");
                }
                else
                {
                    if (m_fileName.value.Contains(" "))
                    {
                        sys._instance.prompt_dialog_box(game_data._instance.get_t_language("button_confirm1010"));
                    }
                    else
                    {
                        if (m_type == eFileType.MAKEUP)
                        {
                            saveMakeupData();
                        }
                        else if (m_type == eFileType.SING)
                        {
                            saveSingData();
                        }
                        else if (m_type == eFileType.POSE)
                        {
                            savePoseData();
                        }
                        // The dialog closes right after the save call, even when an overwrite
                        // confirm is now showing. That confirm's delegates carry the path and
                        // m_fileName keeps its text, so they still work after m_type is reset.
                        closeGUI();
                    }
                }
            }
        }
    }
    void closeDialog()
    {
        if (m_callTarget != null)
        {
            m_callTarget.SetActive(true);
            m_callTarget = null;
        }
        m_gui.SetActive(false);
        m_type = eFileType.NULL;
    }
    /// <summary>
    /// FileManager also calls this when a sing save has no name yet.
    /// </summary>
    public void openSingDialog(GameObject target = null)
    {
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
        m_gui.SetActive(true);
        m_fileName.value = string.Empty;
        m_type = eFileType.SING;
    }

    /// <summary>
    /// A sing entry is a folder. An existing folder triggers an overwrite confirm, and cancelling
    /// it calls closeDialog.
    /// </summary>
    void saveSingData()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/sing"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/sing");
        }
        string path = Application.persistentDataPath + "/sing/" + m_fileName.value;

        if (Directory.Exists(path))
        {
            EventDelegate ok = new EventDelegate();
            ok.target = this;
            ok.methodName = "writeSingData";
            ok.parameters[0].value = path;

            EventDelegate quit = new EventDelegate();
            quit.target = this;
            quit.methodName = "closeDialog";


            string leftStr = game_data._instance.get_t_language("button_know04");
            string text1 = game_data._instance.get_t_language("button_confirm1020");
            string text2 = game_data._instance.get_t_language("button_confirm1021");
            string text3 = game_data._instance.get_t_language("button_confirm09");

            select_dialog_box._instance.openSelectDialogBox(leftStr, m_fileName.value + text1, text2, text3, ok, quit);
        }
        else
        {
            writeSingData(path);
        }
    }
    /// <summary>
    /// Public because the confirm delegate and FileManager call it with a full path. The name
    /// recorded in the list comes from the name field, not from the path.
    /// </summary>
    public void writeSingData(string path)
    {

        if (Directory.Exists(path))
        {
            // An existing song folder is cleared and its sound rewritten unless it is the file
            // marked as opened; saving over the opened song keeps its sound and rewrites only the
            // params and act.
            if (Path.GetFileName(path) != FileManager._instance.m_fileOpened)
            {
                Directory.Delete(path, true);  
                Directory.CreateDirectory(path);
                FilmSoundPart._instance.writeData(path + "/Sound");
            }
        }
        else
        {
            Directory.CreateDirectory(path);
            FilmSoundPart._instance.writeData(path + "/Sound");
        }

        // Param and act data are written on every save, once the folder exists.
        FilmManager._instance.writeFilmParam(path + "/Param");
       FilmActPart._instance.saveAct(path);

        // addFileList ignores duplicate names, so writing over a song leaves one entry.
        FileManager._instance.addFileList(eFileType.SING, m_fileName.value);
        sys._instance.prompt_dialog_box(game_data._instance.get_t_language("button_confirm1011"));

        // Set last so that later saveSingFile calls write straight into this folder.
        FileManager._instance.m_fileOpened = m_fileName.value;
    }

    public void openMakeupDialog(GameObject target = null)
    {
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
        m_gui.SetActive(true);
        m_fileName.value = string.Empty;
        m_type = eFileType.MAKEUP;
    }
    /// <summary>
    /// Writes the page's makeup text as one length-prefixed string, the form that
    /// FileFolder.readMakeupData reads back. The old file is deleted first.
    /// </summary>
    void writeMakeupData(string path)
    {

        if (File.Exists(path))
        {
            File.Delete(path);
        }
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
        BinaryWriter bw = new BinaryWriter(fs);
        string data = MakeupPage._instance.getMakeupData();
        bw.Write(data);
        fs.Close();

        sys._instance.prompt_dialog_box(game_data._instance.get_t_language("button_confirm1011"));

        FileManager._instance.addFileList(eFileType.MAKEUP, m_fileName.text);
        FileManager._instance.m_fileOpened = m_fileName.value;
    }
    /// <summary>
    /// Creates the makeup folder if needed, then asks before replacing an existing file with the
    /// same name.
    /// </summary>
    void saveMakeupData()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/makeup"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/makeup");
        }
        string path = Application.persistentDataPath + "/makeup/" + m_fileName.text;

        if (File.Exists(path))
        {
            EventDelegate ok = new EventDelegate();
            ok.target = this;
            ok.methodName = "writeMakeupData";
            ok.parameters[0].value = path;

            EventDelegate quit = new EventDelegate();
            quit.target = this;
            quit.methodName = "closeDialog";

            string leftStr = game_data._instance.get_t_language("button_know04");
            string text1 = game_data._instance.get_t_language("button_confirm1020");
            string text2 = game_data._instance.get_t_language("button_confirm1021");
            string text3 = game_data._instance.get_t_language("button_confirm09");

            select_dialog_box._instance.openSelectDialogBox(leftStr, m_fileName.text + text1,text2,text3, ok, quit);
        }
        else
        {
            writeMakeupData(path);
        }
    }
    public void openPoseDialog(GameObject target = null)
    {
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
        m_gui.SetActive(true);
        m_fileName.value = string.Empty;
        m_type = eFileType.POSE;
    }
    /// <summary>
    /// Same single-string layout as writeMakeupData, using PoseManager's data;
    /// FileFolder.readPoseData reads it back.
    /// </summary>
    void writePoseData(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
        BinaryWriter bw = new BinaryWriter(fs);
        string data = PoseManager._instance.getPoseData();
        bw.Write(data);
        fs.Close();

        sys._instance.prompt_dialog_box(game_data._instance.get_t_language("button_confirm1011"));
        FileManager._instance.addFileList(eFileType.POSE, m_fileName.value);
        FileManager._instance.m_fileOpened = m_fileName.value;
    }
    /// <summary>
    /// Mirrors saveMakeupData for the pose folder, including the overwrite confirm whose cancel
    /// calls closeDialog.
    /// </summary>
    void savePoseData()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/pose"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/pose");
        }
        string path = Application.persistentDataPath + "/pose/" + m_fileName.value;

        if (File.Exists(path))
        {
            EventDelegate ok = new EventDelegate();
            ok.target = this;
            ok.methodName = "writePoseData";
            ok.parameters[0].value = path;

            EventDelegate quit = new EventDelegate();
            quit.target = this;
            quit.methodName = "closeDialog";

            string leftStr = game_data._instance.get_t_language("button_know04");
            string text1 = game_data._instance.get_t_language("button_confirm1020");
            string text2 = game_data._instance.get_t_language("button_confirm1021");
            string text3 = game_data._instance.get_t_language("button_confirm09");

            select_dialog_box._instance.openSelectDialogBox(leftStr, m_fileName.value+text1,text2,text3,ok, quit);
        }
        else
        {
            writePoseData(path);
        }
    }
}
