/*
 * Fills one announcement card from a server record and sizes it to its text. SetData picks the
 * link label, starts a picture download when the record names one, stretches the frame and backing
 * to fit the content, and adds the card's full height to a static total that the list window uses
 * to place the next card. Start sets a country-specific default banner, and GetPic replaces it
 * only when the download succeeds. Clicking the link button treats pUrl either as a keyword for an
 * in-game window or as an external address.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TELRELIN.GameData;

public class AnnounceObj : MonoBehaviour
{
	public Texture2D m_BannerTW;       // 公告封面預設圖─繁體中文版
	public Texture2D m_BannerJP;       // 公告封面預設圖─日文版
	public Texture2D m_BannerCH;       // 公告封面預設圖─中文版
	public Texture2D m_BannerTI;       // 公告封面預設圖─特仕版
	public UITexture m_TexTitle;       // 公告圖片
	public GameObject m_TextArea;      // 文字區塊Obj
	public GameObject[] m_TextCheckerParent;   // 文字容器父物件
	public UISprite[] m_TextChecker;    // 文字容器的左上-左下-右上-右下
	public UILabel m_LabelTitle;       // 公告標題
	public UILabel m_LabelContent;     // 公告內容
	public UIButton m_LinkBtn;         // 導連按鈕
	public UISprite m_LinkBtnSprite;   // 導連按鈕的底圖Sprite
	public UILabel  m_LabelLinkName;   // 導連按鈕的文字說明
	public UISprite m_BgBlack;

	/// <summary>
	/// Every card shares this value and this class only ever increases it, so the list builder
	/// resets it and reads it before each SetData call to place the card.
	/// </summary>
	static public float g_TotalHeight = 0f;

	string m_PicURL;

	public TELRELIN.Network.Protocols.GameClient.GameServer.DB_Announces_DATA m_AnnounceData;

    void Start()
	{
		UIEventListener.Get(m_LinkBtn.gameObject).onClick += onClickLinkBtn;

		// 判斷語系，使用對應的預設封面圖
		if (GData.CheckCountry_JP()) { m_TexTitle.mainTexture = m_BannerJP; }
		else if (GData.CheckCountry_CH()) { m_TexTitle.mainTexture = m_BannerCH; }
		else if (GData.CheckCountry_TI()) { m_TexTitle.mainTexture = m_BannerTI; }
		else { m_TexTitle.mainTexture = m_BannerTW; }
	}

	public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_Announces_DATA announceData)
	{
		// 若無資料，不進行設定
		if (announceData == null) { return; }

		m_AnnounceData = announceData;

		SetLinkBtnLabel();

		float videoHeight = 0f;
		float TotalHeight = 0f;

		// A negative picture number means no picture; otherwise 130 units are reserved above the
		// text.
		if (m_AnnounceData.wPicture >= 0)
		{
			m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + m_AnnounceData.wPicture.ToString() + ".jpg";
			StartCoroutine("GetPic");
			videoHeight += 130;
			TotalHeight += 130;
		}

		m_TextArea.transform.localPosition = new Vector3(0, -videoHeight, 0);

		m_LabelTitle.text = m_AnnounceData.pTitle;
		m_LabelContent.text = m_AnnounceData.pContent;

		float m_Height = 244f;
		float m_BGHeight = 178f;
		// With a rendered content height of 100, the frame is 132 + 100 + 85 = 317 and the backing
		// is 152 + 100 = 252; empty content keeps 244 and 178.
		if (!string.IsNullOrEmpty(m_LabelContent.text))
		{
			m_Height = 132 + m_LabelContent.relativeSize.y * m_LabelContent.transform.localScale.y + 85;
			m_BGHeight = 152 + m_LabelContent.relativeSize.y * m_LabelContent.transform.localScale.y;
		}

		// Corner holders 1 and 3 move down to the frame's bottom, and all four edge sprites scale
		// to half the frame height.
		m_TextCheckerParent[1].transform.localPosition = new Vector3(m_TextCheckerParent[1].transform.localPosition.x, -m_Height, m_TextCheckerParent[1].transform.localPosition.z);
		m_TextCheckerParent[3].transform.localPosition = new Vector3(m_TextCheckerParent[3].transform.localPosition.x, -m_Height, m_TextCheckerParent[3].transform.localPosition.z);
		m_TextChecker[0].transform.localScale = new Vector3(m_TextChecker[0].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[1].transform.localScale = new Vector3(m_TextChecker[1].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[2].transform.localScale = new Vector3(m_TextChecker[2].transform.localScale.x, m_Height / 2, 1);
		m_TextChecker[3].transform.localScale = new Vector3(m_TextChecker[3].transform.localScale.x, m_Height / 2, 1);

		m_BgBlack.transform.localScale = new Vector3(m_BgBlack.transform.localScale.x, m_BGHeight, 1);

		TotalHeight += m_Height + 11.0f;    // 11 是文字angle 過度的部分

		// Continuing the example with a picture, TotalHeight is 130 + 317 + 11 = 458. Without a
		// link the shared total grows by 483; with one, the button sits at -458 and the total
		// grows by 608. Only an exactly empty pUrl hides the button.
		if (m_AnnounceData.pUrl == string.Empty)
		{
			m_LinkBtn.gameObject.SetActive(false);
			g_TotalHeight += TotalHeight + 25;
		}
		else
		{
			m_LinkBtn.transform.localPosition = new Vector3(0, -TotalHeight, 0);
			g_TotalHeight += TotalHeight + 150;
		}
	}

	private void SetLinkBtnLabel()
	{
		if (m_AnnounceData == null) { return; }
		// Any value that is not a known keyword, including a web address, gets the default label.
		switch (m_AnnounceData.pUrl)
		{
			case "MAPLIST":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5521);
				break;
			case "HERO":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5522);
				break;
			case "SHOP":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5523);
				break;
			case "DRAW":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5524);
				break;
			case "SOCIAL":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5525);
				break;
			case "SETTING":
				m_LabelLinkName.text = _STRINGDATA_.GetString(5526);
				break;
			default:
				m_LabelLinkName.text = _STRINGDATA_.GetString(5527);
				break;
		}
	}

	public void onClickLinkBtn(GameObject go)
	{
		// 若無資料，不進行設定
		if (m_AnnounceData == null) { return; }
		switch (m_AnnounceData.pUrl)
		{
			case "MAPLIST":
				// Opens the map at the first main-stage map point on page 1, then advances to its
				// next area.
				MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE);
				MapWnd2.m_NowPage = 1;
				MainScreen.self.OpenMapWndInner(false, false, true);
				MapWnd2.m_Self.ToNextArea();
				break;
			case "HERO":
				MainScreen.self.OpenHeroWnd(null);
				break;
			case "SHOP":
				// These regions go through a point-shop data request, which is skipped while a
				// BuyShopWnd exists; other regions open the shop window directly.
				if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
				{
					if (BuyShopWnd.m_Self == null)
					{
						MainScreen.self.GetPointShopData(null);
					}
				}
				else
				{
					MainScreen.self.OpenShopWnd(null);
				}
				break;
			case "DRAW":
				MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseWnd, true, 0);
				break;
			case "SOCIAL":
				MainScreen.self.EnterGuildWnd();
				break;
			case "SETTING":
				MainScreen.self.OpenMenuObj(null);
				break;
			default:
				if (!string.IsNullOrEmpty(m_AnnounceData.pUrl))
				{
					Application.OpenURL(m_AnnounceData.pUrl);
				}
				break;
		}
	}

	private IEnumerator GetPic()
	{
		var www = new WWW(m_PicURL);
		yield return www;

		// On a download error, the default banner set in Start remains.
		if (www.error == null)
		{
			m_TexTitle.mainTexture = www.texture;
		}
	}
}
