/*
 * Fills one podium entry with a hero's SD picture and its name, level and condition labels.
 * SetData clears the labels first, then places and loads the picture and writes the new text.
 * CreateFakeHero builds a level-1 hero record from the hero table.
 */
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class TopThreeObj : MonoBehaviour
    {
    public UISprite m_PicSprite;
    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_ConditionLabel;
    public UILabel m_ConditionValueLabel;
    /// <summary>
    /// Group record of the last hero shown, used for the picture offset.
    /// </summary>
    private _HEROGROUPDATA_ m_GroupData;

    public void SetData(uint uHeroID, string sName, string sLevel, string sCondition, string sConditionValue)
        {
        // The labels are cleared first, so an early return below leaves them blank instead of
        // still showing the previous entry.
        Reset();

        _HERODATA_ cHeroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
		// Unknown hero IDs keep this empty record and load no picture; a known hero without a
		// group record returns early.
		_HEROGROUPDATA_ heroGroupData = new _HEROGROUPDATA_();
        if (cHeroData != null)
            {
			heroGroupData = TELRELIN.GameData._GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);
			if (heroGroupData == null)
				{
                return;
				}
            }

        // The picture's y is -(nOffsetY + 68); nOffsetY 32 puts it at -100.
        m_GroupData = heroGroupData;
        // 主角SD
        m_PicSprite.transform.localPosition = new Vector3(0f, (float)-(m_GroupData.nOffsetY + 68), -3f);
        // The SD picture is only loaded when uHeroID exists in the hero table.
        if (cHeroData != null)
        {
            string iconname = GData.PlayerParams.GetCharaSDPicID(cHeroData.id) + "w-00";
            string path = GData.PlayerParams.GetCharaPath(cHeroData.id);
            m_PicSprite.LoadAndSetIconExbyCharaSDPic(iconname, path, false, true);
        }

        m_NameLabel.text = sName;
        m_LevelLabel.text = sLevel;
        m_ConditionLabel.text = sCondition;
        m_ConditionValueLabel.text = sConditionValue;
        }

    private void Reset()
        {
        m_NameLabel.text = string.Empty;
        m_LevelLabel.text = string.Empty;
        m_ConditionLabel.text = string.Empty;
        m_ConditionValueLabel.text = string.Empty;
        }

    /// <summary>
    /// Returns null for an ID missing from the hero table. Otherwise it returns a level-1 record
    /// with a fresh unique ID, the table's weapon and armor, and zero experience, account ID and
    /// gear reinforcement.
    /// </summary>
    private DB_HERO_DATA CreateFakeHero(uint uHeroID)
        {
        _HERODATA_ cHeroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
        if (cHeroData == null)
            return null;

        DB_HERO_DATA FakeHeroData = new DB_HERO_DATA();
        FakeHeroData.lUniqID = TELRELIN.Utility.lUnique;
        FakeHeroData.nLevel = 1;
        FakeHeroData.lAccID = 0;
        FakeHeroData.lExp = 0;
        FakeHeroData.uFlag = 0;
        FakeHeroData.uXID = uHeroID;
        FakeHeroData.lDeleteTime = 0;
        FakeHeroData.uGP = 0;
        FakeHeroData.uWeapon = cHeroData.uWeapon;
        FakeHeroData.uWReinHP = 0;
        FakeHeroData.uWReinATK = 0;
        FakeHeroData.uWReinDEF = 0;
        FakeHeroData.uWReinCRIT = 0;
        FakeHeroData.uArmor = cHeroData.uArmor;
        FakeHeroData.uAReinHP = 0;
        FakeHeroData.uAReinATK = 0;
        FakeHeroData.uAReinDEF = 0;
        FakeHeroData.uAReinCRIT = 0;

        return FakeHeroData;
        }
    }
