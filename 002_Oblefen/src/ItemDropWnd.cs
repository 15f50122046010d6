/*
 * Shows a popup for one item: its icon, name and description, plus a grid of map entries built
 * from the item's cDropMap list. Init clears the window, then SetData fills the item section,
 * builds the map entries and plays the opening fade, in that order. Clicking a map entry calls
 * OnSendRaids. In raid mode it checks the count of item 252 and the AP cost, then opens a confirm
 * dialog. Otherwise it opens the map window for that area. m_RaidsMapID and m_RaidsCount are set
 * in OnSendRaids before the dialog opens, and the dialog's SendRaids callbacks read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemDropWnd : GeneralWnd<ItemDropWnd>{

    public UISprite m_Icon;
    public UILabel m_WndTitle;
    public UILabel m_ItemName;
    public UILabel m_Comment;
    public UILabel m_ItemTag;
    public UILabel m_MapTag;
    public UILabel m_NoDropHint;
    public UIGrid m_MapGrid;

    public GameObject m_BackgroundClick;

    public _ITEMDATA_ m_ItemData;

    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;


    public GameObject m_RaidModeBtn;
    public UISprite m_RaidCheck;
    /// <summary>
    /// Starts in raid mode; ChangeRaidStatus flips this flag and OnSendRaids branches on it.
    /// </summary>
    public bool m_bRaid = true;

    //经验值
    public GameObject m_LP;
    public UILabel m_LPLabel;

    //油表奖励
    public GameObject m_Status;
    public UISprite m_StatusSprite;
    public UILabel m_StatusLabel;


    /// <summary>
    /// Map chosen by the last click; while it is 0 both send methods refuse to post a packet.
    /// </summary>
    private uint m_RaidsMapID = 0;
    /// <summary>
    /// Count sent by SendRaidsTen; OnSendRaids overwrites it with sendNums, which is at most 10,
    /// before the dialog appears.
    /// </summary>
    private byte m_RaidsCount = 10;
    /// <summary>
    /// Entries created by setMapData; ChangeRaidStatus restyles each one in this list.
    /// </summary>
    public List<MapObj> m_DropItemMap = new List<MapObj>();

    void Start() {
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
        UIEventListener.Get(m_RaidModeBtn).onClick = ChangeRaidStatus;
    }
    public static ItemDropWnd Create(Transform Parent, Vector3 Pos) 
    {
        // Loads the prefab from ResGUI/ItemWnd/, reparents it under Parent at the local position
        // Pos, then activates it.
        ItemDropWnd LoadWnd = GeneralWnd<ItemDropWnd>.Create("ItemDropWnd", "ResGUI/ItemWnd/", false);
        LoadWnd.transform.parent = Parent;
        LoadWnd.transform.localPosition = Pos;	

        NGUITools.SetActive(LoadWnd.gameObject, true);

        return LoadWnd as ItemDropWnd;
    }
    /// <summary>
    /// Empties the item area and shows the no-drop hint; setMapData hides that hint again once at
    /// least one map entry is added.
    /// </summary>
    public void Init() 
    {
        m_Icon.gameObject.SetActive(false);
        m_ItemName.text = string.Empty;
        m_Comment.text = string.Empty;

        m_ItemTag.text = _STRINGDATA_.GetString(8501);
        m_MapTag.text = _STRINGDATA_.GetString(8502);
        m_WndTitle.text = _STRINGDATA_.GetString(8503);
        m_NoDropHint.text = _STRINGDATA_.GetString(8504);
        m_NoDropHint.gameObject.SetActive(true);
    }

    public void SetData(_ITEMDATA_ ItemData)
    {
        // A null item leaves the window as Init left it, and no fade plays.
        if (ItemData == null)
            return;

        m_ItemData = ItemData;
        setItemData();
        setMapData();
        PlayAnim(true);
    }

    private void setItemData()
    {
        m_Icon.gameObject.SetActive(true);
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        // 设置详细信息：龙珠时的显示
        if (CheckGiftType(m_ItemData.cType))
        {
            m_Comment.text = _STRINGDATA_.GetString(1321);
            if (m_ItemData.iGoodPoint != 0)
                m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), (float)m_ItemData.iGoodPoint / 10);
            else
                m_LP.SetActive(false);
            if (m_ItemData.iNumerical != 0)
            {
                // Only types 15 to 19 reach this switch, so each one picks its own stat sprite
                // from atlas ui13.
                switch (m_ItemData.cType)
                {
                    case 15: m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13"); break;
                    case 16: m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13"); break;
                    case 17: m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13"); break;
                    case 18: m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13"); break;
                    case 19: m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13"); break;
                }
                int range = 1;
                // With range 1 the label shows a span around iNumerical: a value of 5 is formatted
                // with 4 and 6.
                m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_ItemData.iNumerical - range, m_ItemData.iNumerical + range);
            }
            else
            {
                m_Status.SetActive(false);
            }
        }
        else
        {
            m_Comment.text = m_ItemData.pComment;
            m_LP.SetActive(false);
            m_Status.SetActive(false);
        }
    }

    private void setMapData()
    {
        // Walks the item's drop maps in list order; each map must pass every filter below before
        // it gets a grid entry.
        uint[] dropMap = m_ItemData.cDropMap.ToArray();
        int m_Index = 1;
        bool bMapListEmpty = true;
        foreach (uint mapID in dropMap)
        {
            _MAPDATA_ map = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapID);
            if (map == null)
                continue;

            // The area id is the map id divided by 100 in integer math, so map 1203 belongs to
            // area 12.
            _AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(map.id / 100);
            if (area == null)
                continue;
            // Maps whose rate is 0 for this player are skipped.
            if (GData.PlayerParams.GetMapRate(mapID) == 0) continue;
            // An event area is kept only if a special-map record for the area is inside its time
            // window, or an open server set targets the area. A start or end time of 0 leaves that
            // side of the window open. The start must be strictly before server time, and the end
            // at or after it.
            if (area.type == _AREADATA_.Type.EVENT)
            {
                bool bValid = false;
                foreach (DB_SPMAP_DATA data in GData.PlayerParams.m_SpecialMapData)
                {
                    if (data.uMapID == area.id)
                    {
                        if (data.lStartTime == 0 || data.lStartTime < GData.PlayerParams.GetServerTimeTicks())
                        {
                            if (data.lEndTime == 0 || data.lEndTime >= GData.PlayerParams.GetServerTimeTicks())
                            {
                                bValid = true;
                                break;
                            }
                        }
                    }
                }
                foreach (ServerSet data in MainScreen.self.m_ServerSet)
                {
                    if (data.uArea == area.id && data.IsOpen(GData.PlayerParams.GetServerTimeTicks()))
                    {
                        bValid = true;
                        break;
                    }
                }
                if (bValid == false)
                    continue;
            }

            //先判断地图类型,如果是活动或者V本,则不显示
            if (area.type == _AREADATA_.Type.ACTIVITY || area.type == _AREADATA_.Type.ADVANCE) continue;

            // Each entry is loaded from the MapObj prefab, placed in the grid at 0.7 scale, and
            // named with a running number from 1, so skipped maps do not use up a number.
            MapObj Item = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
            Item.transform.parent = m_MapGrid.transform;
            Item.gameObject.name = m_Index.ToString();
            ++m_Index;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.eulerAngles = Vector3.zero;
            Item.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            NGUITools.SetActive(Item.gameObject, true);
            Item.SetMap(mapID);
            Item.m_MapStatus.gameObject.SetActive(false);
            uint rate = GData.PlayerParams.GetMapRate(mapID);
            if (rate > 0) 
            {
                Item.m_BG.LoadAndSetIconExbyAtlas("RaidObjBG", "ui05");
            }
            else
            {
                Item.m_BG.color = new Color(0, 0.25f, 0.125f);
            }
            Item.bUseMeltingPot = false;
            // Clicks on an entry come back to OnSendRaids with that entry.
            Item.m_OnClickMapObj = OnSendRaids;
            m_DropItemMap.Add(Item);

            bMapListEmpty = false;
        }
        // The hint stays visible only if no entry was added; Reposition runs after all children
        // are attached so the grid lays them all out.
        m_NoDropHint.gameObject.SetActive(bMapListEmpty);
        m_MapGrid.Reposition();
    }

    /// <summary>
    /// Toggles raid mode; the check mark follows the flag, and every drop entry switches between
    /// the RaidObjBG and MapObjBG backgrounds.
    /// </summary>
    public void ChangeRaidStatus(GameObject obj)
    {
        m_bRaid = !m_bRaid;
        m_RaidCheck.gameObject.SetActive(m_bRaid);
        string text = m_bRaid ? "RaidObjBG" : "MapObjBG";
        foreach (MapObj map in m_DropItemMap)
        {
            map.m_BG.LoadAndSetIconExbyAtlas(text, "ui05");
        }
    }

    //***********************************
    //按钮关闭点击
    //***********************************
    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBackFunc();
    }
    /// <summary>
    /// Remembers the clicked map first, because both the raid dialog callbacks and the map-window
    /// path use m_RaidsMapID.
    /// </summary>
    private void OnSendRaids(MapObj Obj)
    {
        m_RaidsMapID = Obj.m_uMapID;
        if (m_bRaid)
        {
            // The stack count of item 252 limits how many raids can be requested; with none, note
            // 5040 is shown with the item's name and nothing is sent.
            string ItemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(252).pName;
            DB_ITEM_DATA findItem = GData.PlayerParams.FindItem(252);
            if (findItem == null || findItem.uNum == 0)
            {
                MainScreen.SendNote(5040, new object[] { ItemName });
                return;
            }

            // Starts from the item count, capped at 10.
            uint sendNums = findItem.uNum > 10 ? 10 : findItem.uNum;
            uint AreaID = m_RaidsMapID / 100;
            _AREADATA_ ares = _GAMEDATA_<uint, _AREADATA_>.GetData(AreaID);
            _MAPDATA_ Map = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_RaidsMapID);
            if (Map == null)
            {
                return;
            }

            List<ServerSet> sets = MainScreen.self.m_ServerSet.ToList();
            // Chooses the AP multiplier. A normal area uses an open type-5 set and an event area
            // an open type-6 set. Any other case uses an open type-4 set for this area. Example:
            // nCostAP 10 with dValue 0.5 gives a cost of 5, and the int cast drops any fraction.
            ServerSet GlobalCostAp = sets.Find(data => data.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && data.uType == 5);
            ServerSet SpecialCostAp = sets.Find(data => data.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && data.uType == 6);
            ServerSet serverSet = null;
            if (ares.type == _AREADATA_.Type.NORMAL && GlobalCostAp != null)
            {
                serverSet = GlobalCostAp;
            }
            else if (ares.type == _AREADATA_.Type.EVENT && SpecialCostAp != null)
            {
                serverSet = SpecialCostAp;
            }
            else
            {
                serverSet = sets.Find(data => data.uArea == AreaID && data.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && data.uType == 4);
            }

            int CostAP = 0;
            if (serverSet != null)
                CostAP = (int)(Map.nCostAP * serverSet.dValue);
            else
                CostAP = Map.nCostAP;

            // apLimit is what GetAP returns for the current server time and the player's AP limit;
            // every later check compares the cost against this value.
            int apLimit = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());

            // If even one run costs more than apLimit, an alert offers RecoverAp and no raid
            // dialog opens.
            if (CostAP > apLimit)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1400), _STRINGDATA_.GetString(5001), RecoverAp, false);
                return;
            }
            // apLimit / CostAP is integer division before the float cast. With 25 AP and a cost of
            // 10 it gives 2, so 5 items lower sendNums to 2. The result is still capped at 10.
            if (CostAP > 0 && findItem.uNum > (Utility.ToUInt((float)(apLimit / CostAP))))
                sendNums = (Utility.ToUInt((float)(apLimit / CostAP)) > 10 ? 10 : Utility.ToUInt((float)(apLimit / CostAP)));
            // The second button's label shows sendNums, and SendRaidsTen requests that same count.
            m_RaidsCount = (byte)sendNums;
            // When only one raid is possible, the dialog gets just the single-raid button.
            if (sendNums != 1)
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1400), string.Format(_STRINGDATA_.GetString(5041), ItemName, findItem.uNum), SendRaidsOne, SendRaidsTen, string.Format(_STRINGDATA_.GetString(5039), 1), string.Format(_STRINGDATA_.GetString(5039), sendNums));
            else
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1400), string.Format(_STRINGDATA_.GetString(5041), ItemName, findItem.uNum), SendRaidsOne, null, string.Format(_STRINGDATA_.GetString(5039), 1));
        }
        else
        {
            // Outside raid mode, opens the map window on the clicked map, passing the item's drop
            // maps in the same area (same id divided by 100) and the item id.
            MainScreen.self.OpenMapWnd_ShortCut(m_RaidsMapID, false, m_ItemData.cDropMap.FindAll(r => r / 100 == m_RaidsMapID / 100),m_ItemData.id);
        }
    }

    /// <summary>
    /// Posts one raid for the stored map, only when CanClickBtn(1) allows it and a map was chosen.
    /// </summary>
    private void SendRaidsOne()
    {
        if (GData.PlayerParams.CanClickBtn(1) && m_RaidsMapID!=0)
        {
            NetworkTask.PostPacket(new C2M_Raids()
            {
                mapID = m_RaidsMapID,
                count = 1
            });
        }
    }

    /// <summary>
    /// Same checks as SendRaidsOne, but requests m_RaidsCount raids, the count shown on the
    /// dialog's second button.
    /// </summary>
    private void SendRaidsTen()
    {
        if (GData.PlayerParams.CanClickBtn(1) && m_RaidsMapID!=0)
        {
            NetworkTask.PostPacket(new C2M_Raids()
            {
                mapID = m_RaidsMapID,
                count = m_RaidsCount
            });
        }
    }

    private void RecoverAp()
    {
        // Opens the AP recovery window under this window's parent.
        MainScreen.self.OpenRecoverApWnd(gameObject.transform.parent.gameObject, new Vector3(0f, 0f, -1500f), BackKeys.BackBtnType.NULL);
    }
    
    //***********************************
    //关闭打开动画
    //***********************************
    public void PlayAnim(bool bForward)
    {

        // Removes the previous tween before adding a new one, so only one TweenAlpha drives the
        // backdrop.
        if (m_BackBlackAlpha != null) 
        {
            Destroy(m_BackBlackAlpha);
        }
        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

        //关闭动作播放时，panel下子物体的碰撞框暂时关闭
        BoxCollider[] Boxs = GetComponentsInChildren<BoxCollider>(true);
        // Inactive children are included; colliders are switched back on when playing forward.
        if (Boxs != null)
            foreach (BoxCollider box in Boxs)
            {
                if (box != null)
                    box.enabled = bForward;
            }

        if (bForward)
        {
            // Opening fades the backdrop from 0.5 to full alpha over 0.2 seconds; closing runs the
            // same range in reverse.
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1.0f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else {
            m_BackBlackAlpha.from = 1f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }

        m_BackBlackAlpha.Play();
    }

    /// <summary>
    /// True for types 15 through 19 inclusive, the types setItemData treats as gifts.
    /// </summary>
    public bool CheckGiftType(byte type)
    {
        return (type == 15 || type == 16 || type == 17 || type == 18 || type == 19);
    }
}
