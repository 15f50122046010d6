/*
 * Wraps one DB_IMMEDIATE_FIGHT_DATA record as a single message and converts it to and from a byte
 * buffer and text. The nested record is packed, read, printed and parsed through its own
 * ProtocolBase handling. This class therefore adds only the optional outer ID and the base fields
 * around it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2B_UpDateImmediatePlaceRewardFlag : ProtocolBase
    {
        /// <summary>
        /// Starts as a fresh instance so DefaultToString, which calls ToString on it, works on a
        /// newly built message. UnpackMembers and DefaultParse replace the object instead of
        /// filling it in.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public M2B_UpDateImmediatePlaceRewardFlag()
        {
            ID = ProtocolID.M2B_UpDateImmediatePlaceRewardFlag;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true, and the reader must pass the same
                // choice.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record is packed with false. UnpackMembers passes the same false to
            // GetProtocolBase, and the two must stay matched for the bytes to line up.
            packer.PackProtocolBase(this.aImmediateData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Records the unpacker's position after the nested record.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);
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
            // The nested record's text is wrapped in braces and followed by a comma, the same
            // framing used for the base part above.
            Out += "{" + this.aImmediateData.ToString() + "},"; // DB_IMMEDIATE_FIGHT_DATA
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input counts as success and keeps the current record.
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
                // Skips past the first "}," remaining after the base part, if present, before the
                // nested record is parsed.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseProtocol(ref p, out this.aImmediateData))
            {
                return false;
            }
            return true;
        }

    }
}
