/*
 * Lists the saved makeup, sing or pose entries held by FileManager as rows under m_root, and lets
 * the user load, delete or import them. openFileFolder records the list type, can hide a calling
 * screen in m_callTarget, sets the title and rebuilds the rows. init works out the row positions
 * and whether the drag area is needed, and show_type instantiates one row per name. Row buttons
 * reach click, which opens a confirm dialog whose delegates call loadFile, deleteFile or
 * openFileFolder again by method name. closeFileFolder undoes openFileFolder and shows the saved
 * caller again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class FileFolder : MonoBehaviour {
    public static FileFolder _instance = null;
    public GameObject m_makeup_res;
    public GameObject m_sing_res;
    public GameObject m_root;
    public GameObject m_drag_view;

    int m_HmaxCount;
    eFileType m_type;
    public GameObject m_gui;
    /// <summary>
    /// Screen hidden by openFileFolder and shown again by closeFileFolder; null when the folder was
    /// opened without one.
    /// </summary>
    GameObject m_callTarget;
    public GameObject m_btImput;//import　按钮
    public GameObject m_import_gui;
    public UIInput m_importText;
    /// <summary>
    /// Local row positions, one per file plus one spare slot, filled by init and indexed in order
    /// by show_type.
    /// </summary>
    List<Vector3> m_pos = new List<Vector3>();
    public float m_offsetX = 70;
    /// <summary>
    /// Only the first instance becomes _instance; later ones are not reachable through it.
    /// </summary>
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
    void Start()
    {
        // The panel's clip rect spans the phone view width and a fixed height of 892.8, centred
        // vertically on the panel origin.
        float w = sys._instance.m_phoneViewWid;
        float h =892.8f;
        m_root.GetComponent<UIPanel>().SetRect(0, h*-0.5f,w, h);
    }
    /// <summary>
    /// Returns FileManager's live dictionary for the current type, so deletions made there show on
    /// the next rebuild. Any other type gives null, and init and show_type then stop early.
    /// </summary>
    Dictionary<string, char> getFileList()
    {
        Dictionary<string, char> list = null;
        if (m_type == eFileType.MAKEUP)
        {
            list = FileManager._instance.m_MakeupFileList;
        }
        else if (m_type == eFileType.SING)
        {
            list = FileManager._instance.m_SingFileList;
        }
        else if (m_type == eFileType.POSE)
        {
            list = FileManager._instance.m_PoseFileList;
        }
        return list;
    }

    void init()
    {
        Dictionary<string, char> list = getFileList();
        if (list == null)
        {
            return;
        }
        m_pos.Clear();
        // Count+1 slots that step down 70 units each, starting at -70. For example, three files
        // give y = -70, -140, -210 and -280.
        for (int i = 0; i < list.Count+1; i++)
        {
            m_pos.Add(new Vector3(0, -1 * (70 * (i + 1)), 0));
        }

        float w = sys._instance.m_phoneViewWid;
        float h =892.8f;
        // The root moves left by half the width while clipOffset moves right by the same amount,
        // so the clip area keeps its place and the rows shift left.
        m_root.transform.localPosition = new Vector3(w*-0.5f, 0, 0);
        m_root.GetComponent<UIPanel>().clipOffset = new Vector2(w*0.5f, 0);
       
        // The drag area is shown only when the rows exceed the 892.8 height. With 12 files, 13*70
        // = 910 and the area is shown; with 11 files, 840 is below the height and it is not.
        if (((list.Count + 1)*70) > h)
        {
            m_drag_view.SetActive(true);
            m_drag_view.transform.localPosition = new Vector3(122 -w/2, m_root.transform.localPosition.y, 0);
            int wid =(int)w ;
            int hei =720;
            m_drag_view.GetComponent<UISprite>().width = wid;
            m_drag_view.GetComponent<UISprite>().height = hei;
            m_drag_view.GetComponent<BoxCollider>().size = new Vector2(wid, hei);
            // The collider centre at (w/2, -360) makes the 720-high box reach right and down from
            // the drag view's origin.
            m_drag_view.GetComponent<BoxCollider>().center = new Vector2(wid / 2, hei / -2);
        }
        else
        {
            m_drag_view.SetActive(false);
        }
    }
    /// <summary>
    /// Handles the import panel's buttons by GameObject name. bt_import swaps the folder for an
    /// empty input, ok passes the typed text to MakeupPage.loadMakeupData and closes the folder,
    /// and close returns to the list.
    /// </summary>
    public void import(GameObject obj)
    {
        if (obj.name == "bt_import")
        {
            m_gui.SetActive(false);
            m_import_gui.SetActive(true);
            m_importText.value = string.Empty;
        }
        else if (obj.name == "ok")
        {
            MakeupPage._instance.loadMakeupData(m_importText.value);
            m_import_gui.SetActive(false);
            closeFileFolder();
        }
        else if (obj.name == "close")
        {
            m_import_gui.SetActive(false);
            m_gui.SetActive(true);
        }
    }
    void show_type()
    {
        // init runs first so that m_pos has a slot for every name before rows are placed.
        init();
        Dictionary<string, char> list = getFileList();
        
        if (list == null)
        {
            return;
        }

        // remove_child is called on m_root before new rows are added under it.
        sys._instance.remove_child(m_root);
        int i = 0;
        foreach (KeyValuePair<string, char> kvp in list)
        {
            GameObject temp = GameObject.Instantiate(m_sing_res);
            
            // Each row is named after its file so that click can read the file name back from the
            // button's parent.
            temp.transform.name = kvp.Key;
            temp.transform.parent = m_root.transform;
            temp.transform.localPosition = m_pos[i];
            temp.transform.localScale = new Vector3(1, 1, 1);
            temp.transform.localEulerAngles = new Vector3(0, 0, 0);
            temp.SetActive(true);
            temp.transform.Find("name").GetComponent<UILabel>().text = kvp.Key;
            i++;
        }
        
        
        
    }
    /// <summary>
    /// Runs as the confirm dialog's ok delegate. Clearing m_fileOpened when that file is deleted
    /// makes the next sing save ask for a new name instead of writing to the removed folder.
    /// </summary>
    void deleteFile(string fileName)
    {
        if (fileName == FileManager._instance.m_fileOpened)
        {
            FileManager._instance.m_fileOpened = string.Empty;
        }
        FileManager._instance.deleteFileList(m_type,fileName);
        // Reopens with no target so the screen saved in m_callTarget stays hidden and the list is
        // rebuilt.
        openFileFolder(m_type,null);
    }

    string readMakeupData(string fileName)
    {
        // Reads the single length-prefixed string that save_file.writeMakeupData writes with
        // BinaryWriter. Because of OpenOrCreate, a missing file is created empty and takes the
        // empty branch.
        string path = Application.persistentDataPath + "/makeup/" + fileName;

        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryReader br = new BinaryReader(fs);

        string ret = string.Empty;
        if (fs.Length == 0)
        {
            fs.Close();
            // An empty file reopens the makeup list and yields an empty string, which loadFile
            // still passes on to MakeupPage.
            openFileFolder(eFileType.MAKEUP, null);
            return string.Empty;
        }

        // If the read fails, ret stays empty.
        try
        {
            ret = br.ReadString();
        }
        catch (Exception)
        {
            fs.Close();
        }
        fs.Close();

        return ret;
    }
    string readPoseData(string fileName)
    {
        // Same layout and empty-file handling as readMakeupData, for files that
        // save_file.writePoseData writes under the pose folder.
        string path = Application.persistentDataPath + "/pose/" + fileName;

        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryReader br = new BinaryReader(fs);

        string ret = string.Empty;
        if (fs.Length == 0)
        {
            fs.Close();
            openFileFolder(eFileType.POSE, null);
            return string.Empty;
        }

        try
        {
            ret = br.ReadString();
        }
        catch (Exception)
        {
            fs.Close();
        }
        fs.Close();

        return ret;
    }

    /// <summary>
    /// Makeup and pose first close the folder, which restores the caller, and then read the file
    /// and hand the text on. Sing shows SingPage's GUI directly and loads the song folder through
    /// FileManager, which also marks it as opened.
    /// </summary>
    void loadFile(string fileName)
    {
	    if(m_type == eFileType.MAKEUP)
        {
            closeFileFolder();
            string data =  readMakeupData(fileName);
            MakeupPage._instance.loadMakeupData(data);
        }
        else if (m_type == eFileType.SING)
        {
            SingPage._instance.m_gui.SetActive(true);
            SingPage._instance.showBtPlay();
            FileManager._instance.loadSingFile(fileName);
        }
        else if (m_type == eFileType.POSE)
        {
            closeFileFolder();
            string data = readPoseData(fileName);
            PoseManager._instance.importPoseData(data);
        }
    }
    void click(GameObject obj)
    {
        if (obj.transform.name == "close")
        {
            closeFileFolder();
        }
        else if (obj.name == "delete")
        {
            // The row's parent name is the file name, and the delegate passes it to deleteFile
            // when the user confirms.
            EventDelegate ok = new EventDelegate();
            ok.target = this;
            ok.methodName = "deleteFile";
            ok.parameters[0].value = obj.transform.parent.name;

            // Cancelling reopens the folder with the same type and caller, so the list comes back
            // while the caller stays hidden.
            EventDelegate quit = new EventDelegate();
            quit.target = this;
            quit.methodName = "openFileFolder";
            quit.parameters[0].value = m_type;
            quit.parameters[1].value = m_callTarget;


            string leftStr = game_data._instance.get_t_language("button_know04");
            string content = game_data._instance.get_t_language("label_random_tips102") + "  " + obj.transform.parent.name;
            string okStr = game_data._instance.get_t_language("button_confirm1004");
            string quitStr = game_data._instance.get_t_language("button_confirm09");


            select_dialog_box._instance.openSelectDialogBox(leftStr,content,okStr,quitStr, ok, quit);
            // The folder GUI is hidden while the dialog is up; each delegate brings a screen back.
            m_gui.SetActive(false);
        }
        else if (obj.name == "load")
        {
            EventDelegate ok = new EventDelegate();
            ok.target = this;
            ok.methodName = "loadFile";
            // Confirming calls loadFile with this row's file name.
            ok.parameters[0].value = obj.transform.parent.name;


            EventDelegate quit = new EventDelegate();
            quit.target = this;
            quit.methodName = "openFileFolder";
            quit.parameters[0].value = m_type;
            quit.parameters[1].value = m_callTarget;

            string leftStr = game_data._instance.get_t_language("button_know04");
            string content = game_data._instance.get_t_language("button_confirm1022") + "  " + obj.transform.parent.name;
            string okStr = game_data._instance.get_t_language("button_confirm1002");
            string quitStr = game_data._instance.get_t_language("button_confirm09");

            select_dialog_box._instance.openSelectDialogBox(leftStr,content,okStr,quitStr, ok, quit);
            m_gui.SetActive(false);
        }
        else if (obj.name == "share")
        {
        }
        // Every click posts a Click_Any_Button message, whichever button it came from.
        s_message ms = new s_message();
        ms.m_type = "Click_Any_Button";
        cmessage_center._instance.add_message(ms);
    }
    /// <summary>
    /// Shows and forgets the saved caller, hides the folder and calls remove_child on m_root.
    /// </summary>
    void closeFileFolder()
    {
        if (m_callTarget != null)
        {
            m_callTarget.SetActive(true);
            m_callTarget = null;
        }
        m_gui.SetActive(false);
        sys._instance.remove_child(m_root);
    }
    public void openFileFolder(eFileType type, GameObject target = null)
    {
        // A null target leaves m_callTarget as it was, so the reopen in deleteFile keeps the
        // caller to restore later.
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
        m_gui.SetActive(true);
        // m_type is set before setFolderTheme and show_type because both of them read it.
        m_type = type;
        setFolderTheme();
        show_type();
    }
    /// <summary>
    /// Any type other than the three leaves the title empty.
    /// </summary>
    void setFolderTheme()
    {
        string titleName = string.Empty;
        if (m_type == eFileType.MAKEUP)
        {
            titleName = game_data._instance.get_t_language("data_name1");
        }
        else if (m_type == eFileType.SING)
        {
            titleName = game_data._instance.get_t_language("data_name2");
        }
        else if (m_type == eFileType.POSE)
        {
            titleName = game_data._instance.get_t_language("data_name3");
        }
        m_gui.transform.Find("theme/Label").GetComponent<UILabel>().text = titleName;
    }
    
}
