/*
 * Defines four sign-up messages, C2M_PVP_SIGNUP, M2B_PVP_SIGNUP, B2M_PVP_SIGNUP and
 * B2B_PVP_SignUp, none of which carries a field of its own. Each one's binary form is the optional
 * 32-bit protocol ID followed by the base class's members, and its text form is a braced base
 * block. Only the ID set in each constructor tells them apart. All four share the same pack,
 * unpack, print and parse steps, so a field added to one must go into its PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse at the same position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    #region 客户端到B层

    /// <summary>
    /// 客户端到B层 请求pvp报名
    /// </summary>
    public class C2M_PVP_SIGNUP : ProtocolBase {
        public C2M_PVP_SIGNUP() {
            base.ID = Network.ProtocolID.C2M_PVP_SIGNUP;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker bp = new BinaryPacker();
            // The caller decides whether the ID is written. A receiver unpacking with unpackID
            // true expects it, and one with false expects the base members at offset zero.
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
            // Since nothing else is read, UnpackedIndex marks the end of the base members.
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
                return true;
            }
            if (p[0] == '{') {
                // The leading '{' is dropped before the base parser sees the text.
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) {
                    return false;
                }
                int i = p.IndexOf("},");
                if (i >= 0) {
                    p = p.Substring(i + 2);
                }
            }

            // Text without a leading '{' is accepted as it is, and nothing is consumed.
            return true;
        }


    }

    #endregion

    #region B层到M层请求上表

    /// <summary>
    /// b层到M层请求上表
    /// </summary>
    public class M2B_PVP_SIGNUP : ProtocolBase {
        public M2B_PVP_SIGNUP() {
            base.ID = Network.ProtocolID.M2B_PVP_SIGNUP;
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
                // A base with no text still produces "{},", the same shape DefaultParse strips.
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

            // A missing "}," is not an error here; the method still returns true.
            return true;
        }

    }

    #endregion

    #region M层到B层 返回报名的回复

    /// <summary>
    /// M层到B层 返回报名的回复
    /// </summary>
    public class B2M_PVP_SIGNUP : ProtocolBase {
        public B2M_PVP_SIGNUP() {
            base.ID = Network.ProtocolID.B2M_PVP_SIGNUP;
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
            // Reads only the base members; no result code of its own is read.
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



    #region b到b的请求抢桃花协议

    /// <summary>
    /// B到B的B到B的报名协议，确定是否达到报名的要求
    /// </summary>
    public class B2B_PVP_SignUp : ProtocolBase {
        public B2B_PVP_SignUp() {
            base.ID = Network.ProtocolID.B2B_PVP_SignUp;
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
                // Parsing resumes just past the first "}," after the base text; if none is found,
                // p keeps whatever the base parser left.
                int i = p.IndexOf("},");
                if (i >= 0) {
                    p = p.Substring(i + 2);
                }
            }

            // Returns true whenever the base parse succeeds or is skipped, since there are no
            // fields to read.
            return true;
        }
    }

    #endregion

    #pragma warning restore

    #endregion


}
