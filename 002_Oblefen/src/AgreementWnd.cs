/*
 * Shows a scrolling agreement text and handles accepting or declining it. SetData wraps the text
 * into lines and spreads them over a small pool of label objects, each holding several TextWrapper
 * components. While the panel is visible, LateUpdate runs UpdateWrappers, which shows only the
 * lines inside the clip area. Accepting stores a hash of the text, then offers a dialog that
 * connects to cServerID with pAccount. Declining offers a dialog that returns to the title window.
 */
using UnityEngine;
using System;
using System.IO;
using TELRELIN;
using System.Collections.Generic;

public class AgreementWnd : MonoBehaviour
{
    public Oblefen.Tasks.TitleTask m_TitleTask;
    public UISprite m_Check;
    public UIPanel m_Panel;
    public TextWrapper m_CachedWrapper;
    public BoxCollider m_OKCollider; 
    public UILabel m_OKText;
    public uint cServerID = 0; //区服ID
    public string pAccount = string.Empty;
    private List<TextWrapper> m_Wrappers = new List<TextWrapper>();

    protected void LateUpdate()
    {
        if (m_Panel.CheckVisibility)
        {
            UpdateWrappers();
        }
    }

    protected void UpdateWrappers()
    {
        // The clip range gives the centre y in y and the height in w, so the band runs from centre
        // minus half height to centre plus half height. The upper bound is widened by 32, one
        // line's spacing in SetData. Example: y 0 and w 400 give -200 to 232.
        float cStart = m_Panel.clipRange.y - m_Panel.clipRange.w / 2.0f;
        float cEnd = m_Panel.clipRange.y + m_Panel.clipRange.w / 2.0f + 32.0f;
        foreach (var cWraper in m_Wrappers)
        {
            // Components on the same object share one label. When more than one is in range, the
            // last one in list order sets the text and position.
            cWraper.enabled = cWraper.m_LocalPosition.y >= cStart && cWraper.m_LocalPosition.y <= cEnd;
            if (cWraper.enabled)
            {
                cWraper.m_Text.text = cWraper.m_Line;
                cWraper.transform.localPosition = cWraper.m_LocalPosition;
            }
        }
    }

    public void SetData(string agreement_text)
    {
        m_CachedWrapper.gameObject.SetActive(false);
        // The line width is divided by the label's x scale to get a width in font units before
        // wrapping. The wrapped result is then split into single lines.
        var cLines = m_CachedWrapper.m_Text.font.WrapText(agreement_text,
                        m_CachedWrapper.m_Text.lineWidth / m_CachedWrapper.m_Text.cachedTransform.localScale.x,
                        0, true, UIFont.SymbolStyle.None, m_CachedWrapper.m_Text.m_Gap).Split('\n');
        // Lines are grouped into 26 columns: column i takes lines i, i+26, i+52 and so on. Lines
        // in one column share a game object through Clone, and such lines sit 832 units apart.
        for (int i = 0; i < 26; ++i)
        {
            TextWrapper cWraper = null;
            int cDataNum = 0;
            while (cDataNum * 26 + i < cLines.Length)
            {
                int cIndex = cDataNum * 26 + i;
                if (cIndex == cLines.Length - 1)
                {
                    cWraper = null;
                }
                if (cWraper == null)
                {
                    cWraper = Instantiate(m_CachedWrapper) as TextWrapper;
                    cWraper.gameObject.SetActive(true);
                    cWraper.transform.parent = m_CachedWrapper.transform.parent;
                }
                else
                {
                    cWraper = cWraper.Clone();
                }
                cWraper.m_Line = cLines[cIndex];
                cWraper.m_LocalPosition = m_CachedWrapper.transform.localPosition
                    + new Vector3(0.0f, cIndex * -32.0f, 0f);
                m_Wrappers.Add(cWraper);
                if (cIndex == 0)
                {
                    cWraper = null;
                }
                ++cDataNum;
            }
        }
        // The full text is kept on the template label, and OnOK hashes it from there.
        m_CachedWrapper.m_Text.text = agreement_text;
        UpdateWrappers();
    }

    private void OnOK()
    {
        //保存协议已经勾取
        PlayerPrefs.SetString("ESTSAgreement", Utility.GetMD5Hash(m_CachedWrapper.m_Text.text));
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), TELRELIN.GameData._STRINGDATA_.GetString(73u), new AlertWnd.OnCallBack(EntryWorld), false);
        Destroy(this.gameObject);
    }

    private void OnCancel()
    {
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), TELRELIN.GameData._STRINGDATA_.GetString(74u), new AlertWnd.OnCallBack(ExitGame), false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 进入选区
    /// </summary>
    public void EntryWorld()
    {
        // Empty strings and zero fill the remaining request arguments.
        m_TitleTask.C2A_RequestConnect(cServerID, pAccount, string.Empty, string.Empty, 0, string.Empty);
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        m_TitleTask.ShowTitleWnd(1);      
    }

}
