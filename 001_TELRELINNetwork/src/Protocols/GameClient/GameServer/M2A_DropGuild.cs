/*
 * Carries a login id and a gid, two 64-bit values packed after the base members in that order.
 * DefaultPack and DefaultUnpack wrap the member methods with an optional 32-bit ID prefix and
 * store the packed bytes or the final read position. DefaultToString and DefaultParse give the
 * same two values as comma-separated lowercase hex.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_DropGuild:ProtocolBase
    {
        public M2A_DropGuild()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2A_DropGuild;
        }


        public long login_id;
        public long gid;

        public override void DefaultPack(bool packID)
        {
            // A new packer is created on every call, so Data is rebuilt from the current field
            // values each time.
            BinaryPacker packer = new BinaryPacker();

            // The ID is packed only when asked, so the body alone cannot show which message it is.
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
            // login_id goes before gid, and UnpackMembers reads them in this order.
            packer.Pack_int64(login_id);
            packer.Pack_int64(gid);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The value read is cast to ProtocolID whether or not it names a known member.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex points just past gid.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            gid = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, login_id 1 and gid 4096 append "1,1000," after the braced base part.
            data += string.Format("{0:x}", login_id) + ",";
            data += string.Format("{0:x}", gid) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted, and both fields keep their current values.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // The first "}," ends the base block; everything before it has already been
                // handled by the base parse.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            // If login_id fails to parse, gid is not attempted.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseLong(ref p, ref gid)) return false;

            return true;
        }
    }

}
