/*
 * Defines a request with no fields of its own and a reply that carries a result byte and a nested
 * DB_SHOP_FLAG. The request serializes only what the base class adds, plus the protocol ID when
 * asked for it. The reply packs the nested object without that object's own ID, then the result
 * byte, and reads both back in the same order. In its text form the nested object's text sits in
 * braces before the result.
 */
using System;
using Ionic.Zlib;

// 领取商店包时检测物品掉落比begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! C2M
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>C2M</name>
    /// </class>
    public class C2M_CheckDropRate : ProtocolBase
    {
        public C2M_CheckDropRate()
        {
            // The request has no fields, so a request packed with packID true holds only this ID
            // and whatever the base class writes.
            ID = ProtocolID.C2M_CheckDropRate;
        }
        /* copy to ClientData.cs begin 检查商店掉落比 */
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
            // Nothing beyond the base class is written here. A new field would need to be added
            // here, in UnpackMembers and in both text methods, each time at the same position.
            base.PackMembers(ref packer);
            
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpder = new BinaryUnpacker(UnpackData);
            
            if(unpackID)
            {
                ID = (ProtocolID)unpder.GetU32();
            }
            
            UnpackMembers(ref unpder);
            
            // Records where reading stopped, the same as for any other message.
            UnpackedIndex = unpder.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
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
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                // An empty string is accepted and changes nothing.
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
            
            // Any text after the base part is ignored, since the request has no fields to read.
            return true;
        }
        /* copy to ClientData.cs end */
    }
    
    /* copy to ClientData.cs begin 检查商店掉落比 */
    public class M2C_CheckDropRate:ProtocolBase
    {
        public M2C_CheckDropRate()
        {
            // The reply has its own protocol ID, separate from the request's.
            ID = ProtocolID.M2C_CheckDropRate;
        }
        /// <member>
        /// <type>byte</type>
        /// <name>cResult</name>
        /// <description>结果</description>
        /// </member>
        public byte cResult;
        /// <member>
        /// <type>DB_SHOP_FLAG</type>
        /// <name>aDBShopFlag</name>
        /// <description>商店标志结构体</description>
        /// </member>
        public DB_SHOP_FLAG aDBShopFlag = new DB_SHOP_FLAG();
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
            // The nested structure goes first and is written without its protocol ID (the false
            // argument). UnpackMembers must therefore read it with false as well, and before
            // cResult.
            packer.PackProtocolBase(aDBShopFlag, false);
            packer.Pack_byte(cResult);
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
            // Assigns the object the unpacker returns, read without a leading ID to match
            // PackMembers.
            aDBShopFlag = Unpacker.GetProtocolBase<DB_SHOP_FLAG>(false);
            cResult = Unpacker.Get_byte();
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
            
            // The nested object's text is wrapped in braces. cResult is written in hex, so a value
            // of 10 appears as "a,".
            temp += "{" + aDBShopFlag.ToString() + "},";
            temp += cResult.ToString("x") + ",";
            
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
            
            // Parsed in the order DefaultToString writes: the nested structure first, then the
            // result byte. If the nested parse fails, the byte is not read.
            if(!ParseProtocol<DB_SHOP_FLAG>(ref p, out aDBShopFlag))
                return false;
            
            if(!ParseByte(ref p, ref cResult))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
        public enum RESULT {
            //! 成功
            SUCCESS             =0,
            //! 落空
            FALL                =1,
        }
    }
}
// 领取商店包时检测物品掉落比end
