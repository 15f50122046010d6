/*
 * Fills one help entry with a title and content, and sizes its frame and dark backing to the
 * content's line count.
 */
using UnityEngine;
using TELRELIN.GameData;

public class HelpObj : MonoBehaviour
{
	public UILabel m_Title;
	public UILabel m_Content;
	public GameObject m_BgBlack;
	public GameObject[] m_TextCheckerParent;
	public UISprite[] m_TextChecker;

	public void SetData(_HELPDATA_ helpData)
	{
		if (helpData == null) { return; }

		m_Title.text = helpData.pTitle;
		m_Content.text = helpData.pContent;


        float m_Height = 244f;
        // Empty content keeps a backing of 244 - 64 = 180 and a frame of 244.
        float m_BGHeight = m_Height - 44 - 20;
		if (!string.IsNullOrEmpty(m_Content.text))
		{
            // The line count is estimated from the label height in character units. A relative
            // height of 5 with a character size of 20 and a vertical gap of 4 gives 100 / 24,
            // truncated to 4. The backing is then 4 × (scale + 4) + 60, and the frame is 64 more.
            int lineCount = (int)((m_Content.relativeSize.y * (m_Content.font.bmFont.charSize)) / (m_Content.font.bmFont.charSize + m_Content.m_Gap.y));

            m_BGHeight = lineCount * (m_Content.transform.localScale.y + m_Content.m_Gap.y) + 60 ;
        }

        m_Height = m_BGHeight + 64; 

        m_TextCheckerParent[1].transform.localPosition = new Vector3(m_TextCheckerParent[1].transform.localPosition.x, -m_Height, m_TextCheckerParent[1].transform.localPosition.z);
		m_TextCheckerParent[3].transform.localPosition = new Vector3(m_TextCheckerParent[3].transform.localPosition.x, -m_Height, m_TextCheckerParent[3].transform.localPosition.z);
		m_TextChecker[0].transform.localScale = new Vector3(m_TextChecker[0].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[1].transform.localScale = new Vector3(m_TextChecker[1].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[2].transform.localScale = new Vector3(m_TextChecker[2].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[3].transform.localScale = new Vector3(m_TextChecker[3].transform.localScale.x, m_Height / 2, 1);
		
		m_BgBlack.transform.localScale = new Vector3(m_BgBlack.transform.localScale.x, m_BGHeight, 1);
	}
}
