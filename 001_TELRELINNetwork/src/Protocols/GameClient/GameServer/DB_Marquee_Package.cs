/*
 * Defines a marquee entry (content, type, creation time) and two list messages that each carry an
 * array of those entries. The entry is itself a ProtocolBase message, and the list messages pass
 * DB_MARQUEE_DATA as the element type to PackArray, GetArray_ProtocolBase and ParseArray. Every
 * class packs an optional 32-bit ProtocolID, the base members, then its own fields in a fixed
 * order that unpacking and parsing mirror.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    using System;
    using TELRELIN.Network.Protocols;

    //跑马灯数据

    public class DB_MARQUEE_DATA : ProtocolBase
    {
        /// <summary>
        /// Priority categories stored in cType as 1, 2 and 10. The values are not consecutive, so a
        /// parsed byte may match no name.
        /// </summary>
        public enum MARQUEE_TYPE:byte
        {
            EMERGENCY=1,    //紧急通告
            IMPORTANT=2,    //重要通告
            NORMAL=10,
        }        
        public byte cType;
        public long lCreateTime;    //消息时间
        public string pContent=string.Empty;    //发送方消息.

        /// <summary>
        /// Rank thresholds kept as static fields, so they are shared by all instances and never
        /// written by PackMembers.
        /// </summary>
        public static byte MARQUEE_DRAWCARD_MIN_RANK = 3;
        public static byte MARQUEE_DRAWCARD_MIN_RANK_CH = 4;//中级召唤项最小提示军衔
        public static byte MARQUEE_RANKUP_MIN_RANK = 10;//军衔升级

        public DB_MARQUEE_DATA() { ID = ProtocolID.DB_MARQUEE_DATA; }

        /// <summary>
        /// Sets ID through the default constructor.
        /// </summary>
        public DB_MARQUEE_DATA(string content, DB_MARQUEE_DATA.MARQUEE_TYPE type) : this()
        {
            // lCreateTime stays 0 here unless assigned afterwards.
            pContent = content;
            cType = (byte)type;
        }


        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Content is written first, then type and time, which differs from the declaration
            // order. UnpackMembers, DefaultToString and DefaultParse all follow this packed order.
            packer.Pack_string(pContent);
            packer.Pack_byte(cType);
            packer.Pack_int64(lCreateTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }
            UnpackMembers(ref pUnpacker);

            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            pContent = Unpacker.Get_string();
            cType = Unpacker.Get_byte();
            lCreateTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";

            ret += pContent + ",";
            ret += cType.ToString("x") + ",";
            // With an empty base, content "hi", type NORMAL (10) and time 255 print as
            // "{},hi,a,ff,".
            ret += lCreateTime.ToString("x") + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ss = p.IndexOf("},");
                if (ss >= 0) p = p.Substring(ss + 2);
            }
            if (!ParseString(ref p, ref pContent)) return false;
            if (!ParseByte(ref p, ref cType)) return false;
            if (!ParseLong(ref p, ref lCreateTime)) return false;

            return true;
        }
    }  
  
    public class M2A_MARQUEE_DATA : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so an unfilled message has no null array to pack or print.
        /// UnpackMembers and DefaultParse replace the reference.
        /// </summary>
        public DB_MARQUEE_DATA[] marquee = new DB_MARQUEE_DATA[0];
       

        public M2A_MARQUEE_DATA()
        {
            ID = ProtocolID.M2A_MARQUEE_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The entry array is the only own field and follows the base members.
            packer.PackArray(marquee);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }
            UnpackMembers(ref pUnpacker);

            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            marquee = Unpacker.GetArray_ProtocolBase<DB_MARQUEE_DATA>();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";

            ret += ArrayToString(marquee) + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ss = p.IndexOf("},");
                if (ss >= 0) p = p.Substring(ss + 2);
            }
            // The out parameter means marquee is reassigned here, dropping the initial empty
            // array.
            if (!ParseArray(ref p, out marquee)) return false;

            return true;
        }
    }  

    /// <summary>
    /// Same layout, text form and parsing as M2A_MARQUEE_DATA under a different ProtocolID.
    /// </summary>
    public class M2C_MARQUEE_DATA : ProtocolBase
    {
        public DB_MARQUEE_DATA[] marquee = new DB_MARQUEE_DATA[0];
      

        public M2C_MARQUEE_DATA()
        {
            ID = ProtocolID.M2C_MARQUEE_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(marquee);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }
            UnpackMembers(ref pUnpacker);

            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Rebuilds the entries as DB_MARQUEE_DATA objects, replacing the initial empty array.
            marquee = Unpacker.GetArray_ProtocolBase<DB_MARQUEE_DATA>();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";

            ret += ArrayToString(marquee) + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ss = p.IndexOf("},");
                if (ss >= 0) p = p.Substring(ss + 2);
            }
            if (!ParseArray(ref p, out marquee)) return false;

            return true;
        }
    }  
}
