/*
 * Fills one team-slot card with a hero's face, name, level, HP, SP, cost, attribute ball, rank and
 * background. UpdateData(long) looks the UID up in the player's hero dictionary and passes that
 * record to UpdateData(DB_HERO_DATA), falling back to the record already held. That overload keeps
 * the record and either draws it or, for null or level 0, calls Init to show an empty slot. Reset
 * blanks the card and drops the record, after which GetHeroUID and GetHeroXID return 0. With
 * showPvE set, the HP and SP bars and labels are redrawn from the saved PvE values.
 */
using UnityEngine;

using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class EditTeamObj : MonoBehaviour 
{
    public UISprite m_HeroFace;					// 角色头像
    public UISprite m_HeroCase;					// 背包
    public UISprite m_HeroRank;					// 角色稀有度(S\A\B)
    public UISprite m_HeroBg;					// 稀有度背景
    public UISprite m_Bg;						// 角色栏背景

    public UILabel m_HeroName;					// 角色名
    public UILabel m_HeroLevel;					// 角色等级
    public UILabel m_HeroHP;					// 角色HP
    public UILabel m_HeroSP;					// 角色SP

    public UILabel m_CostValue;                 // COST标签

    public UISprite m_HPSprite;					// "HP" Word
    public UISprite m_SPSprite;					// "SP" Word
    public UISprite m_HPBarSprite;				// "HP" BAR
    public UISprite m_SPBarSprite;				// "SP" BAR
	

    /// <summary>
    /// The record the card draws; it starts as an empty instance and becomes null after Reset.
    /// </summary>
    public DB_HERO_DATA m_HeroDBData = new DB_HERO_DATA();

    // 仅显示角色头像
    private void Init()
    {
        // 武器、饰品选择按钮
        m_HeroCase.gameObject.SetActive(false);
        // Empty-slot look: rank, face atlas and every label cleared, and the border set to the
        // plain black frame.
        m_HeroRank.spriteName = string.Empty;
        // 背景
        m_Bg.spriteName = "BattleUnitBg";

        m_HeroFace.atlas = null;
        m_HeroName.text = string.Empty;
        m_HeroName.lineWidth = 200;
        m_HeroLevel.text = string.Empty;
        m_HeroHP.text = string.Empty;
        m_HeroSP.text = string.Empty;

        m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01"); //没有角色就没有角色稀有度背景

        // 角色界面显示的HP
        m_HPBarSprite.gameObject.transform.localScale = new Vector3(154, 14, 1);

        // 角色界面显示的SP
        m_SPBarSprite.gameObject.transform.localScale = new Vector3(155, 14, 1);

        // Cost reads as string 178 from the string table followed by ":0".
        m_CostValue.text = TELRELIN.GameData._STRINGDATA_.GetString(178) + ":0";

        // 添加中文判断是因为HP、SP两个字距离箭头相距很近，所以修改箭头图片的位置，让其更美观（HERO_EQUIP115）
        if (GData.CheckCountry_CH())
        {
            // CH and TI share the "_cn" word sprites from uiWordForCH, other countries use ui04,
            // and the name scale is 24x24 in all three branches.
            m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP_cn", "uiWordForCH");
            m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP_cn", "uiWordForCH");
            m_HeroName.gameObject.transform.localScale = new Vector3(24, 24, 1);
        }
        else if (GData.CheckCountry_TI())
        {
            m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP_cn", "uiWordForCH");
            m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP_cn", "uiWordForCH");
            m_HeroName.gameObject.transform.localScale = new Vector3(24, 24, 1);
        }
        else
        {
            m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP", "ui04");
            m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP", "ui04");
            m_HeroName.gameObject.transform.localScale = new Vector3(24, 24, 1);
        }

        // 日语角色名字截断
        if (GData.CheckCountry_JP())
        {
            // Names longer than 8 characters get the narrower 20x22 scale; here the name was just
            // cleared, so this yields 24x24.
            m_HeroName.gameObject.transform.localScale = m_HeroName.text.Length > 8 ? new Vector3(20, 22, 1) : new Vector3(24, 24, 1);
        }
    }

    public void Reset()
    {
        Init();
        // Cleared after Init, so the getters below report no hero.
        m_HeroDBData = null;
    }

    // 获取角色UID
    public long GetHeroUID()
    {
        // Returns 0 when no record is held.
        return m_HeroDBData != null ? m_HeroDBData.lUniqID : 0;
    }

    public uint GetHeroXID()
    {
        return m_HeroDBData != null ? m_HeroDBData.uXID : 0;
    }

    public void UpdateData(long heroUID)
    {
        // A UID not among the player's heroes redraws the held record, and Init handles it if that
        // record is null.
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(heroUID))
        {
            // 更新角色数据
            UpdateData(GData.PlayerParams.m_HeroDatas[heroUID]);
        }
        else
        {
            UpdateData(m_HeroDBData);
        }
    }
        
    public void UpdateData(DB_HERO_DATA heroDBData, bool showPvE = false)
    {
        // Stored before the check, so a null or level-0 argument still replaces the held record.
        m_HeroDBData = heroDBData;

        // 当角色等级为0时，不进行操作，清除数据
        if (m_HeroDBData == null || m_HeroDBData.nLevel == 0)
        {
            Init();
            return;
        }

        var hero = new ProtoHero(heroDBData);
        string name = string.Empty;
        // Only rank 10 heroes get an awakening colour tag in front of the name and a matching God
        // or Devil background; other ranks get no tag and the black border.
        if (hero.XmlData.cRank == 10)
        {
            name = hero.XmlData.cRankType == (byte)_HERODATA_.RankType.NORMAL_AWAKENING ? "[22DD23]" :
        hero.XmlData.cRankType == (byte)_HERODATA_.RankType.MAGIC_AWAKENING ? "[D875F9]" :
        string.Empty;
            if (hero.XmlData.cRankType == (byte)_HERODATA_.RankType.NORMAL_AWAKENING)
            {
                m_HeroBg.LoadAndSetIconExbyAtlas("God_BG", "uiHeroBall");
            }
            else if (hero.XmlData.cRankType == (byte)_HERODATA_.RankType.MAGIC_AWAKENING)
            {
                m_HeroBg.LoadAndSetIconExbyAtlas("Devil_BG", "uiHeroBall");
            }
            else
            {
                m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01");
            }
        }

        else
        {
            m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01");
        }

        m_HeroName.text = name + hero.XmlData.pName;
        m_HeroLevel.text = TELRELIN.GameData._STRINGDATA_.GetString(177) + hero.nLevel;
        // Outside PvE the card shows full HP and an empty 0/0 SP.
        m_HeroHP.text = hero.nHPMax + "/" + hero.nHPMax;
        m_HeroSP.text = 0 + "/" + 0;
        m_CostValue.text = TELRELIN.GameData._STRINGDATA_.GetString(178) + ":" + hero.XmlData.uCost;

        m_HeroFace.transform.localScale = new Vector3(0, 0, 1);
        // The face picture is chosen from the hero's XID and its awakening set.
        var picName = GData.PlayerParams.GetGroupCharaPic(hero.uXID, hero.bAwakeSet);

        m_HeroFace.LoadAndSetIconExbyMercBall(picName, hero.GroupData.pBallPath, null);
        m_HeroCase.LoadAndSetIconExbyAtlas(TransData.AttribBallName(hero.XmlData.cAttrib), "ui_common01");

        m_HeroCase.gameObject.SetActive(true);
        m_HeroRank.spriteName = _HERODATA_.GetPicName(hero.XmlData.cRank, GData.GetCountryString());

        // 背景
        m_Bg.spriteName = "BattleUnitBg";

        if(showPvE)
        {
            // -1 marks no saved PvE HP, drawn as a full 154-wide bar.
            if(heroDBData.iPvE_HP == -1)
            {
                m_HPBarSprite.gameObject.transform.localScale = new Vector3(154, 14, 1);
                m_HeroHP.text = hero.nHPMax + "/" + hero.nHPMax;
            }
            else
            {
                // Bar width scales with remaining HP, e.g. 500 of 1000 gives 154 * 500 / 1000 =
                // 77.
                m_HPBarSprite.gameObject.transform.localScale = new Vector3(154 * heroDBData.iPvE_HP / hero.nHPMax, 14, 1);
                m_HeroHP.text = heroDBData.iPvE_HP + "/" + hero.nHPMax;
            }

            // SP is counted out of 10: a value of 4 gives a width of 155 * 4 / 10 = 62 and the
            // text 4/10.
            m_SPBarSprite.gameObject.transform.localScale = new Vector3(155 * heroDBData.iPvE_SP / 10, 14, 1);
            m_HeroSP.text = heroDBData.iPvE_SP + "/" + 10;
        }
    }
}
