/*
 * Carries a new type byte and a member id, together with a byte-backed RESULT_TYPE enum of six
 * codes that this class never writes or reads itself. PackMembers and UnpackMembers put the byte
 * and then the 64-bit id after the base members; DefaultPack and DefaultUnpack add the optional ID
 * prefix and record the result. DefaultToString and DefaultParse use the same order for hex text.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ChangeMemberType:ProtocolBase
    {
        public C2M_ChangeMemberType()
        {
            ID = global::TELRELIN.Network.ProtocolID.C2M_ChangeMemberType;
        }

		/// <summary>
		/// Nothing in this class packs or parses this enum; because it is byte-backed, a value
		/// converts to a byte such as the aResult fields other classes here carry.
		/// </summary>
		public enum RESULT_TYPE:byte
		{
			SUCCESS_CHANGE=0,
			SUCCESS_KICKOUT=1,
			F_LOAD_NOT_FINISHED=2,
			F_NOT_LEADER=3,
			F_NO_GUILD=4,
			F_NO_MEMBER=5,
		}

        public byte cNewType;
        public long lMemberAID;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The ID is written only when packID is true, so the same data can be packed with or
            // without its identifying prefix.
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
            // This byte-then-int64 order is the wire layout, and UnpackMembers reads the same
            // order.
            packer.Pack_byte(cNewType);
            packer.Pack_int64(lMemberAID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The ID read here replaces the one the constructor set, even if it names a
        		// different message.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex marks the position after lMemberAID.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cNewType = Unpacker.Get_byte();
            lMemberAID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, cNewType 3 and lMemberAID 4096 append "3,1000," after the braced base
            // part.
            data += string.Format("{0:x}", cNewType) + ",";
            data += string.Format("{0:x}", lMemberAID) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input returns true and changes nothing.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Only the first "}," is skipped, so parsing resumes at cNewType right after the
                // base block.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseByte(ref p, ref cNewType)) return false;
            if (!ParseLong(ref p, ref lMemberAID)) return false;

            return true;
        }
    }

}
