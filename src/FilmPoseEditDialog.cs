/*
 * Pop-up that places a pose on the timeline, either as a new pose from an item or by moving an
 * existing pose. Opening it centres a slider on a base time: the playhead for inserts, or the
 * pose's own time for edits. The slider shifts that time by up to five seconds either way, and ok
 * hands the clamped time to FilmActPart.insertPose. The widget that opened the dialog is hidden
 * while it is up and shown again on cancel.
 */
using UnityEngine;

/// <summary>
/// 成为过去时
/// 动作编辑框
/// 是动作插入编辑的弹出框
/// </summary>
public class FilmPoseEditDialog : MonoBehaviour
{
    public static FilmPoseEditDialog _instance = null;
    //标签
    public UILabel m_name;
    //time
    public UILabel m_time;
    private float m_insertTime;
    //背景图
    public UITexture m_texturex;
    //滑块
    public UISlider m_slider;

    private s_t_item m_item;
    private bool isEditMode;
    private int m_iEditModeIndex;

    public GameObject m_gui;
    public GameObject m_callTarget;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    private void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }
    private void click(GameObject obj)
    {
        if (obj.transform.name == "ok")
        {
            bool isSpecial = false;
            float time;
            // The slider range 0 to 1 maps to -5 to +5 s around the base time, so a base of 8 and
            // a slider value of 0.2 give 5.
            time = m_insertTime + ((m_slider.value - 0.5f) * 10);
            // Tested before clamping: a time before the playhead makes insertPose jump playback to
            // the new pose.
            if (FilmManager._instance.m_playTime > time)
            {
                isSpecial = true;
            }

            // Keeps the time between 0 and the recorded length.
            if (time < 0)
            {
                time = 0;
            }
            else if (time > FilmSoundPart._instance.m_record_time)
            {
                time = FilmSoundPart._instance.m_record_time;
            }
            if (isEditMode)
            {
                //编辑模式 需要删除原来的动作
                // Editing is remove and re-insert, so the pose ends up sorted by its new time and
                // its index may change.
                sVideoAction act = FilmActPart._instance.m_listPose[m_iEditModeIndex];
                act.time = time;
                FilmActPart._instance.m_listPose.RemoveAt(m_iEditModeIndex);
                //插入动作
                FilmActPart._instance.insertPose(act.actionID, time, isSpecial);
                //插入动作后播放动画

                s_message message1 = new s_message();
                message1.m_type = "insert_edit_pose";
                cmessage_center._instance.add_message(message1);
            }
            else
            {
                //插入动作后播放动画
                s_message message1 = new s_message();
                message1.m_type = "insert_edit_pose";
                cmessage_center._instance.add_message(message1);

                FilmActPart._instance.insertPose(m_item.id, time, isSpecial);
            }

            // Ok also closes the pose page, which resumes playback and restores that page's own
            // caller.
            FilmPosePart._instance.closePoseGUI();
        }
        else if (obj.transform.name == "no")
        {
            if (m_callTarget != null)
            {
                m_callTarget.SetActive(true);
            }
        }
        // Reset after either button; isEditMode only becomes true through openPoseEditDialog, so
        // the next insert opens in insert mode.
        m_callTarget = null;
        m_gui.SetActive(false);
        m_item = null;
        isEditMode = false;
    }

    public void changeValue()
    {
        float time = m_insertTime + ((m_slider.value - 0.5f) * 10);

        if (time < 0)
        {
            time = 0;
        }
        else if (time > FilmSoundPart._instance.m_record_time)
        {
            time = FilmSoundPart._instance.m_record_time;
        }

        int md = (int)(time / 60.0f);
        int ms = (int)time % 60;
        int mms = (int)((time - (int)time) * 100);
        m_time.text = (md).ToString().PadLeft(2, '0') + ":" + (ms).ToString().PadLeft(2, '0') + ":" + (mms).ToString().PadLeft(2, '0');
    }
    public void openPoseInsertDialog(int itemID, GameObject target = null)
    {
        m_item = game_data._instance.get_t_item(itemID);
        // An unknown item ID leaves the dialog closed and its state untouched.
        if (m_item == null)
        {
            return;
        }
        m_gui.SetActive(true);
        m_texturex.mainTexture = Resources.Load("ui/icon/" + m_item.icon) as Texture;
        m_name.text = m_item.name;
        m_slider.value = 0.5f;
        m_insertTime = FilmManager._instance.m_playTime;
        updateTimeUIText();
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
    }

    public void openPoseEditDialog(int itemID, int poseIndex, GameObject target = null)
    {
        m_item = game_data._instance.get_t_item(itemID);
        if (m_item == null)
        {
            return;
        }
        m_gui.SetActive(true);
        m_texturex.mainTexture = Resources.Load("ui/icon/" + m_item.icon) as Texture;
        m_name.text = m_item.name;
        m_slider.value = 0.5f;
        isEditMode = true;
        m_iEditModeIndex = poseIndex;
        // poseIndex must be a valid index into m_listPose, and the base time is that pose's
        // current time.
        m_insertTime = FilmActPart._instance.m_listPose[m_iEditModeIndex].time;
        updateTimeUIText();

        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
    }

    private void updateTimeUIText()
    {
        // Shows the base time, which matches the slider's middle position.
        int md = (int)(m_insertTime / 60.0f);
        int ms = (int)m_insertTime % 60;
        int mms = (int)((m_insertTime - (int)m_insertTime) * 100);
        m_time.text = (md).ToString().PadLeft(2, '0') + ":" + (ms).ToString().PadLeft(2, '0') + ":" + (mms).ToString().PadLeft(2, '0');
    }
}
