/*
 * A gift entry holding an id and two arrays, unsigned item IDs and int counts, converted to bytes
 * and to text and back. Packing writes the id and then each array in turn, after the base data and
 * the optional protocol ID. Unpacking and parsing read the fields in the same order.
 */
using System;
using Ionic.Zlib;

// 好评待领奖begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /* copy to ClientData.cs end */
    public class ReviewGift : ProtocolBase
    {
        public ReviewGift()
        {
            // DefaultPack writes this ID first when packID is true.
            ID = ProtocolID.ReviewGift;
        }
        /// <member>
        /// <type>int</type>
        /// <name>id</name>
        /// <description>礼包ID</description>
        /// </member>
        public int id;
        /// <member>
        /// <type>uint[]</type>
        /// <name>itemID</name>
        /// <description>物品ID列表</description>
        /// </member>
        public uint[] itemID = new uint[0];
        /// <member>
        /// <type>int[]</type>
        /// <name>num</name>
        /// <description>数量</description>
        /// </member>
        public int[] num = new int[0];
        
        public static uint MAX_GIFT_NUM = 3;
        /* copy to ClientData.cs begin 好评待领奖 */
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
            
            // The id comes before both arrays, and itemID before num. UnpackMembers reads them in
            // the same sequence.
            packer.Pack_int32(id);
            
            packer.PackArray(itemID);
            packer.PackArray(num);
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
            
            id = Unpacker.Get_int32();
            
            // Each array is replaced by the one the unpacker returns, with itemID unsigned and num
            // signed.
            itemID = Unpacker.GetArray_uint32();
            num = Unpacker.GetArray_int32();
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
            
            // The id is in hex (an id of 11 gives "b,"), followed by each array through
            // ArrayToString, each ending with a comma.
            temp += id.ToString("x") + ",";
            temp += ArrayToString(itemID) + ",";
            temp += ArrayToString(num) + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            // Strips the braced base part, up to the first "},", before the fields.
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
            
            if(!ParseInt(ref p, ref id))
                return false;
            
            // The arrays are read in the same order they were written. Failing on itemID leaves
            // num untouched.
            if(!ParseArray(ref p, out itemID))
                return false;
            if(!ParseArray(ref p, out num))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 好评待领奖end
