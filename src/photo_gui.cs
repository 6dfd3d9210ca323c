/*
 * Shows a scrolling grid of items of one type, with a vertical column of type buttons beside it.
 * Start builds a single "Pose" button for type 19 and opens it. show_type instantiates m_pack_res
 * for each item and lays them out in rows; init derives the column count and spacing from
 * sys.m_phoneViewWid. The component listens on cmessage_center from Start to OnDestroy, and a
 * use_item message while visible closes it and returns to photo_page's panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class photo_gui : MonoBehaviour, IMessage
{
	public GameObject m_boothRes;
	public GameObject m_boothRoot;
	public GameObject m_pack_res;
	public GameObject m_root;
	public GameObject m_drag_view;
	public string m_callName;
	List<Vector3> m_pos = new List<Vector3>();
	public float m_offsetX = 143.0f;
	/// <summary>
	/// Columns per grid row, computed in init and used by show_type both for the slot list and for
	/// the animation row cutoff.
	/// </summary>
	int m_HmaxCount;
	public UILabel m_gold;
	public UILabel m_dia;

	public GameObject m_selectedType;
	/// <summary>
	/// Bottom colour of the label gradient on type buttons that are not selected.
	/// </summary>
	Color m_gray = new Color(0xA8/255.0f, 0xA9/255.0f, 0xAB/255.0f, 1);

	void Start()
	{
		float width = sys._instance.m_phoneViewWid;
		float height = 834.24f;
		m_root.GetComponent<UIPanel>().SetRect(0, height * -0.5f, width, height);

		List<sBoothTypes> boothType = new List<sBoothTypes>();
		sBoothTypes t = new sBoothTypes();
		t.sName = "Pose";
		t.iType = 19;
		boothType.Add(t);

		open_shop( boothType, 19 );
		cmessage_center._instance.add_handle(this);
	}
	/// <summary>
	/// Reread on every enable, so the labels show current balances whenever the panel reappears.
	/// </summary>
	public void OnEnable()
	{
		m_gold.text = game_player._instance.get_gold().ToString();
		m_dia.text = game_player._instance.get_dia().ToString();
	}
	void OnDestroy()
	{
		cmessage_center._instance.remove_handle(this);
	}

	void init()
	{

		float len = sys._instance.m_phoneViewWid;
		m_root.transform.localPosition = new Vector3(110-len/2,0,0);
		m_root.GetComponent<UIPanel>().clipOffset = new Vector2(len*0.5f,0);

		m_drag_view.transform.localPosition = new Vector3(110-len/2,m_root.transform.localPosition.y,0);
		// The drag area covers the view width less 110 and is 835 high; its collider gets the same
		// size, shifted by half that size right and down.
		int width = (int)(len-110);
		int height = 835;
		m_drag_view.GetComponent<UISprite>().width = width;
		m_drag_view.GetComponent<UISprite>().height = height;
		m_drag_view.GetComponent<BoxCollider>().size = new Vector2(width,height);
		m_drag_view.GetComponent<BoxCollider>().center = new Vector2(width/2,height/-2);

		// Integer arithmetic, for example with a 720-wide view: the width is 610, giving 4 columns
		// of 143 with 38 left over, and 38/4 = 9 is added to each step, so m_offsetX becomes 152.
		int HmaxCount = width/143;
		m_HmaxCount = HmaxCount;
		m_offsetX = 143+(width-HmaxCount*143)/HmaxCount;
	}

	void show_type( int type )
	{
		ShopManager._instance.setStartType( type );
		if( m_root.GetComponent<SpringPanel>() != null )
		{
			m_root.GetComponent<SpringPanel>().enabled = false;
		}
		sys._instance.remove_child( m_root );
		init();
		int count = 0;
		List<int> items;
		// Type -1 shows two fixed item ids instead of a list from game_data.
		if( type == -1 )
		{
			items = new List<int>();
			items.Add(90001);
			items.Add(90002);
		}
		else
		{
			items = game_data._instance.get_itemList( type );
		}

		m_pos.Clear();
		int row = 0;
		int j = 0;
		// Slots are generated in whole rows 214 apart, so 5 items in 4 columns produce 8 slots,
		// and only the first count of them get used.
		while(j<items.Count)
		{
			for(int i=0;i<m_HmaxCount;i++)
			{
				m_pos.Add(new Vector3(m_offsetX*i,row*-214,0));
				++j;
			}
			row++;
		}



		for(int i =0 ;i<items.Count;i++)
		{
			int itemID =items[i];
			s_t_item item = game_data._instance.get_t_item(itemID);
			// Skipped items take no slot, since count only advances for placed items; type 8 keeps
			// only items with type_ex 1, and review mode hides items whose isSexy is above 0.
			if( type == 8 && item.type_ex != 1)
        	{
            	continue;
        	}

			if( game_data._instance.m_review == 1 && item.isSexy > 0)
            {
                continue;
            }

			int itemCount = game_player._instance.get_item_num(itemID.ToString());
			GameObject res = GameObject.Instantiate(m_pack_res);

			res.transform.name = item.id.ToString();
			res.transform.parent = m_root.transform;
			res.transform.localPosition = m_pos[count];
			res.transform.localScale = new Vector3(1,1,1);
			res.transform.localEulerAngles = new Vector3(0,0,0);
			res.SetActive(true);
			res.GetComponent<pack_res>().init(item.id,count);

			// Only items in the first five rows get the entry animation. Alpha is set to 0, then
			// position and alpha animations are queued with a delay of 0.1 s per placed item, so
			// the tenth item starts after 0.9 s.
			int row_1 = count/m_HmaxCount;
			if(row_1<5){
				res.GetComponent<UISprite>().alpha = 0;
				sys._instance.add_pos_anim(res, 0.6f, new Vector3(0.0f, 100.0f, 0.0f), count * 0.1f);
				sys._instance.add_alpha_anim(res, 0.6f, 0.0f, 1.0f, count * 0.1f);
			}
			count++;
		}
	}

	void click(GameObject obj )
	{
		if(obj.transform.name == "close")
		{
			gameObject.SetActive(false);
			photo_page._instance.m_gui.SetActive(true);
		}
	}
	void normal(GameObject obj )
	{
		obj.GetComponent<UIButton>().enabled = true;
		obj.GetComponent<UISprite>().enabled = true;
		obj.GetComponent<UIButton>().normalSprite = "lmjm_003";
		obj.GetComponent<UISprite>().spriteName = "lmjm_003";
		obj.GetComponent<BoxCollider>().enabled = true;
		obj.transform.Find("Label").GetComponent<UILabel>().applyGradient = true;
		obj.transform.Find("Label").GetComponent<UILabel>().gradientTop = Color.white;
		obj.transform.Find("Label").GetComponent<UILabel>().gradientBottom = m_gray;
	}

	/// <summary>
	/// Looks up the type button named 8 under select/ and selects it.
	/// </summary>
	void showRecharge()
	{
		select(transform.Find("select/8").gameObject);
	}

	/// <summary>
	/// Restores the previous button, then hides and disables the chosen one and scrolls the grid
	/// back to y 0. The type to show is read from the button's name, which initBoothType sets to
	/// the type number.
	/// </summary>
	void select(GameObject obj )
	{
		if(m_selectedType)
		{
			normal(m_selectedType);
		}

		obj.GetComponent<UIButton>().enabled = false;
		obj.GetComponent<UISprite>().spriteName = string.Empty;
		obj.GetComponent<BoxCollider>().enabled = false;
		obj.GetComponent<UISprite>().enabled = false;
		obj.transform.Find("Label").GetComponent<UILabel>().applyGradient = false;
		m_selectedType = obj;

		m_root.transform.localPosition = new Vector3(m_root.transform.localPosition.x,0);
		show_type( int.Parse(obj.name) );
	}

	void IMessage.net_message(s_net_message message)
	{
	}
	private void initBoothType(List<sBoothTypes> boothType, int type)
	{
		sys._instance.remove_child( m_boothRoot );
		int i = 0;
		int index = 0;
		foreach (sBoothTypes each in boothType)
		{
			GameObject bt = GameObject.Instantiate(m_boothRes);
			bt.transform.parent 		= m_boothRoot.transform;
			// Buttons stack downward 70 units apart from y 10, and the first one is always marked
			// selected with its sprite hidden.
			bt.transform.localPosition 	= new Vector3(0, 10 - 70 * i, 0);
			bt.transform.localEulerAngles = Vector3.zero;
			bt.transform.localScale 	= Vector3.one;
            bt.transform.name           = each.iType.ToString();
			bt.SetActive(true);
			bt.transform.Find("Label").GetComponent<UILabel>().text = each.sName;
			if(i == index)
			{
				m_selectedType = bt;
				bt.transform.GetComponent<UISprite>().enabled = false;
			}
			i++;
		}
	}

	/// <summary>
	/// The type buttons are built before the panel is activated, then the grid is filled for
	/// startType.
	/// </summary>
	public void open_shop( List<sBoothTypes> boothType,int startType)
	{
		initBoothType(boothType,startType);
		gameObject.SetActive(true);
		show_type(startType);
	}
	/// <summary>
	/// Hides the panel and removes every grid item and type button.
	/// </summary>
	public void close_shop()
	{
		gameObject.SetActive(false);
		sys._instance.remove_child( m_root );
		sys._instance.remove_child( m_boothRoot );
	}
	/// <summary>
	/// Only a use_item message that arrives while the panel is active closes it; every other
	/// message is ignored.
	/// </summary>
	void IMessage.message(s_message message)
	{
        if (gameObject.activeSelf)
        {
			if(message.m_type == "use_item")
			{
				gameObject.SetActive(false);
				photo_page._instance.m_gui.SetActive(true);
			}
        }
	}
}
