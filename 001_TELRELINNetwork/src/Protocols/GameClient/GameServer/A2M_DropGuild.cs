/*
 * Holds a login id, a result byte and a nested GuildInfo, and moves them between a binary buffer
 * and a comma-separated text form. DefaultPack builds the bytes through PackMembers and stores
 * them in Data; DefaultUnpack reads the optional ID and then calls UnpackMembers. DefaultToString
 * and DefaultParse repeat the same field order for text.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_DropGuild:ProtocolBase
    {
        public A2M_DropGuild()
        {
            ID = global::TELRELIN.Network.ProtocolID.A2M_DropGuild;
        }


        public long login_id;
        public byte aResult;
        /// <summary>
        /// Starts as a new GuildInfo so that DefaultToString can call its ToString before anything
        /// is unpacked; UnpackMembers and DefaultParse replace it.
        /// </summary>
        public GuildInfo myGuildInfo = new GuildInfo();

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The optional ID prefix comes before any base or own member, so the packer and the
            // unpacker must agree on this flag.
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
            packer.Pack_int64(login_id);
            packer.Pack_byte(aResult);
            // The false flag here must match the one given to GetProtocolBase in UnpackMembers.
            packer.PackProtocolBase(myGuildInfo, false);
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

        	 // UnpackedIndex ends up at the reader's position after the nested GuildInfo, which is
        	 // the last field read.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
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

            data += string.Format("{0:x}", login_id) + ",";
            data += string.Format("{0:x}", aResult) + ",";
            // The nested object's own text is wrapped in braces; with an empty base, login_id 255
            // and aResult 0 put "{},ff,0," before this part.
            data += "{" + myGuildInfo.ToString() + "}" + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            // A leading brace marks the base section; without one, parsing starts directly at
            // login_id.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseByte(ref p, ref aResult)) return false;
            // Because of the out parameter, this call always assigns myGuildInfo, whether it
            // succeeds or not.
            if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo)) return false;

            return true;
        }
    }

}
