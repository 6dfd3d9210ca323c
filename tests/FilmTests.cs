/*
 * Runs the song page end to end by sending UI messages and advancing frames. It covers recording
 * from the microphone, playback with its clock and progress bar, the pose list and pose dialog,
 * head, body and face tracks drawn by dragging, voice settings, and saving songs to folders under
 * Dir/sing. The rule tests at the end call FilmActPart, FilmManager and FilmSoundPart directly to
 * pin down pose order, the pose index after a seek, the clock text and the Pose and Sound file
 * layouts. The asserted times match 0.02 s per frame: 75 frames of recording give 1.5 s.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The song page and the film: record, play, poses, settings, song files.</summary>
public class FilmTests : SceneTest
{
    const string P = "/sing_page/gui";
    static FilmManager FM => FilmManager._instance;
    static FilmActPart Act => FilmActPart._instance;
    /// <summary>
    /// Each pose as id@time in list order, so one string checks both the order and the stored
    /// times.
    /// </summary>
    static string Poses => string.Join(" ", Act.m_listPose.Select(a => a.actionID + "@" + a.time));
    static bool On(string path) => Find(path).activeInHierarchy;
    static bool Clip(string name) => Get<Animation>("/girl01").IsPlaying(name);
    static string Clock => Get<UILabel>("/film/play/time").text;
    static void Bt(string root, string bt) => Send(root, "click", root + "/" + bt);
    /// <summary>
    /// Unlike MakeupBase.Pop it does not click the folder first; an OnPress of true on the item is
    /// enough here.
    /// </summary>
    static void Pop(string bt) => Send(P + "/folder/" + bt, "OnPress", "true");
    /// <summary>
    /// At 0.02 s a frame, Record(100) leaves a 2 s recording, Record(150) 3 s and Record(250) 5 s.
    /// </summary>
    static void Record(int frames) { Pop("new"); Bt("/dialog", "gui/ok"); Frames(frames); Send("/film", "endRecord"); }
    static void Play() => Bt("/sing_page", "gui/bt_play");
    /// <summary>
    /// Angles count as equal when each difference is within 1e-3 of a multiple of 360, so 345 and
    /// -15 match, because IEEERemainder(360, 360) is 0.
    /// </summary>
    static bool Same(Vector3 a, Vector3 b) => new[] { a.x - b.x, a.y - b.y, a.z - b.z }.All(d => System.Math.Abs(System.Math.IEEERemainder(d, 360)) < 1e-3);
    static Transform Head => Find("/girl01/hips/spine/neck/head").transform;
    /// <summary>
    /// Weight of face blend shape 32, the one the face-mode drags drive in these tests.
    /// </summary>
    static float Expression => Get<SkinnedMeshRenderer>("/girl01/face").GetBlendShapeWeight(32);
    // chooses the mode, presses at the screen's centre and moves a quarter screen right and up over 20 frames
    static void Drag(string mode, System.Action each = null)
    {
        Bt("/film/play/act_list", mode);
        Input.SetMouseButton(0, true);
        // Twenty-one steps run from (640, 360) to (960, 540), one frame each, with the callback
        // after every frame; the replay check counts these 21 samples.
        for (int i = 0; i <= 20; i++) { Input.SetMousePosition(new Vector3(640 + 16 * i, 360 + 9 * i, 0)); Frames(1); each?.Invoke(); }
        Input.SetMouseButton(0, false);
    }
    static void Insert(int id, float slider, string bt = "ok")
    {
        // Opens the pose list from the play view, picks the cell named by the pose id, sets the
        // time slider and presses ok, or the button given.
        Send("/film/pose_part", "openPoseGUI", "/film/play");
        string cell = "/film/pose_part/gui/root/" + id;
        Send(cell, "click", cell);
        Get<UISlider>("/film/pose_dialog/gui/slider").value = slider;
        Bt("/film/pose_dialog", "gui/" + bt);
    }
    void Open(bool load = true)
    {
        // Marking the course over keeps the course film from playing on entry; Open(false) skips
        // both the load and this mark.
        if (load) { Load("main"); PlayerPrefs.SetString("CourseOver", "over"); }
        Frames(1);
        Bt("/main_gui", "gui/bt_sing");
        Frames(1);
    }

    [Fact]
    public void Film_NewRecordsUntilEnd()
    {
        Open();
        Pop("new");
        Assert.True(On("/dialog/gui"));
        Bt("/dialog", "gui/cancel");
        Frames(5);
        // Cancelling the new-film question leaves the page without recording, even five frames
        // later.
        Assert.True(On(P) && !FM.m_is_record && !On("/film/record"));

        Pop("new");
        Bt("/dialog", "gui/ok");
        Frames(1);
        Assert.True(FM.m_is_record && On("/film/record") && Clip("girl01_Listening_start"));
        Frames(74);
        // 1 + 74 frames of recording give 1.5 s, and the label shows minutes:seconds:hundredths,
        // 00:01:50.
        Assert.Equal(1.5f, FilmSoundPart._instance.m_record_time, 3);
        Assert.Equal("00:01:50", Get<UILabel>("/film/record/time").text);
        Send("/film", "endRecord");
        Frames(10);
        // After endRecord the microphone stops and the time stays at 1.5 s through the next ten
        // frames.
        Assert.True(!FM.m_is_record && !On("/film/record") && Clip("girl01_Listening_end") && !Microphone.IsRecording("record"));
        Assert.Equal(1.5f, FilmSoundPart._instance.m_record_time, 3);
        Assert.True(On(P + "/bt_play"));
    }

    [Fact]
    public void Film_PlayPauseSeekLoopAndTutorial()
    {
        Load("main");
        Open(false);
        // Without the course mark the page plays the course film at once, hiding the base and the
        // song page. At its end the main menu returns, the mark is stored and m_IsCourse is
        // cleared.
        Assert.True(On("/film/play") && !On("/film/play/base") && !On(P));
        Frames(26);
        Assert.True(Clip("girl01_pose01"));
        Frames(48);
        Assert.Equal(0.5f, Get<UISprite>("/film/play/progress").fillAmount, 2);
        Frames(82);
        Assert.True(On("/main_gui/gui") && !On("/film/play") && Find("/film/play/base").activeSelf);
        Assert.Equal("over", PlayerPrefs.GetString("CourseOver"));
        Assert.False(FM.m_IsCourse);

        Open(false);
        Record(150);
        Play();
        Frames(50);
        // 50 frames into a 3 s film the progress is 1/3, while the clock reads 0.99 s.
        Assert.Equal(1f / 3, Get<UISprite>("/film/play/progress").fillAmount, 3);
        Assert.Equal("00:00:99", Clock);
        Assert.True(FilmSoundPart._instance.m_play_audio.isPlaying);
        Insert(110001, 0.6f);
        Frames(52);
        Assert.True(Clip("girl01_pose01"));
        // Once the inserted pose has played its clip, the index has moved past it to 1.
        Assert.Equal(1, Act.m_PoseIndex);

        // Pausing stops the clock and the audio; after recovering, five frames add 0.10 s to the
        // clock.
        Send("/film", "pauseFilmPlay", "false");
        Frames(10);
        Assert.True(On("/film/play") && Clock == "00:02:03" && !FilmSoundPart._instance.m_play_audio.isPlaying);
        Send("/film", "recoverFilmPlay");
        Frames(5);
        Assert.True(On("/film/play") && Clock == "00:02:13");

        Send("/film", "changePlaytime", "1.5");
        // Seeking to 1.5 s, before the pose, sets the index back to 0 and moves the audio to 1.5
        // s; 30 frames later the pose has been passed again.
        Assert.Equal(0, Act.m_PoseIndex);
        Assert.Equal(1.5f, FilmSoundPart._instance.m_play_audio.time, 3);
        Frames(30);
        Assert.Equal(1, Act.m_PoseIndex);
        Frames(60);
        // 1.5 s plus 90 frames is 3.3 s, past the end of the 3 s film, so play has looped to about
        // 0.3 s and the index is 0 again.
        Assert.True(FM.m_playTime > 0.1f && FM.m_playTime < 0.5f && Act.m_PoseIndex == 0);
    }

    [Fact]
    public void Film_PoseListInsertAndEdit()
    {
        Open();
        Record(250);
        Play();
        Frames(100);
        Send("/film/pose_part", "openPoseGUI", "/film/play");
        Frames(5);
        // After 100 frames and five more with the list open, the clock still reads 00:01:99, so
        // play stopped when the list opened.
        Assert.True(On("/film/pose_part/gui") && !On("/film/play") && Clock == "00:01:99");
        Assert.Equal("110001 110002 110003", string.Join(" ", Find("/film/pose_part/gui/root").transform.Cast<Transform>().Select(t => t.name)));
        Send("/film/pose_part/gui/root/110001", "click", "/film/pose_part/gui/root/110001");
        Assert.True(On("/film/pose_dialog/gui") && !On("/film/pose_part/gui"));
        Assert.Equal("Wave", Get<UILabel>("/film/pose_dialog/gui/name").text);
        Bt("/film/pose_dialog", "gui/no");
        // No closes the dialog without adding a pose.
        Assert.True(On("/film/pose_part/gui") && Act.m_listPose.Count == 0);
        Bt("/film/pose_part", "gui/close");

        Insert(110001, 1);
        Assert.Equal("00:05:00", Get<UILabel>("/film/pose_dialog/gui/time").text);
        Assert.True(On("/film/play") && !On("/film/pose_dialog/gui") && !On("/film/pose_part/gui"));
        Insert(110002, 0.4f);
        // Poses stay sorted by time whatever order they are inserted in. Inserting moves the play
        // time to the new pose (1 s) and puts the index on it.
        Assert.Equal("110002@1 110001@5", Poses);
        Assert.Equal(1f, FM.m_playTime, 3);
        Assert.Equal(0, Act.m_PoseIndex);
        Frames(2);
        // Play goes on from there after the insert.
        Assert.True(FM.m_playTime > 1);

        Send("/film", "pauseFilmPlay", "false");
        // The pose at list index 0 is edited while paused. Its dialog starts at its 1 s time, and
        // slider 0.8 moves it to 4 s, still before 110001 at 5 s.
        Send("/film/pose_dialog", "openPoseEditDialog", "110002", "0", "/film/play");
        Assert.Equal("00:01:00", Get<UILabel>("/film/pose_dialog/gui/time").text);
        Get<UISlider>("/film/pose_dialog/gui/slider").value = 0.8f;
        Bt("/film/pose_dialog", "gui/ok");
        Assert.Equal("110002@4 110001@5", Poses);
        Assert.True(On("/film/play"));
        Frames(10);
        // After the edit the audio time follows the play time to within 0.1.
        Assert.Equal(FM.m_playTime, FilmSoundPart._instance.m_play_audio.time, 1);
    }

    [Fact]
    public void Film_VoiceSettingsComeBack()
    {
        Load("main");
        Frames(1);
        UISlider Setting(string n) => Get<UISlider>("/film/setting_panel/seting/" + n + "/Control");
        Setting("yd").value = 0.9f;
        Setting("ys").value = 0.75f;
        Setting("zx").value = 0.3f;
        // The same checks run twice, once right after the sliders are set and once after reloading
        // the scene, so the slider values and the pitch, speed and speak limit derived from them
        // must survive a reload.
        for (int run = 0; run < 2; run++)
        {
            Assert.Equal(1.8514f, FilmSoundPart._instance.m_play_audio.pitch, 3);
            Assert.True(FM.m_speed == 1.5f && System.Math.Abs(FM.m_face.m_max_speak - 15) < 1e-4);
            Assert.Equal(1.5f, PlayerPrefs.GetFloat("speak_speed"));
            Load("main");
            Frames(1);
            Assert.True(Setting("yd").value == 0.9f && Setting("ys").value == 0.75f && Setting("zx").value == 0.3f);
        }
    }

    [Fact]
    public void Film_SaveAndLoadSong()
    {
        Open();
        Record(100);
        Play();
        Frames(25);
        Insert(110003, 0.5f);
        Drag("head_mode");
        Drag("body_mode");
        Drag("face_mode");
        // Head keys are counted so the loaded song can be checked to hold as many.
        int headKeys = Act.m_actHead.m_keys.Count;
        Pop("save");
        Assert.True(On("/file/save/gui") && !On(P));
        Get<UIInput>("/file/save/gui/name").value = "my song";
        Bt("/file/save", "gui/ok");
        // A name with a space is refused with a prompt.
        Assert.Equal("The name must not contain spaces", Get<UILabel>("/sys/prompt/text").text);
        Get<UIInput>("/file/save/gui/name").value = "song1";
        Bt("/file/save", "gui/ok");
        string dir = Path.Combine(Dir, "sing", "song1");
        // A saved song is a folder of eight files; ordinal order puts the capitalised names first.
        Assert.Equal("Param Pose Sound bodyX bodyY eye face head", string.Join(" ", Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal)));
        Assert.True(On(P) && !On("/file/save/gui"));
        // Once the song has a name, save writes straight away without the dialog.
        Pop("save");
        Assert.False(On("/file/save/gui"));
        FileManager._instance.exitAndSaveSingFile();

        Open();
        Pop("list");
        Bt("/file/folder", "gui/root/song1/load");
        Bt("/dialog", "gui/ok");
        Assert.True(On(P + "/bt_play"));
        // The 2 s sound comes back with 32000 samples, 16000 a second, and the pose and head keys
        // come back as saved.
        Assert.Equal(2f, FilmSoundPart._instance.m_record_time, 3);
        Assert.Equal(32000, FilmSoundPart._instance.m_src_clip.samples);
        Assert.Equal("110003@0.5", Poses);
        Assert.Equal(headKeys, Act.m_actHead.m_keys.Count);

        Play();
        Frames(50);
        // Replay brings back the dragged head angles with no expression yet, then the spine angles
        // with an expression of 50.
        Assert.True(Head.localEulerAngles == new Vector3(345, 22.5f, 0) && Expression == 0);
        Frames(45);
        Assert.True(Find("/girl01/hips/spine").transform.localEulerAngles == new Vector3(345, 15, 0) && Expression == 50);
        Insert(110001, 0.5f);
        Pop("save");
        Assert.False(On("/file/save/gui"));
        // This is the 28-byte, two-pose layout tested in Film_ActPoseFileLayout, so the pose added
        // after loading was saved.
        Assert.Equal(28, new FileInfo(Path.Combine(dir, "Pose")).Length);

        // song2 stays opened while a save dialog closed on the makeup page empties the name: saving over song1 writes song2's sound
        Record(150);
        Pop("save");
        Get<UIInput>("/file/save/gui/name").value = "song2";
        Bt("/file/save", "gui/ok");
        Bt("/sing_page", "gui/bt_main");
        Bt("/main_gui", "gui/bt_makeup");
        Bt("/makeup_page", "gui/bt_save");
        Bt("/file/save", "gui/close");
        Bt("/makeup_page", "gui/bt_main");
        Open(false);
        Pop("save");
        Get<UIInput>("/file/save/gui/name").value = "song1";
        Bt("/file/save", "gui/ok");
        // Ok answers the overwrite question, since song1 already exists.
        Bt("/dialog", "gui/ok");
        Assert.Equal(File.ReadAllBytes(Path.Combine(Dir, "sing", "song2", "Sound")), File.ReadAllBytes(Path.Combine(dir, "Sound")));
    }

    [Fact]
    public void Film_TracksRecordThePointerAndReplay()
    {
        Open();
        Record(100);
        Play();
        Frames(5);
        var seen = new System.Collections.Generic.Dictionary<float, Vector3>();
        // Head angles are kept by play time during the drag so the replay can be compared frame by
        // frame.
        Drag("head_mode", () => seen[FM.m_playTime] = Head.localEulerAngles);
        // a quarter screen right and up: the head turns right and looks up, within its limits
        Assert.True(Head.localEulerAngles == new Vector3(345, 22.5f, 0) && Find("/girl01/eyes").transform.localEulerAngles == Head.localEulerAngles);
        int keys = Act.m_actHead.m_keys.Count;
        // The 2 s film loops during these 80 frames, so the next 40 pass the dragged span again.
        // All 21 sampled times recur with the same angles, and replay adds no keys.
        Frames(80);
        int same = 0;
        for (int i = 0; i < 40; i++)
        {
            Frames(1);
            if (seen.TryGetValue(FM.m_playTime, out Vector3 v)) { Assert.True(Same(v, Head.localEulerAngles)); same++; }
        }
        Assert.Equal(21, same);
        Assert.Equal(keys, Act.m_actHead.m_keys.Count);

        Drag("body_mode");
        Assert.True(Find("/girl01/hips/spine").transform.localEulerAngles == new Vector3(345, 15, 0));
        Drag("face_mode");
        Assert.Equal(50f, Expression);
        // The face key shows only within its span: 20 frames later the weight is 0, and after the
        // loop it is 50 again.
        Frames(20);
        Assert.Equal(0f, Expression);
        Frames(85);
        Assert.Equal(50f, Expression);
        Assert.Equal(keys, Act.m_actHead.m_keys.Count);
        // left of the centre: no expression
        Input.SetMousePosition(new Vector3(320, 360, 0));
        Input.SetMouseButton(0, true);
        Frames(1);
        Assert.Equal(0f, Expression);
    }

    // ---- rules ----

    [Fact]
    public void Film_InsertOrderAndPoseIndex()
    {
        Load("main");
        Frames(1);
        FM.m_playTime = 3;
        Act.insertPose(1, 3.14159f, false);
        Act.insertPose(3, 3.14f, false);
        Act.insertPose(4, 5, false);
        FM.m_playTime = 4;
        Act.insertPose(6, 4.5f, false);
        Assert.Equal("1@3.14 3@3.14 6@4.5 4@5", Poses);
        Assert.Equal(2, Act.m_PoseIndex);
        // Inserting at 0.5 puts the pose first and moves the play time and the index to it.
        Act.insertPose(5, 0.5f, false);
        Assert.Equal("5@0.5 1@3.14 3@3.14 6@4.5 4@5", Poses);
        Assert.Equal(0.5f, FM.m_playTime);
        Assert.Equal(0, Act.m_PoseIndex);
    }

    [Fact]
    public void Film_ActPoseFileLayout()
    {
        Load("main");
        Frames(1);
        string path = Path.Combine(Dir, "Pose");
        Act.insertPose(7, 1.5f, false);
        Act.insertPose(8, 2.25f, false);
        Act.saveActPose(path);
        using (var br = new BinaryReader(File.OpenRead(path)))
        {
            // 28 bytes: a 4-byte count, then for each of the two poses a 4-byte id and an 8-byte
            // double time.
            Assert.Equal(28, br.BaseStream.Length);
            Assert.Equal(2, br.ReadInt32());
            Assert.Equal(7, br.ReadInt32());
            Assert.Equal(1.5, br.ReadDouble());
        }
        Act.m_listPose.Clear();
        Assert.True(Act.loadActPose(path));
        Assert.Equal("7@1.5 8@2.25", Poses);

        // Saving an empty list removes the existing file. A file that claims 3 poses but holds
        // only 8 bytes fails to load.
        Act.m_listPose.Clear();
        Act.saveActPose(path);
        Assert.False(File.Exists(path));
        File.WriteAllBytes(path, new byte[] { 3, 0, 0, 0, 7, 0, 0, 0 });
        Assert.False(Act.loadActPose(path));
    }

    [Fact]
    public void Film_TimeTextAndSeek()
    {
        Load("main");
        Frames(1);
        FM.changePlayTimeText(75.43f);
        // 75.43 s is 1 minute, 15 seconds and 43 hundredths.
        Assert.Equal("01:15:43", Clock);
        foreach (int i in new[] { 1, 2, 3 }) Act.insertPose(i, i, false);
        // Seeking to 1.5 or exactly to 2 points at the pose at 2 (index 1), and 2.5 points at the
        // pose at 3 (index 2). Seeking to 9, past all poses, leaves the index on the last one
        // while the play time still becomes 9.
        FM.changePlaytime(1.5f);
        Assert.Equal(1, Act.m_PoseIndex);
        FM.changePlaytime(2);
        Assert.Equal(1, Act.m_PoseIndex);
        FM.changePlaytime(2.5f);
        Assert.Equal(2, Act.m_PoseIndex);
        FM.changePlaytime(9);
        Assert.True(Act.m_PoseIndex == 2 && FM.m_playTime == 9);
    }

    [Fact]
    public void Film_SoundFileRoundTrip()
    {
        Load("main");
        Frames(1);
        FilmSoundPart s = FilmSoundPart._instance;
        string path = Path.Combine(Dir, "Sound");
        // startRecord, a few frames and recording() create m_src_clip; its samples are then
        // replaced with 1600 known values.
        s.startRecord();
        Frames(5);
        s.recording();
        float[] data = Enumerable.Range(0, 1600).Select(i => i / 1600f).ToArray();
        s.m_src_clip.SetData(data, 0);
        s.writeData(path);
        // The Sound file is a 12-byte header followed by 4 bytes per sample; it loads back at
        // 16000 Hz with identical samples.
        Assert.Equal(12 + 1600 * 4, new FileInfo(path).Length);
        s.m_src_clip = null;
        Assert.True(s.loadSound(path));
        float[] back = new float[1600];
        s.m_src_clip.GetData(back, 0);
        Assert.True(s.m_src_clip.samples == 1600 && s.m_src_clip.frequency == 16000 && back.SequenceEqual(data));

        AudioClip clip = s.m_src_clip;
        // A file cut to 100 bytes fails to load and leaves the current clip in place.
        File.WriteAllBytes(path, File.ReadAllBytes(path).Take(100).ToArray());
        Assert.False(s.loadSound(path));
        Assert.Same(clip, s.m_src_clip);
        // With a record time of 0, writeData removes the existing file instead of writing one.
        s.m_record_time = 0;
        s.writeData(path);
        Assert.False(File.Exists(path));
    }
}
