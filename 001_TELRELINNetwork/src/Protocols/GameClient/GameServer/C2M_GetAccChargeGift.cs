/*
 * A request carrying a single quest ID. It is packed as one 32-bit integer after the base class's
 * data and the optional leading protocol ID, and it has a matching text form and parser.
 */
using System;
using Ionic.Zlib;

// 领取累积充值礼包begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! C->M 
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>C->M </name>
    /// </class>
    public class C2M_GetAccChargeGift : ProtocolBase
    {
        public C2M_GetAccChargeGift()
        {
            ID = ProtocolID.C2M_GetAccChargeGift;
        }
        /// <member>
        /// <type>int</type>
        /// <name>nQuestID</name>
        /// <description>任务ID</description>
        /// </member>
        public int nQuestID;
        /* copy to ClientData.cs begin 领取累积充值礼包 */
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
            
            // The only field. UnpackMembers reads it back at the same position.
            packer.Pack_int32(nQuestID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpder = new BinaryUnpacker(UnpackData);
            
            if(unpackID)
            {
                ID = (ProtocolID)unpder.GetU32();
            }
            
            UnpackMembers(ref unpder);
            
            // Stores where reading stopped in the buffer.
            UnpackedIndex = unpder.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
            nQuestID = Unpacker.Get_int32();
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
            
            // The text form is the base part in braces followed by the ID in hex, so a quest ID of
            // 300 becomes "12c,".
            temp += nQuestID.ToString("x") + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            // Strips the base part if it is present, then parses the quest ID. An empty string
            // returns true with the ID unchanged.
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
            
            if(!ParseInt(ref p, ref nQuestID))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 领取累积充值礼包end
