/*
 * Defines the request and reply messages for deleting mail. C2M_DeleteMail carries an array of
 * 64-bit mail IDs, and M2C_DeleteMail carries a single bool. Each class has a binary form and a
 * text form. The binary form uses PackMembers/UnpackMembers, wrapped by DefaultPack/DefaultUnpack.
 * The text form uses DefaultToString/DefaultParse. In both forms the base class's members come
 * first and this class's fields follow, so the writer and the reader must keep the same field
 * order.
 */
using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 删除邮件
    /// </summary>
    /// 
    public class C2M_DeleteMail : ProtocolBase
    {
        /// <summary>
        /// Has no initializer, so it is null until assigned or filled by UnpackMembers or
        /// DefaultParse. PackArray writes it as one array field, and GetArray_int64 reads it back.
        /// </summary>
        public long[] lMaiIDs;

        public C2M_DeleteMail()
        {
            ID = ProtocolID.C2M_DeleteMail;
        }

        /// <summary>
        /// Builds the byte form into Data. When packID is true, the ID goes first as a uint.
        /// DefaultUnpack must get the same flag, or every later field is read from the wrong
        /// position.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(lMaiIDs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Saves the reader's position after the last field, which shows how many bytes this
            // message consumed.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lMaiIDs = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            // Wraps the base text in braces, giving "{}," when the base produced nothing.
            // DefaultParse uses this brace block to step over the base part.
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            sResult += ProtocolBase.ArrayToString(lMaiIDs) + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                // After the base parse, skips to just past the first remaining "}," that closes
                // the base block. If none is found, p stays where the base parse left it.
                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseArray(ref p, out lMaiIDs))
                return false;

            return true;
        }
    }


    /// <summary>
    /// 删除邮件返回
    /// </summary>
    /// 
    public class M2C_DeleteMail : ProtocolBase
    {
        public bool canNotDelete;

        public M2C_DeleteMail()
        {
            ID = ProtocolID.M2C_DeleteMail;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_boolean(this.canNotDelete);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            canNotDelete = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            // The flag is written as 1 or 0, the form ParseBool reads back.
            sResult += this.canNotDelete ? "1," : "0,";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseBool(ref p, ref this.canNotDelete))
                return false;

            return true;
        }
    }
}
