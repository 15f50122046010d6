/*
 * Shared constants and enums for the network protocols: version codes per platform and
 * distribution channel, the compiled-in country version, chat kinds, and values exchanged between
 * servers.
 */
using System;

namespace TELRELIN.Network.Protocols
{
	public class ALL_DEFINE
	{
		/// <summary>
		/// Being const, its value is copied into every assembly that reads it at compile time.
		/// </summary>
		public const string PROJECT_NAME = "ests";

		public const UInt64 AUTH_VERSION = 2UL;
		/// <summary>
		/// The iOS code is the Android code plus 1000000, so 54 becomes 1000054.
		/// </summary>
		public const UInt32 VERSION_CODE_ANDROID = 54;
		public const UInt32 VERSION_CODE_IOS = 1000054;
		/// <summary>
		/// Each channel code sits in its own thousand range, for example 1002 and 2001.
		/// </summary>
		public const UInt32 VERSION_CODE_CH_BILIBILI = 1002U;
		public const UInt32 VERSION_CODE_CH_SHAREJOY = 2001U;
		public const UInt32 VERSION_CODE_CH_UC = 3000U;
		public const UInt32 VERSION_CODE_CH_BAIDU = 4000U;
		public const UInt32 VERSION_CODE_CH_MI = 5000U;
		public const UInt32 VERSION_CODE_CH_CH360 = 6001U;
		public const UInt32 VERSION_CODE_CH_CH178 = 7001U;
		public const UInt32 VERSION_CODE_CH_SINA = 8000U;
		public const UInt32 VERSION_CODE_CH_LJ = 9001U;
		public const UInt32 VERSION_CODE_CH_CH766 = 10000U;
		public const UInt32 VERSION_CODE_CH_PTBUS = 11000U;
		public const UInt32 VERSION_CODE_CH_WDJ = 12000U;
		public const UInt32 VERSION_CODE_CH_UO = 13000U;


		/// <summary>
		/// Being const, this is fixed at build time, so changing country means editing this line
		/// and rebuilding.
		/// </summary>
		public const COUNTRY_VERSION NOW_COUNTRY_VERSION = COUNTRY_VERSION.JP;

		/**************************定数群***************************/

		public enum COUNTRY_VERSION
		{
			TW = 0,
			JP = 1,
			// The client names its packs after this member (ests.VERSION_CN.<pack>.unity3d).
			VERSION_CN = 2,
		}

		/// <summary>
		/// Backed by Byte so a chat kind fits in one byte; the values run from 0 to 4.
		/// </summary>
		public enum CHAT_TYPE : Byte
		{
			NORMAL = 0,
			GUILD = 1,
			SECRET = 2,
			FRIEND = 3,
			RADIO = 4,
		}

		// サーバー間通信に送る値 DIRECTORヴァーサスLOGIN or MYPAGE ot ROOM
		public enum SERVER_VALUE : UInt32
		{
			// ダイアリーのリセット時刻 UT で０時に
			DIARY_RESET = 1,	
			// 週間記録のリセット時刻 UT で月曜の０時に
			WEEK_RESET = 2,
			// 月間記録のリセット時刻 UT で月初めの０時に
			MONTH_RESET = 3,

			/// <summary>
			/// ログインしていない年単位
			/// </summary>
			NOLOGIN_LONG = 4,
			/// <summary>
			/// 招待ID
			/// </summary>
			INVITE_ID = 5
		}
	}
}
