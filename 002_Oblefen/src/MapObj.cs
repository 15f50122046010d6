/*
 * Represents one clickable stage entry on the map screen. SetMap fills its labels and
 * status-effect icons from map, area and wave table data, and SetStatus and SetDropItemIcon set
 * its badges. A press starts a coroutine that waits: holding for 0.3 s without dragging counts as
 * a long press, and releasing sooner without dragging counts as a click. A click passes AP, hero
 * capacity, item capacity and melting pot checks before calling m_OnClickMapObj. A long press
 * calls m_OnClickLongMapObj.
 */
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using Oblefen.Tasks;
using UnityEngine;

public class MapObj : MonoBehaviour
{
    public UILabel m_APText;
    public UILabel m_ChText;
    public UILabel m_WaveText;
    public UISprite[] m_BuffIcon;

    public UILabel m_MapName;
    public UISprite m_MapStatus;
    public UISprite m_BG;

    public GameObject m_LimitTip;
    public GameObject m_WaveTip;
    public UISprite m_FlagBG;

    public UISprite m_DropItemIcon;

    /// <summary>
    /// Set by the press and drag events and polled every frame by OnPressCount.
    /// </summary>
    private bool m_bPressState;
    private bool m_bDragState;

    public delegate void OnClickMapObj(MapObj MapObj);
    public delegate void OnClickLongMapObj(MapObj MapObj);

    public OnClickMapObj m_OnClickMapObj;
    public OnClickLongMapObj m_OnClickLongMapObj;
    public uint m_uMapID;

    /// <summary>
    /// Chooses whether the full-heroes alert offers to open the melting pot, or only informs.
    /// </summary>
    public bool bUseMeltingPot = true;

    void Awake()
    {
        m_bPressState = false;
        m_bDragState = false;

        UIEventListener.Get(this.gameObject).onPress += OnPressEvt;
        UIEventListener.Get(this.gameObject).onDrag += OnDragEvt;
    }

    /// <summary>
    /// Each new press stops any running count and starts a new one. Releasing sets m_bPressState to
    /// false, which ends the polling loop.
    /// </summary>
    private void OnPressEvt(GameObject go, bool bState = false)
    {
        m_bPressState = bState;
        m_bDragState = false;

        if (bState)
        {
            StopAllCoroutines();
            //長按開啟
            StartCoroutine("OnPressCount");
        }
    }

    /// <summary>
    /// A drag ends the polling loop and marks the gesture as a drag, so no click fires afterward.
    /// </summary>
    private void OnDragEvt(GameObject go, Vector2 vPos2)
    {
        m_bPressState = false;
        m_bDragState = true;
    }

    /// <summary>
    /// Example: pressed at t = 10 and still held at 10.3 gives OnPressLong. Released at 10.1 ends
    /// the loop with no drag, so OnClickEvt runs. When NewHandWnd.m_Self exists, timing is skipped
    /// and every press ends in the click check.
    /// </summary>
    IEnumerator OnPressCount()
    {
        float fStartTime = Time.time;

        if (NewHandWnd.m_Self == null)
        {
            while (m_bPressState)
            {
                if (UICamera.currentTouch != null)
                {
                    if (UICamera.currentTouch.dragStarted)
                        yield break;
                }

                if (Time.time - fStartTime >= 0.3f)
                {
                    OnPressLong();
                    yield break;
                }                
                // Polls once per frame until released, dragged or timed out.
                yield return new WaitForEndOfFrame();
            }
        }

        if (!m_bDragState)
        {
            OnClickEvt();
            yield break;
        }
    }

    //---------------------------
    ////滑鼠點擊
    //---------------------------
    private void OnClickEvt()
    {
        // Checks run in order, and the first failing check shows its prompt and stops the click.
        if (m_uMapID > 0)
        {
            // Current AP is derived from the server time and the AP cap, then compared with this
            // map's cost.
            int nowAP = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());
            if (GData.PlayerParams.GetCostAp(m_uMapID) > nowAP)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5001), RecoverAp, false);
                return;
            }

            //--------------
            ////爆精英禁止打關
            //--------------
            if (GData.PlayerParams.IsHeroFull())
            {
                if (bUseMeltingPot)
                {
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4918), null, OpenMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268));
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4918), null, false);                    
                }
                return;
            }

            
            if (GData.PlayerParams.IsItemFull())
            {
                // A full item inventory sends note 4917 instead of opening an alert.
                MainTask.m_MainTask.SendNote(4917, null);
                return;
            }

            //--------------
            ////煉金已滿禁止布拉
            //--------------
            if (GData.PlayerParams.m_SelfData.nMeltingPotExp >= GData.PlayerParams.GetMaxMelitingPotExp())
            {
                // One choice continues through DoClickEvent and skips the remaining checks; the
                // other opens the hero window.
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3512), DoClickEvent, MainScreen.self.OpenHeroWnd, _STRINGDATA_.GetString(3513), _STRINGDATA_.GetString(3514));
                return;
            }

            if (m_OnClickMapObj != null)
            {
                m_OnClickMapObj(this);
            }
        }
    }

    private void DoClickEvent()
    {
        if (m_OnClickMapObj != null)
        {
            m_OnClickMapObj(this);
        }
    }

    //---------------------------
    ////滑鼠長按
    //---------------------------
    private void OnPressLong()
    {
        // With a long-press handler, a map with no cDropItem shows an alert instead. Without one,
        // the click callback fires directly, without the checks in OnClickEvt.
        if (m_uMapID > 0)
        {
            _MAPDATA_ Aux = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uMapID);
            if (m_OnClickLongMapObj != null)
            {
                if (Aux.cDropItem != null)
                {
                    m_OnClickLongMapObj(this);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5323), null, false);
                    return;
                }

            }
            else
            {
                m_OnClickMapObj(this);
            }
        }
    }

    /// <summary>
    /// Example: map 1203 gives area 12 and first wave 120301. An unknown map or a cost of -1
    /// returns early and leaves the labels unchanged; m_uMapID is set before the cost check.
    /// </summary>
    public void SetMap(uint uMapID)
    {
        m_WaveTip.SetActive(false);
        uint uAreaID = uMapID / 100;
        _AREADATA_ areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);

        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(uMapID);
        if (mapData == null)
            return;
        m_uMapID = uMapID;

        int nAPCost = GData.PlayerParams.GetCostAp(uMapID);
        if (nAPCost == -1)
        {
            return;
        }

        m_APText.text = nAPCost.ToString();
        m_WaveText.text = _WAVEDATA_.GetMapWaves(uMapID).Length.ToString();

        _WAVEDATA_ waveData = _GAMEDATA_<uint, _WAVEDATA_>.GetData(uMapID * 100 + 1);
        if (waveData != null)
        {
            m_ChText.text = _STRINGDATA_.GetString(177);
            if(mapData.recommendLevel != 0)
            {
                m_ChText.text += mapData.recommendLevel.ToString();
            }
            else
            {
                m_ChText.text += waveData.nHeroLv.ToString();
            }
        }

        m_MapName.text = mapData.pName;

        if (mapData.cBoss == 1)
        {
            m_FlagBG.spriteName = "isboss";
            // Moves the label 77 units right of its current position each time a boss map is set.
            m_ChText.gameObject.transform.localPosition += new Vector3(77,0,0);
        }
        else
        {
            m_FlagBG.spriteName = "MapCh";
        }
        m_FlagBG.MakePixelPerfect();

        // Counts the icons filled. For sleep and silent, a resist flag takes the slot in place of
        // the effect icon.
        int nBnfSize = 0;
        if (mapData.nosp > 0)
        {
            m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("nosp", "ui05");
        }
        {
            if (mapData.resistDizzy > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("Anti_Spin", "ui05");
            }
            if (mapData.resistSleep > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("Anti_Sleep", "ui05");
            }
            else if (mapData.sleep > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("sleep", "ui05");
            }

            if (mapData.resistSilent > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("Anti_Silent", "ui05");
            }
            else if (mapData.silent > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("silent", "ui05");
            }
            if (mapData.poison > 0)
            {
                m_BuffIcon[nBnfSize++].LoadAndSetIconExbyAtlas("poison", "ui05");                
            }
        }
        if (nBnfSize == 0)
        {
            m_LimitTip.SetActive(false);            
        }
        else
        {
            // The background width is 16 plus 50 per icon, so three icons give 166.
            m_LimitTip.transform.localScale = new Vector3(16 + 50 * nBnfSize, m_LimitTip.transform.localScale.y, m_LimitTip.transform.localScale.z);
        }
    }

    public void SetStatus(bool bClear)
    {
        string clear,next;
        // CheckCountry_CH selects the _CN sprite variants.
        if (GData.CheckCountry_CH())
        {
            clear = "MapClear_CN";
            next = "MapNew_CN";
        }
        else
        {
            clear = "MapClear";
            next = "MapNew";
        }

        if (bClear)
        {
            m_MapStatus.LoadAndSetIconExbyAtlas(clear, "ui05");
            TweenScale tween = m_MapStatus.gameObject.transform.parent.GetComponent<TweenScale>();
            // A cleared map stops the scale tween on the badge's parent.
            tween.enabled = false;
        }
        else
        {
            m_MapStatus.LoadAndSetIconExbyAtlas(next, "ui05");
        }
    }

    public void SetDropItemIcon()
    {
        // Acts only while MapWnd2 is open and its drop map list contains this map, swapping the
        // status badge for the drop item icon.
        if (GeneralWnd<MapWnd2>.m_Self != null && MapWnd2.m_DropItemMap!=null && MapWnd2.m_DropItemMap.Contains(m_uMapID))
        {
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapWnd2.m_DropItemXid);
            m_DropItemIcon.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
            m_MapStatus.gameObject.SetActive(false);
        }
    }

    private void RecoverAp()
    {
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, new Vector3(0, 0, -1500), BackKeys.BackBtnType.NULL);        
    }

    /// <summary>
    /// Hides this entry and registers back navigation from the melting pot to the map. It then
    /// closes MapWnd2 and opens the melting pot window.
    /// </summary>
    private void OpenMeltingPotWnd()
    {
        gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_NOW, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
        GeneralWnd<MapWnd2>.DestroyWnd();
        MainScreen.self.OpenMeltingPotWnd();
    }
}
