/*
 * A message with no fields of its own, plus a byte-backed RESULT_TYPE enum of five codes that this
 * class never uses. Packing writes the optional ID and whatever the base class packs; unpacking
 * reads the same. The text form is just the braced base section followed by a comma.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DropGuild:ProtocolBase
    {
        public C2M_DropGuild()
        {
            ID = global::TELRELIN.Network.ProtocolID.C2M_DropGuild;
        }

		/// <summary>
		/// This class neither packs nor parses these codes; being byte-backed, a value converts to
		/// a single byte.
		/// </summary>
		public enum RESULT_TYPE:byte
		{
			SUCCESS_DISBAND=0,
			SUCCESS_EXIT=1,
			F_LOAD_NOT_FINISHED=2,
			F_NO_GUILD=3,
			F_NO_MEMBER=4,
		}

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // When packID is true, the ID is the first four bytes of Data, followed only by base
            // members.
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
            // Adds nothing after the base members, so the body is exactly what ProtocolBase
            // writes.
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // With no own fields, UnpackedIndex is where the base members ended.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // The result always ends with the comma after the base block, such as "{}," when the
            // base text is empty.
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted without change.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Text after the first "}," is left in p unread, since there are no fields to
                // parse.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            return true;
        }
    }

}
