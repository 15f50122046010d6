/*
 * Keeps a static reference to the most recently awakened instance and picks a permission string by
 * region in Awake. Its public Facebook methods do no work in this body, and FBIsPlayerLogin
 * returns false.
 */
using UnityEngine;
using TELRELIN;

public class FBImplement : MonoBehaviour
{
	public delegate void ShareDelegate(bool isSuccess);
	public static FBImplement m_self = null;
	public ShareDelegate m_ShareDelegate;
    private string m_Permissions = string.Empty;
	// Use this for initialization
	void Awake()
	{
  	    m_self = this;

        // The two checks are separate ifs, so if both regions matched, the TI string would
        // overwrite the TW one.
        if(GData.CheckCountry_TW())
        {
            m_Permissions = "publish_actions";
        }
        if (GData.CheckCountry_TI()) {
            m_Permissions = "public_profile,email,user_friends,publish_actions";
		}
	}
	
	public void FBLogin() 
	{
	}
	public void FBLogout() 
	{	}
	public void FBScreenshotShare()
	{
	}
	public void FBBundleAccount()
	{
	}
	public void FBShareMessage(string pSubTitle, string pMessage, ShareDelegate callBack)
	{
	}
	public void FBGetPlayingGameFriends() {
	}
	public void FBInvite() {
	}
	public bool FBIsPlayerLogin()
	{
		return false;
	}
}
