/*
 * Shows one immediate-fight room. SetData maps a room type byte from 0 to 7 to a battle background
 * picture, a BattleCalc.ImmediateRoomType value and a label from the string table, then sizes the
 * picture. A byte outside 0..7 matches no case, so picture, type and label keep their earlier
 * values while the scale is still set.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class ImmediateRoomObj : GeneralWnd<ImmediateRoomObj>
{
    #region member
    
    public UISprite m_MainPic;
    public BattleCalc.ImmediateRoomType m_RoomType;
    public UILabel m_RoomTypeLabel;

    #endregion

    #region Unity lifeCycle
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region other
    /// <summary>
    /// Each case passes two background names to SetIconExbyBattleBg, sets the matching room type
    /// and reads the label text by its string id.
    /// </summary>
    public void SetData(byte Type)
    {
        switch(Type)
        {
            case 0:
                m_MainPic.SetIconExbyBattleBg("battle_bg_13_t_0","battle_bg_13", true);
                m_RoomType = BattleCalc.ImmediateRoomType.NONE;      
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(10454u);
                break;
            case 1:
                m_MainPic.SetIconExbyBattleBg("battle_bg_10_t_1","battle_bg_10",true);
                m_RoomType = BattleCalc.ImmediateRoomType.R;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8243u);
                break;
            case 2:
                m_MainPic.SetIconExbyBattleBg("battle_bg_9_t_1","battle_bg_9",true);
                m_RoomType = BattleCalc.ImmediateRoomType.G;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8244u);
                break;
            case 3:
                m_MainPic.SetIconExbyBattleBg("battle_bg_12_t_0", "battle_bg_12", true);
                m_RoomType = BattleCalc.ImmediateRoomType.B;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8245u);
                break;
            case 4:
                m_MainPic.SetIconExbyBattleBg("battle_bg_2_t_1","battle_bg_2",true);
                m_RoomType = BattleCalc.ImmediateRoomType.PL;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8246u);
                break;
            case 5:
                m_MainPic.SetIconExbyBattleBg("battle_bg_1_t_1","battle_bg_1",true);
                m_RoomType = BattleCalc.ImmediateRoomType.GD;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8248u);
                break;
            case 6:
                m_MainPic.SetIconExbyBattleBg("battle_bg_3_t_1","battle_bg_3",true);
                m_RoomType = BattleCalc.ImmediateRoomType.TJ;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8247u);
                break;
            case 7:
                m_MainPic.SetIconExbyBattleBg("battle_bg_6_t_0", "battle_bg_6", true);
                m_RoomType = BattleCalc.ImmediateRoomType.OTHER;
                m_RoomTypeLabel.text = _STRINGDATA_.GetString(8249u);
                break;
        }

        // Types 0 and 2 get a taller picture, 520 by 500. Every other value, including bytes
        // outside 0..7, gets 520 by 280.
        if (Type == 0 || Type == 2)
            m_MainPic.gameObject.transform.localScale = new Vector3(520, 500, 1);
        else
            m_MainPic.gameObject.transform.localScale = new Vector3(520, 280, 1);
    }
    #endregion
}
