/*
 * Drives the makeup screen. Button clicks swap this panel's root for other panels, passing m_gui
 * so those panels can return to it. The page also saves, restores and resets the look of the unit
 * "girl01". Makeup choices live in the game_player values sz_15 to sz_18 and in edit_face's slider
 * dictionary. getMakeupData writes them to JSON, appends '#' and an MD5 of that JSON, and passes
 * the result through sys.Gzip_data; loadMakeupData runs sys.Dec_data, checks the hash and applies
 * each field, while initMakeup puts fixed default items on the unit and zeroes every slider.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeupPage : MonoBehaviour
{
	public GameObject m_gui;
	public editRoles_gui m_editRoles;
	/// <summary>
	/// Set by the first instance to wake and cleared only by that same instance in OnDestroy, so a
	/// later duplicate never replaces it.
	/// </summary>
	public static MakeupPage _instance = null;

	void Awake()
	{
		if( _instance == null ) _instance = this;
		// The bt_FBAD button is hidden for the default and android-universal distribution
		// channels; on any other channel it stays as authored in the scene.
		if (game_data._instance.m_distribution_channel == e_distribution_channel.channel_default || game_data._instance.m_distribution_channel == e_distribution_channel.channel_android_universal) transform.Find("gui/bt_FBAD").gameObject.SetActive( false );
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			Destroy( gameObject );
			_instance = null;
		}
	}
	void click(GameObject obj)
	{
		// Branches match on the clicked object's name, and a name that matches none still falls
		// through to the Click_Any_Button message below.
		if (obj.name == "bt_main")
		{
			main_gui._instance.m_gui.SetActive( true );
			m_gui.SetActive( false );
		}
		else if( obj.name == "bt_shop" )
		{
			ShopManager._instance.openShopGUI( m_gui );
		}
		else if( obj.name == "bt_cosmetic" )
		{
			m_editRoles.openEditRoles( m_gui );
			// The camera move runs after the panel opens, both for the face editor and for the
			// makeup shop.
			CamRootControl._instance.MoveCamForMakeup();
		} else if (obj.name == "bt_makeup") {
			ShopManager._instance.openMakeupGUI(m_gui);
			CamRootControl._instance.MoveCamForMakeup();
		}
		else if( obj.name == "bt_save" )
		{
			FileManager._instance.m_save.openMakeupDialog( m_gui );
		}
		else if( obj.name == "bt_share" )
		{
			ShareManager._instance.openSharePanel( eFileType.MAKEUP, m_gui );
		}
		else if( "bt_FBAD" == obj.name )
		{
			ShopManager._instance.Primaryclothing( gameObject );
		}
		else if( "bt_Attention" == obj.name )
		{
			Application.OpenURL( game_data._instance.m_AttentionURL );
		}

		// Posted after every click, whether or not a branch matched, so listeners see any button
		// press on this page.
		s_message message = new s_message();
		message.m_type = "Click_Any_Button";
		cmessage_center._instance.add_message( message );
	}

	public void initMakeup()
	{
		// Each of the four slots applies the item's resource to the unit, stores the item id under
		// its sz_ key and records the slot with setUsedItemIndex; loadMakeupData passes item.type
		// and item.index in those two positions.
		GameObject obj = director._instance.get_unit( "girl01" );
		s_t_item item = game_data._instance.get_t_item(150002);
		obj.GetComponent<unit>().setLipGloss(item.res);
		game_player._instance.set_value_int( "sz_15", 150002, true );
		ShopManager._instance.setUsedItemIndex(15,1);
		item = game_data._instance.get_t_item(160002);
		obj.GetComponent<unit>().setEyeBrow(item.res);
		game_player._instance.set_value_int( "sz_16", 160002, true );
		ShopManager._instance.setUsedItemIndex(16,1);
		item = game_data._instance.get_t_item(170001);
		obj.GetComponent<unit>().setEyeShadow(item.res);
		game_player._instance.set_value_int( "sz_17", 170001, true );
		ShopManager._instance.setUsedItemIndex(17,0);
		item = game_data._instance.get_t_item(180001);
		// The fourth slot goes through sys.use_item rather than a setter on unit.
		sys._instance.use_item( item, false, true);
		game_player._instance.set_value_int( "sz_18", 180001, true );
		ShopManager._instance.setUsedItemIndex(18,0);

		// The loop treats the dictionary keys as 0..Count-1; each value is reset to 0 and mirrored
		// to the PlayerPrefs key "editRoles" plus the index, and then update_face applies the new
		// values.
		Dictionary<int,float> dic = obj.GetComponent<edit_face>().m_dicEditValue;
		for (int i = 0; i < dic.Count; i++)
		{
			dic[i] = 0.0f;
			PlayerPrefs.SetFloat("editRoles"+i,0);
		}
		obj.GetComponent<edit_face>().update_face();
	}
	/// <summary>
	/// Returns false after showing the button_confirm1012 prompt in three cases: the text is
	/// shorter than 20 characters, it decodes to fewer than two '#' parts, or its first part does
	/// not hash to the second. Any parts after the second are ignored.
	/// </summary>
	public bool loadMakeupData( string data )
	{
		if( data.Length < 20 )
		{
			sys._instance.prompt_dialog_box( game_data._instance.get_t_language("button_confirm1012") );
			return false;
		}

		data = sys.Dec_data( data );
		string[] strList = data.Split ('#');
		if( strList.Length < 2 )
		{
			sys._instance.prompt_dialog_box( game_data._instance.get_t_language("button_confirm1012") );
			return false;
		}
		if( lr_tool.MD5Encrypt(strList[0]) != strList[1] )
		{
			sys._instance.prompt_dialog_box( game_data._instance.get_t_language("button_confirm1012") );
			return false;
		}

		LitJson.JsonData root = LitJson.JsonMapper.ToObject(strList[0]);
		GameObject obj = director._instance.get_unit( "girl01" );
		// If girl01 is absent nothing is applied, yet the method still returns true; when it
		// exists, each non-null key is applied and the item's own type and index drive
		// setUsedItemIndex.
		if(obj!=null)
		{
			int itemId = 0;
			s_t_item item = null;
			if(root["LipGloss"]!=null)
			{
				itemId = int.Parse(root["LipGloss"].ToString());
				item = game_data._instance.get_t_item(itemId);
				obj.GetComponent<unit>().setLipGloss(item.res);
				game_player._instance.set_value_int( "sz_15", itemId, true );
				ShopManager._instance.setUsedItemIndex(item.type,item.index);
			}
			if(root["EyeBrow"]!=null)
			{
				itemId = int.Parse(root["EyeBrow"].ToString());
				item = game_data._instance.get_t_item(itemId);
				obj.GetComponent<unit>().setEyeBrow(item.res);
				game_player._instance.set_value_int( "sz_16", itemId, true );
				ShopManager._instance.setUsedItemIndex(item.type,item.index);
			}
			if(root["EyeShadow"]!=null)
			{
				itemId = int.Parse(root["EyeShadow"].ToString());
				item = game_data._instance.get_t_item(itemId);
				obj.GetComponent<unit>().setEyeShadow(item.res);
				game_player._instance.set_value_int( "sz_17", itemId, true );
				ShopManager._instance.setUsedItemIndex(item.type,item.index);
			}
			if(root["meitong"]!=null)
			{
				itemId = int.Parse(root["meitong"].ToString());
				item = game_data._instance.get_t_item(itemId);
				sys._instance.use_item( item, false, true);
				game_player._instance.set_value_int( "sz_18", itemId, true );
				ShopManager._instance.setUsedItemIndex(item.type,item.index);
			}

			Dictionary<int,float> dic = obj.GetComponent<edit_face>().m_dicEditValue;
			// Face keys use the index padded to two digits, so index 3 reads Face03 and index 12
			// reads Face12, matching the keys getMakeupData writes.
			for (int i = 0; i < dic.Count; i++)
			{
				string key = i.ToString();
				key = key.PadLeft(2,'0');
				dic[i] = float.Parse(root["Face"+key].ToString());
			}
			obj.GetComponent<edit_face>().update_face();
			// The success prompt appears only when the unit existed and every field was applied.
			sys._instance.prompt_dialog_box( game_data._instance.get_t_language("button_confirm1013") );
		}

		return true;
	}
	/// <summary>
	/// A missing sz_ value falls back to a fixed item id, so the JSON always carries all four
	/// makeup keys.
	/// </summary>
	public string getMakeupData()
	{
		LitJson.JsonData root = new LitJson.JsonData();
		if( game_player._instance.has_value("sz_15") )
		{
			root["LipGloss"] = game_player._instance.get_value_int("sz_15");
		}
		else
		{
			root["LipGloss"] = 150001;
		}
		if( game_player._instance.has_value("sz_16") )
		{
			root["EyeBrow"] = game_player._instance.get_value_int("sz_16");
		}
		else
		{
			root["EyeBrow"] = 160001;
		}
		if( game_player._instance.has_value("sz_17") )
		{
			root["EyeShadow"] = game_player._instance.get_value_int("sz_17");
		}
		else
		{
			root["EyeShadow"] = 170001;
		}
		if( game_player._instance.has_value("sz_18") )
		{
			root["meitong"] = game_player._instance.get_value_int("sz_18");
		}
		else
		{
			root["meitong"] = 180001;
		}

		Dictionary<int,float> dic = director._instance.get_unit( "girl01" ).GetComponent<edit_face>().m_dicEditValue;
		for (int i = 0; i < dic.Count; i++)
		{
			string key = i.ToString();
			key = key.PadLeft(2,'0');
			// Floats are widened to double before they are stored in the JsonData.
			root["Face"+key] = (double)dic[i];
		}

		string str = root.ToJson();
		Debug.Log(str);
		// The hash covers the exact JSON text written before the '#', which is what loadMakeupData
		// recomputes after decoding.
		string md5 = lr_tool.MD5Encrypt(str);
		string data = sys.Gzip_data(str+"#"+md5);
		Debug.Log(data);
		return data;
	}
	/// <summary>
	/// Ignores the text it receives and only shows the button_confirm1014 prompt.
	/// </summary>
	public void getClipboardText( string text )
	{
		Debug.Log( "getClipboardText" );
		sys._instance.prompt_dialog_box( game_data._instance.get_t_language("button_confirm1014") );
	}
	public void openEditRoles()
	{
		// Opened with no caller, so closing the editor leaves other panels as they are.
		m_editRoles.openEditRoles( null );
	}
	/// <summary>
	/// "new" asks before resetting: the first dialog button opens save_file's makeup dialog with
	/// m_gui, and the second calls initMakeup.
	/// </summary>
	public void folderEvent(GameObject go)
	{
		if( go.name == "new" )
		{
			EventDelegate ok = new EventDelegate();
			ok.target = save_file._instance;
			ok.methodName="openMakeupDialog";
			ok.parameters[0].value = m_gui;
			EventDelegate cancel = new EventDelegate();
			cancel.target = this;
			cancel.methodName="initMakeup";
			string title = game_data._instance.get_t_language("button_know04");
			string content = game_data._instance.get_t_language("prompt_list2");
			string button_ok = game_data._instance.get_t_language("button_know02");
			string button_cancel = game_data._instance.get_t_language("button_know03");
			select_dialog_box._instance.openSelectDialogBox(title,content,button_ok,button_cancel,ok,cancel);
		}
		else if( go.name == "save" )
		{
			FileManager._instance.m_save.openMakeupDialog( m_gui );
		}
		else if( go.name == "list" )
		{
			FileManager._instance.m_folder.openFileFolder( eFileType.MAKEUP, m_gui );
		}
		else if( go.name == "import" )
		{
			ShareManager._instance.openImportPanel( eFileType.MAKEUP, m_gui );
		}
		else if( go.name == "share" )
		{
			ShareManager._instance.openSharePanel( eFileType.MAKEUP, m_gui );
		}
	}
}
