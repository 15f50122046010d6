/*
 * Defines M2A_DelNotify, a message that holds a single 64-bit NotifyID. PackMembers writes the
 * base class's members and then the ID as a signed 64-bit value, and UnpackMembers reads them in
 * that order. DefaultPack and DefaultUnpack wrap these with the optional 32-bit message ID. The
 * text form is the base part in braces, then the ID in lowercase hex and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 通知删除
    /// </summary>
    public class M2A_DelNotify : ProtocolBase
    {
        public long NotifyID;

        public M2A_DelNotify()
        {
            this.ID = ProtocolID.M2A_DelNotify;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(this.NotifyID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.NotifyID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // For NotifyID 4096 this appends "1000,".
            buffer = buffer + this.NotifyID.ToString("x") + ",";
            return buffer;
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

                // Moves p to just after the first "}," left by the base parse, so ParseLong starts
                // at the ID. If no "}," is found, p is left as the base parse left it.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            if (!ParseLong(ref p, ref this.NotifyID)) return false;
            return true;
        }
    }
}
