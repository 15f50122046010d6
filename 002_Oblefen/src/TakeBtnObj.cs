/*
 * Holds a take button's sprites and labels plus two state flags, and hides the background and
 * highlight sprites on Awake so they start invisible.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN;
using TELRELIN.NetworkTasks;

public class TakeBtnObj : MonoBehaviour
{
    public UISprite m_BtnB;
    public UISprite m_BtnLight;
    public UISprite m_Btn;
    public UILabel m_TakeLable;
    public UILabel m_Lable;

    public bool m_bTake = false;
    public bool m_bGet = false;

	// Use this for initialization
	void Awake () {
        m_BtnB.gameObject.SetActive(false);
        m_BtnLight.gameObject.SetActive(false);
	}
}
