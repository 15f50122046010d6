/*
 * Defines two message types that turn their fields into a binary buffer or a comma-separated hex
 * text and back. The first carries login_id, gid, uTechID, result and nItemCount; the second
 * carries login_id and gid. DefaultPack and DefaultUnpack handle the binary form, and both go
 * through PackMembers or UnpackMembers. DefaultToString and DefaultParse handle the text form. In
 * both forms the base class's part comes first and the own fields follow in one fixed order. A new
 * field must therefore go into all four member methods at the same position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GuildTechResearch : ProtocolBase
    {
        public M2A_GuildTechResearch()
        {
            // The ID set here is the tag DefaultPack writes when packID is true.
            ID = ProtocolID.M2A_GuildTechResearch;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // The receiver must pass the same choice as unpackID to DefaultUnpack; otherwise the
            // ID is read as member data, or member data is read as the ID, and every later field
            // shifts.
            if (packID)
            {
                Packer.PackU32((System.UInt32)ID);
            }

            PackMembers(ref Packer);

            // Each call builds a new packer, so Data is replaced by the new buffer rather than
            // added to.
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members go first. The field order below is the wire format, with no names or
            // counts, so it must match UnpackMembers line for line.
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(gid);
            packer.Pack_uint32(uTechID);
            packer.Pack_byte(result);
            packer.Pack_int32(nItemCount);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            // Stores where the unpacker stopped, so callers can see how much of UnpackData this
            // message used.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            gid = Unpacker.Get_int64();
            uTechID = Unpacker.Get_uint32();
            result = Unpacker.Get_byte();
            nItemCount = Unpacker.Get_int32();
        }

        public override System.String DefaultToString()
        {
            System.String str = base.DefaultToString();
            // The base part is always wrapped in braces, even when empty ("{},"), so DefaultParse
            // finds a leading '{' on any text this method produced.
            if (str != System.String.Empty) str = "{" + str + "}" + ",";
            else str = "{}" + ",";
            // Each number is written as lower-case hex plus a comma. For example, login_id 255
            // gives "ff,", and a long of -1 gives sixteen 'f' characters.
            str += login_id.ToString("x") + ",";
            str += gid.ToString("x") + ",";
            str += uTechID.ToString("x") + ",";
            str += result.ToString("x") + ",";
            str += nItemCount.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref System.String p)
        {
            // An empty string counts as success and leaves every field unchanged.
            if (p == System.String.Empty)
                return true;

            // The brace is removed and the base parses its part. Then everything up to and
            // including the first "}," is dropped, so p starts at login_id. Text without a leading
            // '{' skips the base part entirely.
            if (p[0] == '{')
            {

                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                System.Int32 index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            // Fields are read in the order DefaultToString wrote them. The first failure returns
            // false and leaves the remaining fields as they were.
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseLong(ref p, ref gid))
                return false;
            if (!ParseUInt(ref p, ref uTechID))
                return false;
            if (!ParseByte(ref p, ref result))
                return false;
            if (!ParseInt(ref p, ref nItemCount))
                return false;
            return true;
        }

        public long login_id;
        public long gid;
        public uint uTechID;
        public byte result;
        public int nItemCount;
    }

    public class M2A_GetTechData : ProtocolBase
    {
        public M2A_GetTechData()
        {
            ID = ProtocolID.M2A_GetTechData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((System.UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Only login_id and then gid follow the base members. This is the same prefix as
            // M2A_GuildTechResearch, but that message goes on with more fields.
            packer.Pack_int64(login_id);
            packer.Pack_int64(gid);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            gid = Unpacker.Get_int64();
        }

        public override System.String DefaultToString()
        {
            System.String str = base.DefaultToString();
            if (str != System.String.Empty) str = "{" + str + "}" + ",";
            else str = "{}" + ",";
            str += login_id.ToString("x") + ",";
            str += gid.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref System.String p)
        {
            // The same empty-string rule applies here: success with nothing changed.
            if (p == System.String.Empty)
                return true;

            if (p[0] == '{')
            {

                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                System.Int32 index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }

            // Text from DefaultToString gives login_id then gid. Both must parse for a true
            // result.
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseLong(ref p, ref gid))
                return false;
            return true;
        }

        public long login_id;
        public long gid;
    }
}
