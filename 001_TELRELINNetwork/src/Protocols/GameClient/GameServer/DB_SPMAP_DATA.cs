/*
 * Holds one map schedule record and converts it to and from a binary buffer and comma-separated
 * text. Packing writes an optional protocol ID, then the base members, then uID through pDesc in a
 * fixed order that unpacking, text output and parsing all share. The day constants are bits 0x01
 * to 0x40, and WEEK, 0x7f, is all seven ORed together (1+2+4+8+16+32+64 = 127). NORMAL (0x80) and
 * BOSS (0x100) lie above WEEK, so masking with WEEK keeps only day bits. The byte constants
 * NORESET, STARTRESET and OPENRESET are 0, 1 and 2.
 */
using System;

/// <summary>
/// 特殊副本...
/// </summary>

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 特殊副本...
	/// </summary>
	public class DB_SPMAP_DATA : ProtocolBase
	{
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint MONDAY    = 0x00000001;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint TUESDAY   = 0x00000002;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint WEDNESDAY = 0x00000004;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint THURSDAY  = 0x00000008;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint FRIDAY    = 0x00000010;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint SATURDAY  = 0x00000020;
		/// <summary>
		/// 当前周计划， 与DB_SPSHOP_DATA保持一致
		/// </summary>
		public const uint SUNDAY    = 0x00000040;

		/// <summary>
		/// 周计划, [MONDAY, SUNDAY]
		/// </summary>
		public const uint WEEK      = 0x0000007f;

		/// <summary>
		/// 普通副本
		/// </summary>
		public const uint NORMAL	= 0x00000080;
		/// <summary>
		/// 首领
		/// </summary>
		public const uint BOSS		= 0x00000100;

		/// <summary>
		/// 不重置
		/// </summary>
		public const byte NORESET	= 0x00;
		/// <summary>
		/// 于开启时间重置
		/// </summary>
		public const byte STARTRESET	= 0x01;
		/// <summary>
		/// 开启时没触发，于达到限制时间被领取重置
		/// </summary>
		public const byte OPENRESET	= 0x02;

		/// <summary>
		/// Scalar fields, packed in declaration order: 32-bit unsigned, 64-bit signed, or one byte
		/// for cResetType.
		/// </summary>
		public uint uID;
		public uint uFlag;
		public long lStartTime;
		public long lEndTime;
		/// <summary>
		/// 开始时间
		/// </summary>
		public long lOpenTime;
		/// <summary>
		/// 结束时间
		/// </summary>
		public long lCloseTime;
		public uint uMapID;
		/// <summary>
		/// Signed, so a negative value prints as two's-complement hex: -1 becomes "ffffffff".
		/// </summary>
		public int nProb;
		public uint uBossID;
		/// <summary>
		/// 重置类型
		/// </summary>
		public byte cResetType;
		/// <summary>
		/// 重置时间
		/// </summary>
		public long lResetTime;
		/// <summary>
		/// Both arrays start empty rather than null. Each is packed with its own element type:
		/// uint32 for extraItem, bytes for dropRate.
		/// </summary>
		public uint[] extraItem = new uint[0];		// 附加掉落NpcId
		public byte[] dropRate = new byte[0];		// 掉落概率
		public uint uAnnPicID;		// 公告图片ID
		/// <summary>
		/// Unlike the arrays, pDesc has no initializer and stays null until assigned or unpacked.
		/// </summary>
		public string pDesc;		// 地图描述
		/// <summary>
		/// 初始化
		/// </summary>
		public DB_SPMAP_DATA()
		{
			// Sets the ID that DefaultPack writes when packID is true.
			ID = ProtocolID.DB_SPMAP_DATA;
		}
		/// <summary>
		/// 封包
		/// </summary>
		/// <param name="packID">是否将ID包括在内（ProtocolID DB_SPMAP_DATA）</param>
		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				// The optional ID comes first. The reader must pass the same choice as unpackID,
				// or every later field is misread.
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
			// Base members are written before this class's fields.
			base.PackMembers( ref packer );
			packer.Pack_uint32( this.uID );
			packer.Pack_uint32( this.uFlag );
			packer.Pack_int64( this.lStartTime );
			packer.Pack_int64( this.lEndTime );
			packer.Pack_int64( this.lOpenTime );
			packer.Pack_int64( this.lCloseTime );
			packer.Pack_uint32( this.uMapID );
			packer.Pack_int32( this.nProb );
			packer.Pack_uint32( this.uBossID );
			packer.Pack_byte( this.cResetType );
			packer.Pack_int64( this.lResetTime );
			// Arrays are written whole through PackArray, extraItem first and then dropRate.
			// UnpackMembers reads them with the matching element getters.
			packer.PackArray( this.extraItem );
			packer.PackArray( this.dropRate );
			packer.Pack_uint32( this.uAnnPicID );
			packer.Pack_string( this.pDesc );
		}
		/// <summary>
		/// 解包
		/// </summary>
		/// <param name="unpackID">是否将ID包括在内（ProtocolID DB_SPMAP_DATA）</param>
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			// Records where reading stopped, so a caller can locate any bytes after this record.
			UnpackedIndex = unpacker.Index;
		}
		/// <summary>
		/// 解包
		/// </summary>
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			this.uID = Unpacker.Get_uint32();
			this.uFlag = Unpacker.Get_uint32();
			this.lStartTime = Unpacker.Get_int64();
			this.lEndTime = Unpacker.Get_int64();
			this.lOpenTime = Unpacker.Get_int64();
			this.lCloseTime = Unpacker.Get_int64();
			this.uMapID = Unpacker.Get_uint32();
			this.nProb = Unpacker.Get_int32();
			this.uBossID = Unpacker.Get_uint32();
			this.cResetType = Unpacker.Get_byte();
			this.lResetTime = Unpacker.Get_int64();
			this.extraItem = Unpacker.GetArray_uint32();
			this.dropRate = Unpacker.GetArray_byte();
			this.uAnnPicID = Unpacker.Get_uint32();
			this.pDesc = Unpacker.Get_string();
		}
		/// <summary>
		/// 转化为文本格式
		/// </summary>
		public override string DefaultToString()
		{
			string _str = base.DefaultToString();
			if( _str != string.Empty )
			{
				// The base text is wrapped in braces. An empty base gives "{},".
				_str = "{" + _str + "},";
			}
			else
			{
				_str = "{},";
			}
			_str += this.uID.ToString("x") + ",";
			_str += this.uFlag.ToString("x") + ",";
			_str += this.lStartTime.ToString("x") + ",";
			_str += this.lEndTime.ToString("x") + ",";
			_str += this.lOpenTime.ToString("x") + ",";
			_str += this.lCloseTime.ToString("x") + ",";
			_str += this.uMapID.ToString("x") + ",";
			_str += this.nProb.ToString("x") + ",";
			_str += this.uBossID.ToString("x") + ",";
			_str += this.cResetType.ToString("x") + ",";
			_str += this.lResetTime.ToString("x") + ",";
			// Arrays go through ArrayToString, and ParseArray reads them back, so those two must
			// agree on the array text format.
			_str += ArrayToString( this.extraItem ) + ",";
			_str += ArrayToString( this.dropRate ) + ",";
			_str += this.uAnnPicID.ToString("x") + ",";
			_str += this.pDesc + ",";
			return _str;
		}
		/// <summary>
		/// 从文本转化
		/// </summary>
		public override bool DefaultParse( ref string p )
		{
			// Empty input returns true and leaves every field unchanged.
			if( p == string.Empty )
			{
				return true;
			}
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( !base.DefaultParse( ref p ) ) return false;
				// Skips past the first "}," so that field parsing starts at uID.
				int _p = p.IndexOf( "}," );
				if( _p >= 0 )
				{
					p = p.Substring( _p + 2 );
				}
			}
			// Fields are read in the order they are written. The first failure returns false.
			if( !ParseUInt( ref p, ref this.uID ) ) return false;
			if( !ParseUInt( ref p, ref this.uFlag ) ) return false;
			if( !ParseLong( ref p, ref this.lStartTime ) ) return false;
			if( !ParseLong( ref p, ref this.lEndTime ) ) return false;
			if( !ParseLong( ref p, ref this.lOpenTime ) ) return false;
			if( !ParseLong( ref p, ref this.lCloseTime ) ) return false;
			if( !ParseUInt( ref p, ref this.uMapID ) ) return false;
			if( !ParseInt( ref p, ref this.nProb ) ) return false;
			if( !ParseUInt( ref p, ref this.uBossID ) ) return false;
			if( !ParseByte( ref p, ref this.cResetType ) ) return false;
			if( !ParseLong( ref p, ref this.lResetTime ) ) return false;
			// ParseArray takes out parameters, so each call assigns a whole array rather than
			// changing the existing one.
			if( !ParseArray( ref p, out this.extraItem ) ) return false;
			if( !ParseArray( ref p, out this.dropRate ) ) return false;
			if( !ParseUInt( ref p, ref this.uAnnPicID ) ) return false;
			if( !ParseString( ref p, ref this.pDesc ) ) return false;
			return true;
		}
	}
}
