/*
 * A field-less message with a byte-backed RESULT_TYPE enum of seven codes that this class never
 * reads or writes. Its binary form is the optional ID followed by the base members, and its text
 * form is the braced base section followed by a comma.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PlayMoneyTree:ProtocolBase
    {
        public C2M_PlayMoneyTree()
        {
            ID = global::TELRELIN.Network.ProtocolID.C2M_PlayMoneyTree;
        }

		/// <summary>
		/// Success is 0 and the six failure codes run from 1 to 6; nothing in this class packs or
		/// parses them.
		/// </summary>
		public enum RESULT_TYPE:byte
		{
			SUCCESS=0,
			F_LOAD_NOT_FINISHED=1,
			F_NO_GUILD=2,
			F_NO_MEMBER=3,
			F_NOT_OPEN=4,
			F_NOT_ENOUGH_COUNT=5,
			F_NO_MONEY_TREE=6,
		}

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The unpacker must use the same ID flag, or its first field read is shifted by four
            // bytes.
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
            // The body holds only the base members.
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

        	 // UnpackedIndex is the reader's position after the base members.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            // The output is the base text in braces and a trailing comma, such as "{},".
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and leaves the object as it was.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Once the base block is skipped, anything further in p stays unread.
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
