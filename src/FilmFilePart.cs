/*
 * Loads a finished film file from the app's persistent data folder: the recorded length, the pose
 * list and a trailing block of doubles, in that order. The record time and the poses are applied
 * to FilmSoundPart and FilmActPart only after the whole read succeeds. A missing file shows a
 * prompt, and an empty file just returns false.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
/// <summary>
/// 成为过去时
/// 录音文件
/// </summary>
public class FilmFilePart : MonoBehaviour
{
    /// <summary>
    /// 加载成片文件
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public bool loadData(string fileName)
    {
        bool result = false;
        string path = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(path))
        {
            sys._instance.prompt_dialog_box(fileName + game_data._instance.get_t_language("button_confirm1015"));
            return result;
        }
        if (File.Exists(path))
        {
            FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            BinaryReader br = new BinaryReader(fs);
            if (fs.Length == 0)
            {
                fs.Close();
                return result;
            }

            try
            {
                // Layout: a double record time, an Int32 pose count, then for each pose an Int32
                // action ID and a double time, then an Int32 length followed by that many doubles.
                float record_time = (float)br.ReadDouble();
                int act_count = br.ReadInt32();
                List<sVideoAction> listPose = new List<sVideoAction>();
                for (int i = 0; i < act_count; i++)
                {
                    sVideoAction action = new sVideoAction();
                    action.actionID = br.ReadInt32();
                    action.time = (float)br.ReadDouble();
                    listPose.Add(action);
                }

                int len = br.ReadInt32();
                if (len != 0)
                {
                    float[] probability = new float[len];
                    for (int i = 0; i < len; i++)
                    {
                        probability[i] = (float)br.ReadDouble();
                    }
                }

                // Set only once the whole file has been read, so a broken file changes nothing.
                FilmSoundPart._instance.m_record_time = record_time;
                // This is the progress bar fill per second: a 20 s recording gives 0.05, so 10 s
                // of playback fills half the bar.
                FilmManager._instance.m_progressScale = 1.0f / record_time;
                FilmActPart._instance.m_listPose.Clear();
                FilmActPart._instance.m_listPose.AddRange(listPose);
                result = true;
                fs.Close();
            }
            catch (System.Exception)
            {
                result = false;
                //不需要提示
                fs.Close();
            }

            fs.Close();
        }

        return result;
    }
}
