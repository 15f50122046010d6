/*
 * Carries a result byte, a new type byte and an array of MemberObj entries, the same trailing
 * fields as A2M_ChangeMemberType without its three leading ids. PackMembers and UnpackMembers
 * handle the binary layout after the base members, and DefaultPack and DefaultUnpack add the
 * optional ID prefix. DefaultToString and DefaultParse write and read the same order as hex and
 * array text.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeMemberType:ProtocolBase
    {
        public M2C_ChangeMemberType()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2C_ChangeMemberType;
        }


        public byte aResult;
        public byte cNewType;
        /// <summary>
        /// Starts as an empty array so a fresh instance holds zero members rather than null.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The ID is optional, so the reader has to be told whether the buffer starts with it.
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
            // Two single bytes come before the array, and UnpackMembers must read them in the same
            // order.
            packer.Pack_byte(aResult);
            packer.Pack_byte(cNewType);
            packer.PackArray(memberObjs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// Any 32-bit value is accepted as the ID here and replaces the constructor's
        		// value.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex is the reader's position after the memberObjs array.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aResult = Unpacker.Get_byte();
            cNewType = Unpacker.Get_byte();
            // The whole array is replaced by what the reader returns.
            memberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            // For example, aResult 0 and cNewType 2 append "0,2," before the array text.
            data += string.Format("{0:x}", aResult) + ",";
            data += string.Format("{0:x}", cNewType) + ",";
            data += ArrayToString(memberObjs) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is a successful parse that changes nothing.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Only the first "}," is treated as the end of the base block.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseByte(ref p, ref aResult)) return false;
            if (!ParseByte(ref p, ref cNewType)) return false;
            // ParseArray assigns memberObjs through out, so the field is replaced by this call
            // whether or not it succeeds.
            if (!ParseArray<MemberObj>(ref p, out memberObjs)) return false;

            return true;
        }
    }

}
