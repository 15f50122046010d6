/*
 * A request message with no fields of its own: serialising it yields just the optional protocol ID
 * followed by the base class's members, and reading it back restores the same. DefaultUnpack reads
 * the ID first only when unpackID is true, so it must get the same flag the sender used with
 * DefaultPack.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 请求基本Boss数据
    /// </summary>
    public class C2M_GetBasicBossdata : ProtocolBase {
        public C2M_GetBasicBossdata() {
            // The class and ID differ from M2C_GetBasicBossData in direction and in the casing of
            // "data"; they are separate types with separate IDs.
            base.ID = Network.ProtocolID.C2M_GetBasicBossdata;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker bp = new BinaryPacker();
            if (packID) {
                bp.PackU32((uint)base.ID);
            }
            PackMembers(ref bp);
            base.Data = bp.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the reader's end position, right after the base members, so it is available
            // once unpacking is done.
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString() {
            string desc = base.DefaultToString();

            if (desc != string.Empty) {
                desc = "{" + desc + "},";
            }
            else {
                desc = "{},";
            }

            return desc;
        }

        public override bool DefaultParse(ref string p) {
            if (p == string.Empty) {
                // Empty input is treated as a successful parse with nothing to set.
                return true;
            }
            if (p[0] == '{') {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) {
                    return false;
                }
                int i = p.IndexOf("},");
                if (i >= 0) {
                    p = p.Substring(i + 2);
                }
            }

            return true;
        }


    }
}
