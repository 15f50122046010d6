/*
 * Pairs a request that carries one unsigned item ID with a reply that carries a result byte, a
 * DB_HITWALL_DATA record, an array of DB_ITEM_DATA and an item ID. Both classes pack the optional
 * ID, then base members, then their own fields, in a fixed order that PackMembers and
 * UnpackMembers must keep in step. Text conversion mirrors that order, with numbers in hex and
 * nested records wrapped in braces. The reply's RESULT enum is int-based while cResult is a byte,
 * so a cast is needed between them.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetHitWallAccItem : ProtocolBase
    {
        public UInt32 ItemID;
        public C2M_GetHitWallAccItem()
        {
            ID = ProtocolID.C2M_GetHitWallAccItem;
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
            packer.Pack_uint32(ItemID);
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
            ItemID = Unpacker.Get_uint32();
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
            // ItemID is the only field beyond the base part; in hex, 255 becomes "ff,".
            pstrProtocol += ItemID.ToString("x") + ",";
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
            if (!ParseUInt(ref p, ref ItemID))
                return false;
            return true;
        }
    }

    public class M2C_GetHitWallAccItem : ProtocolBase
    {

        /// <summary>
        /// All listed codes fit in a byte, so (RESULT)cResult and (byte)RESULT.ISGET convert
        /// without loss.
        /// </summary>
        public enum RESULT
        {
            SUCCESS=0,//成功
            ACTIVITY_CLOSE=1,//活动关闭
            DATA_ERROR=2,//打墙数据有错误
            NOPOINT = 3,//打墙积分不足
            ISGET=4,//物品已经领取
        }

        public byte cResult;
        /// <summary>
        /// itemID is declared second but packed last, after the item array; readers must follow
        /// PackMembers, not declaration order.
        /// </summary>
        public uint itemID;


        public DB_HITWALL_DATA aHitWallData = new DB_HITWALL_DATA();
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
        public M2C_GetHitWallAccItem()
        {
            ID = ProtocolID.M2C_GetHitWallAccItem;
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
            // The fields go out as result byte, nested record, item array, item ID; UnpackMembers
            // reads them in exactly this sequence, so reordering one side breaks every field after
            // the change.
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(aHitWallData, false);
            packer.PackArray(aAllItems);
            packer.Pack_uint32(itemID);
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
            cResult = Unpacker.Get_byte();
            aHitWallData = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            itemID = Unpacker.Get_uint32();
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
            pstrProtocol += cResult.ToString("x") + ",";
            pstrProtocol += "{" + aHitWallData.ToString() + "}" + ",";
            // ArrayToString formats the whole item array as a single entry, which DefaultParse
            // reads back with ParseArray in the same position.
            pstrProtocol += ArrayToString(aAllItems) + ",";
            pstrProtocol += itemID.ToString("x") + ",";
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
            // Fields are parsed in packing order; the first failure returns false and leaves the
            // later fields as they were.
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWallData))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;
            if (!ParseUInt(ref p, ref itemID))
                return false;
            return true;
        }
    }


}
