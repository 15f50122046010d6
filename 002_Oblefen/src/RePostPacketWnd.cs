/*
 * Offers a retry for one network packet: the button posts m_Packet again through NetworkTask and
 * then removes the window.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;

public class RePostPacketWnd : GeneralWnd<RePostPacketWnd>
{
    //====//====// 오브젝트 변수값 //====//====//
    public GameObject m_RePostBtn;
    public ProtocolBase m_Packet;
    //==========================//
    //====//====// 시작전 준비할 것 //====//====//
    void Start()
    {
        // Uses += so any handlers already on the button stay.
        UIEventListener.Get(m_RePostBtn).onClick += RePostBtnOnClick;
    }
    //==========================//

    void RePostBtnOnClick(GameObject obj)
    {
        NetworkTask.PostPacket(m_Packet);
        DestroyWnd();
    }
}
