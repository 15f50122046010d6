/*
 * Defines the three messages around liking a stored message. The first is a request naming the
 * message by type and msgID. The second is an error reply holding a one-byte code. The third is a
 * forwarded form that adds the account id and a byte set value. Each class has a binary pair that
 * may prefix the 32-bit protocol ID and then walks the base members and the fields in declaration
 * order. Each also has a text pair that writes the fields as lowercase hex separated by commas and
 * reads them back in the same order, so every writer and its reader must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Request: a 64-bit type plus the 32-bit ID of the message concerned.
    /// </summary>
    public class C2M_MsgLike : ProtocolBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public Int64 type = 0;
        /// <summary>
        /// 留言消息ID
        /// </summary>
        public int msgID = 0;

        public C2M_MsgLike()
        {
            ID = ProtocolID.C2M_MsgLike;
        }

        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(type);
            // msgID is 32-bit, the same width as DB_MSG_DATA.msgID, so it is packed with
            // Pack_int32 after the 64-bit type.
            packer.Pack_int32(msgID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //维护反解的有效长度
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            type = Unpacker.Get_int64();
            msgID = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += type.ToString("x") + ",";
            // Type 2 with msgID 300 gives "2,12c," after the base block.
            result += msgID.ToString("x") + ",";
            return result;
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
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            if (!ParseLong(ref p, ref type))
                return false;
            // ParseInt matches the Int32 width; an empty input string skips both fields and
            // returns true.
            if (!ParseInt(ref p, ref msgID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Error reply whose only field is a one-byte code.
    /// </summary>
    public class M2C_MsgLikeError : ProtocolBase
    {
        /// <summary>
        /// The codes are self_msg = 0 and, by implicit numbering, already_like = 1. The underlying
        /// type is byte, so a value cast to byte fits the type field.
        /// </summary>
        public enum retType : byte
        {
            self_msg = 0,
            already_like,
        }
        /// <summary>
        /// Stored as a raw byte rather than as retType, so any value from 0 to 255 packs and
        /// unpacks unchanged.
        /// </summary>
        public byte type = 0;

        public M2C_MsgLikeError()
        {
            ID = ProtocolID.M2C_MsgLikeError;
        }

        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(type);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //维护反解的有效长度
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads exactly one byte after the base members, matching the single Pack_byte in
            // PackMembers.
            type = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // already_like (1) prints as "1,", and a code of 10 would print as "a,".
            result += type.ToString("x") + ",";
            return result;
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
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            if (!ParseByte(ref p, ref type))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Forwarded like request: type and msgID as in C2M_MsgLike, then the account id and a one-byte
    /// set value.
    /// </summary>
    public class M2B_MsgLike : ProtocolBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public Int64 type = 0;
        /// <summary>
        /// 留言消息ID
        /// </summary>
        public int msgID = 0;
        /// <summary>
        /// 玩家
        /// </summary>
        public Int64 aid = 0;
        /// <summary>
        /// 点赞还是取消产赞
        /// </summary>
        public byte set = 0;

        public M2B_MsgLike()
        {
            ID = ProtocolID.M2B_MsgLike;
        }

        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(type);
            packer.Pack_int32(msgID);
            packer.Pack_int64(aid);
            // Wire order is type, msgID, aid, set. The 32-bit msgID sits between the two 64-bit
            // fields, so UnpackMembers must read in exactly this order.
            packer.Pack_byte(set);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //维护反解的有效长度
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            type = Unpacker.Get_int64();
            msgID = Unpacker.Get_int32();
            aid = Unpacker.Get_int64();
            // The single byte is read last, so an earlier width mismatch would surface here as a
            // wrong set value.
            set = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += type.ToString("x") + ",";
            result += msgID.ToString("x") + ",";
            result += aid.ToString("x") + ",";
            // set is a byte, so it takes at most two hex digits; 1 gives "1," and 255 gives "ff,".
            result += set.ToString("x") + ",";
            return result;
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
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            // Each parse returns false at the first bad field. Fields parsed before it keep their
            // new values, and later ones keep their old values.
            if (!ParseLong(ref p, ref type))
                return false;
            if (!ParseInt(ref p, ref msgID))
                return false;
            if (!ParseLong(ref p, ref aid))
                return false;
            if (!ParseByte(ref p, ref set))
                return false;
            return true;
        }
    }
}
