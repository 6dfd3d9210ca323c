// The host's "main" scene: every screen of the game and its managers, joined as the scripts expect.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // UI roots sit behind the main camera, so a ray from the screen meets only the 3D scene.
    static readonly Vector3 UiPlace = new Vector3(0, 0, -1000);

    /// <summary>
    /// Every screen root is made here, so all pages share the UiPlace offset; children made by
    /// Child start at local zero and sit at that same point.
    /// </summary>
    static GameObject Page(string name)
    {
        GameObject go = Root(name);
        go.transform.position = UiPlace;
        return go;
    }

    /// <summary>
    /// Finds or creates the object at path and gives it one active child per name; names with a
    /// slash, such as pose_mode/gui, make nested children. It returns the container so callers can
    /// hide the whole group.
    /// </summary>
    static GameObject Buttons(GameObject parent, string path, params string[] names)
    {
        GameObject go = Child(parent, path);
        foreach (string n in names) Child(go, n);
        return go;
    }

    /// <summary>
    /// Maps the names by position onto m_new, m_save, m_edit, m_import and m_share, so a third name
    /// such as list becomes m_edit. With three names m_import and m_share stay null, and a sixth
    /// name would throw IndexOutOfRangeException at bt[5].
    /// </summary>
    static folder_popList PopList(GameObject parent, eFileType type, params string[] names)
    {
        GameObject folder = Child(parent, "folder");
        GameObject[] bt = new GameObject[5];
        // Each button starts inactive, while the folder object itself is active.
        for (int i = 0; i < names.Length; i++) bt[i] = Child(folder, names[i], false);
        folder_popList list = folder.AddComponent<folder_popList>();
        list.m_type = type;
        list.m_new = bt[0]; list.m_save = bt[1]; list.m_edit = bt[2]; list.m_import = bt[3]; list.m_share = bt[4];
        return list;
    }

    /// <summary>
    /// Returns an inactive template cell with a sprite, an icon texture, an empty name label and
    /// pack_res.
    /// </summary>
    static GameObject Cell(GameObject parent)
    {
        GameObject cell = Child(parent, "pack_res", false);
        Add<UISprite>(cell);
        Add<UITexture>(Child(cell, "icon"));
        Label(cell, "name");
        cell.AddComponent<pack_res>();
        return cell;
    }

    /// <summary>
    /// The BoxCollider gives pointer rays something to hit on the drag area.
    /// </summary>
    static GameObject DragView(GameObject parent)
    {
        GameObject drag = Child(parent, "drag");
        Add<UISprite>(drag);
        Add<BoxCollider>(drag);
        return drag;
    }

    /// <summary>
    /// Reuses a UISlider already at the path, or adds one.
    /// </summary>
    static UISlider Slider(GameObject parent, string path)
    {
        return Add<UISlider>(Child(parent, path));
    }

    // A slider whose onChange hands its value and its object to the method, as editRoles_gui joins its rows.
    static void Slider(GameObject parent, string path, MonoBehaviour target, string method)
    {
        UISlider slider = Slider(parent, path);
        EventDelegate ed = new EventDelegate(target, method);
        // NGUI sizes parameters from the target method's signature, so that method must take two
        // arguments. Slot 0 reads the slider's value when the call is made. Slot 1 is fixed to the
        // slider's own object, so one method serving many sliders can tell them apart.
        ed.parameters[0] = new EventDelegate.Parameter(slider, "value");
        ed.parameters[1].obj = slider.gameObject;
        slider.onChange.Add(ed);
    }

    /// <summary>
    /// Builds every root of the main scene inactive, and Start activates the roots in the order
    /// they are created here. So sys wakes first, and director must be registered before the ball
    /// looks it up by name.
    /// </summary>
    static void MainScene()
    {
        // managers first: the pages read them in their Awake and OnEnable
        GameObject sysObj = Root("sys", typeof(game_data), typeof(game_player), typeof(cmessage_center), typeof(UIManager), typeof(AudioSource));
        sysObj.transform.position = UiPlace;
        sys s = sysObj.AddComponent<sys>();
        s.m_audio = sysObj.GetComponent<AudioSource>();
        // The prompt starts hidden, with a text label and a close button.
        s.m_prompt = Child(sysObj, "prompt", false);
        Label(s.m_prompt, "text");
        Child(s.m_prompt, "close");

        // the 3D scene: camera root with the main and photo cameras, the girl, the ball
        GameObject camRoot = Root("cam_root");
        // The main camera sits at local zero under this root, so it is at world (0, 1, -5).
        camRoot.transform.position = new Vector3(0, 1, -5);
        GameObject mainCam = Child(camRoot, "Main Camera");
        mainCam.tag = "MainCamera";
        mainCam.AddComponent<Camera>();
        CamRootControl camControl = camRoot.AddComponent<CamRootControl>();
        camControl.m_PhotoCamera = Child(camRoot, "photo_camera").AddComponent<Camera>();
        // The photo camera is disabled, so only the main camera renders until something turns it
        // on.
        camControl.m_PhotoCamera.enabled = false;
        camControl.m_PhotoCamera.backgroundColor = new Color(0.9f, 0.8f, 0.85f, 1);
        // cam_root has no parent, so this local position is a world position, and MoveCamForMakeup
        // puts the root at (0, 1.6, -1.2).
        camControl.m_makeupPos = new Vector3(0, 1.6f, -1.2f);

        GameObject girl = Root("girl01");
        Animation anim = girl.AddComponent<Animation>();
        // Ten empty two-second clips, named as the scripts play them; only girl01_standby loops
        // and the rest play once.
        foreach (string clip in new[] { "girl01_standby", "girl01_Listening_start", "girl01_Listening_end", "ViewAction_close",
            "girl01_pose01", "girl01_pose02", "girl01_pose03", "girl01_photo01", "girl01_photo02", "girl01_photo03" })
            anim.AddClip(new AnimationClip { name = clip, length = 2, wrapMode = clip == "girl01_standby" ? WrapMode.Loop : WrapMode.Once }, clip);
        // The head path is made here so the head track in BuildFilm can find it with
        // Transform.Find; hips and spine are created on the way.
        Child(girl, "hips/spine/neck/head");
        Child(girl, "hips/spine/arm_L");
        Child(girl, "hips/spine/arm_R");
        GameObject faceMesh = Child(girl, "face");
        SkinnedMeshRenderer faceRenderer = faceMesh.AddComponent<SkinnedMeshRenderer>();
        // One SkinnedMeshRenderer is handed to unit, edit_face and face, so all three act on the
        // same face mesh.
        girl.AddComponent<unit>().m_face = faceRenderer;
        girl.AddComponent<edit_face>().m_face = faceRenderer;
        face face = girl.AddComponent<face>();
        face.m_face = faceRenderer;
        // The eyes are made under an eyes node, which the eye track in BuildFilm targets.
        face.m_eyeL = Child(girl, "eyes/eye_L").transform;
        face.m_eyeR = Child(girl, "eyes/eye_R").transform;
        Root("director").AddComponent<director>().m_units.Add(girl);

        GameObject ball = Root("ball");
        ball.transform.position = new Vector3(0, 1, -2);
        // The 0.3 sphere is 3 units in front of the camera on the same height, so a click at the
        // screen centre meets it.
        ball.AddComponent<SphereCollider>().radius = 0.3f;
        OnMouseCilick onClick = ball.AddComponent<OnMouseCilick>();
        // The target is found among the roots by name, so this works only because director was
        // registered above; the handler gets it with the method name girl01PlayStandby.
        onClick.m_DelegateTarget = GameObjectComponent<director>("director");
        onClick.m_MethodName = "girl01PlayStandby";

        GameObject mask = Root("mask");
        MaskManager maskManager = mask.AddComponent<MaskManager>();
        maskManager.m_gui = Child(mask, "gui", false);
        // The tint starts as black with alpha 0, fully transparent.
        maskManager.m_gui.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0));

        // shared screens
        GameObject dialog = Page("dialog");
        select_dialog_box select = dialog.AddComponent<select_dialog_box>();
        // The dialog gui starts hidden, with title, content and the labels of the ok and cancel
        // buttons.
        select.m_gui = Child(dialog, "gui", false);
        Label(select.m_gui, "title"); Label(select.m_gui, "content"); Label(select.m_gui, "ok/Label"); Label(select.m_gui, "cancel/Label");
        GameObject loading = Page("loading");
        // The loading gui starts hidden.
        loading.AddComponent<Loading>().m_gui = Child(loading, "gui", false);
        GameObject shop = Page("shop");
        ShopManager shopManager = shop.AddComponent<ShopManager>();
        shopManager.m_shop_gui = Buttons(shop, "shop_gui", "close");
        shopManager.m_makeup_gui = Buttons(shop, "makeup_gui", "close");
        shopManager.m_makeup_root = Child(shopManager.m_makeup_gui, "root");
        // The makeup cell is an inactive template under makeup_gui.
        shopManager.m_makeup_res = Cell(shopManager.m_makeup_gui);
        // Both shop screens start hidden.
        shopManager.m_shop_gui.SetActive(false);
        shopManager.m_makeup_gui.SetActive(false);
        Page("share").AddComponent<ShareManager>();
        Root("facebook").AddComponent<FacebookInit>();

        // files: the save dialog and the folder of saved files
        GameObject file = Page("file");
        GameObject saveObj = Child(file, "save");
        save_file save = saveObj.AddComponent<save_file>();
        save.m_gui = Buttons(saveObj, "gui", "ok", "close");
        // The save dialog starts hidden, and its name field is a UIInput.
        save.m_gui.SetActive(false);
        save.m_fileName = Add<UIInput>(Child(save.m_gui, "name"));
        GameObject folderObj = Child(file, "folder");
        FileFolder folder = folderObj.AddComponent<FileFolder>();
        folder.m_gui = Buttons(folderObj, "gui", "close", "bt_import");
        folder.m_gui.SetActive(false);
        Label(folder.m_gui, "theme/Label");
        // Looked up after Buttons made it, so Find cannot miss here.
        folder.m_btImput = folder.m_gui.transform.Find("bt_import").gameObject;
        folder.m_root = Child(folder.m_gui, "root");
        folder.m_root.AddComponent<UIPanel>();
        folder.m_drag_view = DragView(folder.m_gui);
        GameObject row = Buttons(folderObj, "row", "load", "delete");
        Label(row, "name");
        row.SetActive(false);
        // One hidden row template, holding load and delete buttons and a name label, serves as
        // both m_sing_res and m_makeup_res.
        folder.m_sing_res = folder.m_makeup_res = row;
        folder.m_import_gui = Buttons(folderObj, "import", "ok", "close");
        folder.m_import_gui.SetActive(false);
        folder.m_importText = Add<UIInput>(Child(folder.m_import_gui, "text"));
        // FileManager sits on the file root and holds the save and folder components, which
        // PosePage reaches as m_save and m_folder.
        FileManager fileManager = file.AddComponent<FileManager>();
        fileManager.m_save = save;
        fileManager.m_folder = folder;

        // the main menu and the four pages
        GameObject menu = Page("main_gui");
        // This gui is left active, so the main menu is the screen shown first; each page gui below
        // is hidden, and bt_main on a page turns this one back on.
        menu.AddComponent<main_gui>().m_gui = Buttons(menu, "gui", "bt_makeup", "bt_photo", "bt_sing", "bt_pose");

        GameObject makeup = Page("makeup_page");
        GameObject makeupGui = Buttons(makeup, "gui", "bt_main", "bt_shop", "bt_cosmetic", "bt_makeup", "bt_save", "bt_share", "bt_FBAD", "bt_Attention");
        // Five names fill all five slots, so of the three pages only makeup gets import and share
        // buttons.
        PopList(makeupGui, eFileType.MAKEUP, "new", "save", "list", "import", "share");
        makeupGui.SetActive(false);
        // The role editor starts hidden.
        GameObject roles = Child(makeup, "edit_roles", false);
        Child(roles, "Control");
        Child(roles, "close");
        // One button per name under select, each labelled with its own name, as select/lx with
        // label lx.
        foreach (string t in new[] { "lx", "mm", "bz", "zx", "yj" })
        {
            GameObject bt = Child(roles, "select/" + t);
            bt.AddComponent<UIButton>(); bt.AddComponent<UISprite>(); bt.AddComponent<BoxCollider>();
            Label(bt, "Label", t);
        }
        editRoles_gui editRoles = roles.AddComponent<editRoles_gui>();
        editRoles.m_girl = girl;
        editRoles.m_root = Child(roles, "root");
        editRoles.m_root.AddComponent<UIPanel>();
        editRoles.m_frame = Add<UISprite>(Child(roles, "frame"));
        editRoles.m_frame.width = 600;
        // The hidden row template holds a slider and a name label; this slider gets no onChange
        // here.
        editRoles.m_silder_res = Child(roles, "slider_res", false);
        Slider(editRoles.m_silder_res, "slider");
        Label(editRoles.m_silder_res, "name");
        MakeupPage makeupPage = makeup.AddComponent<MakeupPage>();
        // MakeupPage holds the page gui and the role editor.
        makeupPage.m_gui = makeupGui;
        makeupPage.m_editRoles = editRoles;

        GameObject photo = Page("photo_page");
        GameObject photoGui = Buttons(photo, "gui", "bt_main", "bt_begin", "bt_cam", "bt_FBAD", "bt_Attention");
        // The photo page's button bar starts hidden.
        photoGui.SetActive(false);
        // The booth list starts hidden, with an inactive booth button template, a cell template, a
        // scrolling root panel and its drag area.
        GameObject listObj = Child(photo, "photo_gui", false);
        photo_gui photoList = listObj.AddComponent<photo_gui>();
        photoList.m_boothRoot = Child(listObj, "booths");
        photoList.m_boothRes = Child(listObj, "booth_res", false);
        photoList.m_boothRes.AddComponent<UISprite>(); photoList.m_boothRes.AddComponent<UIButton>(); photoList.m_boothRes.AddComponent<BoxCollider>();
        Label(photoList.m_boothRes, "Label");
        photoList.m_pack_res = Cell(listObj);
        photoList.m_root = Child(listObj, "root");
        photoList.m_root.AddComponent<UIPanel>();
        photoList.m_drag_view = DragView(listObj);
        // Label returns the object, so the UILabel is taken from it.
        photoList.m_gold = Label(listObj, "gold").GetComponent<UILabel>();
        photoList.m_dia = Label(listObj, "dia").GetComponent<UILabel>();
        Child(listObj, "close");
        photo_page photoPage = photo.AddComponent<photo_page>();
        photoPage.m_gui = photoGui;
        photoPage.m_photo_gui = listObj;
        GameObject photoCam = Page("photo_cam");
        PhotoManager photoManager = photoCam.AddComponent<PhotoManager>();
        photoManager.m_gui = Buttons(photoCam, "gui", "bt_back", "bt_cam");
        // The camera controls and the picture panel both start hidden, and the logo is inactive
        // too.
        photoManager.m_gui.SetActive(false);
        photoManager.m_picPanel = Buttons(photoCam, "pic", "bt_save", "bt_share", "bt_canel");
        photoManager.m_picPanel.SetActive(false);
        photoManager.m_tex = Add<UITexture>(Child(photoManager.m_picPanel, "tex"));
        photoManager.m_Logo = Child(photoCam, "logo", false);

        // BuildFilm reuses the girl and the face component made above, for its tracks and for
        // FilmManager.m_face.
        BuildFilm(girl, face);

        GameObject pose = Page("pose_page");
        GameObject poseGui = Buttons(pose, "gui", "bt_main");
        // With three names, the pose list's m_import and m_share stay null.
        PopList(poseGui, eFileType.POSE, "new", "save", "list");
        poseGui.SetActive(false);
        pose.AddComponent<PosePage>().m_gui = poseGui;
        PoseManager poseManager = pose.AddComponent<PoseManager>();
        // PoseManager gets the girl's root transform.
        poseManager.m_girl = girl.transform;
        // a slider per bone axis of Resources/pose_bones.txt
        foreach (string bone in new[] { "head", "neck", "spine", "arm_L", "arm_R" })
            foreach (string axis in new[] { "x", "y", "z" })
                Slider(poseGui, bone + "/" + axis, poseManager, "setPoseValue");
    }

    /// <summary>
    /// Takes the first registered root with that exact name; an unknown name makes Find return
    /// null, and GetComponent then throws NullReferenceException.
    /// </summary>
    static T GameObjectComponent<T>(string root) where T : Component => roots.Find(r => r.name == root).GetComponent<T>();

    /// <summary>
    /// Builds the sing page and the film screen, then hands the film's parts to FilmManager.
    /// </summary>
    static void BuildFilm(GameObject girl, face face)
    {
        GameObject sing = Page("sing_page");
        GameObject singGui = Buttons(sing, "gui", "bt_main", "bt_play");
        // bt_play is made and then hidden at once, while bt_main stays visible.
        singGui.transform.Find("bt_play").gameObject.SetActive(false);
        // The sing list also gets three names, leaving m_import and m_share null.
        PopList(singGui, eFileType.SING, "new", "save", "list");
        singGui.SetActive(false);
        sing.AddComponent<SingPage>().m_gui = singGui;

        GameObject film = Page("film");
        GameObject sound = Child(film, "sound");
        FilmSoundPart soundPart = sound.AddComponent<FilmSoundPart>();
        soundPart.m_play_audio = sound.AddComponent<AudioSource>();

        // A path such as pose_mode/gui makes pose_mode with a gui child. The whole play group
        // starts hidden.
        GameObject play = Buttons(film, "play", "base", "pose_mode/gui", "face_mode/gui", "head_mode/gui", "body_mode/gui", "bt_pause", "bt_continue", "bt_pose");
        play.SetActive(false);
        GameObject actList = Child(play, "act_list");
        ActPopUpList popUp = actList.AddComponent<ActPopUpList>();
        // Four hidden buttons in the order pose, face, head, body; they live under act_list and
        // are not the same-named objects directly under play.
        popUp.m_buttons = new[] { "pose_mode", "face_mode", "head_mode", "body_mode" }.Select(n => Child(actList, n, false)).ToArray();

        GameObject actObj = Child(film, "act");
        FilmActPart act = actObj.AddComponent<FilmActPart>();
        act.m_actPoplist = popUp;
        // Adds a T track on a new child of act and aims it at the girl's object at target; a path
        // that Transform.Find cannot match leaves m_target null.
        T track<T>(string name, string target) where T : act_mode
        {
            T t = Child(actObj, name).AddComponent<T>();
            t.m_target = girl.transform.Find(target);
            return t;
        }
        // The face track targets the girl root itself, not a bone.
        act.m_actFace = Child(actObj, "face").AddComponent<face_mode>();
        act.m_actFace.m_target = girl.transform;
        act.m_actHead = track<head_mode>("head", "hips/spine/neck/head");
        // The eye track reuses head_mode, aimed at the node that holds both eyes.
        act.m_actEye = track<head_mode>("eye", "eyes");
        // The X and Y tracks both drive hips/spine, through different act_mode types.
        act.m_actBodyX = track<body_mode_x>("bodyX", "hips/spine");
        act.m_actBodyY = track<body_mode_yz>("bodyY", "hips/spine");

        // The yd, ys and zx sliders all call changeSetting, told apart by the object each passes
        // as its second argument.
        foreach (string n in new[] { "yd", "ys", "zx" }) Slider(film, "setting_panel/seting/" + n + "/Control", soundPart, "changeSetting");

        GameObject posePart = Child(film, "pose_part");
        FilmPosePart poses = posePart.AddComponent<FilmPosePart>();
        poses.m_gui = Buttons(posePart, "gui", "close");
        // The pose list starts hidden and holds a scrolling root with its drag area; the cell
        // template and the gold and dia labels sit beside it.
        poses.m_gui.SetActive(false);
        poses.m_root = Child(poses.m_gui, "root");
        poses.m_root.AddComponent<UIPanel>();
        poses.m_drag_view = DragView(poses.m_gui);
        poses.m_pack_res = Cell(posePart);
        poses.m_setting = Child(posePart, "setting");
        poses.m_gold = Label(posePart, "gold").GetComponent<UILabel>();
        poses.m_dia = Label(posePart, "dia").GetComponent<UILabel>();

        GameObject dialogObj = Child(film, "pose_dialog");
        FilmPoseEditDialog dialog = dialogObj.AddComponent<FilmPoseEditDialog>();
        dialog.m_gui = Buttons(dialogObj, "gui", "ok", "no");
        dialog.m_gui.SetActive(false);
        dialog.m_name = Label(dialog.m_gui, "name").GetComponent<UILabel>();
        dialog.m_time = Label(dialog.m_gui, "time").GetComponent<UILabel>();
        dialog.m_texturex = Add<UITexture>(Child(dialog.m_gui, "icon"));
        dialog.m_slider = Slider(dialog.m_gui, "slider");
        // This delegate binds no parameters, unlike the two-argument sliders above.
        dialog.m_slider.onChange.Add(new EventDelegate(dialog, "changeValue"));

        // FilmManager gets every part and each mode's object. Record, edit and video start hidden,
        // and play mode is the hidden play group, which also holds the progress bar and the time
        // label.
        FilmManager manager = film.AddComponent<FilmManager>();
        manager.m_act = act;
        manager.m_sound = soundPart;
        manager.m_share = film.AddComponent<FilmShare>();
        manager.m_file = Child(film, "file").AddComponent<FilmFilePart>();
        manager.m_root = film;
        manager.m_recordMode = Buttons(film, "record", "bt_end");
        manager.m_recordTime = Label(manager.m_recordMode, "time").GetComponent<UILabel>();
        manager.m_recordMode.SetActive(false);
        manager.m_editMode = Child(film, "edit", false);
        manager.m_playMode = play;
        manager.m_videoMode = Child(film, "video", false);
        manager.m_progressBar = Add<UISprite>(Child(play, "progress"));
        manager.m_recordTime_edit = Label(play, "time").GetComponent<UILabel>();
        manager.m_voideImage = Add<UITexture>(Child(film, "video_image"));
        manager.m_face = face;
    }
}
