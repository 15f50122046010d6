/*
 * Builds one clickable voice entry for a hero's detail view. Create loads the prefab, parents and
 * places it, names it by index and sets its text from the string table at an offset from that
 * index. Then, depending on the condition type, it may gray out the background, replace the text
 * with a requirement message and disable the collider so the entry cannot be clicked. The entry is
 * activated only after all of this setup.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroVoiceObj : MonoBehaviour
{
    public enum CONDITION_TYPE
    {
        NULL,
        HERO_LEVEL,
        VIP_LEVEL,
    }
    public UISprite m_Background;
    public UILabel m_Word;

    public static HeroVoiceObj Create(Transform Parent, Vector3 Pos, string pVoiceName, int nNeedLevel, int nIndex, CONDITION_TYPE type, DB_HERO_DATA dBHeroData)
    {
        HeroVoiceObj self = GData.dataLoadManager.LoadObject("HeroVoiceObj", "ResGUI/HeroWnd/").GetComponent<HeroVoiceObj>();

        // The index is zero-padded to four characters, so 5 becomes "0005" and 123 becomes "0123".
        self.name = nIndex.ToString("000#");

        // Parent
        self.transform.parent = Parent;
        self.transform.localPosition = Pos;			// 위치 초기화
        // Each index maps to its own string ID (index 3 reads 2203). Any failing condition below
        // overwrites this text.
        uint uStrIndex = (uint)(2200 + nIndex);
        self.m_Word.text = _STRINGDATA_.GetString(uStrIndex);

        switch(type)
        {
            // With no level requirement, the entry locks only when the hero's data is missing or
            // its picture ID is not logged for the player.
            case CONDITION_TYPE.NULL:
            {
                _HERODATA_ hero_raw_data = _GAMEDATA_<uint, _HERODATA_>.GetData(dBHeroData.uXID);
                if (hero_raw_data == null || !GData.PlayerParams.IsLogHeroPicID(hero_raw_data.uPicid))
                {
                    self.m_Background.LoadAndSetIconExbyAtlas("HeroDetail_VoiceGray", "ui04");
                    self.m_Word.text = _STRINGDATA_.GetString(2304);
                    self.gameObject.GetComponent<Collider>().enabled = false;
                }
            }
            break;
            // Both failures can apply at once, and their messages then stack. For example, an
            // unlogged hero at level 10 with nNeedLevel 20 shows string 2304, a newline, then
            // string 2300 formatted with 20.
            case CONDITION_TYPE.HERO_LEVEL:
            {
                bool is_cond_fail = false;
                _HERODATA_ hero_raw_data = _GAMEDATA_<uint, _HERODATA_>.GetData(dBHeroData.uXID);
                if (hero_raw_data == null || !GData.PlayerParams.IsLogHeroPicID(hero_raw_data.uPicid))
                {
                    self.m_Word.text = _STRINGDATA_.GetString(2304);
                    is_cond_fail = true;
                }

                if ( dBHeroData.nLevel < nNeedLevel )
                {
                    if(is_cond_fail)
                        self.m_Word.text += "\n" + string.Format(_STRINGDATA_.GetString(2300), nNeedLevel);
                    else
                        self.m_Word.text = string.Format(_STRINGDATA_.GetString(2300), nNeedLevel);
                    is_cond_fail = true;
                }

                if (is_cond_fail)
                {
                    self.m_Background.LoadAndSetIconExbyAtlas("HeroDetail_VoiceGray", "ui04");
                    self.gameObject.GetComponent<Collider>().enabled = false;
                }
            }
            break;
            case CONDITION_TYPE.VIP_LEVEL:
                {
                    // nNeedLevel is not consulted here. Any VIP level of 1 or below locks the
                    // entry, so unlocking needs VIP 2 or higher.
                    if (GData.PlayerParams.GetVIPLevel() <= 1)
                    {
                        self.m_Background.LoadAndSetIconExbyAtlas("HeroDetail_VoiceGray", "ui04");
                        self.m_Word.text = _STRINGDATA_.GetString(2301);
                        self.gameObject.GetComponent<Collider>().enabled = false;
                    }
                }
                break;
        }


        self.gameObject.SetActive(true);

        return self;
    }
}
