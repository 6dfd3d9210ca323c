/*
 * Shows a row of sliders for one face category and edits the matching values of
 * edit_face.m_dicEditValue on m_girl. Tab buttons under select/ pick the category by name (lx, mm,
 * yj, bz, zx), and each name maps to a fixed list of dictionary indices. show_type rebuilds the
 * row from m_silder_res, and each slider's onChange calls edit_face's messageSendTest.
 * openEditRoles hides the calling panel, and close restores it.
 */
using System.Collections.Generic;
using UnityEngine;

public class editRoles_gui : MonoBehaviour {
   public GameObject m_girl;
   public GameObject m_root;
   public GameObject m_silder_res;
   public UISprite m_frame;

   GameObject m_callTarget;
   int[] m_listFace = {0,1,2,3,4,5};
   int[] m_listEyeBrow = {6,7,8,9,10};
   int[] m_listEyes = {11,12,13,14,15,16,17};
   int[] m_listNose = {18,19,20,21,22,23,24};
   int[] m_listMouth = {25,26,27,28,29,30};
   List<Vector3> m_pos = new List<Vector3>();
   Dictionary<string,int[]> m_dicRoot = new Dictionary<string, int[]>();
   /// <summary>
   /// Category shown on open; it keeps the last selected tab between openings.
   /// </summary>
   string m_type = "lx";

  public float m_offsetX = 90.0f;

   /// <summary>
   /// Restores the panel's clip region, clip offset and local position to fixed values before each
   /// rebuild.
   /// </summary>
   void init()
   {
      m_root.GetComponent<UIPanel>().SetRect(0,292,UIManager._instance.Device_Width,292);
      m_root.GetComponent<UIPanel>().clipOffset = new Vector2(0,-292);
      m_root.transform.localPosition = new Vector3(0,160,0);
   }

    void normal(string name) {
      Transform tr = transform.Find(name);
      UIButton btn = tr.GetComponent<UIButton>();
      btn.enabled = true;
      transform.Find(name).GetComponent<UIButton>().normalSprite = "nlfy_001";
      transform.Find(name).GetComponent<UISprite>().spriteName = "nlfy_001";
      transform.Find(name).GetComponent<BoxCollider>().enabled = true;
    }

    void select(GameObject obj) {
      // Every tab goes back to its normal sprite and becomes clickable, then the chosen one is
      // disabled so it cannot be clicked again while active.
      normal("select/lx");
      normal("select/mm");
      normal("select/bz");
      normal("select/zx");
      normal("select/yj");
      m_type = obj.transform.name;
      obj.GetComponent<UIButton>().enabled = false;
      obj.GetComponent<UISprite>().spriteName = "nlfy_002";
      obj.GetComponent<BoxCollider>().enabled = false;
      obj.transform.Find("Label").GetComponent<UILabel>().applyGradient = false;
      show_type(obj.name);
    }

   void show_type(string type)
   {
      // Filled on the first call only; the Count check keeps Add from being called again with keys
      // already present, which would throw.
      if(m_dicRoot.Count == 0)
      {
        m_dicRoot.Add("lx", m_listFace);
        m_dicRoot.Add("mm", m_listEyeBrow);
        m_dicRoot.Add("yj", m_listEyes);
        m_dicRoot.Add("bz", m_listNose);
        m_dicRoot.Add("zx", m_listMouth);
      }
      // Any SpringPanel on the panel is disabled before the old sliders are removed and the row is
      // rebuilt.
      if(m_root.GetComponent<SpringPanel>() != null)
      {
         m_root.GetComponent<SpringPanel>().enabled = false;
      }
      sys._instance.remove_child(m_root);
      init();
      int count = m_dicRoot[type].Length;
      // The Control object is hidden when every slider fits in the frame. With a 600-wide frame
      // and m_offsetX 90, 600/90 is about 6.7, so the five eyebrow sliders hide it and the seven
      // eye sliders show it.
      if(m_frame.width/m_offsetX > count)
      {
        transform.Find("Control").gameObject.SetActive(false);
      }else{
        transform.Find("Control").gameObject.SetActive(true);
      }
      m_pos.Clear();
      for(int i=0;i<count;i++)
      {
         m_pos.Add(new Vector3(m_offsetX*i,0,0));
      }
      for(int i=0;i<count;i++)
      {
         GameObject res = GameObject.Instantiate(m_silder_res);

         res.transform.name = m_dicRoot[type][i].ToString();
         res.transform.parent = m_root.transform;
         // Sliders start half the device width to the left and sit m_offsetX apart.
         res.transform.localPosition = new Vector3(UIManager._instance.Device_Width*-0.5f+m_offsetX*i,150,0);
         res.transform.localScale = new Vector3(1,1,1);
         res.transform.localEulerAngles = new Vector3(0,0,0);
         res.SetActive(true);
         UISlider slider = res.transform.Find("slider").GetComponent<UISlider>();
         // Stored values map from -1..1 onto the slider's 0..1 range: 0 becomes 0.5 and -1 becomes
         // 0.
         slider.value = (m_girl.GetComponent<edit_face>().m_dicEditValue[m_dicRoot[type][i]]+1)/2;
         EventDelegate ed = new EventDelegate();
         ed.target = m_girl.GetComponent<edit_face>();
         ed.methodName = "messageSendTest";
         // Parameter 0 is bound to the slider's value property, so each change passes the current
         // value; parameter 1 passes the row object, which is named by its dictionary index.
         ed.parameters[0] = new EventDelegate.Parameter(slider,"value");
         ed.parameters[1].obj = res;
         slider.onChange.Add(ed);
         res.transform.Find("name").GetComponent<UILabel>().text = game_data._instance.getEditRolesNameByID(m_dicRoot[type][i]);
      }

   }

    public void click(GameObject obj) {
      // Closing restores the panel that opened the editor, if any, then clears the sliders and
      // resets the camera.
      if(obj.name == "close")
      {
        gameObject.SetActive(false);
        if(m_callTarget != null)
        {
            m_callTarget.SetActive(true);
            m_callTarget = null;
        }
        sys._instance.remove_child(m_root);
        CamRootControl._instance.resetCam();
      }
   }
   public void openEditRoles(GameObject target=null)
   {
      if(target!=null)
      {
        m_callTarget = target;
        m_callTarget.SetActive(false);
      }
      gameObject.SetActive(true);
      show_type(m_type);
   }
}
