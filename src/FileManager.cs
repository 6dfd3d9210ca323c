/*
 * Keeps three in-memory name sets, one per file type, mirrored to a file_list index under
 * persistentDataPath/makeup, sing or pose. Awake loads all three. addFileList and deleteFileList
 * change a set, and updateFileList then rewrites that index in full. Makeup and pose entries are
 * single files, while sing entries are folders holding Sound, Param and act data. m_fileOpened
 * names the file last loaded or saved, and the sing save methods use it to decide whether to write
 * at once or ask for a name through m_save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class FileManager : MonoBehaviour {
    public static FileManager _instance = null;
    public save_file m_save;
    public FileFolder m_folder;
    public string m_fileOpened= string.Empty;
    /// <summary>
    /// The dictionaries are used as sets: the key is the file name and the 'a' value is never read.
    /// </summary>
    public Dictionary<string, char> m_SingFileList = new Dictionary<string, char>();
    public Dictionary<string, char> m_MakeupFileList = new Dictionary<string, char>();
    public Dictionary<string, char> m_PoseFileList = new Dictionary<string, char>();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        getFileList("makeup", m_MakeupFileList);
        getFileList("sing", m_SingFileList);
        getFileList("pose", m_PoseFileList);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            Destroy(gameObject);
            _instance = null;
        }
    }
    // Use this for initialization
    void Start () {
	}
    
	/// <summary>
	/// Returns the live dictionary for the type; any other type gives null.
	/// </summary>
	Dictionary<string, char> getDictionary(eFileType type)
    {
        if (type == eFileType.MAKEUP)
        {
            return m_MakeupFileList;
        }
        else if (type == eFileType.SING)
        {
            return m_SingFileList;
        }
        else if (type == eFileType.POSE)
        {
            return m_PoseFileList;
        }
        return null;
    }
    /// <summary>
    /// Clearing first makes a reload replace the set rather than add to it. A missing folder is
    /// created and the set stays empty.
    /// </summary>
    void getFileList(string type,Dictionary<string,char> dic)
    {
        dic.Clear();
        if (!Directory.Exists(Application.persistentDataPath + "/" + type))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/" + type);
            return;
        }

        string path = Application.persistentDataPath +"/"+ type + "/" + "file_list";
        if (!File.Exists(path))
        {
            return;
        }
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
        BinaryReader br = new BinaryReader(fs);

        if (fs.Length == 0)
        {
            fs.Close();
            return;
        }

        // The index is a run of BinaryWriter length-prefixed strings. Reading stops when
        // ReadString throws at the end of the stream, which is the loop's only exit.
        try
        {
            while (true)
            {
                dic.Add(br.ReadString(),'a');
            }
        }
        catch (Exception)
        {
            fs.Close();
        }
        fs.Close();
    }

    /// <summary>
    /// Rewrites the index from scratch: the old file is deleted and, if names remain, every key is
    /// written again. An empty set leaves no index file, which getFileList reads as empty, for
    /// example after the last pose is deleted.
    /// </summary>
    void updateFileList(eFileType type)
    {
        string filename = string.Empty;
        Dictionary<string, char> dic = getDictionary(type);
        if (type == eFileType.MAKEUP)
        {
            filename = "makeup";
        }
        else if (type == eFileType.SING)
        {
            filename = "sing";
        }
        else if (type == eFileType.POSE)
        {
            filename = "pose";
        }

        string path = Application.persistentDataPath + "/"+ filename+"/"+ "file_list";

        if (File.Exists(path))
		{
            File.Delete(path);
        }

        if (dic.Count == 0)
        {
            return;
        }

        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryWriter bw = new BinaryWriter(fs);

        foreach (KeyValuePair<string, char> kvp in dic)
        {
            bw.Write(kvp.Key);
            bw.Flush();
        }

        fs.Close();
    }
    public void addFileList(eFileType type,string newFile)
    {
        Dictionary<string, char> dic = getDictionary(type);
        // A name that is already listed is ignored, and the index is not rewritten.
        if (dic.ContainsKey(newFile))
        {
            return;
        }
        dic.Add(newFile, 'a');
        updateFileList(type);
    }

    public void deleteFileList(eFileType type,string fileName)
    {
        Dictionary<string, char> dic = getDictionary(type);
        // Only listed names are acted on. The data is removed before the index is rewritten.
        if (dic.ContainsKey(fileName))
        {
            
            dic.Remove(fileName);
            if (type == eFileType.MAKEUP)
            {
                deleteMakeupFile(fileName);
            }
            else if (type == eFileType.SING)
            {
                deleteSingFile(fileName);
            }
            else if (type == eFileType.POSE)
            {
                deletePoseFile(fileName);
            }
            updateFileList(type);
        }
    }

    /// <summary>
    /// With no opened file, the naming dialog takes the target and restores it when it closes.
    /// Otherwise the opened song folder is written over and the target is shown at once.
    /// </summary>
    public void exitAndSaveSingFile(GameObject target = null)
    {

        if (m_fileOpened == string.Empty)
        {
            m_save.openSingDialog(target);
        }
        else
        {
            string path = Application.persistentDataPath + "/sing/" + m_fileOpened;
            m_save.writeSingData(path);
            if (target != null)
            {
                target.SetActive(true);
            }
        }
    }
    public void saveSingFile(GameObject target = null)
    {

        // Also asks for a name when the name field is empty, even if a file is marked as opened.
        if (m_fileOpened == string.Empty || m_save.m_fileName.value==string.Empty)
        {
            m_save.openSingDialog(target);
        }
        else
        {
            string path = Application.persistentDataPath + "/sing/" + m_fileOpened;
            m_save.writeSingData(path);
        }
    }
    /// <summary>
    /// Sing entries are folders, so the whole tree is removed.
    /// </summary>
    void deleteSingFile(string fileName)
    {
        string dataPath = Application.persistentDataPath + "/sing/" + fileName;
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
    public void loadSingFile(string fileName)
    {
        // The film is cleared before loading. The paths match the layout that
        // save_file.writeSingData creates.
        FilmManager._instance.clearFilm();
        FilmSoundPart._instance.loadSound(Application.persistentDataPath + "/sing/" + fileName + "/Sound");
        FilmActPart._instance.loadAct(Application.persistentDataPath + "/sing/" + fileName);
        FilmManager._instance.loadFilmParam(Application.persistentDataPath + "/sing/" + fileName + "/Param");

        // Marking the song as opened and filling the name field lets later saves write back into
        // this folder.
        m_fileOpened = fileName;
        m_save.m_fileName.value = fileName;
    }

    void deleteMakeupFile(string fileName)
    {
        string path = Application.persistentDataPath + "/makeup/" + fileName;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
    void deletePoseFile(string fileName)
    {
        string path = Application.persistentDataPath + "/pose/" + fileName;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
	
}
