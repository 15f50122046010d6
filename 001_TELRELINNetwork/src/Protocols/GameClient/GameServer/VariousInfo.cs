/*
 * An entry with a display order, a link string and a picture ID. It is packed as int, string, int
 * after the base data and the optional leading protocol ID, and read back in the same order. Its
 * text form lists the order and the picture ID in hex, with the link between them as written.
 */
using System;
using Ionic.Zlib;

// 圆桌活动begin
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //! 活动
    /* copy to ClientData.cs end */
    /// <class>
    ///     <name>活动</name>
    /// </class>
    public class VariousInfo : ProtocolBase
    {
        public VariousInfo()
        {
            // DefaultPack writes this ID first when packID is true.
            ID = ProtocolID.VariousInfo;
        }
        /// <member>
        /// <type>int</type>
        /// <name>nOrder</name>
        /// <description>显示的顺序</description>
        /// </member>
        public int nOrder;
        /// <member>
        /// <type>string</type>
        /// <name>pUrl</name>
        /// <description>链接地址</description>
        /// </member>
        public string pUrl = string.Empty;
        /// <member>
        /// <type>int</type>
        /// <name>nPicID</name>
        /// <description>图片ID</description>
        /// </member>
        public int nPicID;
        /* copy to ClientData.cs begin 圆桌活动 */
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
            
            // The string sits between the two integers, and UnpackMembers must keep it in that
            // position.
            packer.Pack_int32(nOrder);
            packer.Pack_string(pUrl);
            packer.Pack_int32(nPicID);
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
            
            nOrder = Unpacker.Get_int32();
            pUrl = Unpacker.Get_string();
            nPicID = Unpacker.Get_int32();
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
            
            temp += nOrder.ToString("x") + ",";
            // The link is copied as it is, while the two integers are in hex, so an nOrder of 16
            // reads "10,".
            temp += pUrl + ",";
            temp += nPicID.ToString("x") + ",";
            
            return temp;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == String.Empty)
            {
                return true;
            }
            
            // Strips the braced base part if it is present. An empty string has already returned
            // true.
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
            
            // Parsed as int, string, int, the same sequence DefaultToString writes.
            if(!ParseInt(ref p, ref nOrder))
                return false;
            
            if(!ParseString(ref p, ref pUrl))
                return false;
            
            if(!ParseInt(ref p, ref nPicID))
                return false;
            
            return true;
        }
        /* copy to ClientData.cs end */
    }
}
// 圆桌活动end
