/*
 * Drives character creation in two steps: picking a hero in SelectMainHeroWnd, then typing a name
 * in InputNameWnd. Start hooks the delegates of both child windows, so a chosen hero is stored and
 * opens the name input, and an accepted name opens a yes/no confirmation. Confirming sends a
 * C2M_CreateRole packet built from the stored hero and name, while ReSelect returns to hero
 * selection.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class CreateRoleWnd : MonoBehaviour
{
    public SelectMainHeroWnd m_SelectMainHeroWnd;
    public InputNameWnd m_InputNameWnd;

    bool m_bInit = false;
    bool m_bShow = false;
    ProtoHero m_PHero;
    string m_pName;

    // Use this for initialization
    void Start()
    {
        m_SelectMainHeroWnd.m_SelectMainHero = SelectMainHero;
        m_InputNameWnd.m_ReturnName = IsCreateRole;
    }

    void SelectMainHero(ProtoHero PHero)
    {
        m_PHero = PHero;
        m_InputNameWnd.ObjShow(true);
    }

    public void ReSelect(GameObject Obj)
    {
        m_SelectMainHeroWnd.ReEnter();
        m_InputNameWnd.ObjShow(false);
    }

    #region ObjShowSet
    void Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;
        }
    }

    public void ObjShow()
    {
        if (m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
            // Each show resets to the hero-selection step with the name input hidden.
            UpdateDate();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void UpdateDate()
    {
        m_SelectMainHeroWnd.ObjShow(true);
        m_InputNameWnd.ObjShow(false);
    }
    #endregion

    void IsCreateRole(string pName)
    {
        m_pName = pName;
        // The name is kept in m_pName because the confirmation callback takes no arguments.
        AlertYesNo.Create(
            GData.m_MainPanel.transform,
            new Vector3(0f, 0f, -1450f),
            string.Format(_STRINGDATA_.GetString(16),
            pName),
            CreateRole,
            null
           );
    }

    void CreateRole()
    {
        // Without a stored hero, confirming sends nothing.
        if (m_PHero != null)
        {
            C2M_CreateRole Packet = new C2M_CreateRole();
            Packet.pName = m_pName;
            // Maps hero IDs to cSex: 1003→1, 1001→2, 1002→3; any other ID leaves cSex unassigned
            // here.
            if (m_PHero.uXID == 1003)
                Packet.cSex = 1;
            else if (m_PHero.uXID == 1001)
                Packet.cSex = 2;
            else if (m_PHero.uXID == 1002)
                Packet.cSex = 3;

            NetworkTask.PostPacket(Packet);
        }
    }
}
