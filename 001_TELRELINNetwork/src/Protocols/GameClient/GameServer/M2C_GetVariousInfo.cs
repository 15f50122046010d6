/*
 * Carries an array of VariousInfo entries. PackMembers appends the array to the base members, and
 * UnpackMembers reads it back as a new array in the same order. DefaultToString prints the array
 * after the braced base text with a trailing comma. DefaultParse skips the base block and reads
 * the array with ParseArray. Both pairs must keep the same field order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// General-purpose information.<br />
    /// 汎用的な情報です。
    /// </summary>
    public class M2C_GetVariousInfo : ProtocolBase
    {
        /// <summary>
        /// Empty rather than null, so a fresh instance packs and prints an array with no entries.
        /// </summary>
        public VariousInfo[] variousInfos = new VariousInfo[0];

        public M2C_GetVariousInfo()
        {
            this.ID = ProtocolID.M2C_GetVariousInfo;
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

            // Written after the base members; UnpackMembers must read it at the same point.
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

            // Assigns a new array, dropping whatever the field held before.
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

            ans += ProtocolBase.ArrayToString(this.variousInfos);
            // One comma closes the array field, matching the pattern of the other fields.
            ans += ",";
            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Returns early on empty input, so the old array is kept.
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


            // Being out, the field is assigned by this call even when it returns false.
            if (!ProtocolBase.ParseArray(ref p, out this.variousInfos)) return false;


            return true;
        }
        #endregion
    }
}
