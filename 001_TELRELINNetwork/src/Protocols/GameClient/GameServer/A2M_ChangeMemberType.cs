/*
 * Carries a login id, a member id, a guild id, a result byte, a new type byte and an array of
 * MemberObj entries, and converts them to and from a binary buffer and a comma-separated hex text
 * form. DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers, which write and read the
 * base class's members first and then these fields in one fixed order. DefaultToString and
 * DefaultParse follow that same order for text, so a field added to one method of a pair must be
 * added to the other at the same position.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_ChangeMemberType:ProtocolBase
    {
        public A2M_ChangeMemberType()
        {
            // The constructor fixes the message ID, but DefaultUnpack overwrites it from the
            // buffer when it is asked to read the ID.
            ID = global::TELRELIN.Network.ProtocolID.A2M_ChangeMemberType;
        }


        public long login_id;
        public long lMemberID;
        public long lGuildID;
        public byte aResult;
        public byte cNewType;
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh instance holds zero entries.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // With packID true, the ID goes first as an unsigned 32-bit value, so the reader must
            // also pass unpackID true; otherwise those four bytes are taken as part of the first
            // field.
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
            // Base members come first, and the field order below is the wire layout; UnpackMembers
            // must read the same types in exactly this order.
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(lMemberID);
            packer.Pack_int64(lGuildID);
            packer.Pack_byte(aResult);
            packer.Pack_byte(cNewType);
            packer.PackArray(memberObjs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The cast accepts any 32-bit value, including one that matches no named
        		// ProtocolID member.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // Records where reading stopped, just after the memberObjs array.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lMemberID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
            aResult = Unpacker.Get_byte();
            cNewType = Unpacker.Get_byte();
            memberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            // The base text is wrapped in braces so DefaultParse can find and skip it; an empty
            // base still produces "{},".
            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // Numbers are written as lowercase hex with no prefix: login_id 255 gives "ff," and
            // aResult 10 gives "a,"; a negative long such as -1 prints as sixteen f's.
            data += string.Format("{0:x}", login_id) + ",";
            data += string.Format("{0:x}", lMemberID) + ",";
            data += string.Format("{0:x}", lGuildID) + ",";
            data += string.Format("{0:x}", aResult) + ",";
            data += string.Format("{0:x}", cNewType) + ",";
            data += ArrayToString(memberObjs) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as a successful parse and leaves every field unchanged.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Skips past the first "}," after the base fields; if there is none, p stays where
                // the base parse left it.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            // Each Parse call takes p by ref, and the first failure ends the parse, leaving fields
            // set by earlier calls as they are.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseLong(ref p, ref lMemberID)) return false;
            if (!ParseLong(ref p, ref lGuildID)) return false;
            if (!ParseByte(ref p, ref aResult)) return false;
            if (!ParseByte(ref p, ref cNewType)) return false;
            if (!ParseArray<MemberObj>(ref p, out memberObjs)) return false;

            return true;
        }
    }

}
