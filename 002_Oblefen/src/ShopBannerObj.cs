/*
 * A clickable shop banner for one announcement. Create loads the prefab, stores the announcement
 * and names the object after its pUrl. Start shows a built-in texture chosen by country and binds
 * the click to GoToView. GoToView maps three keywords to in-game screens and opens any other
 * non-empty pUrl as a link. SetData can swap in a downloaded picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ShopBannerObj : GeneralWnd<ShopBannerObj> {

    public DB_Announces_DATA m_AnnounceData;
    public UITexture m_AnnTexture;  //使用的texture
    public UnityEngine.Texture2D m_BannerTW;
    public UnityEngine.Texture2D m_BannerJP;
    public UnityEngine.Texture2D m_BannerCH;
    public UnityEngine.Texture2D m_BannerTI;
	public UnityEngine.GameObject m_BannerObj; //使用波段

	private string m_PicURL;

    /// <summary>
    /// Declared with new, so it hides the base Create; it loads this banner prefab rather than the
    /// shared window.
    /// </summary>
    public static new ShopBannerObj Create(UnityEngine.Transform parent, UnityEngine.Vector3 pos, DB_Announces_DATA announcesdata)
    {
        ShopBannerObj ann_Data = GData.dataLoadManager.LoadObject("ShopBannerObj", "ResGUI/ShopWnd/").GetComponent<ShopBannerObj>();
		ann_Data.transform.parent = parent;
		ann_Data.transform.localPosition = pos;
		ann_Data.m_AnnounceData = announcesdata;
		ann_Data.gameObject.name = ann_Data.m_AnnounceData.pUrl;
		NGUITools.SetActive(ann_Data.gameObject, true);

		return ann_Data;
	}

    private void Start()
    {
        // Country checks go in order: JP, CH, TI, and TW as the fallback.
        if (GData.CheckCountry_JP())
        {
            m_AnnTexture.mainTexture = m_BannerJP;
        }
        else if (GData.CheckCountry_CH())
        {
            m_AnnTexture.mainTexture = m_BannerCH;
        }
        else if (GData.CheckCountry_TI())
        {
            m_AnnTexture.mainTexture = m_BannerTI;
        }
        else
        {
            m_AnnTexture.mainTexture = m_BannerTW;
        }
       
        UIEventListener.Get(m_BannerObj.gameObject).onClick = GoToView;
    }


    private void GoToView(GameObject obj)
    {
        if (m_AnnounceData == null) return;
        // pUrl holds either a screen keyword or an address to open; null or empty values do
        // nothing.
        switch (m_AnnounceData.pUrl)
        {
            case "BUYPOINT":
                MainScreen.self.CloseWnd(false, false);
                MainScreen.self.CreateAndOpenBuyPointWnd();
                break;
            case "ACCCHARGE":
                MainScreen.self.CloseWnd(false, false);
                MainScreen.self.OpenEventWnd();
                break;
            case "DRAWFORSHOP"://开启抽卡
                MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseWnd, true, 0);
                break;
            default:
                if (!string.IsNullOrEmpty(m_AnnounceData.pUrl))
                {
                    Application.OpenURL(m_AnnounceData.pUrl);
                }
                break;
        }
    }

    public void SetData(DB_Announces_DATA announceData)
    {
        // Reads the stored m_AnnounceData rather than its argument, so Create must run first. A
        // wPicture of 12 requests the loader's URL plus "AnnouncePic/12.jpg".
        if (m_AnnounceData.wPicture >= 0)
        {
            m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + m_AnnounceData.wPicture + ".jpg";
            StartCoroutine("GetPic");
        }
    }
    IEnumerator GetPic()
    {
        WWW www = new WWW(m_PicURL);
        yield return www;

        // On a download error the country texture set in Start stays in place.
        if (www.error == null)
        {
            //公告
            m_AnnTexture.mainTexture = www.texture;
        }
    }
}
