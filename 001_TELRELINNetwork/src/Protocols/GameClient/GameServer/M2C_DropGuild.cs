/*
 * Carries a result byte and a nested GuildInfo, the same fields as A2M_DropGuild without its login
 * id. The binary form is the optional ID, the base members, the byte and then the nested object.
 * The text form is the braced base part, the hex byte and the GuildInfo's own text in braces.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DropGuild:ProtocolBase
    {
        public M2C_DropGuild()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2C_DropGuild;
        }


        public byte aResult;
        /// <summary>
        /// Starts as a new GuildInfo so a fresh instance can be printed; UnpackMembers and
        /// DefaultParse replace it.
        /// </summary>
        public GuildInfo myGuildInfo = new GuildInfo();

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Including the ID is up to the caller, and DefaultUnpack must be given the matching
            // choice.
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
            packer.Pack_byte(aResult);
            // The false flag must match the one passed to GetProtocolBase when reading.
            packer.PackProtocolBase(myGuildInfo, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The ID read from the data overwrites the one set in the constructor.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex ends past the nested GuildInfo.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aResult = Unpacker.Get_byte();
            myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, aResult 3 appends "3," and then the GuildInfo text in braces.
            data += string.Format("{0:x}", aResult) + ",";
            data += "{" + myGuildInfo.ToString() + "}" + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true with no fields changed.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Parsing resumes after the first "}," that closes the base block.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseByte(ref p, ref aResult)) return false;
            // The out parameter means myGuildInfo is reassigned by this call even when it fails.
            if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo)) return false;

            return true;
        }
    }

}
