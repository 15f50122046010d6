/*
 * Defines one draw log entry (a player name, a 32-bit unsigned xid and a type byte) and a message
 * that holds an array of such entries. An entry can be built empty or from the three values, and
 * both ways set its protocol ID. The array message packs all entries with one PackArray call, and
 * on unpack it rebuilds them as DrawCardLog objects with GetArray_ProtocolBase. In text, the array
 * is written with ArrayToString and read back with ParseArray of DrawCardLog.
 */
using System;
using Ionic.Zlib;

// 抽卡记录协议begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 抽卡记录协议
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>抽卡记录协议</name>
    /// </class>
    public class DrawCardLog : ProtocolBase
    {
        public DrawCardLog()
        {
            // Sets the entry's protocol ID. The three-value constructor runs this first through
            // this().
            ID = ProtocolID.DrawCardLog;
        }
        /// <summary>
        /// Sets the three fields, and ID through the parameterless constructor.
        /// </summary>
        public DrawCardLog( string t_playerName, uint t_xid, byte t_type) : this()
        {
            // The fields are assigned after this() has run, so the ID set there is kept.
            playerName = t_playerName;
            xid = t_xid;
            type = t_type;
        }
        /// <member>
        /// <type>string</type>
        /// <name>playerName</name>
        /// <description>玩家名</description>
        /// </member>
        public string playerName = string.Empty;
        /// <member>
        /// <type>uint</type>
        /// <name>xid</name>
        /// <description>物品id</description>
        /// </member>
        public uint xid;
        /// <member>
        /// <type>byte</type>
        /// <name>type</name>
        /// <description>请求类型</description>
        /// </member>
        public byte type;
        
        /* copy to ClientData.cs begin 抽卡记录协议 */
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
            {
                packer.PackU32((UInt32)ID);
            }
            
            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            
            // Name first, then xid, then type. UnpackMembers reads the same three fields in the
            // same order.
            packer.Pack_string(playerName);
            packer.Pack_uint32(xid);
            packer.Pack_byte(type);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpder = new BinaryUnpacker(UnpackData);
            
            if(unpackID)
            {
                ID = (ProtocolID)unpder.GetU32();
            }
            
            UnpackMembers(ref unpder);
            
            // Records where this entry's bytes ended.
            UnpackedIndex = unpder.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
            playerName = Unpacker.Get_string();
            xid = Unpacker.Get_uint32();
            type = Unpacker.Get_byte();
        }
        public override string DefaultToString ()
        {
            string temp = base.DefaultToString ();
            
            if(temp != String.Empty)
            {
                temp = "{" + temp + "},";
            }
            else
            {
                temp = "{},";
            }
            
            // The name is written as it is, while xid and type go out in hex, so an xid of 255
            // appears as "ff,".
            temp += playerName + ",";
            temp += xid.ToString("x") + ",";
            temp += type.ToString("x") + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if(index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            
            // Parsed in the text order: the name, then xid as unsigned, then the type byte. Each
            // step stops the parse on failure.
            if(!ParseString(ref p, ref playerName))
                return false;
            
            if(!ParseUInt(ref p, ref xid))
                return false;
            
            if(!ParseByte(ref p, ref type))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
    
    /* copy to ClientData.cs begin 抽卡记录协议 */
    public class M2A_DrawCardLog:ProtocolBase
    {
        public M2A_DrawCardLog()
        {
            // The array message has its own protocol ID, separate from that of the entries inside
            // it.
            ID = ProtocolID.M2A_DrawCardLog;
        }
        /// <member>
        /// <type>DrawCardLog[]</type>
        /// <name>drawCardLogs</name>
        /// <description>各种类型的抽卡日志</description>
        /// </member>
        public DrawCardLog[] drawCardLogs;
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
            {
                packer.PackU32((UInt32)ID);
            }
            
            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            
            // The whole array is packed in one call. Unlike the array fields in the other classes
            // here, drawCardLogs has no initial value and stays null until it is set.
            packer.PackArray(drawCardLogs);
        }
        
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpder = new BinaryUnpacker(UnpackData);
            
            if(unpackID)
            {
                ID = (ProtocolID)unpder.GetU32();
            }
            
            UnpackMembers(ref unpder);
            
            UnpackedIndex = unpder.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
            // Replaces the field with the array the unpacker builds from DrawCardLog entries.
            drawCardLogs = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
        }
        public override string DefaultToString ()
        {
            string temp = base.DefaultToString ();
            
            if(temp != String.Empty)
            {
                temp = "{" + temp + "},";
            }
            else
            {
                temp = "{},";
            }
            
            // The array text follows the base part and ends with a comma like every other field.
            temp += ArrayToString(drawCardLogs) + ",";
            
            return temp;
        }
        
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if(index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            
            // Reads the array in the form DefaultToString writes it. The field is an out argument,
            // so it is assigned on this call.
            if(!ParseArray<DrawCardLog>(ref p, out drawCardLogs))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 抽卡记录协议end
