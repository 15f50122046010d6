/*
 * Runs the summon screen as a looping carousel of draw pools. GetPic caches banner textures and
 * then opens the window, and SetData filters the server's pools into m_DrawcardDataEx under dense
 * keys 0..n-1. Three DrawCardObj slots (left, center, right) are re-dealt by ResetObjData around
 * m_select whenever drags or buttons pass a slot boundary. When the center pool changes,
 * ShowDrawCardLog rebuilds that pool's recent-draw hero list. The M2C_DrawCard and M2C_DrawItem
 * results start an animation, block the menus until CloseDrawAnim, and write the returned limits
 * back into the shared pool data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.IO;
using System.Linq;


public class DrawCardWnd_New : GeneralWnd<DrawCardWnd_New>
{
    /// <summary>
    /// Banner textures cached by bannerPicId. A 1x1 texture is a placeholder for a download that
    /// has not finished or has failed, and GetPic treats it as missing.
    /// </summary>
    public static Dictionary<int, Texture2D> g_PicURLDic = new Dictionary<int, Texture2D>();
    /// <summary>
    /// Cleared while GetPic downloads and set again after the loop ends, whether or not each
    /// download succeeded.
    /// </summary>
    public static bool g_PicReady = false;

    public TweenPosition m_BambooCurtain;
    /// <summary>
    /// Halved to 360 as the simulated drag for one button press. After OnDrag's 1.5 factor that
    /// becomes 540, enough to round to one slot.
    /// </summary>
    private const int m_nMovePos = 720;
    /// <summary>
    /// Distance between neighbouring slots, matching the 720 x spacing of m_EventTitlePos.
    /// </summary>
    private const float TITLE_INTEVAL = 720f;
    public DrawHeroMenuWnd m_DrawHeroMenuWnd;
    public DrawItemMenuWnd m_DrawItemMenuWnd;
    public DrawCardAnim m_DrawCardAnim;
    public DrawItemAnim m_DrawItemAnim;
    public UISprite m_PickUp;
#region 卡池信息
    public GameObject m_DrawCardArea;
    public DrawCardObj[] m_DrawCardObjs;
    private List<DrawCardHeroObj> m_HeroViewList = new List<DrawCardHeroObj>();
    public GameObject m_DrawCardLogWnd;
    public UIGrid m_DrawCardLogGrid;
    public GameObject m_NextBtn;
    public GameObject m_PresBtn;
    public UIGrid m_CheckBoxArea;
    public UICheckbox[] m_CheckBoxs;
    /// <summary>
    /// Slot 1 is the center, with z -10 so it sits in front of the side slots at -9.
    /// </summary>
    private Vector3[] m_EventTitlePos = new Vector3[3]    //物体初始位置点
    {
        new Vector3(-720.0f,0,-9),
        new Vector3(0.0f,0,-10),
        new Vector3(720f,0,-9),
    };
    private Vector3[] m_StoneScale = new Vector3[3]    //物体初始缩放比
    {
        new Vector3(0.8f,0.8f,1f),
        new Vector3(1f,1f,1f),
        new Vector3(0.8f,0.8f,1f),
    };

    public enum OpenType : byte
    {
        NotClose = 0,
        CloseWnd = 1,
        CloseActivityWnd = 2,
        CloseMeltingPotWnd = 3,
        CloseShopStreetWnd = 4,
    }

    public static OpenType g_OpenType = OpenType.NotClose;
    /// <summary>
    /// Compared against drawcardSchedule.id rather than against a list position. It picks which
    /// pool is centered when the data loads, and the first pool is used when nothing matches.
    /// </summary>
    public static int g_CenterIndex = 0;

    /// <summary>
    /// Dense key into m_DrawcardDataEx for the pool resting in the center slot.
    /// </summary>
    private int m_select = 0; //主选中索引
    /// <summary>
    /// The index shown while dragging. It is truncated, so it changes only after a full slot has
    /// been crossed.
    /// </summary>
    private int m_nSelectInMoving = 0; //主选中索引
    /// <summary>
    /// The index committed on release. It is rounded, so it flips once the drag passes half a slot.
    /// </summary>
    private int m_nChildWndSelect;
    /// <summary>
    /// Signed drag distance accumulated since the press, already scaled by 1.5.
    /// </summary>
    private float m_fTotalMoveX = 0;

    /// <summary>
    /// Keys are always 0..Count-1 without gaps, which the modular index arithmetic in ResetObjData
    /// and OnDrag depends on.
    /// </summary>
    private Dictionary<int, DRAWCARD_DATA_EX> m_DrawcardDataEx = new Dictionary<int, DRAWCARD_DATA_EX>();
    private uint m_giveItemID = 0;
#endregion
    public bool b_GiveGift = false;
    private bool bDrag = false;

    /// <summary>
    /// Hooks drag, press and button input, then creates the three carousel objects at their rest
    /// slots. m_DrawCardObjs[1] is the one read as "the selected pool".
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(m_DrawCardArea).onDrag += DragContent;
        //按下 Button触发事件
        UIEventListener.Get(m_DrawCardArea).onPress += PressContent;
        //点击切换
        UIEventListener.Get(m_NextBtn).onClick += NextContent;
        UIEventListener.Get(m_PresBtn).onClick += PresContent;

        m_DrawCardObjs = new DrawCardObj[3];

        for (int i = 0; i < 3; i++)
        {
            DrawCardObj DrawCard = GData.dataLoadManager.LoadObject("DrawCardObj", "ResGUI/ShopWnd/").GetComponent<DrawCardObj>();
            DrawCard.transform.parent = m_DrawCardArea.transform;
            DrawCard.transform.localPosition = m_EventTitlePos[i];
            m_DrawCardObjs[i] = DrawCard;
            DrawCard.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each pool is kept if the new-hand flag check passes or its drawType is 0. A kept pool is
    /// then dropped only when WhatToDraw gives 1 or 2 and both its single-draw and ten-draw limits
    /// are either 0 or already reached. Kept pools get consecutive keys, and the one whose id
    /// matches g_CenterIndex becomes centered.
    /// </summary>
    public void SetData(M2C_GetDrawcardSchedule protocol)
    {
        GData.soundManager.PlayBgm("02_summon_take01", "ResDATA/BGM", false);
        m_DrawcardDataEx.Clear();
        int i = 0;
        int centerIndex = 0;
        for (int j = 0; j < protocol.drawcardDatas.Length; j++)
            if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD) || (protocol.drawcardDatas[j].drawcardSchedule.drawType == 0))
                if (!m_DrawcardDataEx.ContainsKey(i))
                {
                    if (!((TELRELIN.GameData.CalculationsData.WhatToDraw(protocol.drawcardDatas[j].drawcardSchedule.drawType) == 1 || TELRELIN.GameData.CalculationsData.WhatToDraw(protocol.drawcardDatas[j].drawcardSchedule.drawType) == 2)
                        && (protocol.drawcardDatas[j].drawcardSchedule.onedrawLimit == 0 || (protocol.drawcardDatas[j].drawcardSchedule.onedrawLimit > 0 && protocol.drawcardDatas[j].drawcardSchedule.onedrawLimit <= protocol.drawcardDatas[j].dbDrawcardLimit.onedrawTimes))
                        && (protocol.drawcardDatas[j].drawcardSchedule.tendrawLimit == 0 || (protocol.drawcardDatas[j].drawcardSchedule.tendrawLimit > 0 && protocol.drawcardDatas[j].drawcardSchedule.tendrawLimit <= protocol.drawcardDatas[j].dbDrawcardLimit.tendrawTimes))))
                    {
                        m_DrawcardDataEx.Add(i, protocol.drawcardDatas[j]);
                        if (protocol.drawcardDatas[j].drawcardSchedule.id == g_CenterIndex)
                        { centerIndex = i; }
                        ++i;
                    }
                }
        // With no pool left, the window shows string 5323, returns to the main window and skips
        // the UI rebuild.
        if (m_DrawcardDataEx.Count == 0)
        {
            GData.ShowMsgAndOpenMainWnd(_STRINGDATA_.GetString(5323u));
            return;
        }

        if (m_CheckBoxs.Length > 0)
        {
            for (int k = 0; k < m_CheckBoxs.Length; k++)
            {
                // DestroyImmediate removes the old dots at once, so the new dots are the only
                // children when the grid repositions below.
                DestroyImmediate(m_CheckBoxs[k].gameObject);
            }
        }

        List<UICheckbox> list = new List<UICheckbox>();
        for (int j = 0; j < m_DrawcardDataEx.Count; j++)
        {
            UICheckbox CheckBox = GData.dataLoadManager.LoadObject("CheckBox", "ResGUI/ShopWnd/").GetComponent<UICheckbox>();
            CheckBox.transform.parent = m_CheckBoxArea.transform;
            CheckBox.transform.localPosition = Vector3.zero;
            // A zero-padded name, for example 3 becomes "000000003", so the dots order by index
            // when compared as text.
            CheckBox.gameObject.name = j.ToString("00000000#");
            CheckBox.gameObject.SetActive(true);
            list.Add(CheckBox);
        }
        m_CheckBoxs = list.ToArray();

        // Shifts the dot row left by 25 per extra pool. For example, 4 pools give x = -75.
        m_CheckBoxArea.transform.localPosition = new Vector3((m_DrawcardDataEx.Count - 1) * -25, m_CheckBoxArea.transform.localPosition.y, m_CheckBoxArea.transform.localPosition.z);
        m_CheckBoxArea.Reposition();

        m_select = centerIndex;
        ResetObjData(m_select);
        ShowDrawCardLog();
    }

    /// <summary>
    /// Drops the pool currently centered and re-keys the rest to 0..n-1 through the same filter as
    /// SetData. The new center is the pool matching g_CenterIndex, or key 0 if none matches.
    /// </summary>
    public void RefreshData()
    {
        m_DrawcardDataEx.Remove(m_select);
        DRAWCARD_DATA_EX[] Drawcard_Data_Exlist = m_DrawcardDataEx.Values.ToArray();
        m_DrawcardDataEx.Clear();

        int i = 0;
        int centerIndex = 0;
        for (int j = 0; j < Drawcard_Data_Exlist.Length; j++)
            if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD) || (Drawcard_Data_Exlist[j].drawcardSchedule.drawType == 0))
                if (!m_DrawcardDataEx.ContainsKey(i))
                {
                    if (!((TELRELIN.GameData.CalculationsData.WhatToDraw(Drawcard_Data_Exlist[j].drawcardSchedule.drawType) == 1 || TELRELIN.GameData.CalculationsData.WhatToDraw(Drawcard_Data_Exlist[j].drawcardSchedule.drawType) == 2)
                        && (Drawcard_Data_Exlist[j].drawcardSchedule.onedrawLimit == 0 || (Drawcard_Data_Exlist[j].drawcardSchedule.onedrawLimit > 0 && Drawcard_Data_Exlist[j].drawcardSchedule.onedrawLimit <= Drawcard_Data_Exlist[j].dbDrawcardLimit.onedrawTimes))
                        && (Drawcard_Data_Exlist[j].drawcardSchedule.tendrawLimit == 0 || (Drawcard_Data_Exlist[j].drawcardSchedule.tendrawLimit > 0 && Drawcard_Data_Exlist[j].drawcardSchedule.tendrawLimit <= Drawcard_Data_Exlist[j].dbDrawcardLimit.tendrawTimes))))
                    {
                        m_DrawcardDataEx.Add(i, Drawcard_Data_Exlist[j]);
                        if (Drawcard_Data_Exlist[j].drawcardSchedule.id == g_CenterIndex)
                        { centerIndex = i; }
                        ++i;
                    }
                }
        if (m_DrawcardDataEx.Count == 0)
        {
            GData.ShowMsgAndOpenMainWnd(_STRINGDATA_.GetString(5323u));
            return;
        }

        if (m_CheckBoxs.Length > 0)
        {
            for (int k = 0; k < m_CheckBoxs.Length; k++)
            {
                DestroyImmediate(m_CheckBoxs[k].gameObject);
            }
        }

        List<UICheckbox> list = new List<UICheckbox>();
        for (int j = 0; j < m_DrawcardDataEx.Count; j++)
        {
            UICheckbox CheckBox = GData.dataLoadManager.LoadObject("CheckBox", "ResGUI/ShopWnd/").GetComponent<UICheckbox>();
            CheckBox.transform.parent = m_CheckBoxArea.transform;
            CheckBox.transform.localPosition = Vector3.zero;
            CheckBox.gameObject.name = j.ToString("00000000#");
            CheckBox.gameObject.SetActive(true);
            list.Add(CheckBox);
        }
        m_CheckBoxs = list.ToArray();

        m_CheckBoxArea.transform.localPosition = new Vector3((m_DrawcardDataEx.Count - 1) * -25, m_CheckBoxArea.transform.localPosition.y, m_CheckBoxArea.transform.localPosition.z);
        m_CheckBoxArea.Reposition();

        m_select = centerIndex;
        ResetObjData(m_select);
        ShowDrawCardLog();
    }

    /// <summary>
    /// Downloads only when a banner is missing or still a placeholder, then clears the whole cache
    /// and reloads every banner one request at a time. A negative bannerPicId is never added to the
    /// cache, so its lookup misses and requests a refresh every time. The window is opened in
    /// either case once the coroutine reaches its end.
    /// </summary>
    public static IEnumerator GetPic(M2C_GetDrawcardSchedule protocol)
    {
        bool needRefesh = false;
        foreach (var data in protocol.drawcardDatas)
        {
            Texture2D temp;
            if (g_PicURLDic.TryGetValue(data.drawcardSchedule.bannerPicId, out temp))
            {
                if (temp.width == 1 && temp.height == 1)
                {
                    needRefesh = true;
                }
            }
            else
            {
                needRefesh = true;
            }
        }

        if (needRefesh)
        {
            TELRELIN.NetworkTasks.NetworkTask.ShowConnectingObject(60f);
            g_PicURLDic.Clear();
            g_PicReady = false;
            foreach (var data in protocol.drawcardDatas)
            {
                if (data.drawcardSchedule.bannerPicId >= 0)
                    g_PicURLDic[data.drawcardSchedule.bannerPicId] = new Texture2D(1, 1);
            }

            int[] Nums = g_PicURLDic.Keys.ToList().ToArray();

            foreach (var num in Nums)
            {
                var url = GData.wwwResLoader.URL + "AnnouncePic/" + num.ToString() + ".jpg";
                WWW www = new WWW(url);
                yield return www;
                // A failed request leaves the 1x1 placeholder in place, so the next GetPic call
                // downloads again.
                if (www.error == null)
                {
                    g_PicURLDic[num] = www.texture;
                }
            }
            g_PicReady = true;
            TELRELIN.NetworkTasks.NetworkTask.DestroyConnectingObject();
        }
        MainScreen.self.OpenDrawCardWndNew(protocol);
    }

    /// <summary>
    /// Wraps the neighbours around the ends. With 3 pools and center 0, left is 2 and right is 1.
    /// With a single pool, all three slots show the same data.
    /// </summary>
    private void ResetObjData(int nCenter)
    {
        int nLeft = (nCenter - 1 + m_DrawcardDataEx.Count) % m_DrawcardDataEx.Count;
        int nRight = (nCenter + 1 + m_DrawcardDataEx.Count) % m_DrawcardDataEx.Count;
        m_DrawCardObjs[0].SetData(m_DrawcardDataEx[nLeft]);
        m_DrawCardObjs[1].SetData(m_DrawcardDataEx[nCenter]);
        m_DrawCardObjs[2].SetData(m_DrawcardDataEx[nRight]);
        for (int i = 0; i < m_CheckBoxs.Length; i++)
        {
            if (i == nCenter)
            {
                m_CheckBoxs[i].isChecked = true;
            }
            else if (i != nCenter)
            {
                m_CheckBoxs[i].isChecked = false;
            }
        }
    }

    //界面左右滑动调用得方法
    public void LogDragContent(bool bleft)
    {
        foreach (DrawCardHeroObj HeroObj in m_HeroViewList)
        {
            HeroObj.m_HeroAni.gameObject.transform.rotation = Quaternion.Euler(0.0f, bleft ? 180.0f : 0.0f, 0.0f);
            _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(HeroObj.m_HeroData.uXID);
            HeroObj.m_HeroAni.namePrefix = hero.uPicid + "r-";
            HeroObj.m_HeroPic.MakePixelPerfect();
        }
    }
    //停止滑动调用得方法
    public void LogPressContent()
    {
        foreach (DrawCardHeroObj HeroObj in m_HeroViewList)
        {
            _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(HeroObj.m_HeroData.uXID);
            HeroObj.m_HeroAni.namePrefix = hero.uPicid + "w-";
            HeroObj.m_HeroPic.MakePixelPerfect();
        }
    }

    private void DragContent(GameObject go, Vector2 delta)
    {
        bDrag = true;
        OnDrag(delta);
    }

    /// <summary>
    /// Press down resets the drag state to the current selection. Release commits the rounded
    /// selection and snaps the slots back. The log is rebuilt only after an actual drag, so a plain
    /// tap does not reload it.
    /// </summary>
    private void PressContent(GameObject go, bool state)
    {
        if (state)
        {
            m_fTotalMoveX = 0;
            m_nSelectInMoving = m_select;
            m_nChildWndSelect = m_select;
        }
        else
        {
            m_select = m_nChildWndSelect;

            //平滑移动
            StartCoroutine("BackToPoint");

            if (bDrag)
            {
                ShowDrawCardLog();
                bDrag = false;
            }
        }
    }

    //点击左边按钮
    private void NextContent(GameObject go)
    {
        m_fTotalMoveX = 0;
        m_nSelectInMoving = m_select;
        m_nChildWndSelect = m_select;

        OnDrag(new Vector2(-m_nMovePos / 2, 0));

        m_select = m_nChildWndSelect;

        //平滑移动
        StartCoroutine("BackToPoint");
        ShowDrawCardLog();
    }

    //点击右边按钮
    private void PresContent(GameObject go)
    {
        m_fTotalMoveX = 0;
        m_nSelectInMoving = m_select;
        m_nChildWndSelect = m_select;

        OnDrag(new Vector2(+m_nMovePos / 2, 0));

        m_select = m_nChildWndSelect;

        //平滑移动
        StartCoroutine("BackToPoint");
        ShowDrawCardLog();
    }

    //界面移动实现
    private void OnDrag(Vector2 delta)
    {
            m_DrawCardLogWnd.gameObject.SetActive(false);
            m_BambooCurtain.duration = 0.1f;
            // Plays the curtain tween backwards quickly while the log is hidden.
            // CreateDrawCardHeroObj plays it forward again once the new log is built.
            m_BambooCurtain.Play(false);
            //系数调整
            m_fTotalMoveX += delta.x * 1.5f;
            //两卡池物体过渡度
            float interpolation = Mathf.Abs(m_fTotalMoveX % TITLE_INTEVAL / TITLE_INTEVAL);
            //获得物体偏移量 四舍五入方式
            float t = Mathf.Abs(m_fTotalMoveX) / TITLE_INTEVAL % m_DrawcardDataEx.Count * (m_fTotalMoveX >= 0 ? 1 : -1);
            //主要选中位置， 正负区域内
            int nSelectInMoving = (m_select - (int)(t) + m_DrawcardDataEx.Count) % m_DrawcardDataEx.Count;
            int nChildWndSelect = (m_select - Mathf.RoundToInt(t) + m_DrawcardDataEx.Count) % m_DrawcardDataEx.Count;
            for (int i = 0; i < m_DrawCardObjs.Length; i++)
            {
                // A positive drag moves each slot toward the next slot's y, z and scale, and a
                // negative drag moves it toward the previous slot's. The x remainder keeps the
                // sign of the drag.
                if (m_fTotalMoveX >= 0)
                {
                    int nIndexNext = (i + 1 + m_DrawCardObjs.Length) % m_DrawCardObjs.Length;
                    m_DrawCardObjs[i].transform.localPosition = m_EventTitlePos[i] + new Vector3(m_fTotalMoveX % TITLE_INTEVAL, (m_EventTitlePos[nIndexNext].y - m_EventTitlePos[i].y) * interpolation, (m_EventTitlePos[nIndexNext].z - m_EventTitlePos[i].z) * interpolation);
                    m_DrawCardObjs[i].transform.localScale = Vector3.Lerp(m_StoneScale[i], m_StoneScale[nIndexNext], interpolation);
                }
                else
                {
                    int nIndexPre = (i - 1 + m_DrawCardObjs.Length) % m_DrawCardObjs.Length;
                    m_DrawCardObjs[i].transform.localPosition = m_EventTitlePos[i] + new Vector3(m_fTotalMoveX % TITLE_INTEVAL, (m_EventTitlePos[nIndexPre].y - m_EventTitlePos[i].y) * interpolation, (m_EventTitlePos[nIndexPre].z - m_EventTitlePos[i].z) * interpolation);
                    m_DrawCardObjs[i].transform.localScale = Vector3.Lerp(m_StoneScale[i], m_StoneScale[nIndexPre], interpolation);
                }
            }
            if (m_nChildWndSelect != nChildWndSelect)
            {
                m_nChildWndSelect = nChildWndSelect;
            }
            if (m_nSelectInMoving != nSelectInMoving)
            {
                m_nSelectInMoving = nSelectInMoving;
                ResetObjData(m_nSelectInMoving);
            }
    }
    //平滑方法
    private IEnumerator BackToPoint()
    {
        for (int i = 0; i < m_DrawCardObjs.Length; i++)
        {
            m_DrawCardObjs[i].transform.localPosition = m_EventTitlePos[i];
            m_DrawCardObjs[i].transform.localScale = m_StoneScale[i];
        }
        ResetObjData(m_select);
        yield break;
    }


    /// <summary>
    /// Children are detached as well as destroyed, because Destroy only takes effect at frame end
    /// and the grid would otherwise still count them. The log is rebuilt only when the new-hand
    /// flag check passes.
    /// </summary>
    public void ShowDrawCardLog()
    {
        if (m_DrawCardLogGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_DrawCardLogGrid.transform.childCount; i++)
            {
                GameObject obj = m_DrawCardLogGrid.transform.GetChild(i).gameObject;
                GameObject.Destroy(obj);
            }
            m_DrawCardLogGrid.gameObject.transform.DetachChildren();
            m_HeroViewList.Clear();
        }
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD))
            StartCoroutine(CreateDrawCardHeroObj());
    }

    /// <summary>
    /// Builds the log from the pool in the center slot. Each hero's picture must finish loading
    /// before the next one is created, so the grid repositions and the curtain opens only when all
    /// are ready.
    /// </summary>
    private IEnumerator CreateDrawCardHeroObj()
    {
        m_PickUp.gameObject.SetActive(GData.CheckCountry_JP());
        DrawCardLog[] drawCardLogs = new DrawCardLog[0];
        //读取选定PickUp
        drawCardLogs = m_DrawCardObjs[1].m_DrawcardDataEx.drawcardLog;
        if (drawCardLogs.Length > 0)
        {
            m_DrawCardLogWnd.gameObject.SetActive(true);
            Dictionary<uint, int> datas = new Dictionary<uint, int>();
            // For WhatToDraw type 3, the remaining count per hero is the base count minus the
            // draws. Every hero in nDrawTimes must already be in nBaseLastTimes, or the dictionary
            // indexer throws.
            if (TELRELIN.GameData.CalculationsData.WhatToDraw(m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.drawType) == 3)
            {
                DB_SPDRAW_CARD_DATA data = m_DrawCardObjs[1].m_DrawcardDataEx.dbSpDrawcardData;
                foreach (HeroStatus item in data.nBaseLastTimes)
                {
                    datas[item.uHeroID] = item.nLastTimes;
                }
                foreach (HeroStatus item in data.nDrawTimes)
                {
                    datas[item.uHeroID] = datas[item.uHeroID] - item.nLastTimes;
                }
            }
            int nIndex = 0;
            foreach (DrawCardLog drawcardLog in drawCardLogs)
            {
                DrawCardHeroObj aDrawCardHeroObj = DrawCardHeroObj.Create(m_DrawCardLogGrid.transform);
                DB_HERO_DATA tempDbHeroData = new DB_HERO_DATA();
                tempDbHeroData.uXID = drawcardLog.xid;
                tempDbHeroData.nLevel = 1;
                aDrawCardHeroObj.setData(tempDbHeroData);
                aDrawCardHeroObj.m_HeroAni.enabled = true;
                // Zero-padded like the dot names, so the log entries keep their arrival order when
                // sorted by name.
                aDrawCardHeroObj.gameObject.name = nIndex.ToString("00000000#");
                nIndex++;
                if (!GData.CheckCountry_JP())
                {
                    aDrawCardHeroObj.m_HeroName.text = drawcardLog.playerName;
                }
                if (GData.CheckCountry_JP() && TELRELIN.GameData.CalculationsData.WhatToDraw(m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.drawType) == 3)
                {
                    // Every logged hero must have an entry in datas here. The badge background
                    // grows with the text, at 30 plus the scaled text width.
                    aDrawCardHeroObj.m_LastTime.text = "x" + datas[tempDbHeroData.uXID];
                    int numX = (int)(aDrawCardHeroObj.m_LastTime.relativeSize.x * (float)(aDrawCardHeroObj.m_LastTime.transform.localScale.x));
                    aDrawCardHeroObj.m_LastTimeBG.transform.localScale = new Vector3(30 + numX, 34, 1);
                }
                else
                {
                    aDrawCardHeroObj.m_LastTimeObj.SetActive(false);
                }
                m_HeroViewList.Add(aDrawCardHeroObj);

                //一定要等预览加载完毕才能显示
                while (!aDrawCardHeroObj.m_PicReady)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            m_DrawCardLogGrid.Reposition();

            m_BambooCurtain.duration = 0.5f;
            m_BambooCurtain.Play(true);
        }
        else
        {
            m_DrawCardLogWnd.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates the menu only once. Later calls do nothing while the menu still exists.
    /// </summary>
    public void CreateDrawHeroMenuWnd(byte type)
    {
        if (m_DrawHeroMenuWnd == null)
        {
            m_DrawHeroMenuWnd = DrawHeroMenuWnd.CreateNew(transform, new Vector3(0, 0, -300), type);
        }
    }
    /// <summary>
    /// Replaces any running card animation. A draw that returns more than one hero registers a
    /// back-key entry. The bottom menu is blocked unless the new-hand flag check passes, and
    /// CloseDrawAnim lifts the block when the animation ends.
    /// </summary>
    public void M2C_DrawCard(M2C_DrawCard protocol)
    {
        if (m_DrawCardAnim != null)
        {
            Destroy(m_DrawCardAnim.gameObject);
        }
        b_GiveGift = protocol.IsGiveGift;
        m_giveItemID = protocol.GiveItemID;
        if (protocol.dbHeroData.Length > 1)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.DRAW_CARD_ANIM);
        }
        MainScreen.self.m_MenuBottoms.SetBlock(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD), false);
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0, 0, -400), protocol.dbHeroData, CloseDrawAnim);

        // Assigning a member of the foreach variable compiles only for a class, so this updates
        // the pool object shared with the slots. ResetObjData then hands it to them again, and
        // only the first pool with a matching schedule id is updated.
        foreach (DRAWCARD_DATA_EX Item in m_DrawcardDataEx.Values)
        {
            if (Item.drawcardSchedule.id == protocol.dbDrawcardLimit.scheduleID)
            {
                Item.dbDrawcardLimit = protocol.dbDrawcardLimit;
                ResetObjData(m_select);
                break;
            }
        }
    }

    public void CreateDrawItemMenuWnd(byte type)
    {
        if (m_DrawItemMenuWnd == null)
        {
            m_DrawItemMenuWnd = DrawItemMenuWnd.Create(transform, new Vector3(0, 0, -300), type);
        }
    }
    /// <summary>
    /// The item counterpart of M2C_DrawCard. Here the bottom menu is always blocked, and the
    /// back-key entry is added whenever at least one item is returned.
    /// </summary>
    public void M2C_DrawItem(M2C_DrawItem protocol)
    {
        if (m_DrawItemAnim != null)
        {
            Destroy(m_DrawItemAnim.gameObject);
        }
        b_GiveGift = protocol.IsGiveGift;
        m_giveItemID = protocol.GiveItemID;
        if (protocol.getItemList.Length > 0)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.DRAW_ITEM_ANIM);
        }
        MainScreen.self.m_MenuBottoms.SetBlock(true, false);
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawItemAnim = DrawItemAnim.Create(transform, new Vector3(0, 0, -400), protocol.getItemList, CloseDrawAnim);

        foreach (DRAWCARD_DATA_EX Item in m_DrawcardDataEx.Values)
        {
            if (Item.drawcardSchedule.id == protocol.dbDrawcardLimit.scheduleID)
            {
                Item.dbDrawcardLimit = protocol.dbDrawcardLimit;
                ResetObjData(m_select);
                break;
            }
        }
    }

    public void UpdataDrawTimes()
    {
        for (int i = 0; i < m_DrawCardObjs.Length; i++)
        {
            m_DrawCardObjs[i].UpdatenPointDrawTimes();
        }
    }

    /// <summary>
    /// Uses the gift flag and item id stored by the last draw result. The gift window opens at z
    /// -1300 under the main screen.
    /// </summary>
    public void OpenDrawCardGiftWnd()
    {
        if (b_GiveGift)
        {
            DrawCardGiftWnd.Create("DrawCardGiftWnd", "ResGUI/ShopWnd/", false);
            DrawCardGiftWnd.m_Self.transform.parent = MainScreen.self.transform;
            DrawCardGiftWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1300);
            DrawCardGiftWnd.m_Self.gameObject.SetActive(true);
            DrawCardGiftWnd.m_Self.UpdateData(m_giveItemID);
        }
    }

    /// <summary>
    /// Passed as the end callback to both animations. It undoes the menu block and shows the back
    /// keys again.
    /// </summary>
    public void CloseDrawAnim()
    {
        MainScreen.self.m_MenuBottoms.SetBlock(false, false);
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
    }

    /// <summary>
    /// Acts only for the CH or TI country check, and only refreshes the center slot when its pool
    /// has drawType 0.
    /// </summary>
    public void UpdatenPointDrawTimes()
    {
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
        {
            if (m_DrawCardObjs.Length > 2 && m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.drawType == 0)//功勋卡池
            {
                m_DrawCardObjs[1].UpdatenPointDrawTimes();
            }
        }
    }
}
