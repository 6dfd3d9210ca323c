/*
 * Holds the timeline of pose actions for the character and drives five more animation channels
 * (face, head, eye, body X and body Y) alongside it. Poses are kept in m_listPose sorted by time.
 * insertPose and loadActPose fill the list, and goThrough, which FilmManager calls each playback
 * frame with the current time, fires each pose once as its time passes; m_PoseIndex tracks the
 * next pose to fire. Play, pause, continue, reset and seek calls are passed on the same way to all
 * five channel objects. saveAct and loadAct keep the pose list and each channel in separate files
 * inside one directory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FilmActPart : MonoBehaviour
{
    //动作编辑
    public ActPopUpList m_actPoplist;
    /// <summary>
    /// Index of the next pose in m_listPose that goThrough has not fired yet; insertPose and
    /// FilmManager.changePlaytime move it when the list or the playhead changes.
    /// </summary>
    public int m_PoseIndex;

    public List<sVideoAction> m_listPose = new List<sVideoAction>();
    //表情动画
    public face_mode m_actFace;
    //头姿态
    public head_mode m_actHead;
    //眼动画
    public head_mode m_actEye;
    //身姿态x值
    public body_mode_x m_actBodyX;
    //身姿态 y z值
    public body_mode_yz m_actBodyY;
    //断开再播放的动作
    private string m_aniPauseName = string.Empty;

    public static FilmActPart _instance = null;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    private void OnDestroy()
    {
        if (_instance == this)
        {
            GameObject.Destroy(this.gameObject);
            _instance = null;
        }
    }
    /// <summary>
    /// 设置动画速度
    /// </summary>
    /// <param name="speed"></param>
    public void setAnimationSpeed(uint speed)
    {
        // Only the first clip reported as playing is changed; pause passes 0 and continue passes
        // 1.
        Animation ani = director._instance.get_unit("girl01").GetComponent<Animation>();
        foreach (AnimationState animation_info in ani)
        {
            if (ani.IsPlaying(animation_info.name))
            {
                // The found name is kept in the field across calls, so when no clip is reported as
                // playing, the clip found on an earlier call gets the new speed.
                m_aniPauseName = animation_info.name;
                break;
            }
        }
        if (m_aniPauseName != string.Empty)
        {
            ani[m_aniPauseName].speed = speed;
        }
    }
    /// <summary>
    /// 动作编辑
    /// 添加一个动作
    /// </summary>
    /// <param name="res"></param>
    /// <param name="insertTime"></param>
    /// <param name="isChangeTime"></param>
    public void insertPose(int res, float insertTime, bool isChangeTime)
    {
        // Both times go through two-decimal text and back, so 3.456 becomes 3.46 and poses compare
        // at 0.01 s precision.
        float fCurTime = float.Parse(FilmManager._instance.m_playTime.ToString("f2"));
        insertTime = float.Parse(insertTime.ToString("f2"));
        // Finds the first pose strictly later than the new one, so equal times land after the
        // existing poses: times 1, 3, 5 and a new 3 give index 2.
        int index = -1;
        //检查是否 应该插在链表在某个位置
        for (int i = 0; i < m_listPose.Count; i++)
        {
            if (m_listPose[i].time > insertTime)
            {
                index = i;
                break;
            }
        }
        sVideoAction action = new sVideoAction();
        action.time = insertTime;
        action.actionID = res;
        if (index == -1)
        {
            this.m_listPose.Add(action);
        }
        else
        {
            this.m_listPose.Insert(index, action);
        }
        if (isChangeTime)
        {
            //跳转到动作时间
            FilmManager._instance.changePlaytime(insertTime);
            //因为在跳转时间做了检查,所以fCurTime就应该和inserttime一样
            //不然回不到之前的fCurTime
            fCurTime = insertTime;
        }
        index = 0;
        bool isFind = false;
        // Points m_PoseIndex at the first pose at or after the playhead so that goThrough resumes
        // from there.
        for (int i = 0; i < m_listPose.Count; i++)
        {
            if (m_listPose[i].time >= fCurTime)
            {
                isFind = true;
                m_PoseIndex = i;
                break;
            }
        }
        // No pose is at or after the playhead, so the new pose lies before it, and the index moves
        // up by one to cover the added entry.
        if (isFind == false)
        {
            m_PoseIndex++;
        }
        // A pose added before the playhead would never fire, so playback jumps back to it; with
        // isChangeTime the jump has already happened and this test is false.
        if (fCurTime > insertTime)
        {
            FilmManager._instance.changePlaytime(insertTime);
        }
    }
    /// <summary>
    /// 回复到初始默认动作
    /// </summary>
    public void recoverDefaultPose()
    {
        director._instance.girl01PlayStandby();
    }
    /// <summary>
    /// 保存动作
    /// </summary>
    /// <param name="path"></param>
    public void saveActPose(string path)
    {
        // An empty pose list leaves no file at all rather than a file with a zero count.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        if (m_listPose.Count == 0)
        {
            return;
        }
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryWriter bw = new BinaryWriter(fs);
        // Layout: an Int32 count, then for each pose an Int32 action ID and the time as a double.
        bw.Write(m_listPose.Count);
        foreach (sVideoAction action in m_listPose)
        {
            bw.Write(action.actionID);
            bw.Write((double)action.time);
            bw.Flush();
        }
        fs.Close();
    }
    /// <summary>
    /// 加载动作
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool loadActPose(string path)
    {
        bool result = true;
        // A missing path still reaches the OpenOrCreate stream, which creates an empty file; the
        // length check then returns false.
        if (!File.Exists(path))
        {
            result = false;
        }
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryReader br = new BinaryReader(fs);
        if (fs.Length == 0)
        {
            fs.Close();
            return result;
        }

        try
        {
            int act_count = br.ReadInt32();
            // The list is cleared only after the count is read, so a file that ends early leaves
            // the poses read so far in the list and returns false.
            m_listPose.Clear();
            for (int i = 0; i < act_count; i++)
            {
                sVideoAction action = new sVideoAction();
                action.actionID = br.ReadInt32();
                action.time = (float)br.ReadDouble();
                m_listPose.Add(action);
            }

        }
        catch (System.Exception)
        {
            result = false;
            //不需要提示
            fs.Close();
        }
        fs.Close();
        return result;
    }
    /// <summary>
    /// 时间轴动画动作播放
    /// </summary>
    /// <param name="fTime"></param>
    public void goThrough(float fTime)
    {

        if (m_listPose.Count > m_PoseIndex)
        {
            // The time must be strictly later than the pose time, and only one pose fires per
            // call, so two poses with the same time fire on consecutive frames.
            if (fTime > m_listPose[m_PoseIndex].time)
            {
                // The item's value_0 is a comma list, and its first two fields become the
                // play_director message strings, the same message FilmManager sends with a
                // category and a clip name.
                string[] ss = game_data._instance.get_t_item(m_listPose[m_PoseIndex].actionID).value_0.Split(',');
                //C#动作系统
                s_message message = new s_message();
                message.m_type = "play_director";
                message.m_string.Add(ss[0]);
                message.m_string.Add(ss[1]);
                cmessage_center._instance.add_message(message);
                m_PoseIndex++;
            }
        }
    }
    /// <summary>
    /// 重置动作
    /// </summary>
    public void resetAct(bool isPlay)
    {
        recoverDefaultPose();
        m_PoseIndex = 0;
        m_actBodyX.actReset(isPlay);
        m_actBodyY.actReset(isPlay);
        m_actFace.actReset(isPlay);
        m_actHead.actReset(isPlay);
        m_actEye.actReset(isPlay);
    }
    /// <summary>
    /// 播放状态下 停止动作
    /// </summary>
    public void stopActPlay()
    {
        recoverDefaultPose();
        m_actBodyX.actStop();
        m_actBodyY.actStop();
        m_actFace.actStop();
        m_actHead.actStop();
        m_actEye.actStop();
    }
    /// <summary>
    /// 播放状态下 暂停动作
    /// </summary>
    public void pauseActPlay()
    {
        setAnimationSpeed(0);
        m_actBodyX.actPause();
        m_actBodyY.actPause();
        m_actFace.actPause();
        m_actHead.actPause();
        m_actEye.actPause();
    }
    /// <summary>
    /// 播放状态下 继续播放动作
    /// </summary>
    public void continueActPlay()
    {
        setAnimationSpeed(1);
        m_actBodyX.actContinue();
        m_actBodyY.actContinue();
        m_actFace.actContinue();
        m_actHead.actContinue();
        m_actEye.actContinue();
    }

    public void gotoDesignatedTime()
    {
        m_actBodyX.changePlayTime();
        m_actBodyY.changePlayTime();
        m_actFace.changePlayTime();
        m_actHead.changePlayTime();
        m_actEye.changePlayTime();
    }
    public void initAct()
    {
        m_listPose.Clear();
        m_PoseIndex = 0;
        //重置文件加载状态
        FileManager._instance.m_fileOpened = string.Empty;
        m_actPoplist.restoreDefault();
        recoverDefaultPose();
        m_actBodyX.initActData();
        m_actBodyY.initActData();
        m_actFace.initActData();
        m_actHead.initActData();
        m_actEye.initActData();
    }
    /// <summary>
    /// 保存动作到文件
    /// </summary>
    /// <param name="path"></param>
    public void saveAct(string path)
    {
        // Each part goes to its own fixed file name under path (Pose, bodyX, bodyY, face, head and
        // eye), and loadAct reads the same names.
        saveActPose(path + "/" + "Pose");
        m_actBodyX.writeData(path + "/" + "bodyX");
        m_actBodyY.writeData(path + "/" + "bodyY");
        m_actFace.writeData(path + "/" + "face");
        m_actHead.writeData(path + "/" + "head");
        m_actEye.writeData(path + "/" + "eye");

    }/// <summary>
     /// 从加载文件
     /// </summary>
     /// <param name="path"></param>
    public void loadAct(string path)
    {
        // The channels are loaded whatever loadActPose returns for the pose file.
        loadActPose(path + "/" + "Pose");
        m_actBodyX.loadData(path + "/" + "bodyX");
        m_actBodyY.loadData(path + "/" + "bodyY");
        m_actFace.loadData(path + "/" + "face");
        m_actHead.loadData(path + "/" + "head");
        m_actEye.loadData(path + "/" + "eye");

    }



}
