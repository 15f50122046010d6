/*
 * A menu icon for one hero. Either static factory loads the prefab, parents and positions it,
 * names it with a sort key, sets the portrait and rank sprites, and stores the hero id;
 * CreateLastTime also shows a count badge. Start hooks the detail button, and a click builds a
 * level-1 hero record from static data and opens a detail window in place of any open one.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class HeroMenuBall : MonoBehaviour
{
    public UISprite m_Pic;
    public UISprite m_Rank;
    public UISprite m_LastTimeBG;
    public UILabel m_LastTime;
    public GameObject m_DetailBtn;
    public GameObject m_LastTimeObj;

    /// <summary>
    /// Set only by the factories and read by the click handler, so the icon must come from one of
    /// them.
    /// </summary>
    private uint uXid;
    
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_DetailBtn).onClick += OpenHeroDetailWnd;
    }

    public static HeroMenuBall Create(Transform parentTrans, Vector3 localPos, uint XID,int sort=0)
    {
        HeroMenuBall tmpClass = GData.dataLoadManager.LoadObject("HeroMenuBall", "ResGUI/HeroWnd/").GetComponent<HeroMenuBall>();
        tmpClass.transform.parent = parentTrans;
        tmpClass.transform.localPosition = localPos;
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(XID);
        if (sort == 0)
        {
            // A higher cRank gives a smaller name value, e.g. cRank 5 gives 4294967290 and cRank 3
            // gives 4294967292.
            tmpClass.name = (uint.MaxValue - heroData.cRank).ToString();
        }
        else
        {
            tmpClass.name = sort.ToString();
        }
        _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);

        string filePath = GData.PlayerParams.GetGroupCharaPic(heroData.id, false);
        tmpClass.m_Pic.LoadAndSetIconExbyMercBall(filePath, groupData.pBallPath);
        tmpClass.m_Rank.spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
        tmpClass.uXid = XID;
        NGUITools.SetActive(tmpClass.gameObject, true);
        // Only this factory hides the count badge.
        tmpClass.m_LastTimeObj.SetActive(false);
        return tmpClass;
    }

    public static HeroMenuBall CreateLastTime(Transform parentTrans, Vector3 localPos, uint XID, int lastTime,int sort = 0, int PickUp = -1)
    {
        HeroMenuBall tmpClass = GData.dataLoadManager.LoadObject("HeroMenuBall", "ResGUI/HeroWnd/").GetComponent<HeroMenuBall>();
        tmpClass.transform.parent = parentTrans;
        tmpClass.transform.localPosition = localPos;
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(XID);
        if (sort == 0)
        {
            // Rank is the main key and picture id the tiebreak, e.g. cRank 2 and uPicid 35 give
            // 4294967295 - 2000000 + 35 = 4292967330.
            tmpClass.name = (uint.MaxValue - heroData.cRank*1000000u+ heroData.uPicid).ToString();
        }
        else if(PickUp!=-1)
        {
            // "0000#" pads to at least four digits, e.g. 7 becomes "0007".
            tmpClass.name = PickUp.ToString("0000#");
        }
        else
        {
            // E.g. sort 5 becomes "1005".
            tmpClass.name = (sort+1000).ToString("0000#");
        }
        _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);

        string filePath = GData.PlayerParams.GetGroupCharaPic(heroData.id, false);
        tmpClass.m_Pic.LoadAndSetIconExbyMercBall(filePath, groupData.pBallPath);
        // A zero count greys out the portrait.
        tmpClass.m_Pic.color = lastTime == 0 ? Color.gray : Color.white;
        tmpClass.m_Rank.spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
        tmpClass.uXid = XID;
        tmpClass.m_LastTime.text = "x" + lastTime.ToString();
        // The badge background is 30 units plus the label's scaled width, so longer counts get a
        // wider badge.
        int addW = (int)(tmpClass.m_LastTime.relativeSize.x * tmpClass.m_LastTime.transform.localScale.x);
        tmpClass.m_LastTimeBG.transform.localScale = new Vector3(30 + addW, 34, 1.0f);
        NGUITools.SetActive(tmpClass.gameObject, true);
        return tmpClass;
    }

    public void OpenHeroDetailWnd(GameObject go)
    {
        DB_HERO_DATA hData = CreateFakeHero(uXid);
        if (HeroDetailWnd.m_Self != null)
        {
            // Closing any open window first means each click shows a new one.
            HeroDetailWnd.DestroyWnd();
        }

        HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), hData, true, true);
    }
    private DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        _HERODATA_ hData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
        if (hData == null)
        {
            return null;
        }
        // A level-1 record with no experience and unreinforced equipment from static data, with a
        // fresh unique id from Utility.lUnique.
        DB_HERO_DATA heroData = new DB_HERO_DATA();
        heroData.lUniqID = Utility.lUnique;
        heroData.nLevel = 1;
        heroData.lAccID = 0;
        heroData.lExp = 0;
        heroData.uFlag = 0;
        heroData.uXID = uHeroID;
        heroData.lDeleteTime = 0;
        heroData.uGP = 0;
        
        heroData.uWeapon = hData.uWeapon;
        heroData.uWReinHP = 0;
        heroData.uWReinATK = 0;
        heroData.uWReinDEF = 0;
        heroData.uWReinCRIT = 0;
        
        heroData.uArmor = hData.uArmor;
        heroData.uAReinHP = 0;
        heroData.uAReinATK = 0;
        heroData.uAReinDEF = 0;
        heroData.uAReinCRIT = 0;
        
        return heroData;
    }
}
