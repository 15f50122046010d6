/*
 * Carries a new type byte, a member id and a login id, packed after the base members in that
 * order. Its first two fields have the same types and order as C2M_ChangeMemberType, with login_id
 * added at the end. DefaultPack and DefaultUnpack add the optional ID prefix, and DefaultToString
 * and DefaultParse keep the same order in hex text.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_ChangeMemberType:ProtocolBase
    {
        public M2A_ChangeMemberType()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2A_ChangeMemberType;
        }


        public byte cNewType;
        public long lMemberAID;
        /// <summary>
        /// The only field here that C2M_ChangeMemberType lacks; it is packed last.
        /// </summary>
        public long login_id;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The ID prefix is written only when packID is true, so the reader has to know which
            // form it was given.
            if(packID == true) //是否需要协议ID
        	{
        		packer.PackU32((UInt32)ID);
        	}

            /*存储步骤 接口已实现*/
        	PackMembers(ref packer);
             
        	//打包完成以后，可以拷贝到缓冲区
        	Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // One byte is followed by two int64 values; UnpackMembers reads them in the same
            // order.
            packer.Pack_byte(cNewType);
            packer.Pack_int64(lMemberAID);
            packer.Pack_int64(login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// This overwrites the constructor's ID with whatever 32-bit value the buffer
        		// holds.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex lands after login_id, the last field.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cNewType = Unpacker.Get_byte();
            lMemberAID = Unpacker.Get_int64();
            login_id = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, cNewType 2, lMemberAID 16 and login_id 255 append "2,10,ff," to the
            // braced base part.
            data += string.Format("{0:x}", cNewType) + ",";
            data += string.Format("{0:x}", lMemberAID) + ",";
            data += string.Format("{0:x}", login_id) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true without changing any field.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Parsing continues just after the first "}," so the base block's text is not
                // parsed again as fields.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            // The order matches DefaultToString, and the first failing field makes the whole parse
            // return false.
            if (!ParseByte(ref p, ref cNewType)) return false;
            if (!ParseLong(ref p, ref lMemberAID)) return false;
            if (!ParseLong(ref p, ref login_id)) return false;

            return true;
        }
    }

}
