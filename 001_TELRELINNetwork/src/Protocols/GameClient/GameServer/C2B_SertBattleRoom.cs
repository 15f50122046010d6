/*
 * Defines a message with no fields of its own, so its packed and text forms hold only the optional
 * 32-bit ID and whatever the base class contributes. A receiver can tell it apart only by its
 * protocol ID. Packing and unpacking delegate to PackMembers and UnpackMembers, which just forward
 * to the base.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 客户端到B层 请求进入战场
    /// </summary>
    public class C2B_SertBattleRoom : ProtocolBase {
        public C2B_SertBattleRoom() {
            // The ID is fixed at construction, but DefaultPack writes it only when packID is true.
            base.ID = Network.ProtocolID.C2B_SertBattleRoom;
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
                // With nothing from the base, the text is still "{},", which keeps the shape
                // DefaultParse expects.
                desc = "{},";
            }

            return desc;
        }

        public override bool DefaultParse(ref string p) {
            if (p == string.Empty) {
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

            // Returns true whether or not a leading '{' was found; text without one is left
            // unconsumed.
            return true;
        }
    }
}
