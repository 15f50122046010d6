/*
 * Displays an announcement banner texture. Start shows a country-specific default, SetPic
 * downloads a picture by ID from the resource server, and MainWndGetBanner takes one from the main
 * window's preloaded dictionary. Every path also sets the material's _AlphaTex to m_BannerBlock.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using UnityEngine;

public class MapAnnPicObj : MonoBehaviour
{
    public UITexture m_AnnTexture;
    public DB_SPMAP_DATA[] m_SPMapDatas;
    public DB_ACTIVITYSWITCH_DATA m_ActivityMapData;
    public DB_Announces_DATA m_Announces;
    private string m_PicURL;
    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;
    public Texture2D m_BannerBlock;
    public OnLoadCallBack LoadCallBack;

    private void Start()
    {
        if (GData.CheckCountry_JP())
        {
            this.m_AnnTexture.mainTexture = this.m_BannerJP;
        }
        else if (GData.CheckCountry_CH())
        {
            this.m_AnnTexture.mainTexture = this.m_BannerCH;
        }
        else if (GData.CheckCountry_TI())
        {
            this.m_AnnTexture.mainTexture = this.m_BannerTI;
        }
        else
        {
            this.m_AnnTexture.mainTexture = this.m_BannerTW;
        }
        this.m_AnnTexture.material.SetTexture("_AlphaTex", this.m_BannerBlock);
    }

    public void SetPic(string annPicID, OnLoadCallBack CallBackFunc = null)
    {
        this.m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + annPicID + ".jpg";
        // Stopping all coroutines cancels any earlier download or dictionary wait, so only the
        // latest request can set the texture. The callback is stored after GetPic starts, which is
        // still in time because GetPic reads it only after the download yields.
        base.StopAllCoroutines();
        base.StartCoroutine("GetPic");
        this.LoadCallBack = CallBackFunc;
    }

    private IEnumerator GetPic()
    {
        WWW www = new WWW(this.m_PicURL);
        yield return www;
        // On a failed download the current texture stays, but the callback still runs.
        if (www.error == null)
        {
            this.m_AnnTexture.mainTexture = www.texture;
            this.m_AnnTexture.material.SetTexture("_AlphaTex", this.m_BannerBlock);
        }
        if (this.LoadCallBack != null)
        {
            this.LoadCallBack();
        }
    }

    public void MainWndGetBanner()
    {
        base.StartCoroutine("MainWndGetPic");
    }

    private IEnumerator MainWndGetPic()
    {
        // Polls once per frame until the main window marks its pictures ready; if there is no
        // entry for m_Announces.wPicture, the texture is left unchanged.
        while (!MainWnd.g_PicReady)
        {
            yield return new WaitForEndOfFrame();
        }
        Texture2D aTexture;
        if (MainWnd.g_PicURLDic.TryGetValue(this.m_Announces.wPicture, out aTexture))
        {
            this.m_AnnTexture.mainTexture = aTexture;
            this.m_AnnTexture.material.SetTexture("_AlphaTex", this.m_BannerBlock);
        }
    }

    public delegate void OnLoadCallBack();
}
