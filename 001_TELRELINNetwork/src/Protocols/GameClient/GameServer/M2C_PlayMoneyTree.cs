/*
 * Carries a result byte, a nested MemberObj, a nested M2C_AccResData, two uint arrays and a 32-bit
 * signed money amount, and converts them to and from binary and text. PackMembers and
 * UnpackMembers fix the binary order after the base members, and DefaultPack and DefaultUnpack add
 * the optional ID prefix. DefaultToString and DefaultParse use the same order, with each nested
 * object in braces and the arrays in ArrayToString form. Unlike the arrays, the two nested objects
 * have no initial value.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PlayMoneyTree:ProtocolBase
    {
        public M2C_PlayMoneyTree()
        {
            ID = global::TELRELIN.Network.ProtocolID.M2C_PlayMoneyTree;
        }


        public byte aResult;
        /// <summary>
        /// There is no initializer, so this stays null until it is assigned, unpacked or parsed;
        /// DefaultToString calls its ToString and needs it set.
        /// </summary>
        public MemberObj memberObj;
        /// <summary>
        /// Also null on a new instance, and DefaultToString calls its ToString in the same way.
        /// </summary>
        public M2C_AccResData accResData;
        /// <summary>
        /// Starts empty, like itemCount; the two arrays are packed separately, and nothing here
        /// checks that their lengths match.
        /// </summary>
        public uint[] itemXID = new uint[0];
        public uint[] itemCount = new uint[0];
        /// <summary>
        /// A signed 32-bit value packed last, after both arrays.
        /// </summary>
        public int nAddMoney;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if(packID == true) //是否需要协议ID
        	{
        		// The ID is written only when packID is true, and the reader must be told the
        		// same.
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
            // Both nested objects are packed with the false flag, which UnpackMembers repeats when
            // reading them back.
            packer.PackProtocolBase(memberObj, false);
            packer.PackProtocolBase(accResData, false);
            // itemXID is written before itemCount, and the reader consumes them in that order.
            packer.PackArray(itemXID);
            packer.PackArray(itemCount);
            packer.Pack_int32(nAddMoney);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

        	if(unpackID == true) //是否需要协议ID
        	{
        		// The cast turns any 32-bit value into a ProtocolID, replacing the constructor's
        		// ID.
        		ID = (ProtocolID)Unpacker.GetU32();
        	}

            /*读取步骤 接口已实现*/
            UnpackMembers(ref Unpacker);

        	 // UnpackedIndex lands after nAddMoney, the last field.
        	 UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aResult = Unpacker.Get_byte();
            memberObj = Unpacker.GetProtocolBase<MemberObj>(false);
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            itemXID = Unpacker.GetArray_uint32();
            itemCount = Unpacker.GetArray_uint32();
            nAddMoney = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string data =  base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "}" + ",";
            else
                data = "{" + "}" + ",";

            data += string.Format("{0:x}", aResult) + ",";
            // Each nested object's text is wrapped in its own braces before the arrays follow.
            data += "{" + memberObj.ToString() + "}" + ",";
            data += "{" + accResData.ToString() + "}" + ",";
            data += ArrayToString(itemXID) + ",";
            data += ArrayToString(itemCount) + ",";
            // nAddMoney is printed as hex of its 32-bit value, so 100 gives "64," and -1 gives
            // "ffffffff,".
            data += string.Format("{0:x}", nAddMoney) + ",";
            return data;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted and no field is touched.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // Skipping to just after the first "}," puts p at the start of aResult.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            if (!ParseByte(ref p, ref aResult)) return false;
            // These out parameters reassign memberObj and accResData even if a parse fails.
            if (!ParseProtocol<MemberObj>(ref p, out memberObj)) return false;
            if (!ParseProtocol<M2C_AccResData>(ref p, out accResData)) return false;
            // The arrays are parsed in the order they were printed, so itemXID must come before
            // itemCount.
            if (!ParseArray(ref p, out itemXID)) return false;
            if (!ParseArray(ref p, out itemCount)) return false;
            if (!ParseInt(ref p, ref nAddMoney)) return false;

            return true;
        }
    }

}
