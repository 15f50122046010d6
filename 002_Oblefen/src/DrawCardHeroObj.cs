/*
 * Shows one hero card in the draw-card shop window. Create loads the card prefab under a parent.
 * setData looks up the hero's config and picture group and starts loading the SD picture, and
 * SetPicActive, as the load callback, sets up the looping frame animation and marks the picture
 * ready. Press and drag events go to the open DrawCardWnd_New, and a click replaces any open
 * HeroDetailWnd with one for this hero.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawCardHeroObj : MonoBehaviour
{
    public DB_HERO_DATA m_HeroData;     //C#代码里的英雄数据,非UI上的英雄数据.
    public UISpriteAnimation m_HeroAni; //英雄动态展示的帧动画..
    public UILabel m_HeroName;          //英雄名字
    public UILabel m_LastTime;          //剩余时间
    public UISprite m_LastTimeBG;       //剩余时间背景条
    public UISprite m_HeroPic;          //英雄卡片
    public GameObject m_HeroObj;        //英雄卡片的父物体
    public GameObject m_LastTimeObj;    //剩余时间栏的物体
    public ClickItem m_ClickItem;       //点击事件
    /// <summary>
    /// Set only by SetPicActive, and set even when the callback receives no sprite.
    /// </summary>
    public bool m_PicReady;             //图片是否就绪

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = ClickHeroObj;
        UIEventListener.Get(gameObject).onPress = OnPressEvt;
        UIEventListener.Get(gameObject).onDrag = OnDragEvt;
    }

    public static DrawCardHeroObj Create(Transform parent)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("DrawCardHeroObj", "ResGUI/ShopWnd/");
        DrawCardHeroObj starobj = obj.GetComponent<DrawCardHeroObj>();  
        starobj.transform.parent = parent;
        starobj.transform.localPosition = new Vector3(0, 0, 0);
        starobj.transform.localScale = Vector3.one;
        starobj.gameObject.SetActive(true);
        return starobj;
    }
    //设置英雄数据方法,统一调用该方法设置
    public void setData(DB_HERO_DATA herodata)
    {
        m_HeroData = herodata;
        var conf = _GAMEDATA_<uint, _HERODATA_>.GetData(herodata.uXID);
        var picdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(conf.uPicid);
        m_HeroObj.name = picdata.id.ToString();
        // "w-00" names the first frame of the SD picture; SetPicActive later uses the same "w-"
        // prefix for the animation's frame names, so an SD id X gives "Xw-00" here and prefix
        // "Xw-".
        string pic = GData.PlayerParams.GetCharaSDPicID(herodata.uXID, herodata.IsAwakeSDSet()) + "w-00";
        string path = GData.PlayerParams.GetCharaPath(herodata.uXID, herodata.IsAwakeSDSet());
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(pic, path, SetPicActive, m_HeroPic);
        m_HeroAni.enabled = true;
    }

    void OnDragEvt(GameObject go, Vector2 v2)
    { 
        // The sign of the horizontal delta is passed as the direction: true for rightward or zero
        // movement, false for leftward.
        if (Mathf.Abs(v2.x) >= 0 && GeneralWnd<DrawCardWnd_New>.m_Self != null)
        {
            GeneralWnd<DrawCardWnd_New>.m_Self.LogDragContent(v2.x >= 0);
        }
    }

    void OnPressEvt(GameObject go, bool state)
    {
        if (state)
        {

        }
        else
        {
            // Only the release is forwarded; the pressed branch does nothing.
            if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
            {
                GeneralWnd<DrawCardWnd_New>.m_Self.LogPressContent();
            }
        }
    }
    //设置图片方法,动态的图片和静态图片执行同一个方法
    void SetPicActive(System.Object obj)
    {
        UISprite herosprite = obj as UISprite;
        // A non-UISprite argument skips the animation setup but still sets m_PicReady.
        if (herosprite == null)
        {
            m_PicReady = true;
            return;
        }
        UISpriteAnimation pDynamicIcon = herosprite.gameObject.GetComponent<UISpriteAnimation>();
        // Reads the picture group id from the sprite object's name; a non-numeric name makes
        // Convert.ToUInt32 throw.
        var picdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(herosprite.gameObject.name));
        pDynamicIcon.namePrefix = picdata.uSDPicID + "w-";
        // Plays the frames at 8 per second and repeats them.
        pDynamicIcon.framesPerSecond = 8;
        pDynamicIcon.loop = true;
        NGUITools.SetActive(pDynamicIcon.gameObject, true);
        m_PicReady = true;
    }

    public delegate void ClickItem(DrawCardHeroObj CombineItemViewObj);

    void ClickHeroObj(GameObject obj)
    {
        // Closes any existing detail window before opening a new one, so only one is shown.
        if (GeneralWnd<HeroDetailWnd>.m_Self != null)
        {
            GeneralWnd<HeroDetailWnd>.DestroyWnd();
        }

        if (m_HeroData != null)
        {
            // For the local player's own hero, the card swaps in the current copy looked up by
            // unique id. It keeps the stored data when that lookup returns null or when the hero
            // belongs to another account.
            if (m_HeroData.lAccID == GData.PlayerParams.m_SelfData.login_id)
            {
                DB_HERO_DATA newdata = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroData.lUniqID);
                if (newdata != null)
                {
                    m_HeroData = newdata;
                }
            }
            //默认开启变身查看，变身即sd变大的
            HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroData, true, true, false);
        }
    }
}
