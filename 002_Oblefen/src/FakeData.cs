using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.GameData.Dummy
{
    /// <summary>
    /// Display-only heroes for the scene windows (AdventureRaceAnimeWnd, AirAlertAnimeWnd,
    /// PrayerAnimeWnd): built from the hero table like the windows' own CreateFakeHero.
    /// </summary>
    public static class FakeData
    {
        /// <summary>
        /// Level-one hero with no account, experience or reinforcement, using the table's default
        /// weapon and armor. Returns null when the hero id has no data.
        /// </summary>
        public static DB_HERO_DATA CreateFakeHero(uint uHeroID)
        {
            _HERODATA_ hData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (hData == null)
            {
                return null;
            }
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
            heroData.uArmor = hData.uArmor;
            return heroData;
        }
    }
}
