/*
 * Singleton component that runs a photo flow: open the camera UI, capture a frame, preview it,
 * then save or discard it. openPhotoCam hides the calling object and shows the camera GUI. The
 * camera button starts two coroutines at once. CaptureCamera renders the photo camera offscreen
 * into m_texture and shows it in the preview widget, while OpenPicPanel records m_photoName and
 * opens the preview panel. Save writes m_texture as PNG to a platform-specific location, and
 * closePhoto frees the texture before the next capture.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class PhotoManager : MonoBehaviour {

	/// <summary>
	/// Set only by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	public static PhotoManager _instance = null;

    public GameObject m_gui;
    public UITexture m_tex;
    public GameObject m_Logo;

    Texture2D m_texture;
    public GameObject m_picPanel;

    /// <summary>
    /// Object hidden while the camera UI is open and re-shown by closeCam.
    /// </summary>
    GameObject m_callTarget = null;

    /// <summary>
    /// Native entry point called on iOS with the full path of the PNG already written to disk.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _save_photo(string readaddr); 

	void Awake () {
		if(_instance == null)
			_instance = this;
		 m_saveFolderPath = Application.persistentDataPath + "/Photo";//图片保存的文件夹位置
		
		if(!Directory .Exists (m_saveFolderPath ))
		{
			Directory .CreateDirectory (m_saveFolderPath );//第一运行要新建文件夹
		}
	}

	void OnDestroy () {
		// Only the registered instance clears the static reference, so destroying a second copy
		// leaves the singleton intact.
		if (_instance == this) {
			Destroy(gameObject);
			_instance = null;
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name, and unknown names do nothing. The share and save
	/// branches need m_texture from a finished capture, or the calls receive or dereference null.
	/// </summary>
	void click( GameObject obj )
	{
		if( obj.name == "bt_back" ){
			m_gui.SetActive( false );
			closeCam();
		}
		else if( obj.name == "bt_cam" ){
			m_gui.SetActive( false );
			TackCapture();
		}
		else if( obj.name == "bt_share" ){
			FacebookInit.MyStart( m_texture );
		}
		else if( obj.name == "bt_save" ){
			byte[] bytes = m_texture.EncodeToPNG();
			DateTime _now = DateTime.Now;
			// Fields are not zero-padded, so 9:05 gives "-9-5-" and names vary in length; two
			// saves in the same second share a name, and WriteAllBytes overwrites the first.
			string _time = _now.Year + "-" + _now.Month + "-" + _now.Day + "-" + _now.Hour + "-" +_now.Minute+ "-" +_now.Second;
 			string _sFile = _time+ ".png";

			if(Application.platform == RuntimePlatform.Android)
			{
				string _path = "/sdcard/DCIM/ARGirl";//保存图片的文件夹位置
				
				if(!Directory .Exists (_path ))
				{
					Directory .CreateDirectory (_path );//第一运行要新建文件夹
				}
				
				string _tempfile = _path+"/"+_sFile;//完整路径以及文件名
				
				File .WriteAllBytes (_tempfile , bytes  );//写入这个位置
				
				Debug .Log ("updatePhoto" );
				
				//调用Android原声的媒体扫描（把图片图片添加到手机相册上）
				using(  AndroidJavaClass  _jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject currentActivity = _jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						using (var _context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
						{
							using (var PicSca = new AndroidJavaClass("android.media.MediaScannerConnection"))
							{
								
								using (var evn = new AndroidJavaClass("android.os.Environment"))
								{
									using (var file = evn.CallStatic<AndroidJavaObject>("getExternalStorageDirectory" )) 
									{
										PicSca.CallStatic("scanFile",_context,new String[]{_tempfile},null,null);
									}
								}
							}
						}
					}
				}
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{			
				// On iOS the name comes from m_photoName, set when the capture started, not from the
				// save-time timestamp.
				string _path = Application.persistentDataPath + "/" + m_photoName;
				Debug.Log(_path);
                File.WriteAllBytes(_path, bytes);
                _save_photo(_path);
			}
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                string _path = Application.dataPath + "/../" +_sFile;
                Debug.Log(_path);
                File.WriteAllBytes(_path, bytes);
            }

			// Shown after any of the platform branches, including platforms that match none of
			// them.
			sys._instance.prompt_dialog_box( game_data._instance.get_t_language("fortune_list03") );

			closePhoto();
		}
		else if( obj.name == "bt_canel" ){
			closePhoto();
		}

	}
	
	void closePhoto(){
		m_picPanel.SetActive( false );
		m_gui.SetActive( true );
		// Textures hold native memory, so they are destroyed explicitly, not left for garbage
		// collection.
		if( m_texture != null ){
			Destroy( m_texture );
		}
		m_texture = null;

		// Cleared so the preview widget no longer points at the destroyed texture.
		m_tex.mainTexture = null;

	}

	void closeCam(){
		if( m_callTarget != null ){
			m_callTarget.SetActive( true );
			m_callTarget = null;
		}
		m_gui.SetActive( false );
	}

	public void openPhotoCam( GameObject target ){
		// A null target is allowed; then only the GUI is shown and closeCam has nothing to
		// restore.
		if( target != null ){
			m_callTarget = target;
			m_callTarget.SetActive( false );
		}
		m_gui.SetActive( true );
	}

    public void TackCapture()
    {
    	// Height is fixed at 2048 and width follows the screen aspect; a 1920x1080 screen gives
    	// about 3640.9, truncated to 3640 in CaptureCamera.
    	float _wid_scale = (float)Screen.width/(float)Screen.height;
        StartCoroutine(CaptureCamera(CamRootControl._instance.m_PhotoCamera, new Rect(0, 0, 2048f*_wid_scale, 2048f)));
        // Runs alongside the capture, so the panel opens after 0.2 seconds whether or not the
        // texture is ready yet.
        StartCoroutine(OpenPicPanel());
    }

    /*
     * 这是增加的截图功能
     */

    IEnumerator CaptureCamera(Camera camera, Rect rect)
    {
        // 等待渲染线程结束
        Debug.Log("CaptureCamera");
        yield return new WaitForEndOfFrame();
        // The logo is enabled only around the offscreen render and is disabled again after the
        // read.
        m_Logo.SetActive(true);

        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        Debug.Log(rect.width);
        Debug.Log(rect.height);
        camera.targetTexture = rt;
        camera.Render();
        yield return new WaitForEndOfFrame();
        // ReadPixels copies from the active RenderTexture, and the rect starting at 0,0 covers all
        // of it.
        RenderTexture.active = rt;
        m_texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        m_texture.ReadPixels(rect, 0, 0);
        m_texture.Apply();

        // Restores on-screen rendering before the render texture is destroyed, so neither the
        // camera nor the active slot points at freed memory.
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        m_Logo.SetActive(false);
        yield return new WaitForEndOfFrame();
        m_tex.mainTexture = m_texture;
    }

    IEnumerator OpenPicPanel()
    {
        DateTime _now = System.DateTime.Now;
		string _time = _now.Year + "-" + _now.Month + "-" + _now.Day + "-" + _now.Hour + "-" +_now.Minute+ "-" +_now.Second;
 		m_photoName = _time+ ".png";
        m_gui.SetActive( false );
        yield return new WaitForSeconds(0.2f);
        m_picPanel.SetActive( true );
    }

    public float m_photoWid = 2000;

    public string m_saveFolderPath = string.Empty;
    
    string m_photoName = string.Empty;
}
