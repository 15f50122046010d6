/*
 * Lists team slot positions stored in one byte; zero means none.
 */
namespace TELRELIN.GameData
{
    public enum CTeamPos : byte
    {
        None = 0,
        /// <summary>
        /// Values count up from one, so Addendum_1 is seven.
        /// </summary>
        Main_1,
        Main_2,
        Main_3,
        Main_4,
        Sub_1,
        Sub_2,
        Addendum_1
    }
}
