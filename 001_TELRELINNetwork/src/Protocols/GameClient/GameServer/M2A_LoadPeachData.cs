/*
 * Carries a signed login identifier and an unsigned endpoint identifier in binary and text form.
 * PackMembers writes the base members, then login_id as a signed 64-bit value, then EndPointID as
 * an unsigned one. UnpackMembers reads them back in exactly that order, so reordering either side
 * shifts every later field. The text form mirrors this: a braced base block, then each value in
 * hex followed by a comma.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;


namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 管理器发给日志器持久化玩家桃树界面上的数据
    /// </summary>
    public class M2A_LoadPeachData : ProtocolBase {
        /// <summary>
        /// Signed 64-bit. Its hex text form shows negative values in two's complement, so -1
        /// becomes "ffffffffffffffff".
        /// </summary>
        public long login_id = 0;
        public ulong EndPointID = 0;

        public M2A_LoadPeachData() {
            base.ID = Network.ProtocolID.M2A_LoadPeachData;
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

            packer.Pack_int64(this.login_id);

            packer.Pack_uint64(this.EndPointID);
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

            this.login_id = Unpacker.Get_int64();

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

            desc += this.login_id.ToString("x") + ",";
            
            desc += this.EndPointID.ToString("x") + ",";

            return desc;
        }

        public override bool DefaultParse(ref string p) {
            // An empty string parses successfully and leaves login_id and EndPointID untouched.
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

            // login_id is read before EndPointID, matching the order in which DefaultToString
            // writes them.
            if (!ProtocolBase.ParseLong(ref p, ref this.login_id)) {
                return false;
            }
            
            if (!ProtocolBase.ParseULong(ref p, ref this.EndPointID)) {
                return false;
            }
            return true;
        }


    }
}
