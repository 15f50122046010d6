/*
 * Holds one party layout (a long ID, a count byte and six long slots named main and sub) and
 * converts it between binary and comma-separated text in one fixed field order.
 * GetAndSetCopyFriendPos builds a new copy and writes a friend's ID into the first slot that holds
 * -1. It leaves this instance untouched, so callers can try a placement without changing the
 * stored party.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> WebServer
    public class DB_PARTY : ProtocolBase
    {
        public long lAID;
        public byte cNum;
        /// <summary>
        /// GetAndSetCopyFriendPos tests the six slots in declaration order, and a value of -1 there
        /// marks a slot as free.
        /// </summary>
        public long lMain1;
        public long lMain2;
        public long lMain3;
        public long lMain4;
        public long lSub1;
        public long lSub2;

        public DB_PARTY()
        {
            ID = ProtocolID.DB_PARTY;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
            return;
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAID);
            packer.Pack_byte(cNum);
            packer.Pack_int64(lMain1);
            packer.Pack_int64(lMain2);
            packer.Pack_int64(lMain3);
            packer.Pack_int64(lMain4);
            packer.Pack_int64(lSub1);
            packer.Pack_int64(lSub2);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAID = Unpacker.Get_int64();
            cNum = Unpacker.Get_byte();
            lMain1 = Unpacker.Get_int64();
            lMain2 = Unpacker.Get_int64();
            lMain3 = Unpacker.Get_int64();
            lMain4 = Unpacker.Get_int64();
            lSub1 = Unpacker.Get_int64();
            lSub2 = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += lAID.ToString("x").ToString() + ",";
            result += cNum.ToString("x").ToString() + ",";
            result += lMain1.ToString("x").ToString() + ",";
            result += lMain2.ToString("x").ToString() + ",";
            result += lMain3.ToString("x").ToString() + ",";
            result += lMain4.ToString("x").ToString() + ",";
            result += lSub1.ToString("x").ToString() + ",";
            // A free slot of -1 prints as "ffffffffffffffff," because hex formatting of a negative
            // long shows its two's-complement bits.
            result += lSub2.ToString("x").ToString() + ",";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }
            // Reads the eight fields back in the same order DefaultToString writes them; the first
            // failure stops parsing, with the earlier fields already set.
            if (!ParseLong(ref p, ref lAID)) return false;
            if (!ParseByte(ref p, ref cNum)) return false;
            if (!ParseLong(ref p, ref lMain1)) return false;
            if (!ParseLong(ref p, ref lMain2)) return false;
            if (!ParseLong(ref p, ref lMain3)) return false;
            if (!ParseLong(ref p, ref lMain4)) return false;
            if (!ParseLong(ref p, ref lSub1)) return false;
            if (!ParseLong(ref p, ref lSub2)) return false;
            return true;
        }

        /// <summary>
        /// Returns a new party, not this one, with lFriendUniqueID placed in the first free slot.
        /// Example: lMain1 = 7, lMain2 = -1 and lMain3 = -1 give a copy with lMain2 set to the
        /// friend ID and lMain3 still -1.
        /// </summary>
        public DB_PARTY GetAndSetCopyFriendPos(long lFriendUniqueID)
        {
            DB_PARTY DBPartyRet = new DB_PARTY();

            // 拷贝数据
            DBPartyRet.lAID = lAID;
            // cNum is copied as is and is not changed when the friend is placed below.
            DBPartyRet.cNum = cNum;
            DBPartyRet.lMain1 = lMain1;
            DBPartyRet.lMain2 = lMain2;
            DBPartyRet.lMain3 = lMain3;
            DBPartyRet.lMain4 = lMain4;
            DBPartyRet.lSub1 = lSub1;
            DBPartyRet.lSub2 = lSub2;

            // 获取并设置可以放置的好友位置
            if (DBPartyRet.lMain1 == -1)
            {
                DBPartyRet.lMain1 = lFriendUniqueID;
            }
            else if (DBPartyRet.lMain2 == -1)
            {
                DBPartyRet.lMain2 = lFriendUniqueID;
            }
            else if (DBPartyRet.lMain3 == -1)
            {
                DBPartyRet.lMain3 = lFriendUniqueID;
            }
            else if (DBPartyRet.lMain4 == -1)
            {
                DBPartyRet.lMain4 = lFriendUniqueID;
            }
            else if (DBPartyRet.lSub1 == -1)
            {
                DBPartyRet.lSub1 = lFriendUniqueID;
            }
            else if (DBPartyRet.lSub2 == -1)
            {
                DBPartyRet.lSub2 = lFriendUniqueID;
            }
            // If no slot is -1, the copy comes back with all six slots as they were; compare the
            // slots to see whether the friend was placed.
            return DBPartyRet;
        }

    }
}
