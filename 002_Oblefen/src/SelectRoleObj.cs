/*
 * Builds one entry in the role selection list and reports a click on it. Create loads the prefab,
 * wires the click and the callback, and fills in name, level and hero portrait. Choose then passes
 * the player's login id to the callback, guarded by a flag on the title window.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class SelectRoleObj : MonoBehaviour 
{
    public GameObject m_ShowTipBtn;
    public UILabel m_PlayerName;
    public UILabel m_PlayerRank;
    public UISprite m_HeroFace;
    public delegate void ChooseRole(long login_id);
    public ChooseRole m_ChooseRole;
    public UISprite m_RoleBg;
    private MergePlayer m_MergePlayer = null;

    /// <summary>
    /// 选中
    /// </summary>
    private void Choose(GameObject Obj)
    {
        if (m_MergePlayer == null)
        {
            return;
        }

        // The flag lives on the title window, so once any entry has been chosen, clicks on every
        // entry are ignored while the flag stays set.
        if (Oblefen.Tasks.TitleTask.m_TitleWnd.m_ChoosePlayer)
        {
            return;
        }
        else
        {
            Oblefen.Tasks.TitleTask.m_TitleWnd.m_ChoosePlayer = true;
            m_RoleBg.spriteName = "RoleBgBeChoose";

            Vector3 vPosition = gameObject.transform.localPosition;
            // The chosen entry is lifted to y 20, keeping its x and z.
            gameObject.transform.localPosition = new Vector3(vPosition.x, 20, vPosition.z);

            m_ChooseRole((long)m_MergePlayer.login_id);
        }
    }
    /// <summary>
    /// 创建选择角色界面Obj
    /// </summary>
    public static SelectRoleObj Create(Transform parent, Vector3 pos, MergePlayer player, ChooseRole func)
    {
        SelectRoleObj wnd = GData.dataLoadManager.LoadObject("SelectRoleObj", "ResGUI/TitleWnd/").GetComponent<SelectRoleObj>();
        wnd.transform.parent = parent;
        wnd.transform.localPosition = pos;
        wnd.m_ChooseRole = func;
        wnd.m_MergePlayer = player;
        UIEventListener.Get(wnd.m_ShowTipBtn).onClick = wnd.Choose;
        // UIDragPanelContents lets a drag that starts on this entry scroll the enclosing panel.
        wnd.gameObject.AddComponent<UIDragPanelContents>();
                  
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.InitObj();

        return wnd;
    }

    private void InitObj()
    {
        m_PlayerName.text = m_MergePlayer.sName;
        m_PlayerRank.text = string.Format(_STRINGDATA_.GetString(UIglobalWords.playerLevel), m_MergePlayer.nLevel);

        _HERODATA_ hdata = _GAMEDATA_<uint, _HERODATA_>.GetData(m_MergePlayer.uMainHeroXID);
        _HEROGROUPDATA_ gdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(hdata.uPicid);
        // The portrait object's name is set to the picture id, so SetPicActive can read the group
        // data back from the name once the picture has loaded.
        m_HeroFace.name = hdata.uPicid.ToString();
        // Example: nOffsetY 10 gives y -104. Z 200 applies until loading finishes, when
        // SetPicActive moves the portrait to z -3.
        m_HeroFace.transform.localPosition = new Vector3(0, -gdata.nOffsetY - 94, 200f);
        string path = GData.PlayerParams.GetCharaSDPicID(hdata.id, false) + "w-00"; 
        string icon = GData.PlayerParams.GetCharaPath(hdata.id,false);
        m_HeroFace.LoadAndSetIconExbyCharaSDPic(path, icon, new WWWResLoader.LoadResBack(SetPicActive), m_HeroFace,true,true);
    }

    private void SetPicActive(object obj)
    {
        UISprite sp = obj as UISprite;
        if (obj == null)
        {
            return;
        }
        _HEROGROUPDATA_ gdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(sp.gameObject.name));
        sp.gameObject.transform.localPosition = new Vector3(0, -gdata.nOffsetY - 94, -3);
    }
}
