/*
 * Holds one announcement record and converts it to and from a binary buffer and comma-separated
 * text. Each form has an optional protocol ID, then the base members, then uID through uValue in
 * one fixed order that packing, unpacking, text output and parsing all share. The day constants
 * are single bits from 0x01 (Monday) to 0x40 (Sunday), so days combine by OR: MONDAY | FRIDAY is
 * 0x11. WEEK is all seven bits ORed together, 0x7f, and TOP sits one bit above it at 0x80, so
 * masking with WEEK removes TOP.
 */
using System;

/// <summary>
/// 公告数据
/// </summary>

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 公告数据
	/// </summary>
	public class DB_Announces_DATA : ProtocolBase
	{
		/// <summary>
		/// 每周第一天
		/// </summary>
		public const uint MONDAY	= 0x00000001;
		/// <summary>
		/// 每周第二天
		/// </summary>
		public const uint TUESDAY	= 0x00000002;
		/// <summary>
		/// 每周第三天
		/// </summary>
		public const uint WEDNESDAY	= 0x00000004;
		/// <summary>
		/// 每周第四天
		/// </summary>
		public const uint THURSDAY	= 0x00000008;
		/// <summary>
		/// 每周第五天
		/// </summary>
		public const uint FRIDAY	= 0x00000010;
		/// <summary>
		/// 每周第六天
		/// </summary>
		public const uint SATURDAY	= 0x00000020;
		/// <summary>
		/// 每周第七天
		/// </summary>
		public const uint SUNDAY	= 0x00000040;
		/// <summary>
		/// 周期性公告的周期
		/// </summary>
		public const uint WEEK		= 0x0000007f;
		/// <summary>
		/// 顶置公告
		/// </summary>
		public const uint TOP		= 0x00000080;
		/// <summary>
		/// 公告ID
		/// </summary>
		public uint uID;
        /// <summary>
        /// The title and content start as empty strings rather than null. On the wire they sit
        /// between uID and wPicture.
        /// </summary>
        public string pTitle = string.Empty;
        public string pContent = string.Empty;
		/// <summary>
		/// 图片ID
		/// </summary>
		public UInt16 wPicture;
		/// <summary>
		/// 开始时间
		/// </summary>
		public long lStartTime;
		/// <summary>
		/// 结束时间
		/// </summary>
		public long lEndTime;
        public string pUrl = string.Empty;
		/// <summary>
		/// 公告详细标识
		/// </summary>
		public uint uFlag;
        /// <summary>
        /// 广告类型：0，公告；1，活动；2，斗神；3特惠商店
        /// </summary>
		public uint uMateriality;
		/// <summary>
		/// 时间长度，用于检查活动是否开放或充值是否已经过期
		/// </summary>
		public uint uValue;
		/// <summary>
		/// 初始化
		/// </summary>
		public DB_Announces_DATA()
		{
			// Sets the ID that DefaultPack writes when packID is true.
			ID = ProtocolID.DB_Announces_DATA;
		}
		/// <summary>
		/// 封包
		/// </summary>
		/// <param name="packID">是否将ID包括在内（ProtocolID DB_Announces_DATA）</param>
		public override void DefaultPack( bool packID )
		{
			// A new packer is made on each call, and Data is replaced with only this message's
			// bytes.
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				// The optional ID comes first. The reader must pass the same choice as unpackID,
				// or every later field shifts.
				packer.PackU32( (uint)ID );
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// 封包
		/// </summary>
		public override void PackMembers( ref BinaryPacker packer )
		{
			// Base members are written before this class's fields, and UnpackMembers reads them
			// back in the same sequence.
			base.PackMembers( ref packer );
			packer.Pack_uint32( this.uID );
			packer.Pack_string( this.pTitle );
			packer.Pack_string( this.pContent );
			packer.Pack_uint16( this.wPicture );
			packer.Pack_int64( this.lStartTime );
			packer.Pack_int64( this.lEndTime );
			packer.Pack_string( this.pUrl );
			packer.Pack_uint32( this.uFlag );
			packer.Pack_uint32( this.uMateriality );
			packer.Pack_uint32( this.uValue );
		}
		/// <summary>
		/// 解包
		/// </summary>
		/// <param name="unpackID">是否将ID包括在内（ProtocolID DB_Announces_DATA）</param>
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			// Records where reading stopped, so a caller can find any bytes that follow this
			// record.
			UnpackedIndex = unpacker.Index;
		}
		/// <summary>
		/// 解包
		/// </summary>
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			this.uID = Unpacker.Get_uint32();
			this.pTitle = Unpacker.Get_string();
			this.pContent = Unpacker.Get_string();
			this.wPicture = Unpacker.Get_uint16();
			this.lStartTime = Unpacker.Get_int64();
			this.lEndTime = Unpacker.Get_int64();
			this.pUrl = Unpacker.Get_string();
			this.uFlag = Unpacker.Get_uint32();
			this.uMateriality = Unpacker.Get_uint32();
			this.uValue = Unpacker.Get_uint32();
		}
		/// <summary>
		/// 转化为文本格式
		/// </summary>
		public override string DefaultToString()
		{
			string _str = base.DefaultToString();
			if( _str != string.Empty )
			{
				// The base text is wrapped in braces. An empty base still gives "{},", which
				// DefaultParse skips.
				_str = "{" + _str + "},";
			}
			else
			{
				_str = "{},";
			}
			_str += this.uID.ToString("x") + ",";
			_str += this.pTitle + ",";
			_str += this.pContent + ",";
			// wPicture is a 16-bit value written in hex, so it takes at most four digits; 0xffff
			// prints as "ffff".
			_str += this.wPicture.ToString("x") + ",";
			_str += this.lStartTime.ToString("x") + ",";
			_str += this.lEndTime.ToString("x") + ",";
			_str += this.pUrl + ",";
			_str += this.uFlag.ToString("x") + ",";
            // Numbers are hex with no prefix, so uMateriality 3 prints as "3" and uValue 16 prints
            // as "10".
            _str += this.uMateriality.ToString("x") + ",";
            _str += this.uValue.ToString("x") + ",";
			return _str;
		}
		/// <summary>
		/// 从文本转化
		/// </summary>
		public override bool DefaultParse( ref string p )
		{
			// Empty input returns true and leaves all fields as they were.
			if( p == string.Empty )
			{
				return true;
			}
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( !base.DefaultParse( ref p ) ) return false;
				// Drops everything up to and including the first "},", so parsing resumes at uID.
				int _p = p.IndexOf( "}," );
				if( _p >= 0 )
				{
					p = p.Substring( _p + 2 );
				}
			}
			// Fields are read in the order DefaultToString writes them. The first failure returns
			// false, and fields already read are not reset.
			if( !ParseUInt( ref p, ref this.uID ) ) return false;
			if( !ParseString( ref p, ref this.pTitle ) ) return false;
			if( !ParseString( ref p, ref this.pContent ) ) return false;
			if( !ParseUShort( ref p, ref this.wPicture ) ) return false;
			if( !ParseLong( ref p, ref this.lStartTime ) ) return false;
			if( !ParseLong( ref p, ref this.lEndTime ) ) return false;
			if( !ParseString( ref p, ref this.pUrl ) ) return false;
			if( !ParseUInt( ref p, ref this.uFlag ) ) return false;
            if( !ParseUInt( ref p, ref this.uMateriality ) ) return false;
			if( !ParseUInt( ref p, ref this.uValue ) ) return false;
			return true;
		}
	}
}
