/*
 * Runs the photo mode page: its buttons hide this panel and open the photo panel, the photo camera
 * or the main menu. Every click, matched or not, posts a Click_Any_Button message. The first
 * instance registers itself as _instance, and bt_FBAD is hidden on the default and
 * android-universal channels.
 */
using UnityEngine;

public class photo_page : MonoBehaviour
{
	public GameObject m_gui;
	public GameObject m_photo_gui;

	public static photo_page _instance = null;

	void Awake()
	{
		if( _instance == null ) _instance = this;
		if (game_data._instance.m_distribution_channel == e_distribution_channel.channel_default || game_data._instance.m_distribution_channel == e_distribution_channel.channel_android_universal) transform.Find("gui/bt_FBAD").gameObject.SetActive( false );
	}
	// Use this for initialization
	void Start()
	{
	}

	void click(GameObject obj )
	{
		if( obj.transform.name == "bt_main" )
		{
            // Going back to the main menu first posts a play_director message carrying
            // Start_ViewMode and ViewAction_close.
            s_message message = new s_message();
            message.m_type = "play_director";
            message.m_string.Add("Start_ViewMode");
            message.m_string.Add("ViewAction_close");
            cmessage_center._instance.add_message(message);
            main_gui._instance.m_gui.SetActive( true );
			m_gui.SetActive( false );
		}
		else if( obj.transform.name == "bt_begin" )
		{
			m_gui.SetActive( false );
			m_photo_gui.SetActive( true );
		}
		else if( obj.transform.name == "bt_cam" )
		{
			PhotoManager._instance.openPhotoCam( m_gui );
		}
		else if( "bt_FBAD" == obj.name )
		{
			ShopManager._instance.Primaryclothing( gameObject );
		}
        else if ("bt_Attention" == obj.name)
        {
            Application.OpenURL(game_data._instance.m_AttentionURL);
        }

		s_message message1 = new s_message();
		message1.m_type = "Click_Any_Button";
		cmessage_center._instance.add_message( message1 );
	}

	// Update is called once per frame
	void Update()
	{

	}
}
