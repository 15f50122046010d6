/*
 * Describes one stored message: its type, ID, like count, time and text, a byte flag, the poster's
 * ID, picture ID and name, and a save flag. It is the element type of the arrays in
 * B2M_GetMsgDatas and M2C_UpdateMsgDatas, and the single record in M2B_AddMsgData. All four codecs
 * walk the ten fields in the same fixed order, from type through save, after the base members. The
 * readers use no field tags, so a reorder or a change of width in one codec shifts every later
 * field unless the other three change with it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_MSG_DATA : ProtocolBase
    {
        /// <summary>
        /// 留言类型
        /// </summary>
        public Int64 type = 0;
        /// <summary>
        /// 唯一id
        /// </summary>
        public Int32 msgID = 0;
        /// <summary>
        /// 点赞数
        /// </summary>
        public Int32 likes = 0;
        /// <summary>
        /// 留言时间
        /// </summary>
        public Int64 logTime = 0;
        /// <summary>
        /// 留言内容
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 留言中等级状况
        /// </summary>
        public byte set = 0;
        /// <summary>
        /// 留言玩家ID
        /// </summary>
        public Int64 playerID = 0;
        /// <summary>
        /// 留言玩家形象id
        /// </summary>
        public uint pic = 0;
        /// <summary>
        /// 留言玩家名称
        /// </summary>
        public string playerName = string.Empty;
        /// <summary>
        /// 是否是存储对象
        /// </summary>
        public bool save = false;
        public DB_MSG_DATA()
        {
            ID = ProtocolID.DB_MSG_DATA;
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
            // This order defines the binary layout, and UnpackMembers reads it back field by field
            // with the matching Get_ call for each width.
            packer.Pack_int64(type);
            packer.Pack_int32(msgID);
            packer.Pack_int32(likes);
            packer.Pack_int64(logTime);
            packer.Pack_string(content);
            packer.Pack_byte(set);
            packer.Pack_int64(playerID);
            packer.Pack_uint32(pic);
            packer.Pack_string(playerName);
            packer.Pack_boolean(save);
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
            likes = Unpacker.Get_int32();
            logTime = Unpacker.Get_int64();
            content = Unpacker.Get_string();
            set = Unpacker.Get_byte();
            playerID = Unpacker.Get_int64();
            pic = Unpacker.Get_uint32();
            playerName = Unpacker.Get_string();
            save = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // Numbers are emitted in lowercase hex with no prefix: likes = 26 gives "1a," and
            // logTime = 255 gives "ff,". The strings go in as they stand.
            result += type.ToString("x") + ",";
            result += msgID.ToString("x") + ",";
            result += likes.ToString("x") + ",";
            result += logTime.ToString("x") + ",";
            result += content + ",";
            result += set.ToString("x") + ",";
            result += playerID.ToString("x") + ",";
            result += pic.ToString("x") + ",";
            result += playerName + ",";
            // The boolean is written as "1," or "0,"; ParseBool reads this last field back.
            result += save ? "1," : "0,";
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
            // Text is read in the same ten-field order that DefaultToString writes it. The first
            // parser that returns false ends the method, leaving fields already parsed updated and
            // later ones unchanged.
            if (!ParseLong(ref p, ref type))
                return false;
            if (!ParseInt(ref p, ref msgID))
                return false;
            if (!ParseInt(ref p, ref likes))
                return false;
            if (!ParseLong(ref p, ref logTime))
                return false;
            if (!ParseString(ref p, ref content))
                return false;
            if (!ParseByte(ref p, ref set))
                return false;
            if (!ParseLong(ref p, ref playerID))
                return false;
            if (!ParseUInt(ref p, ref pic))
                return false;
            if (!ParseString(ref p, ref playerName))
                return false;
            if (!ParseBool(ref p, ref save))
                return false;
            return true;
        }
    }
}
