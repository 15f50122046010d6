/*
 * Defines a request with no fields of its own and a reply that returns a result byte, a
 * DB_HITWALL_DATA record, an array of DB_ITEM_DATA and one item ID. The request's packed form is
 * the optional ID followed only by base members, and its text is just the base part. The reply
 * follows one order in binary and in text, which PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse all keep in step. RESULT_TYPE has byte as its underlying type, matching the bResult
 * field.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 打墙领取排名奖励
    /// </summary>
    public class C2M_GetHitWallRankReward : ProtocolBase
    { 

        public C2M_GetHitWallRankReward()
        {
            ID = ProtocolID.C2M_GetHitWallRankReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Only base members are written, so a request packed with packID false holds nothing
            // beyond what the base class adds.
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            // With no own fields the text is only "{}," when the base returns an empty string.
            return pstrProtocol;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            // After the optional base block nothing else is read, so any text left in p stays
            // there for the caller.
            return true;
        }
    }

    public class M2C_GetHitWallRankReward : ProtocolBase
    {

        /// <summary>
        /// Being byte-based, the enum converts to and from bResult by a plain cast; a byte outside
        /// the five listed values still casts, it just has no name.
        /// </summary>
        public enum RESULT_TYPE : byte
        { 
            SUCCESS = 0,         //领取成功
            NO_GET_TIME = 1,      //没有到领取时间
            DATA_ERROR = 2,     //数据错误
            ISGET =3,           //已经领取过
            NOGIFT=4,           //不满足领奖条件
        }

        public byte bResult;//返回结果 0 领取成功  1没有到领取时间  2  数据错误
        /// <summary>
        /// personitemID is packed last, after the item array, even though it is declared second.
        /// </summary>
        public uint personitemID;//领取后获得的物品

        public DB_HITWALL_DATA aHitWallData = new DB_HITWALL_DATA();
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
        public M2C_GetHitWallRankReward()
        {
            ID = ProtocolID.M2C_GetHitWallRankReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
               packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // bResult is packed as one byte ahead of the record, the array and the item ID, and
            // UnpackMembers must read them in this same sequence.
            packer.Pack_byte(bResult);
            packer.PackProtocolBase(aHitWallData, false);
            packer.PackArray(aAllItems);
            packer.Pack_uint32(personitemID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bResult = Unpacker.Get_byte();
            aHitWallData = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            personitemID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            // Every number is written in hex, so bResult = 3 prints as "3," and personitemID =
            // 4096 as "1000,".
            pstrProtocol += bResult.ToString("x") + ",";
            pstrProtocol += "{" + aHitWallData.ToString() + "}" + ",";
            pstrProtocol += ArrayToString(aAllItems) + ",";
            pstrProtocol += personitemID.ToString("x") + ",";
            return pstrProtocol;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            if (!ParseByte(ref p, ref bResult))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWallData))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;
            if (!ParseUInt(ref p, ref personitemID))
                return false;
            return true;
        }
    }
}
