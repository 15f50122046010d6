/*
 * Holds one shop schedule record and converts it to and from a binary buffer and comma-separated
 * text. Packing writes an optional protocol ID, then the base members, then uID, uFlag, four times
 * and fdropRate, and unpacking reads them back in that order. Text output and parsing follow the
 * same order. The day constants use the same bit values as DB_SPMAP_DATA's, 0x01 for Monday
 * through 0x40 for Sunday, but this class has no WEEK mask.
 */
using System;

/// <summary>
/// 特惠商店信息，格式对应于DB_AnnouncementsDB.DB_SHOP_DATA
/// </summary>

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 特惠商店信息，格式对应于DB_AnnouncementsDB.DB_SHOP_DATA
	/// </summary>
	public class DB_SPSHOP_DATA : ProtocolBase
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
        /// Integer fields are packed in declaration order, each written in hex in the text form.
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
		/// <summary>
		/// 掉落概率
		/// </summary>
		public float fdropRate;
		/// <summary>
		/// 初始化
		/// </summary>
		public DB_SPSHOP_DATA()
		{
			// Sets the ID that DefaultPack writes when packID is true.
			ID = ProtocolID.DB_SPSHOP_DATA;
		}
		/// <summary>
		/// 封包
		/// </summary>
		/// <param name="packID">是否将ID包括在内（ProtocolID DB_SPSHOP_DATA）</param>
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
			// Base members go before this class's fields.
			base.PackMembers( ref packer );
            packer.Pack_uint32(this.uID);
            packer.Pack_uint32( this.uFlag );
			packer.Pack_int64( this.lStartTime );
			packer.Pack_int64( this.lEndTime );
			packer.Pack_int64( this.lOpenTime );
			packer.Pack_int64( this.lCloseTime );
			// The single-precision float is the last field on the wire, and UnpackMembers reads it
			// back with Get_single.
			packer.Pack_single( this.fdropRate );
		}
		/// <summary>
		/// 解包
		/// </summary>
		/// <param name="unpackID">是否将ID包括在内（ProtocolID DB_SPSHOP_DATA）</param>
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			// Records where reading stopped, so the caller can find any bytes after this record.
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
			this.fdropRate = Unpacker.Get_single();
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
			// Unlike the integers, the float is written in decimal using the invariant culture, so
			// 0.5 prints as "0.5". A culture with a comma decimal separator would add a comma
			// inside this field.
			_str += this.fdropRate.ToString(System.Globalization.CultureInfo.InvariantCulture)+",";
			return _str;
		}
		/// <summary>
		/// 从文本转化
		/// </summary>
		public override bool DefaultParse( ref string p )
		{
			// Empty input returns true and changes nothing.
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
            // Fields are read in the order DefaultToString writes them. The first failure returns
            // false.
            if (!ParseUInt(ref p, ref this.uID)) return false;
            if (!ParseUInt( ref p, ref this.uFlag ) ) return false;
			if( !ParseLong( ref p, ref this.lStartTime ) ) return false;
			if( !ParseLong( ref p, ref this.lEndTime ) ) return false;
			if( !ParseLong( ref p, ref this.lOpenTime ) ) return false;
			if( !ParseLong( ref p, ref this.lCloseTime ) ) return false;
			// The float is parsed last, matching its place in the text output.
			if( !ParseFloat( ref p, ref this.fdropRate ) ) return false;
			return true;
		}
	}
}
