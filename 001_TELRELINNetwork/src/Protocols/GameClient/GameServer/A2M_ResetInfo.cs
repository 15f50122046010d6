/*
 * Carries an array of VariousInfo entries in binary and text form. PackMembers writes the base
 * members and then the array through PackArray. UnpackMembers reads them back in that order with
 * GetArray_ProtocolBase and replaces the field with the new array. The text form appends the array
 * after the braced base text, and DefaultParse reads it back with ParseArray after skipping the
 * base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Response to M2A_ResetInfo.<br />
    /// M2A_ResetInfoへのアンサープロトコル
    /// </summary>
    public class A2M_ResetInfo : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array rather than null, so a new instance packs and prints an array
        /// with no entries.
        /// </summary>
        public VariousInfo[] variousInfos = new VariousInfo[0];

        public A2M_ResetInfo()
        {
            this.ID = ProtocolID.A2M_ResetInfo;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The array follows the base members, matching the read order in UnpackMembers.
            packer.PackArray(this.variousInfos);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Replaces the field outright rather than filling the existing array.
            this.variousInfos = Unpacker.GetArray_ProtocolBase<VariousInfo>();
        }

        #region ToString,Parse

        public override string DefaultToString()
        {
            string ans = base.DefaultToString();

            if (ans != string.Empty)
            {
                ans = "{" + ans + "}" + ",";
            }
            else
            {
                ans = "{}" + ",";
            }

            // The ArrayToString output is followed by one comma that ends the field.
            ans += ProtocolBase.ArrayToString(this.variousInfos);
            ans += ",";
            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns before the array is touched, so the previous array stays.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            // Because the argument is out, the field is assigned by this call whether or not
            // parsing succeeds.
            if (!ProtocolBase.ParseArray(ref p, out this.variousInfos)) return false;


            return true;
        }
        #endregion
    }
}
