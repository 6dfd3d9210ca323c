/*
 * Coordinates the recording, editing and playback modes of a film. It owns the play clock, the
 * progress bar and the time labels, and passes start, pause, resume, stop and seek on to the sound
 * part and the action part. While playing, Update advances m_playTime by frame time multiplied by
 * m_speed and feeds it to FilmActPart.goThrough. When the playhead passes the recorded length,
 * Update either ends the one-off example or restarts the loop. Voice pitch, speed and mouth size
 * are stored in PlayerPrefs by seting and read back in Start.
 */
using System.IO;
using UnityEngine;

public class FilmManager : MonoBehaviour
{

    public static FilmManager _instance = null;
    //UI根节点
    public FilmActPart m_act;
    public FilmSoundPart m_sound;
    public FilmShare m_share;
    public FilmFilePart m_file;
    /// <summary>
    /// True while an example film started by playExample is playing; Update clears it when that
    /// film ends.
    /// </summary>
    [HideInInspector]
    public bool m_bIsInVideo;
    //UI根节点
    public GameObject m_root = null;
    public GameObject m_recordMode;
    public GameObject m_editMode;
    public GameObject m_playMode;
    public GameObject m_videoMode;
    public UISprite m_progressBar;
    ulong m_startTime;


    /// <summary>
    /// Set in Start when the CourseOver key is missing from PlayerPrefs; Update writes that key
    /// after the example film finishes.
    /// </summary>
    [HideInInspector]
    public bool m_IsCourse; //是否第一次进视频场景

    public UILabel m_recordTime;
    [HideInInspector]
    public bool m_is_record;
    bool m_bIsPlay;
    
    //视频播放的当前播放时间
    [HideInInspector]
    public float m_playTime;
    
    
    /// <summary>
    /// Progress bar fill per second of recording, the inverse of the record time.
    /// </summary>
    [HideInInspector]
    public float m_progressScale;


    [HideInInspector]
    public float m_pitch = 0.995f;
    /// <summary>
    /// Multiplies frame time in Update, so a value of 2 plays the timeline at double rate.
    /// </summary>
    [HideInInspector]
    public float m_speed = 1f;

    public UITexture m_voideImage;
    public face m_face;
    public UILabel m_recordTime_edit;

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

    void Start()
    {
        if (!PlayerPrefs.HasKey("CourseOver"))
        {
            m_IsCourse = true;
        }
        StartCoroutine(sys._instance.GetImageForWWW(m_voideImage));
        initSetting();
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
    /// <summary>
    /// //初始化动作、声音和形象数据
    /// </summary>
    public void clearFilm()
    {
        //先把状态设为非播放
        m_bIsPlay = false;
        //视频开始播放时间清零
        m_startTime = 0;
        //当前播放时间清零
        m_playTime = 0;
        //声音
        m_sound.m_play_audio.Stop();
        // The recorded clips are destroyed as well as dropped here, unlike initFilm, which keeps
        // the sound and only rewinds.
        GameObject.Destroy(m_sound.m_src_clip);
        m_sound.m_src_clip = null;
        GameObject.Destroy(m_sound.m_dst_clip);
        m_sound.m_dst_clip = null;
        //初始化动作数据
        m_act.initAct();
    }
    /// <summary>
    /// 视频预览播放前初始化动作等
    /// </summary>
    public void initFilm()
    {
        //先把状态设为非播放
        m_bIsPlay = false;
        //视频开始播放时间清零
        m_startTime = 0;
        //当前播放时间清零
        m_playTime = 0;
        //声音
        m_sound.m_play_audio.Stop();
        //动作
        m_act.resetAct(false);

    }

    /// <summary>
    /// 创建新的成片按钮
    /// </summary>
    public void createNewFilm()
    {
        // The dialog calls back by method name, so renaming startRecord or showSingMode breaks the
        // buttons; confirm starts a new recording and cancel returns to sing mode.
        EventDelegate ed = new EventDelegate();
        ed.target = this;
        ed.methodName = "startRecord";
        EventDelegate ed3 = new EventDelegate();
        ed3.target = SingPage._instance;
        ed3.methodName = "showSingMode";
        string message1 = game_data._instance.get_t_language("button_know04");
        string message2 = game_data._instance.get_t_language("button_confirm1024");
        string ok = game_data._instance.get_t_language("button_confirm01");
        string cancel = game_data._instance.get_t_language("button_cancel01");
        select_dialog_box._instance.openSelectDialogBox(message1, message2, ok, cancel, ed, ed3);
    }

    /// <summary>
    /// 开始进入录音状态
    /// </summary>
    public void startRecord()
    {
        SingPage._instance.showBtPlay();
        //清理原有数据,适用于从在弹框处点确定的情况才会清理
        clearFilm();

        m_sound.startRecord();
        //显示
        m_recordMode.SetActive(true);
        m_editMode.SetActive(false);
        //坐下来
        s_message message = new s_message();
        message.m_type = "play_director";
        message.m_string.Add("CharacterEditor");
        message.m_string.Add("girl01_Listening_start");
        cmessage_center._instance.add_message(message);

        FileManager._instance.m_fileOpened = string.Empty;
        Debug.Log("以打开文件设空");
    }
    /// <summary>
    /// 结束录音状态
    /// </summary>
    public void endRecord()
    {
        m_is_record = false;
        //停止 录音
        Microphone.End("record");
        //改变ui
        m_recordMode.SetActive(false);
        //站起来
        s_message message = new s_message();
        message.m_type = "play_director";
        message.m_string.Add("CharacterEditor");
        message.m_string.Add("girl01_Listening_end");
        cmessage_center._instance.add_message(message);
        Debug.Log("EndRecord");
    }
    public void playExample(string filmName)
    {
        //加载样本
        FileManager._instance.loadSingFile(filmName);
        //播放
        startFilmPlay(true);
        m_playMode.transform.Find("base").gameObject.SetActive(false);
    }
    void initSetting()
    {
        // Slider positions come from the saved values. Pitch maps as (pitch - 0.5) * 0.666, so
        // 1.25 gives about 0.5. Speed is halved, so 2 fills the slider. Mouth is scaled by 0.02,
        // so 50 fills it.
        if (PlayerPrefs.HasKey("speak_pitch"))
        {
            m_pitch = PlayerPrefs.GetFloat("speak_pitch");
            m_sound.setAudioMixer(m_pitch);
            transform.Find("setting_panel/seting/yd/Control").GetComponent<UISlider>().value = (m_pitch - 0.5f) * 0.666f;
        }
        if (PlayerPrefs.HasKey("speak_speed"))
        {

            m_speed = PlayerPrefs.GetFloat("speak_speed");
            transform.Find("setting_panel/seting/ys/Control").GetComponent<UISlider>().value = (m_speed * 0.5f);
        }
        if (PlayerPrefs.HasKey("speak_mouth"))
        {
            m_face.m_max_speak = PlayerPrefs.GetFloat("speak_mouth");
            transform.Find("setting_panel/seting/zx/Control").GetComponent<UISlider>().value = m_face.m_max_speak * 0.02f;
        }
    }
    public void show_ready_mode(int type)
    {
        // Type 1 shows the edit panel; any other value shows the sing page instead.
        if (type == 1)
        {
            m_editMode.SetActive(true);
            m_playMode.SetActive(false);
        }
        else
        {

            SingPage._instance.m_gui.SetActive(true);
            m_editMode.SetActive(false);

        }
    }
    /// <summary>
    /// 暂停回放
    /// </summary>
    public void pauseFilmPlay(bool hideUI = true)
    {
        if (hideUI)
        {
            m_playMode.SetActive(false);
        }
        m_sound.m_play_audio.Pause();
        m_act.pauseActPlay();
        m_bIsPlay = false;
        //添加对特效的动态控制
        s_message message = new s_message();
        message.m_type = "girl_pause";
        cmessage_center._instance.add_message(message);
    }
    /// <summary>
    /// 对暂停状态的重新回放
    /// </summary>
    public void recoverFilmPlay()
    {
        m_playMode.SetActive(true);
        m_sound.m_play_audio.Play();
        m_act.continueActPlay();
        m_bIsPlay = true;
        Debug.Log("recoverRecord");

        //添加对特效的动态控制
        s_message message = new s_message();
        message.m_type = "girl_continue";
        cmessage_center._instance.add_message(message);
    }

    /// <summary>
    /// 开始正常的回放
    /// </summary>
    public void startFilmPlay(bool isVideo = false)
    {
        
        // isVideo only ever sets the flag here, so an example run stays marked until Update clears
        // the flag at its end.
        if (isVideo)
        {
            m_bIsInVideo = isVideo;
        }
        m_sound.play_record();
        //重置随机眼睛动作
        m_face.m_eye_random_bool = false;
        // m_playTime is not reset here; initFilm and the end-of-film branch in Update zero it
        // before a restart.
        m_startTime = timer.now();
        m_bIsPlay = true;
        m_act.resetAct(true);
        m_progressBar.fillAmount = 0;
    }
    /// <summary>
    /// 调试借用
    /// </summary>
    public void stopFilmPlay()
    {
        m_playTime = 0;
        m_sound.m_play_audio.Stop();
        m_recordMode.SetActive(false);
        // Recomputed from the record time so the bar matches the current recording after a stop.
        m_progressScale = 1.0f / m_sound.m_record_time;

        m_sound.stopSoundPlay();
        m_act.stopActPlay();
        m_face.m_eye_random_bool = true;
    }

    public void seting(float pitch, float speed, float mouth)
    {
        m_pitch = pitch;
        m_speed = speed;
        m_face.m_max_speak = mouth;
        m_sound.setAudioMixer(m_pitch);
        PlayerPrefs.SetFloat("speak_pitch", m_pitch);
        PlayerPrefs.SetFloat("speak_speed", m_speed);
        PlayerPrefs.SetFloat("speak_mouth", m_face.m_max_speak);
    }
    /// <summary>
    /// 设置时间轴显示格式转换
    /// </summary>
    /// <param name="targettime"></param>
    public void changePlayTimeText(float targettime)
    {
        // Formats as minutes:seconds:hundredths, so 75.42 gives 01:15:42; the same formatting is
        // repeated in Update and in the pose dialog.
        int md = (int)(targettime / 60.0f);
        int ms = (int)targettime % 60;
        int mms = (int)((targettime - (int)targettime) * 100);
        m_recordTime_edit.text = (md).ToString().PadLeft(2, '0') + ":" + (ms).ToString().PadLeft(2, '0') + ":" + (mms).ToString().PadLeft(2, '0');
    }
    /// <summary>
    /// 设置回放状态下，回放到指定时间
    /// </summary>
    /// <param name="targettime"></param>
    public void changePlaytime(float targettime)
    {
        m_playTime = targettime;
        m_sound.m_play_audio.time = m_playTime;
        // Points the pose index at the first pose at or after the new time; if every pose is
        // earlier, the index keeps its old value.
        for (int i = 0; i < FilmActPart._instance.m_listPose.Count; i++)
        {
            if (FilmActPart._instance.m_listPose[i].time >= m_playTime)
            {
                FilmActPart._instance.m_PoseIndex = i;
                break;
            }
        }
        m_act.gotoDesignatedTime();
    }
    /// <summary>
    /// 保存成电影文件
    /// </summary>
    /// <param name="path"></param>
    public void writeFilmParam(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        // The file holds only the record time as a double, which loadFilmParam reads back.
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write((double)m_sound.m_record_time);

        fs.Close();
    }
    /// <summary>
    /// 只加载时间参数，动作和声音在gui层显示的时候才加载
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool loadFilmParam(string path)
    {
        if (!File.Exists(path))
        {
            return false;
        }

        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryReader br = new BinaryReader(fs);
        if (fs.Length == 0)
        {
            fs.Close();
            return false;
        }
        m_sound.m_record_time = (float)br.ReadDouble();
        fs.Close();
        return true;
    }

    public void selectedPlayMode(string modeName)
    {
        // All four panels are hidden before the chosen one is shown, so modeName must name a child
        // of m_playMode that has a gui child; a message of the form modeName_start then announces
        // the switch.
        m_playMode.transform.Find("pose_mode" + "/gui").gameObject.SetActive(false);
        m_playMode.transform.Find("face_mode" + "/gui").gameObject.SetActive(false);
        m_playMode.transform.Find("head_mode" + "/gui").gameObject.SetActive(false);
        m_playMode.transform.Find("body_mode" + "/gui").gameObject.SetActive(false);
        m_playMode.transform.Find(modeName + "/gui").gameObject.SetActive(true);
        s_message message = new s_message();
        message.m_type = modeName + "_start";
        cmessage_center._instance.add_message(message);
    }

    void Update()
    {
        //录音进度条效果
        if (m_is_record)
        {
            // While recording, the progress scale and the label follow the growing record time.
            if (m_sound.recording())
            {
                m_progressScale = 1.0f / m_sound.m_record_time;
                //录音时间
                float time = m_sound.m_record_time;
                int md = (int)(time / 60.0f);
                int ms = (int)time % 60;
                int mms = (int)((time - (int)time) * 100);
                m_recordTime.text = (md).ToString().PadLeft(2, '0') + ":" + (ms).ToString().PadLeft(2, '0') + ":" + (mms).ToString().PadLeft(2, '0');
            }
        }

        //回放//update 进度处理逻辑;
        if (m_bIsPlay)
        {
            // The clock only runs while the play or video panel is visible or an example is
            // running; otherwise m_playTime stays where it is even if m_bIsPlay is true.
            if (m_playMode.activeSelf || m_videoMode.activeSelf || m_bIsInVideo)
            {
                if (m_playTime > m_sound.m_record_time)
                {
                    //值归零
                    m_bIsPlay = false;
                    m_startTime = 0;
                    m_playTime = 0;
                    // At the end of an example run, the course is marked done in PlayerPrefs, the
                    // play panel gets its default children back and the main UI returns; normal
                    // playback instead loops through startFilmPlay.
                    if (m_bIsInVideo)
                    {
                        main_gui._instance.m_gui.SetActive(true);
                        Debug.Log("CourseOver");

                        m_playMode.SetActive(false);
                        m_playMode.transform.Find("pose_mode").gameObject.SetActive(true);
                        m_playMode.transform.Find("base").gameObject.SetActive(true);
                        m_IsCourse = false;
                        PlayerPrefs.SetString("CourseOver", "over");
                        m_face.m_eye_random_bool = true;
                        m_bIsInVideo = false;
                    }
                    else
                    {
                        //重新播放
                        startFilmPlay();
                    }
                    m_act.resetAct(true);
                }
                else
                {
                    //update 当前播放时间点,并且根据当前时间点  播放动作
                    m_playTime += Time.deltaTime * m_speed;
                    // At 60 fps with m_speed 1 the playhead gains about 0.0167 s per frame, and
                    // the bar fill is the playhead multiplied by m_progressScale.
                    float temp_width = m_progressScale * m_playTime;
                    m_progressBar.fillAmount = temp_width;
                    //更新播放当前相对时间
                    m_act.goThrough(m_playTime);
                    int md = (int)(m_playTime / 60.0f);
                    int ms = (int)m_playTime % 60;
                    int mms = (int)((m_playTime - (int)m_playTime) * 100);
                    m_recordTime_edit.text = (md).ToString().PadLeft(2, '0') + ":" + (ms).ToString().PadLeft(2, '0') + ":" + (mms).ToString().PadLeft(2, '0');

                }
            }
        }

    }
}
