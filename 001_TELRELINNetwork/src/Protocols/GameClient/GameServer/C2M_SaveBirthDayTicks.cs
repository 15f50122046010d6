/*
 * Client request carrying one signed 64-bit value, lBirthDayTicks, after the base members. The
 * value travels unchanged as eight bytes. Nothing here converts or checks it, so any range rules
 * belong to the sender and the receiver. The text form prints it in hex and reads it back from the
 * same position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 保存生日
    /// </summary>
    public class C2M_SaveBirthDayTicks : ProtocolBase
    {
        /// <summary>
        /// 客户端上传生日.
        /// </summary>
        public Int64 lBirthDayTicks;

        public C2M_SaveBirthDayTicks()
            : base()
        {
            ID = ProtocolID.C2M_SaveBirthDayTicks;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Must stay in step with Get_int64 in UnpackMembers; changing the width on one side
            // shifts every later byte.
            packer.Pack_int64(lBirthDayTicks);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lBirthDayTicks = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // Output is hex: a value of 4096 becomes "1000", and negative ticks print as sixteen
            // hex digits.
            Parent = Parent + lBirthDayTicks.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseLong(ref p, ref lBirthDayTicks) == false) { return false; }
			return true;
        }        
    }
}
