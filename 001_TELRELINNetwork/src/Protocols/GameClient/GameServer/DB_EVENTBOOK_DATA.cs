/*
 * Holds a three-field record and converts it between a binary buffer and comma-separated text.
 * Packing writes an optional ID, then the base members, then lAID, uXID and lFinishTime, and
 * unpacking reads them back in that order. The text form puts the base's text in braces, followed
 * by the same three fields in hex.
 */
using System;

/// <summary>
/// 活动手册 的已领取的奖励信息
/// </summary>

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 活动手册 的已领取的奖励信息
    /// </summary>
    public class DB_EVENTBOOK_DATA : ProtocolBase
    {
        public long lAID;
        public uint uXID;
        public long lFinishTime;
        /// <summary>
        /// 初始化
        /// </summary>
        public DB_EVENTBOOK_DATA()
        {
            // Sets the ID that DefaultPack writes when packID is true.
            ID = ProtocolID.DB_EVENTBOOK_DATA;
        }
        /// <summary>
        /// 封包
        /// </summary>
        /// <param name="packID">是否将ID包括在内（ProtocolID DB_EVENTBOOK_DATA）</param>
        public override void DefaultPack( bool packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if( packID )
            {
                // Whether the ID is written must match the unpackID flag used on the receiving
                // side, or the fields shift by the width of the ID.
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
            base.PackMembers( ref packer );
            packer.Pack_int64( this.lAID );
            packer.Pack_uint32( this.uXID );
            packer.Pack_int64( this.lFinishTime );
        }
        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="unpackID">是否将ID包括在内（ProtocolID DB_EVENTBOOK_DATA）</param>
        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
            if( unpackID )
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers( ref unpacker );
            // Records the read position after this record, so a caller can continue from there.
            UnpackedIndex = unpacker.Index;
        }
        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            this.lAID = Unpacker.Get_int64();
            this.uXID = Unpacker.Get_uint32();
            this.lFinishTime = Unpacker.Get_int64();
        }
        /// <summary>
        /// 转化为文本格式
        /// </summary>
        public override string DefaultToString()
        {
	        string _str = base.DefaultToString();
	        if( _str != string.Empty )
	        {
		        _str = "{" + _str + "},";
	        }
	        else
	        {
		        _str = "{},";
	        }
	        // For example, with an empty base, lAID 16, uXID 1 and lFinishTime 0, the result is
	        // "{},10,1,0,".
	        _str += this.lAID.ToString("x") + ",";
	        _str += this.uXID.ToString("x") + ",";
	        _str += this.lFinishTime.ToString("x") + ",";
	        return _str;
        }
        /// <summary>
        /// 从文本转化
        /// </summary>
        public override bool DefaultParse( ref string p )
        {
	        // Empty input returns true and changes no field.
	        if( p == string.Empty )
	        {
		        return true;
	        }
	        if( p[0] == '{' )
	        {
		        p = p.Substring( 1 );
		        if( !base.DefaultParse( ref p ) ) return false;
		        // For the text "{},10,1,0,", if the base parser leaves "},10,1,0,", this step cuts
		        // p to "10,1,0,".
		        int _p = p.IndexOf( "}," );
		        if( _p >= 0 )
		        {
	        		p = p.Substring( _p + 2 );
		        }
	        }
	        // Fields are read in the order they are written. The first failure stops parsing and
	        // returns false.
	        if( !ParseLong( ref p, ref this.lAID ) ) return false;
	        if( !ParseUInt( ref p, ref this.uXID ) ) return false;
	        if( !ParseLong( ref p, ref this.lFinishTime ) ) return false;
	        return true;
        }
    }
}
