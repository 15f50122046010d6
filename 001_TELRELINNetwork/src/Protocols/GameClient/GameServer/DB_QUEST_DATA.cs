/*
 * Holds one quest record and converts it to and from a binary buffer and comma-separated text.
 * Packing writes an optional protocol ID, then the base members, then the record fields, and
 * unpacking reads the same sequence back. Text output and parsing use that order as well, with
 * every number in hex. The STEP constants are byte values 0 to 3.
 */
using System;

/// <summary>
/// 青龙营 任务数据
/// 这仅仅代表 任务完成状态 而已
/// </summary>

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 青龙营 任务数据
    /// 这仅仅代表 任务完成状态 而已
    /// </summary>
    public class DB_QUEST_DATA : ProtocolBase
    {
        /// <summary>
        /// 当前正处在接收状态
        /// </summary>
        public const byte STEP_ACCEPT = 0;
        /// <summary>
        /// 当前已完成(可提交)
        /// </summary>
        public const byte STEP_COMPLETE = 1;
        /// <summary>
        /// 当前已提交结束
        /// </summary>
        public const byte STEP_FINISH = 2;
        /// <summary>
        /// 当前处在隐藏状态
        /// </summary>
        public const byte STEP_HIDE = 3;
        public long lID;
        public long lAID;
        public uint uQuestID;
        /// <summary>
        /// Because STEP_ACCEPT is 0, a new record's default cStep already equals STEP_ACCEPT.
        /// </summary>
        public byte cStep;
        public uint uFinCnt1;
        public uint uFinCnt2;
        public uint uFinCnt3;
        public long lAccept;
        public long lFinish;
        /// <summary>
        /// 初始化
        /// </summary>
        public DB_QUEST_DATA()
        {
            // Sets the ID that DefaultPack writes when packID is true.
            ID = ProtocolID.DB_QUEST_DATA;
        }
        /// <summary>
        /// 封包
        /// </summary>
        /// <param name="packID">是否将ID包括在内（ProtocolID DB_QUEST_DATA）</param>
        public override void DefaultPack( bool packID )
        {
            // A new packer is made on each call, so Data is replaced with only this record's
            // bytes.
            BinaryPacker packer = new BinaryPacker();
            if( packID )
            {
                // The optional ID goes first. The reader must pass the same choice as unpackID, or
                // every field after it is misread.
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
            // Base members come before this class's fields, so the byte layout is the base layout
            // followed by these fields.
            base.PackMembers( ref packer );
            packer.Pack_int64( this.lID );
            packer.Pack_int64( this.lAID );
            packer.Pack_uint32( this.uQuestID );
            // cStep takes a single byte, between uQuestID and the three counters.
            packer.Pack_byte( this.cStep );
            packer.Pack_uint32( this.uFinCnt1 );
            packer.Pack_uint32( this.uFinCnt2 );
            packer.Pack_uint32( this.uFinCnt3 );
            packer.Pack_int64( this.lAccept );
            packer.Pack_int64( this.lFinish );
        }
        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="unpackID">是否将ID包括在内（ProtocolID DB_QUEST_DATA）</param>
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
            this.lID = Unpacker.Get_int64();
            this.lAID = Unpacker.Get_int64();
            this.uQuestID = Unpacker.Get_uint32();
            this.cStep = Unpacker.Get_byte();
            this.uFinCnt1 = Unpacker.Get_uint32();
            this.uFinCnt2 = Unpacker.Get_uint32();
            this.uFinCnt3 = Unpacker.Get_uint32();
            this.lAccept = Unpacker.Get_int64();
            this.lFinish = Unpacker.Get_int64();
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
	        _str += this.lID.ToString("x") + ",";
	        _str += this.lAID.ToString("x") + ",";
	        _str += this.uQuestID.ToString("x") + ",";
	        // As with the other fields, cStep is hex with no prefix: STEP_FINISH prints as "2",
	        // and a counter of 255 prints as "ff".
	        _str += this.cStep.ToString("x") + ",";
	        _str += this.uFinCnt1.ToString("x") + ",";
	        _str += this.uFinCnt2.ToString("x") + ",";
	        _str += this.uFinCnt3.ToString("x") + ",";
	        _str += this.lAccept.ToString("x") + ",";
	        _str += this.lFinish.ToString("x") + ",";
	        return _str;
        }
        /// <summary>
        /// 从文本转化
        /// </summary>
        public override bool DefaultParse( ref string p )
        {
	        // Empty input counts as success and leaves the fields unchanged.
	        if( p == string.Empty )
	        {
		        return true;
	        }
	        // Only a leading brace makes the base text get parsed; otherwise the text goes
	        // straight to lID.
	        if( p[0] == '{' )
	        {
		        p = p.Substring( 1 );
		        if( !base.DefaultParse( ref p ) ) return false;
		        // Skips past the first "}," so that field parsing starts at lID.
		        int _p = p.IndexOf( "}," );
		        if( _p >= 0 )
		        {
	        		p = p.Substring( _p + 2 );
		        }
	        }
	        // Fields are read in the order DefaultToString writes them. The first failure returns
	        // false without resetting fields already read.
	        if( !ParseLong( ref p, ref this.lID ) ) return false;
	        if( !ParseLong( ref p, ref this.lAID ) ) return false;
	        if( !ParseUInt( ref p, ref this.uQuestID ) ) return false;
	        if( !ParseByte( ref p, ref this.cStep ) ) return false;
	        if( !ParseUInt( ref p, ref this.uFinCnt1 ) ) return false;
	        if( !ParseUInt( ref p, ref this.uFinCnt2 ) ) return false;
	        if( !ParseUInt( ref p, ref this.uFinCnt3 ) ) return false;
	        if( !ParseLong( ref p, ref this.lAccept ) ) return false;
	        if( !ParseLong( ref p, ref this.lFinish ) ) return false;
	        return true;
        }
    }
}
