/*
 * Holds one casino battle record: a creation tick, a stage type, and for each of two sides an
 * account id, a team of hero ids, a main hero id, a name and a message. The binary layout follows
 * a fixed order that differs from the order in which the fields are declared. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse all use that layout order. DefaultPack and
 * DefaultUnpack add the optional 32-bit protocol ID and record the unpack offset in UnpackedIndex.
 * Records of this type are placed in arrays by other messages.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// B<->M协议类
    /// 前缀描述：DB
    /// 模块思路：竞技场历史记录数据库结构体
    /// 
    /// 类名：DB_CASINO_HISTORY
    /// 功能：竞技场历史记录数据库结构体
    /// 引用类：无
    /// </summary>
    public class DB_CASINO_HISTORY : ProtocolBase
    {
        public long lCreateTimeTick;//时间(gmt-0)
        public byte cStageType;		//舞台类型
        public long lFirstAid;		//自己的account id
        public long lSecondAid;		//对方的account id
        public uint uFirstMainHeroID;//第一个英雄ID
        public uint uSecondMainHeroID;//第二个英雄ID
        /// <summary>
        /// The arrays and strings start empty rather than null, so a partly filled record can still
        /// be packed.
        /// </summary>
        public uint[] aFirstTeam = new uint[0];		//阵容
        public uint[] aSecondTeam = new uint[0];		//对方阵容
        public string pFirstName = string.Empty; 							//名字（UNICODE）
        public string pFirstMessage = string.Empty;		//message. use UNICODE to communicate 
        public string pSecondName = string.Empty; 							//名字（UNICODE）
        public string pSecondMessage = string.Empty;		//message. use UNICODE to communicate 

        public DB_CASINO_HISTORY() : base()
        {
            // ID
            ID = ProtocolID.DB_CASINO_HISTORY;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
            {
                // 协议ID
                p.PackU32((uint)ID);
            }

            // 成员结构体序列化
            PackMembers(ref p);

            // 赋值数据
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_int64( lCreateTimeTick );
            packer.Pack_byte( cStageType );
            packer.Pack_int64( lFirstAid );
            // The wire order puts each side's account id directly before its team array. After the
            // teams come the first name, first main hero, first message, second name, second main
            // hero and second message. Any change has to be copied into the other three methods.
            packer.PackArray( aFirstTeam );
            packer.Pack_int64( lSecondAid );
            packer.PackArray( aSecondTeam );
            // Strings are variable-length, so every field after them depends on the strings being
            // read back with Get_string in the same sequence.
            packer.Pack_string( pFirstName );
            packer.Pack_uint32( uFirstMainHeroID );
            packer.Pack_string( pFirstMessage );
            packer.Pack_string( pSecondName );
            packer.Pack_uint32( uSecondMainHeroID );
            packer.Pack_string( pSecondMessage );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // 拆包
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
 
            // 反解ID
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }
   
            // 成员结构体反序列化,传递UnpackedIndex
            UnpackMembers(ref u);

            // 记录反序列化偏移
            UnpackedIndex = u.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // 执行拆包操作

            lCreateTimeTick = Unpacker.Get_int64(); 
            cStageType = Unpacker.Get_byte(); 
            lFirstAid = Unpacker.Get_int64(); 
            // Reads the first team before lSecondAid, mirroring the pack order rather than the
            // field declarations.
            aFirstTeam = Unpacker.GetArray_uint32();
            lSecondAid = Unpacker.Get_int64(); 
            aSecondTeam = Unpacker.GetArray_uint32();
            pFirstName = Unpacker.Get_string(); 
            uFirstMainHeroID = Unpacker.Get_uint32(); 
            pFirstMessage = Unpacker.Get_string(); 
            pSecondName = Unpacker.Get_string(); 
            uSecondMainHeroID = Unpacker.Get_uint32(); 
            pSecondMessage = Unpacker.Get_string(); 
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != string.Empty)
            {
                str = '{' + str + "},";
            }
            else
            {
                str = "{}" + ",";
            }

            str += lCreateTimeTick.ToString("x") + ",";
            // cStageType 3 gives "3,", and an lFirstAid of 255 gives "ff,".
            str += cStageType.ToString("x") + ",";
            str += lFirstAid.ToString("x") + ",";
            str += ArrayToString(aFirstTeam) + ",";
            str += lSecondAid.ToString("x") + ",";
            str += ArrayToString(aSecondTeam) + ",";
            // Names and messages are appended as they are, with no hexadecimal conversion or
            // quoting, unlike the numeric fields.
            str += pFirstName + ",";
            str += uFirstMainHeroID.ToString("x") + ",";
            str += pFirstMessage + ",";
            str += pSecondName + ",";
            str += uSecondMainHeroID.ToString("x") + ",";
            str += pSecondMessage + ",";

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false)
                    return false;

                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            if(ParseLong(ref p, ref lCreateTimeTick) == false)
                return false;
            if(ParseByte(ref p, ref cStageType) == false)
                return false;
            if(ParseLong(ref p, ref lFirstAid) == false)
                return false;
            // The out parameter means aFirstTeam is replaced by whatever ParseArray produces.
            if(ParseArray(ref p, out aFirstTeam) == false)
                return false;
            if(ParseLong(ref p, ref lSecondAid) == false)
                return false;
            if(ParseArray(ref p, out aSecondTeam) == false)
                return false;
            if(ParseString(ref p, ref pFirstName) == false)
                return false;
            if(ParseUInt(ref p, ref uFirstMainHeroID) == false)
                return false;
            if(ParseString(ref p, ref pFirstMessage) == false)
                return false;
            if(ParseString(ref p, ref pSecondName) == false)
                return false;
            if(ParseUInt(ref p, ref uSecondMainHeroID) == false)
                return false;
            if(ParseString(ref p, ref pSecondMessage) == false)
                return false;
        

            // Returns true only after all twelve values are parsed in layout order.
            return true;
        }

    }
}
