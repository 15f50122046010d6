/*
 * Carries a login id, a result byte, one nested MemberObj and an array of DB_TECH_GUILD_DATA, and
 * converts them to and from binary and text. PackMembers and UnpackMembers handle the binary
 * layout after the base members, with DefaultPack and DefaultUnpack adding the optional ID prefix.
 * DefaultToString writes the same order as hex text with braces around nested parts, and
 * DefaultParse reads it back.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_PlayMoneyTree:ProtocolBase
    {
        public A2M_PlayMoneyTree()
        {
            ID = global::TELRELIN.Network.ProtocolID.A2M_PlayMoneyTree;
        }


        public long login_id;
        public byte aResult;
        /// <summary>
        /// Starts as a new instance, so DefaultToString can print it on a fresh object; unpacking
        /// or parsing replaces it.
        /// </summary>
        public MemberObj memberObj = new MemberObj();
        /// <summary>
        /// Starts as an empty array, not null, so a fresh instance has zero tech entries.
        /// </summary>
        public DB_TECH_GUILD_DATA[] moneyTreeTechData = new DB_TECH_GUILD_DATA[0];

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Writing the ID is optional, so a buffer packed without it can only be read back with
            // unpackID false.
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
            // The nested MemberObj is packed with the false flag, and UnpackMembers passes the
            // same flag when reading it back.
            packer.PackProtocolBase(memberObj, false);
            // The array follows the nested object, so the reader must consume the whole MemberObj
            // before it reaches the array data.
            packer.PackArray(moneyTreeTechData);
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

        	 // Stores the reader's position after the tech array, the last item in this layout.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            aResult = Unpacker.Get_byte();
            memberObj = Unpacker.GetProtocolBase<MemberObj>(false);
            // Reads the array back as DB_TECH_GUILD_DATA items, the element type PackArray was
            // given.
            moneyTreeTechData = Unpacker.GetArray_ProtocolBase<DB_TECH_GUILD_DATA>();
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
            // The nested MemberObj text sits inside its own braces, followed by the array text and
            // a trailing comma.
            data += "{" + memberObj.ToString() + "}" + ",";
            data += ArrayToString(moneyTreeTechData) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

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

            // Fields are parsed in the order DefaultToString wrote them; the first failure returns
            // false.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseByte(ref p, ref aResult)) return false;
            // The out parameters mean memberObj and moneyTreeTechData are reassigned by these
            // calls, even when a parse fails.
            if (!ParseProtocol<MemberObj>(ref p, out memberObj)) return false;
            if (!ParseArray<DB_TECH_GUILD_DATA>(ref p, out moneyTreeTechData)) return false;

            return true;
        }
    }

}
