/*
 * Defines a request with no fields of its own and a reply with one result byte. Both follow the
 * same path: DefaultPack optionally writes the protocol ID, PackMembers adds fields after the base
 * class's, and DefaultUnpack reverses the steps and records where reading stopped. The RESULT_TYPE
 * values are declared on the request class, while the byte that carries a result, cResult, is on
 * the reply. In text, both messages put the base part in braces first and then any fields in hex.
 */
using System;
using Ionic.Zlib;

// 首充奖励begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 领取首充奖励
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>领取首充奖励</name>
    /// </class>
    public class C2M_GetFirstChargeBonus : ProtocolBase
    {
        public C2M_GetFirstChargeBonus()
        {
            // With no fields, a request packed with packID true holds just this ID and whatever
            // the base writes.
            ID = ProtocolID.C2M_GetFirstChargeBonus;
        }
        /* copy to ClientData.cs begin 领取首充奖励 */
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
            // Only the base class's data is written. A field added later would need the same
            // position here, in UnpackMembers and in both text methods.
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
            
            // UnpackedIndex shows where this message's bytes ended.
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
            
            // The text holds only the base part, as "{...}," or "{}," when the base returns
            // nothing.
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                // An empty string is accepted and leaves the object as it was.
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
            
            return true;
        }
        /* copy to ClientData.cs end */
        public enum RESULT_TYPE {
            //! 成功
            SUCCESS                 =0,
            //! 没有充值记录
            F_NO_CHARGE_RECORD      =1,
            //! 已经领取
            F_ALREADY_RECEIVED      =2,
        }
    }
    
    /* copy to ClientData.cs begin 领取首充奖励 */
    public class M2C_GetFirstChargeBonus:ProtocolBase
    {
        public M2C_GetFirstChargeBonus()
        {
            // The reply carries its own protocol ID, distinct from the request's.
            ID = ProtocolID.M2C_GetFirstChargeBonus;
        }
        /// <member>
        /// <type>byte</type>
        /// <name>cResult</name>
        /// <description>处理结果</description>
        /// </member>
        public byte cResult;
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
            
            // The result is the single field after the base data, read back at the same spot by
            // UnpackMembers.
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
            
            // Records where reading stopped.
            UnpackedIndex = unpder.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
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
            
            // The result is printed in hex, so a value of 2 appears as "2,".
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
            
            // The result byte is parsed only after any braced base part has been skipped.
            if(!ParseByte(ref p, ref cResult))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 首充奖励end
