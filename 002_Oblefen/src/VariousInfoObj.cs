/*
 * Displays one announcement banner: Start shows a built-in texture chosen by country, and SetPic
 * stores the entry, builds its picture URL and downloads the image in a coroutine. A successful
 * download replaces the texture; on error the built-in banner stays.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using UnityEngine;

public class VariousInfoObj : MonoBehaviour
{
	/// <summary>
	/// Built by SetPic and read by GetPic, so SetPic must run first.
	/// </summary>
	private string m_PicURL;

	public UITexture m_AnnTexture;

	public VariousInfo m_VariousInfo;

	public Texture2D m_BannerTW;

	public Texture2D m_BannerJP;

	public Texture2D m_BannerCH;

	public Texture2D m_BannerTI;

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
	}

	public void SetPic(VariousInfo data)
	{
		this.m_VariousInfo = data;
		// E.g. nPicID 12 gives the loader's base URL followed by "AnnouncePic/12.jpg".
		this.m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + this.m_VariousInfo.nPicID + ".jpg";
		// Stops any earlier download so an older picture cannot land after a newer one.
		base.StopAllCoroutines();
		base.StartCoroutine("GetPic");
	}

	private IEnumerator GetPic()
	{
		WWW www = new WWW(this.m_PicURL);
		yield return www;
		// A non-null error leaves the current texture unchanged.
		if (www.error == null)
		{
			this.m_AnnTexture.mainTexture = www.texture;
		}
		yield break;
	}
}
