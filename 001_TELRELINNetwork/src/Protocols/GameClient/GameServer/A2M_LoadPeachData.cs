/*
 * Carries a PEACHTREE_DATA record together with a 64-bit endpoint identifier, converting between
 * the object, a binary buffer and a bracketed text form. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers, writing or reading the 32-bit protocol ID first only when asked
 * to. DefaultToString and DefaultParse are the matching text pair. The base class's members always
 * come first, then PeachData, then EndPointID, and each pair of methods must keep that same order.
 */
using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 日志器返回桃树数据
    /// </summary>
    public class A2M_LoadPeachData : ProtocolBase {
        /// <summary>
        /// Sent after PeachData on the wire even though it is declared first; the byte order
        /// follows PackMembers, not declaration order.
        /// </summary>
        public ulong EndPointID = 0;
        public PEACHTREE_DATA PeachData = new PEACHTREE_DATA();

        public A2M_LoadPeachData() {
            base.ID = Network.ProtocolID.A2M_LoadPeachData;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker bp = new BinaryPacker();
            if (packID) {
                bp.PackU32((uint)base.ID);
            }
            PackMembers(ref bp);
            // base.Data receives the finished buffer; with packID false the buffer starts directly
            // at the base members.
            base.Data = bp.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.PeachData, false);
            
            packer.Pack_uint64(this.EndPointID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the reader's final position, the offset just past EndPointID.
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);

            this.PeachData = Unpacker.GetProtocolBase<PEACHTREE_DATA>(false);

            this.EndPointID = Unpacker.Get_uint64();

        }

        public override string DefaultToString() {
            string desc = base.DefaultToString();

            if (desc != string.Empty) {
                desc = "{" + desc + "},";
            }
            else {
                desc = "{},";
            }

            desc += "{" + this.PeachData.ToString() + "},";
            
            // Written as lowercase hex with no prefix, so 255 becomes "ff,".
            desc += this.EndPointID.ToString("x") + ",";

            return desc;
        }

        public override bool DefaultParse(ref string p) {
            // Empty text counts as success and leaves both fields at their current values.
            if (p == string.Empty) {
                return true;
            }
            if (p[0] == '{') {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) {
                    return false;
                }
                // Skips to just past the first "}," which closes the base block that
                // DefaultToString wrapped in braces.
                int i = p.IndexOf("},");
                if (i >= 0) {
                    p = p.Substring(i + 2);
                }
            }
            
            if (!ProtocolBase.ParseProtocol<PEACHTREE_DATA>(ref p, out this.PeachData)) {
                return false;
            }

            if (!ProtocolBase.ParseULong(ref p, ref this.EndPointID)) {
                return false;
            }

            return true;
        }


    }
}
