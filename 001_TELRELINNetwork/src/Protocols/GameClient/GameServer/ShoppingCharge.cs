/*
 * A gift definition with an id, a condition, the type and num arrays and a title. Its fields, byte
 * order and text form are the same as AccChargeGift's, and only the protocol ID set in the
 * constructor tells them apart. Packing and unpacking go through PackMembers and UnpackMembers,
 * and DefaultToString and DefaultParse keep the same field order in text.
 */
using System;
using Ionic.Zlib;

// HarvestYard - auto generate
// 礼包
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 礼包
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>礼包</name>
    ///     <description>包含物品、点券、金币</description>
    /// </class>
    public class ShoppingCharge : ProtocolBase
    {
        public ShoppingCharge()
        {
            // This ID is the only thing that marks these bytes as a ShoppingCharge rather than an
            // AccChargeGift.
            ID = ProtocolID.ShoppingCharge;
        }
        /// <member>
        /// <type>int</type>
        /// <name>id</name>
        /// <description>礼包ID</description>
        /// </member>
        public int id;
        /// <member>
        /// <type>int</type>
        /// <name>cond</name>
        /// <description>领取条件</description>
        /// </member>
        public int cond;
        /// <member>
        /// <type>byte[]</type>
        /// <name>type</name>
        /// <description>礼包类型</description>
        /// </member>
        public byte[] type = new byte[0];
        /// <member>
        /// <type>int[]</type>
        /// <name>num</name>
        /// <description>礼包数量/跳转ID</description>
        /// </member>
        public int[] num = new int[0];
        /// <member>
        /// <type>string</type>
        /// <name>sTitle</name>
        /// <description>标题</description>
        /// </member>
        public string sTitle = string.Empty;
        
        public static uint MAX_GIFT_NUM = 3;
        /* copy to ClientData.cs begin HarvestYard - auto generate */
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            // Leaving out the ID means the reader must also call DefaultUnpack with unpackID
            // false.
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
            
            // The layout is id, cond, type, num, sTitle. UnpackMembers mirrors it exactly.
            packer.Pack_int32(id);
            packer.Pack_int32(cond);
            
            packer.PackArray(type);
            packer.PackArray(num);

            packer.Pack_string(sTitle);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpder = new BinaryUnpacker(UnpackData);
            
            if(unpackID)
            {
                ID = (ProtocolID)unpder.GetU32();
            }
            
            UnpackMembers(ref unpder);
            
            // Stores where this message ended within the buffer.
            UnpackedIndex = unpder.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            
            id = Unpacker.Get_int32();
            cond = Unpacker.Get_int32();
            
            type = Unpacker.GetArray_byte();
            num = Unpacker.GetArray_int32();

            sTitle = Unpacker.Get_string();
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
            
            // Integers are in hex, so a cond of 100 prints as "64,". The title is copied as it is,
            // followed by a comma.
            temp += id.ToString("x") + ",";
            temp += cond.ToString("x") + ",";
            temp += ArrayToString(type) + ",";
            temp += ArrayToString(num) + ",";
            temp += sTitle + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            // A leading brace starts the base part, which is parsed and then skipped past its
            // closing "},".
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
            
            // Fields are parsed in the text order, and the first failure ends the parse with
            // false.
            if(!ParseInt(ref p, ref id))
                return false;
            
            if(!ParseInt(ref p, ref cond))
                return false;
            
            if(!ParseArray(ref p, out type))
                return false;
            if(!ParseArray(ref p, out num))
                return false;

            // The title is the last field, matching its place in DefaultToString.
            if(!ParseString(ref p, ref sTitle))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
        public enum GIFT_TYPE {
            //! 物品
            ITEM            =0,
            //! 点券
            POINT           =1,
            //! 金币
            MONEY           =2,
            //! 跳转
            LINK            =3,
			//! 成就点
			ACHIEVEMENT			=4,
        }
    }
}
