/*
 * Carries one event record between client and game server, either as a binary buffer or as a
 * comma-separated text line. DefaultPack can write the protocol ID first, then calls PackMembers,
 * which writes the base class's members and then this class's fields. DefaultUnpack and
 * UnpackMembers read that layout back in the same sequence. DefaultToString and DefaultParse do
 * the same for text, with the base's text in braces ahead of the fields. Nothing in either format
 * names a field, so the pack, unpack, to-string and parse lists must all keep one order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class BKEventClient : ProtocolBase
    {
        /// <summary>
        /// 平台
        /// </summary>
        public enum PLATFORM : byte
        {
            ALL = 1,
            ANDROID = 2,
            IOS = 3,
        }
        /// <summary>
        /// 状态
        /// </summary>
        public enum STATE : byte
        {
            COMPLETE = 1,
            FINISH = 2,
        }
        public uint uID;
        public long lRegST;
        public long lRegED;
        public long lChargeTime;
        public long lStarttime;
        public long lExpiretime;
        public uint uVitemID;
        public uint uHeroXID;
        public int nHeroLV;
        public int nFreePoints;
        public int nMoney;
        public int nLink;
        public int nAP;
        public long lExp;
        public byte cPlatform;
        public byte cFirstCharge;
        public byte cSpecialGift;
        public byte cState;
        /// <summary>
        /// These strings are declared after the numeric fields, but on the wire they follow
        /// lExpiretime. The member lists in the methods below set the layout, not the order of
        /// declaration. Both start empty rather than null.
        /// </summary>
        public string pName = string.Empty;
        public string pDescription = string.Empty;
        /// <summary>
        /// 初始化
        /// </summary>
        public BKEventClient()
        {
            // Sets the ID that DefaultPack writes when packID is true.
            ID = ProtocolID.BKEventClient;
        }
        /// <summary>
        /// 封包
        /// </summary>
        /// <param name="packID">是否将ID包括在内（ProtocolID BKEventClient）</param>
        public override void DefaultPack( bool packID )
        {
            // A new packer is made on each call, so Data holds only this message and replaces any
            // earlier buffer.
            BinaryPacker packer = new BinaryPacker();
            if( packID )
            {
                // The ID is written first as an unsigned 32-bit value. The reader must pass the
                // same choice as unpackID, or every later field is read from the wrong offset.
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
            // Base members go first, so this layout is the base layout followed by the fields
            // below.
            base.PackMembers( ref packer );
            packer.Pack_uint32( this.uID );
            packer.Pack_int64( this.lRegST );
            packer.Pack_int64( this.lRegED );
            packer.Pack_int64( this.lChargeTime );
            packer.Pack_int64( this.lStarttime );
            packer.Pack_int64( this.lExpiretime );
            packer.Pack_string( this.pName );
            packer.Pack_string( this.pDescription );
            packer.Pack_uint32( this.uVitemID );
            packer.Pack_uint32( this.uHeroXID );
            packer.Pack_int32( this.nHeroLV );
            packer.Pack_int32( this.nFreePoints );
            packer.Pack_int32( this.nMoney );
            packer.Pack_int32( this.nLink );
            packer.Pack_int32( this.nAP );
            packer.Pack_int64( this.lExp );
            packer.Pack_byte( this.cPlatform );
            packer.Pack_byte( this.cFirstCharge );
            packer.Pack_byte( this.cSpecialGift );
            packer.Pack_byte( this.cState );
        }
        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="unpackID">是否将ID包括在内（ProtocolID BKEventClient）</param>
        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
            if( unpackID )
            {
                // Reads the ID only when the sender packed it. Otherwise the ID set by the
                // constructor is kept.
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers( ref unpacker );
            // Records how far reading got, so a caller with a longer buffer can tell where this
            // message ended.
            UnpackedIndex = unpacker.Index;
        }
        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            this.uID = Unpacker.Get_uint32();
            this.lRegST = Unpacker.Get_int64();
            this.lRegED = Unpacker.Get_int64();
            this.lChargeTime = Unpacker.Get_int64();
            this.lStarttime = Unpacker.Get_int64();
            this.lExpiretime = Unpacker.Get_int64();
            this.pName = Unpacker.Get_string();
            this.pDescription = Unpacker.Get_string();
            this.uVitemID = Unpacker.Get_uint32();
            this.uHeroXID = Unpacker.Get_uint32();
            this.nHeroLV = Unpacker.Get_int32();
            this.nFreePoints = Unpacker.Get_int32();
            this.nMoney = Unpacker.Get_int32();
            this.nLink = Unpacker.Get_int32();
            this.nAP = Unpacker.Get_int32();
            this.lExp = Unpacker.Get_int64();
            this.cPlatform = Unpacker.Get_byte();
            this.cFirstCharge = Unpacker.Get_byte();
            this.cSpecialGift = Unpacker.Get_byte();
            this.cState = Unpacker.Get_byte();
        }
        /// <summary>
        /// 转化为文本格式
        /// </summary>
        public override string DefaultToString()
        {
	        // The base text is wrapped in braces. An empty base still gives "{},", so the fields
	        // always follow that marker.
	        string _str = base.DefaultToString();
	        if( _str != string.Empty )
	        {
		        _str = "{" + _str + "},";
	        }
	        else
	        {
		        _str = "{},";
	        }
	        // Numbers are written as lowercase hex with no prefix. For example, uID 255 becomes
	        // "ff", and lExp -1 becomes "ffffffffffffffff". Every field, including the last, ends
	        // with a comma.
	        _str += this.uID.ToString("x") + ",";
	        _str += this.lRegST.ToString("x") + ",";
	        _str += this.lRegED.ToString("x") + ",";
	        _str += this.lChargeTime.ToString("x") + ",";
	        _str += this.lStarttime.ToString("x") + ",";
	        _str += this.lExpiretime.ToString("x") + ",";
	        _str += this.pName + ",";
	        _str += this.pDescription + ",";
	        _str += this.uVitemID.ToString("x") + ",";
	        _str += this.uHeroXID.ToString("x") + ",";
	        _str += this.nHeroLV.ToString("x") + ",";
	        _str += this.nFreePoints.ToString("x") + ",";
	        _str += this.nMoney.ToString("x") + ",";
	        _str += this.nLink.ToString("x") + ",";
	        _str += this.nAP.ToString("x") + ",";
	        _str += this.lExp.ToString("x") + ",";
	        _str += this.cPlatform.ToString("x") + ",";
	        _str += this.cFirstCharge.ToString("x") + ",";
	        _str += this.cSpecialGift.ToString("x") + ",";
	        _str += this.cState.ToString("x") + ",";
	        return _str;
        }
        /// <summary>
        /// 从文本转化
        /// </summary>
        public override bool DefaultParse( ref string p )
        {
	        // Empty input counts as success and leaves every field unchanged.
	        if( p == string.Empty )
	        {
		        return true;
	        }
	        // Without a leading brace the base is not parsed, and the text is read directly as
	        // this class's fields.
	        if( p[0] == '{' )
	        {
		        p = p.Substring( 1 );
		        if( !base.DefaultParse( ref p ) ) return false;
		        // Skips past the first "}," so that the field parsers start at uID. If no marker
		        // is found, p stays as the base parser left it.
		        int _p = p.IndexOf( "}," );
		        if( _p >= 0 )
		        {
	        		p = p.Substring( _p + 2 );
		        }
	        }
	        // Each call takes one field from the front of p, in the same order DefaultToString
	        // writes them. The first failure returns false at once, and fields already read keep
	        // their new values.
	        if( !ParseUInt( ref p, ref this.uID ) ) return false;
	        if( !ParseLong( ref p, ref this.lRegST ) ) return false;
	        if( !ParseLong( ref p, ref this.lRegED ) ) return false;
	        if( !ParseLong( ref p, ref this.lChargeTime ) ) return false;
	        if( !ParseLong( ref p, ref this.lStarttime ) ) return false;
	        if( !ParseLong( ref p, ref this.lExpiretime ) ) return false;
	        if( !ParseString( ref p, ref this.pName ) ) return false;
	        if( !ParseString( ref p, ref this.pDescription ) ) return false;
	        if( !ParseUInt( ref p, ref this.uVitemID ) ) return false;
	        if( !ParseUInt( ref p, ref this.uHeroXID ) ) return false;
	        if( !ParseInt( ref p, ref this.nHeroLV ) ) return false;
	        if( !ParseInt( ref p, ref this.nFreePoints ) ) return false;
	        if( !ParseInt( ref p, ref this.nMoney ) ) return false;
	        if( !ParseInt( ref p, ref this.nLink ) ) return false;
	        if( !ParseInt( ref p, ref this.nAP ) ) return false;
	        if( !ParseLong( ref p, ref this.lExp ) ) return false;
	        if( !ParseByte( ref p, ref this.cPlatform ) ) return false;
	        if( !ParseByte( ref p, ref this.cFirstCharge ) ) return false;
	        if( !ParseByte( ref p, ref this.cSpecialGift ) ) return false;
	        if( !ParseByte( ref p, ref this.cState ) ) return false;
	        return true;
        }
    }
}
