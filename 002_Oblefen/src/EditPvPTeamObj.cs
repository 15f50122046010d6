/*
 * Fills one hero slot of a PvP team editor from a DB_HERO_DATA record, or clears it to an empty
 * slot. UpdateData stores the record and either renders name, level, HP, SP, cost, face, attribute
 * frame and rank, or falls back to Init for empty data. Reset clears the display and drops the
 * record, so both ID getters then return 0.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class EditPvPTeamObj : MonoBehaviour
{
    public UISprite m_HeroFace;
    public UISprite m_HeroCase;
    public UISprite m_HeroRank;
    public UISprite m_Bg;
    public UILabel m_HeroName;
    public UILabel m_HeroLevel;
    public UILabel m_HeroHP;
    public UILabel m_HeroSP;
    public UILabel m_CostValue;
    public UISprite m_HPSprite;
    public UISprite m_SPSprite;
    public DB_HERO_DATA m_HeroDBData = new DB_HERO_DATA();

    public long GetHeroUID()
    {
        // Returns 0 for an empty slot.
        return ((this.m_HeroDBData != null) ? this.m_HeroDBData.lUniqID : 0L);
    }

    public uint GetHeroXID()
    {
        return ((this.m_HeroDBData != null) ? this.m_HeroDBData.uXID : 0);
    }

    /// <summary>
    /// Blanks every text and sprite and shows a zero cost. The HP and SP caption sprites come from
    /// a Chinese-text atlas for the CH and TI countries and from ui04 otherwise.
    /// </summary>
    private void Init()
    {
        this.m_HeroCase.spriteName = string.Empty;
        this.m_HeroRank.spriteName = string.Empty;
        this.m_Bg.spriteName = "BattleUnitBg";
        this.m_HeroFace.atlas = null;
        this.m_HeroName.text = string.Empty;
        this.m_HeroLevel.text = string.Empty;
        this.m_HeroHP.text = string.Empty;
        this.m_HeroSP.text = string.Empty;
        this.m_CostValue.text = _STRINGDATA_.GetString(0xb2) + ":0";
        if (GData.CheckCountry_CH())
        {
            this.m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP_cn", "uiWordForCH", true);
            this.m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP_cn", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_TI())
        {
            this.m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP_cn", "uiWordForCH", true);
            this.m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP_cn", "uiWordForCH", true);
        }
        else
        {
            this.m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP", "ui04", true);
            this.m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP", "ui04", true);
        }
    }

    public void Reset()
    {
        this.Init();
        this.m_HeroDBData = null;
    }

    public void UpdateData(DB_HERO_DATA heroDBData)
    {
        this.m_HeroDBData = heroDBData;
        // A record with level 0 counts as empty, yet it stays stored, so the getters still return
        // its ids.
        if ((this.m_HeroDBData == null) || (this.m_HeroDBData.nLevel == 0))
        {
            this.Init();
        }
        else
        {
            ProtoHero hero = new ProtoHero(heroDBData);
            this.m_HeroName.text = hero.XmlData.pName;
            this.m_HeroLevel.text = _STRINGDATA_.GetString(0xb1) + hero.nLevel;
            // HP is shown at full as max over max, and SP as 0/0.
            this.m_HeroHP.text = hero.nHPMax + "/" + hero.nHPMax;
            this.m_HeroSP.text = 0 + "/" + 0;
            this.m_CostValue.text = _STRINGDATA_.GetString(0xb2) + ":" + hero.XmlData.uCost;
            // The face starts at zero scale while the ball icon loads.
            this.m_HeroFace.transform.localScale = new Vector3(0f, 0f, 1f);
            this.m_HeroFace.LoadAndSetIconExbyMercBall(GData.PlayerParams.GetGroupCharaPic(hero.uXID, hero.bAwakeSet), hero.GroupData.pBallPath, null, null);
            this.m_HeroCase.spriteName = TransData.AttribBallName(hero.XmlData.cAttrib);
            this.m_HeroRank.spriteName = _HERODATA_.GetPicName(hero.XmlData.cRank, GData.GetCountryString());
            this.m_Bg.spriteName = "BattleUnitBg";
        }
    }
}
