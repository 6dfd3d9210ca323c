/*
 * Page that lists the pose items of item list 11 as a grid of icons to pick from. Opening it
 * pauses playback and hides the calling widget; closing it restores the widget, resumes playback
 * and removes the icons. Grid positions are worked out from the phone view width each time the
 * page is shown. The first rows fade and slide in, each icon with a slightly later delay.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 成为过去时
/// 动作编辑页
/// </summary>
public class FilmPosePart : MonoBehaviour
{
    public static FilmPosePart _instance = null;
    //显示道具的预设
    public GameObject m_pack_res;
    //道具显示区域UI
    public GameObject m_root;
    public GameObject m_drag_view;
    public GameObject m_setting;
    //  是否为换装, false--表情动作
    //  true--换装动作
    private bool m_bIsDressPart;
    //显示道具的位置列表
    private List<Vector3> m_pos = new List<Vector3>();
    //一行最多几个图标
    private int m_HmaxCount;
    //显示灰色
    private Color m_gray = new Color(168.0f / 255.0f, 169.0f / 255.0f, 171.0f / 255.0f, 1);
    //当前显示界面
    private string m_packageType = "bq";

    public UILabel m_gold;
    public UILabel m_dia;
    public float m_offsetX = 143;
    private bool m_bIsInit;

    public GameObject m_gui;
    GameObject m_callTarget;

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
        float rootWidth = sys._instance.m_phoneViewWid;
        float rootHeight = 834.24f;
        // The panel spans the full view width and is 834.24 units tall, centred vertically.
        m_root.GetComponent<UIPanel>().SetRect(0, rootHeight * -0.5f, rootWidth, rootHeight);
    }
    private void init()
    {
        float rootWidth = sys._instance.m_phoneViewWid;
        // The root is shifted left by half the view width less 10 units, so local x 0 sits 10
        // units in from the left edge.
        m_root.transform.localPosition = new Vector3(10.0f - (rootWidth / 2.0f), 0, 0);
        m_root.GetComponent<UIPanel>().clipOffset = new Vector2(rootWidth * 0.5f, 0);
        m_drag_view.transform.localPosition = new Vector3(10.0f - (rootWidth / 2.0f), m_root.transform.localPosition.y, 0);
        ///////////
        // 得到总高度
        int width = (int)rootWidth - 20;
        int height = 835;
        m_drag_view.GetComponent<UISprite>().width = width;
        m_drag_view.GetComponent<UISprite>().height = height;
        m_drag_view.GetComponent<BoxCollider>().size = new Vector2(width, height);
        m_drag_view.GetComponent<BoxCollider>().center = new Vector2(width / 2, -height / 2);

        /////////////
        //  总宽/宽度
        int HmaxCount = (width / 143);
        m_offsetX = 143 + (width - (HmaxCount * 143)) / (HmaxCount);
        m_HmaxCount = HmaxCount;
        // Each call appends another 30 rows of positions, and show_type indexes from the start, so
        // only the first block is used.
        for (int i = 0; i < 30; ++i)
        {
            for (int j = 0; j < HmaxCount; j++)
            {
                m_pos.Add(new Vector3(m_offsetX * j, -214 * i, 0));
            }
        }
    }

    public void OnEnable()
    {
        //显示宝石数量和金币数量
        m_gold.text = game_player._instance.get_gold().ToString();
        m_dia.text = game_player._instance.get_dia().ToString();
    }
    /// <summary>
    /// 展示道具
    /// </summary>
    private void show_type()
    {
        init();
        sys._instance.remove_child(m_root);

        int i = 0;
        List<int> phraseIDs = game_data._instance.get_itemList(11);
        for (int ii = 0; ii < phraseIDs.Count; ii++)
        {
            int id = phraseIDs[ii];
            s_t_item item = game_data._instance.get_t_item(id);
            int num = game_player._instance.get_item_num(id.ToString());
            GameObject obj = Instantiate(m_pack_res);
            // The icon's object name is set to the item ID.
            obj.transform.name = item.id.ToString();
            obj.transform.parent = m_root.transform;
            obj.transform.localPosition = m_pos[i];
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
            obj.SetActive(true);
            obj.GetComponent<pack_res>().init(item.id, i);
            // pageIndex is the row number, so only icons in the first five rows animate; each
            // starts invisible and is delayed 0.1 s more than the one before.
            int pageIndex = i / m_HmaxCount;
            if (pageIndex < 5)
            {
                obj.GetComponent<UISprite>().alpha = 0;
                sys._instance.add_pos_anim(obj, 0.6f, new Vector3(0f, 100f, 0), i * 0.1f);
                sys._instance.add_alpha_anim(obj, 0.6f, 0f, 1f, i * 0.1f);
            }
            i++;
        }
    }


    private void click(GameObject obj)
    {
        if (obj.transform.name == "close")
        {
            closePoseGUI();
        }
    }
    /// <summary>
    /// 动作入口 - 打开动作编辑界面
    /// </summary>
    /// <param name="target"></param>
    public void openPoseGUI(GameObject target)
    {
        // pauseFilmPlay(true) also hides the play panel.
        FilmManager._instance.pauseFilmPlay(true);
        if (target != null)
        {
            m_callTarget = target;
            m_callTarget.SetActive(false);
        }
        m_gui.SetActive(true);
        show_type();
    }

    /// <summary>
    /// 出口 - 关闭动作编辑界面
    /// </summary>
    public void closePoseGUI()
    {
        if (m_callTarget != null)
        {
            m_callTarget.SetActive(true);
            m_callTarget = null;
        }
        // Playback resumes on close whatever state it was in when the page opened, and
        // recoverFilmPlay shows the play panel again.
        FilmManager._instance.recoverFilmPlay();
        m_gui.SetActive(false);
        sys._instance.remove_child(m_root);
    }
}
