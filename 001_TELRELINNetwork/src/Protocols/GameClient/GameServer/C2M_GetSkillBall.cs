/*
 * Carries three unsigned 32-bit values, an item ID followed by two further IDs, and converts them
 * to and from a byte buffer and a comma-separated hex text. After the base fields come uItemID,
 * uGetSkillBallID and uGetSkillDataID. PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse all use this one order, which is the layout both ends rely on. DefaultPack and
 * DefaultUnpack wrap the member methods and optionally write or read the protocol ID before them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetSkillBall : ProtocolBase
    {
        public uint uItemID;
        public uint uGetSkillBallID;
        public uint uGetSkillDataID;

        public C2M_GetSkillBall()
        {
            ID = ProtocolID.C2M_GetSkillBall;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID goes first only when packID is true, so the unpacking side must pass the
                // same choice as unpackID.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(this.uItemID);
            packer.Pack_uint32(this.uGetSkillBallID);
            packer.Pack_uint32(this.uGetSkillDataID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex keeps the unpacker's position after the last field has been read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uItemID = Unpacker.Get_uint32();
            this.uGetSkillBallID = Unpacker.Get_uint32();
            this.uGetSkillDataID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string Out = base.DefaultToString();
            if (Out != string.Empty)
            {
                Out = "{" + Out + "}," ;
            }
            else
            {
                Out = "{}," ;
            }
            // Each uint is written in lowercase hex with a trailing comma, so uItemID 4096 prints
            // "1000,".
            Out += this.uItemID.ToString("x") + ","; // uint 
            Out += this.uGetSkillBallID.ToString("x") + ","; // uint 
            Out += this.uGetSkillDataID.ToString("x") + ","; // uint 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted as success and leaves all three IDs unchanged.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // Skips past the first "}," left after the base part is parsed; if there is none,
                // p is kept as it is.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Fields are read in pack order. Parsing stops with false at the first field that
            // fails, and the fields after it are left untouched.
            if (!ParseUInt(ref p, ref this.uItemID))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref this.uGetSkillBallID))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref this.uGetSkillDataID))
            {
                return false;
            }
            return true;
        }

    }
}
