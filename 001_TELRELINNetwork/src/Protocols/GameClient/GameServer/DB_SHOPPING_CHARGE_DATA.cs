/*
 * Holds a 64-bit account ID and a 32-bit quest ID under its own protocol ID. Its byte layout and
 * text form match DB_ACC_CHARGE_DATA field for field, so the two differ only in the ID written
 * when packID is true. Packing, unpacking, printing and parsing all keep the order lAID, then
 * nQuestID.
 */
using System;
using Ionic.Zlib;

// HarvestYard - auto generate
// 累计充值活动(DB)
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 累计充值活动(DB)
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>累计充值活动(DB)</name>
    /// </class>
    public class DB_SHOPPING_CHARGE_DATA : ProtocolBase
    {
        public DB_SHOPPING_CHARGE_DATA()
        {
            // This ID is the only thing that tells these bytes apart from DB_ACC_CHARGE_DATA when
            // packID is true.
            ID = ProtocolID.DB_SHOPPING_CHARGE_DATA;
        }
        /// <member>
        /// <type>long</type>
        /// <name>lAID</name>
        /// <description>账户ID</description>
        /// </member>
        public long lAID;
        /// <member>
        /// <type>int</type>
        /// <name>nQuestID</name>
        /// <description>已经领取的奖励id</description>
        /// </member>
        public int nQuestID;
        /* copy to ClientData.cs begin HarvestYard - auto generate */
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
            
            // The 64-bit account ID goes first and the quest ID second. UnpackMembers relies on
            // this order.
            packer.Pack_int64(lAID);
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
            
            // Records where reading stopped in the buffer.
            UnpackedIndex = unpder.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
            lAID = Unpacker.Get_int64();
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
            
            // Hex output, so a quest ID of 15 prints as "f,".
            temp += lAID.ToString("x") + ",";
            temp += nQuestID.ToString("x") + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            // Strips the braced base part if there is one. An empty string has already returned
            // true, with nothing changed.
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
            
            // Each parse must succeed in turn. If the account ID fails, the quest ID is not read.
            if(!ParseLong(ref p, ref lAID))
                return false;
            
            if(!ParseInt(ref p, ref nQuestID))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
