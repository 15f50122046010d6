/*
 * GetStringParam returns false for every input and never assigns dst.
 */
namespace TELRELIN.Network
{
    /// <summary>
    /// 文字列を解析するためのヘルパー
    /// </summary>
    public class StringHelper
    {

        public StringHelper()
        {
        }

        public static bool  GetStringParam( string srcstr ,string keyword , ref int dst )
        {
            return false;
        }

    }
}
