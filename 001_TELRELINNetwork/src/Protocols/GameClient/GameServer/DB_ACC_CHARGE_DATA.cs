/*
 * A record pairing a 64-bit account ID with a 32-bit quest ID, packed and unpacked in that order
 * after the base class's data. Its text form lists both values in hex after the base part, and the
 * parser reads them back in the same order.
 */
using System;
using Ionic.Zlib;

// 累计充值活动(DB)begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 累计充值活动(DB)
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>累计充值活动(DB)</name>
    /// </class>
    public class DB_ACC_CHARGE_DATA : ProtocolBase
    {
        public DB_ACC_CHARGE_DATA()
        {
            // DefaultPack writes this ID ahead of the fields when packID is true.
            ID = ProtocolID.DB_ACC_CHARGE_DATA;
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
        /* copy to ClientData.cs begin 累计充值活动(DB) */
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
            
            // lAID is written before nQuestID, and UnpackMembers reads them in the same order.
            // Reordering only one side would make every read after the base data wrong.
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
            
            // Stores the unpacker's position, so the caller can see where this record ended.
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
            
            // Both values are in hex, so an lAID of 4096 prints as "1000,".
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
            
            // Skips a braced base part, up to and including the first "},".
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
            
            // ParseLong reads the 64-bit ID and ParseInt the quest ID, in the text order.
            if(!ParseLong(ref p, ref lAID))
                return false;
            
            if(!ParseInt(ref p, ref nQuestID))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 累计充值活动(DB)end
