/*
 * Carries one stage record: a 64-bit id, a hero id, a one-byte pass flag and a 64-bit update time,
 * in binary and text form. DefaultPack optionally prefixes the 32-bit protocol ID, then
 * PackMembers writes the base members and the four fields. UnpackMembers reads them back in the
 * same order, and DefaultUnpack stores the end offset in UnpackedIndex. DefaultToString writes the
 * fields as comma-terminated hexadecimal after the braced base part, and DefaultParse reads them
 * back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// B<->B协议类
    /// 前缀描述：DB
    /// 模块思路：关卡信息数据库结构体
    /// 
    /// 类名：DB_ADDENDUMBOSS_DATA
    /// 功能：关卡信息数据库结构体
    /// 引用类：无
    /// </summary>
    public class DB_ADDENDUMBOSS_DATA : ProtocolBase
    {
        public long lAID;	// 编号
        /// <summary>
        /// Unsigned, so it is packed with Pack_uint32 and parsed with ParseUInt, not the signed
        /// variants.
        /// </summary>
        public uint uHeroID;
        public byte cIsPass;			//0：不通过 1：通过
        public long lUpdateTime;	//updatetime

        public DB_ADDENDUMBOSS_DATA() : base()
        {
            // ID
            ID = ProtocolID.DB_ADDENDUMBOSS_DATA;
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

            packer.Pack_int64( lAID );
            // After the base members the body is 8 + 4 + 1 + 8 = 21 bytes, in the order lAID,
            // uHeroID, cIsPass, lUpdateTime. UnpackMembers has to read the same widths in the same
            // order.
            packer.Pack_uint32( uHeroID );
            packer.Pack_byte( cIsPass );
            packer.Pack_int64( lUpdateTime );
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

            lAID = Unpacker.Get_int64(); 
            // Reading with the wrong width here, for example int64 instead of uint32, would shift
            // cIsPass and lUpdateTime by four bytes.
            uHeroID = Unpacker.Get_uint32(); 
            cIsPass = Unpacker.Get_byte(); 
            lUpdateTime = Unpacker.Get_int64(); 
  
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

            str += lAID.ToString("x") + ",";
            // For example, lAID 16, uHeroID 300 and cIsPass 1 give "10,12c,1,".
            str += uHeroID.ToString("x") + ",";
            str += cIsPass.ToString("x") + ",";
            str += lUpdateTime.ToString("x") + ",";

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

            if(ParseLong(ref p, ref lAID) == false)
                return false;
            // Each parse step returns false on failure, and the fields after it keep their old
            // values.
            if(ParseUInt(ref p, ref uHeroID) == false)
                return false;
            if(ParseByte(ref p, ref cIsPass) == false)
                return false;
            if(ParseLong(ref p, ref lUpdateTime) == false)
                return false;
        

            return true;
        }

    }
}
