/*
 * Drives a small pop-up menu of file actions for one page. A click on the object whose name
 * matches this one toggles the items. Pressing an item forwards the item's GameObject to
 * folderEvent on the SingPage, MakeupPage or PosePage singleton chosen by m_type, plays a sound
 * and hides the menu. Losing selection while m_edit is showing also hides every item.
 */
using UnityEngine;

public class folder_popList : MonoBehaviour {
    public bool m_bIsShow = false;
    public GameObject m_new;
    public GameObject m_save;
    public GameObject m_edit;
    public GameObject m_import;
    public GameObject m_share;

    /// <summary>
    /// Chooses which page receives the pressed item.
    /// </summary>
    public eFileType m_type;


	/// <summary>
	/// m_new, m_save and m_edit are used directly here and must be set; m_import and m_share are
	/// optional.
	/// </summary>
	void Start () {
        UIEventListener pUIEventListener = UIEventListener.Get(m_new);
        // onPress fires on both press and release; selectMode acts on the press alone.
        pUIEventListener.onPress = selectMode;

        pUIEventListener = UIEventListener.Get(m_save);
        pUIEventListener.onPress = selectMode;

        pUIEventListener = UIEventListener.Get(m_edit);
        pUIEventListener.onPress = selectMode;

        if (m_import != null)
        {
            pUIEventListener = UIEventListener.Get(m_import);
            pUIEventListener.onPress = selectMode;
        }

        if (m_share != null)
        {
            pUIEventListener = UIEventListener.Get(m_share);
            pUIEventListener.onPress = selectMode;
        }
    }
    void selectMode(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }
        // The page receives the pressed item itself and tells the actions apart by it.
        if (m_type == eFileType.SING)
        {
            SingPage._instance.folderEvent(go);
        }
        else if (m_type == eFileType.MAKEUP)
        {
            MakeupPage._instance.folderEvent(go);
        }else if (m_type == eFileType.POSE)
        {
            PosePage._instance.folderEvent(go);
        }
        sys._instance.play_sound("sound/Others/mouse_1");
        hideFolder();
    }
    /// <summary>
    /// Only a click on an object with this component's own name toggles the menu; m_bIsShow tracks
    /// whether it is open.
    /// </summary>
    void click(GameObject obj)
    {
        if (obj.name == this.name)
        {
            if (m_bIsShow)
            {
                hideFolder();
            }
            else {
                showFolder();
            }
        }
    }
    /// <summary>
    /// The active state of m_edit stands for the menu being open.
    /// </summary>
    void OnSelect(bool isSelected)
    {
        if (!isSelected && m_edit.activeSelf)
        {
            if (m_new != null)
            {
                m_new.SetActive(false);
            }
            if (m_save != null)
            {
                m_save.SetActive(false);
            }
            if (m_import != null)
            {
                m_import.SetActive(false);
            }
            if (m_share != null)
            {
                m_share.SetActive(false);
            }
            m_edit.SetActive(false);

            m_bIsShow = false;
        }
    }
    /// <summary>
    /// Items are only switched on; popUpList skips any that are unset.
    /// </summary>
    void showFolder()
    {
        popUpList(m_new, 55+142);
        popUpList(m_save, 55+ 90);
        popUpList(m_edit, 55 + 38);
        popUpList(m_import, 55 + 38);
        popUpList(m_share, 55 + 38);

        m_bIsShow = true;
    }

    void hideFolder()
    {
        contractList(m_new,55 +  142);
        contractList(m_save, 55 +90);
        contractList(m_edit, 55 +38);
        contractList(m_import, 55 +38);
        contractList(m_share, 55 +38);

        m_bIsShow = false;
    }
    void popUpList(GameObject obj,int to)
    {
        if(obj!=null){
            obj.SetActive(true);
        }
    }

    void contractList(GameObject obj, int to)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
}
