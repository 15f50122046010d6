/*
 * Prompts for a card number and posts it to the server as C2M_SendVitemCardno. Init sets the
 * texts, the 20-character input limit and the OnOkBack callback. The OK button passes the input
 * text to that callback, which rejects empty or SQL-filtered text before posting.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TakeVItemWnd : GeneralWnd<TakeVItemWnd>
{
    public UILabel m_Text;
    public UIInput m_Input;
    public GameObject m_OK;

    public delegate void OnCallBack(string pString);
    public OnCallBack OnOkBack;

    void Start()
    {
        GData.soundManager.PlayTipConfirm();
        UIEventListener.Get(m_OK).onClick += OnOK;
    }

    public void Init()
    {
        m_Text.text = _STRINGDATA_.GetString(7210);

        if (GData.CheckCountry_JP())
        {
            // On the JP country check, the input label's x scale becomes 22, while y and z are
            // copied from m_Text's scale.
            m_Input.label.gameObject.transform.localScale = new Vector3(22, m_Text.gameObject.transform.localScale.y, m_Text.gameObject.transform.localScale.z);
        }

        m_Input.defaultText = _STRINGDATA_.GetString(7211);
        m_Input.text = _STRINGDATA_.GetString(7211);
        OnOkBack = AfterInputVItemNum;
        m_Input.maxChars = 20;
    }

    void AfterInputVItemNum(string pInputStr)
    {
        // Null or empty input posts nothing.
        if (pInputStr == null || pInputStr == string.Empty)
            return;

        if (Utility.IsSQLFilterWord(pInputStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52));
            return;
        }

        C2M_SendVitemCardno p = new C2M_SendVitemCardno();
        p.pCardno = pInputStr;
        NetworkTask.PostPacket(p);
    }

    private void OnOK(GameObject obj)
    {
        List<string> str = new List<string>();

        if (m_Input != null)
            str.Add(m_Input.text);

        GData.soundManager.PlayClickNext();
        // When neither Init nor other code has set OnOkBack, OK only plays the sound. When m_Input
        // is missing, an empty string is passed on.
        if (OnOkBack != null)
            OnOkBack(str.Count == 1 ? str[0] : string.Empty);
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            GData.soundManager.PlayLvUpTake();
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }
}
