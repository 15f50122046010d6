/*
 * Collects and validates a character name. On first show, Init picks a per-country logo and input
 * background from a language atlas, sets the input's character limit and notice text, and wires
 * the decide and cancel buttons. Decide passes the name through CanUseName and, if it is accepted,
 * hands it to the m_ReturnName delegate; an empty or rejected name produces note 5259 instead.
 * Cancel returns to the owning CreateRoleWnd's hero selection, or destroys this window when there
 * is no owner.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using Oblefen.Tasks;

public class InputNameWnd : MonoBehaviour
{
    public UIInput m_Input;
    public GameObject m_DecideBtn;
    public GameObject m_CancelBtn;

    bool m_bInit = false;
    bool m_bShow = false;
    public ReturnName m_ReturnName;

    public CreateRoleWnd m_CreateRoleWnd;
    public UISprite m_Logo;
    public UISprite m_InputBG;
    public UILabel m_Notice;

    /// <summary>
    /// Guarded by m_bInit so the button handlers are assigned once, not on every show.
    /// </summary>
    void Init()
    {
        if (!m_bInit)
        {
            if (GData.CheckCountry_CH())
            {
                if (m_Logo != null)
                    m_Logo.LoadAndSetIconExbyAtlas("logo_ch", "uiWordForCH", true);
                m_InputBG.LoadAndSetIconExbyAtlas("playerlogin_ch", "uiWordForCH", true);
                // Input limits are 60 characters under the TI check and 8 otherwise.
                m_Input.maxChars = 8;
            }
            else if (GData.CheckCountry_TI())
            {
                if (m_Logo != null)
                {
                    m_Logo.LoadAndSetIconExbyAtlas("logo_ti", "uiWordForTI", true);
                    m_Logo.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
                m_InputBG.LoadAndSetIconExbyAtlas("playerlogin_ti", "uiWordForTI", true);
                m_Input.maxChars = 60;
            }
            else if (GData.CheckCountry_JP())
            {
                // The JP layout has no logo; it is hidden rather than loaded.
                if (m_Logo != null)
                    m_Logo.gameObject.SetActive(false);
                m_InputBG.LoadAndSetIconExbyAtlas("playerlogin_jp", "uiWordForJP", true);
                m_Input.maxChars = 8;
            }
            else
            {
                if (m_Logo != null)
                    m_Logo.LoadAndSetIconExbyAtlas("game_logo", "uiWordForTW", true);
                m_InputBG.LoadAndSetIconExbyAtlas("sign_out_bg", "uiWordForTW", true);
                m_Input.maxChars = 8;
            }
            UIEventListener.Get(m_DecideBtn).onClick = DecideName;
            UIEventListener.Get(m_CancelBtn).onClick = CancelInputName;

            if (GData.CheckCountry_TI())
                m_Notice.text = _STRINGDATA_.GetString(621);
            else
                m_Notice.text = string.Empty;

            m_bInit = true;
        }
    }

    #region ObjShowSet
    public void ObjShow()
    {
        if (m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
            UpdateDate();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void UpdateDate()
    {
        // Every show clears the previous entry.
        m_Input.text = string.Empty;
    }
    #endregion

    public void DecideName(GameObject Obj)
    {
        if (m_Input.text != string.Empty)
        {
            if (CanUseName(m_Input.text))
            {
                // If no delegate is set, an accepted name goes nowhere.
                if (m_ReturnName != null)
                    m_ReturnName(m_Input.text);
            }
            else
            {
                MainTask.m_MainTask.SendNote(5259, null);                
            }
        }
        else
        {
            MainTask.m_MainTask.SendNote(5259, null);            
        }
    }
    /// <summary>
    /// Rejects, in order: special words, filtered words, reserved words, over-length names (limit
    /// 60 under the TI check, 16 otherwise), a name equal to string 9, and SQL filter words. A name
    /// that clears every check returns true.
    /// </summary>
    private bool CanUseName(string pName)
    {
        if (_GAMEDATA_.IsSpecialWord_Name(pName))
            return false;
        if (_GAMEDATA_.IsFilterWord(pName))
            return false;
        if (_GAMEDATA_.IsReservedWord(pName))
            return false;
        if ((GData.CheckCountry_TI() && _GAMEDATA_.IsStringLengthOver(pName, 60)) ||
            (!GData.CheckCountry_TI() && _GAMEDATA_.IsStringLengthOver(pName, 16)))
            return false;
        if (pName == _STRINGDATA_.GetString(9)) 
            return false;
        if (Utility.IsSQLFilterWord(pName))
            return false;

        return true;
    }

    void CancelInputName(GameObject go)
    {
        if (m_CreateRoleWnd != null)
            m_CreateRoleWnd.ReSelect(null);
        else
            Destroy(gameObject);
    }

    void InputNameTooLong()
    {
        // Shows string 55 in a simple alert under the main panel.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(55), null, false);
    }

    /// <summary>
    /// Signature for receiving an accepted name; CreateRoleWnd assigns its IsCreateRole here.
    /// </summary>
    public delegate void ReturnName(string pName);
}
