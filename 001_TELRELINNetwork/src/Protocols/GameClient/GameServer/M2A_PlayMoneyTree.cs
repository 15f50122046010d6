/*
 * Carries only a login id, packed as one int64 after the base members. DefaultPack adds an
 * optional 32-bit ID before it, and DefaultUnpack reads that ID when asked and records where
 * reading ended. DefaultToString prints the value as hex after the braced base text, and
 * DefaultParse reads it back.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_PlayMoneyTree:ProtocolBase
    {
        public M2A_PlayMoneyTree()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2A_PlayMoneyTree;
        }


        /// <summary>
        /// The only field of its own; it is both the whole body after the base members and the only
        /// value in the text form.
        /// </summary>
        public long login_id;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The reader must pass the same flag, or login_id is read starting four bytes early or
            // late.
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
            // A single int64 follows the base members.
            packer.Pack_int64(login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The ID taken from the data replaces the one set in the constructor.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex lands right after login_id.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, login_id 4096 gives "{},1000," with an empty base.
            data += string.Format("{0:x}", login_id) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted without change.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // The first "}," after the base text marks where login_id begins.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseLong(ref p, ref login_id)) return false;

            return true;
        }
    }

}
