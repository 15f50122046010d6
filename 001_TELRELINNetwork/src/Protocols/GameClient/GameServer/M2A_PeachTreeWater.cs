/*
 * Pairs a signed 64-bit id with a PEACHTREE_DATA record and moves them between object, bytes and
 * text. The id comes first and the nested record second in PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse alike. A2M_LoadPeachData puts its record before its id, so the
 * two layouts differ. DefaultPack and DefaultUnpack each create their own packer or unpacker and
 * store the outcome in base.Data or base.UnpackedIndex.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 管理器发器返回桃子的信息
    /// </summary>
    public class M2A_PeachTreeWater : ProtocolBase
    {
        public long aid = 0;
        /// <summary>
        /// Starts as an empty record so it can be packed or printed before any data is assigned;
        /// UnpackMembers and DefaultParse replace the reference.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.PEACHTREE_DATA tPeachData =
            new TELRELIN.Network.Protocols.GameClient.GameServer.PEACHTREE_DATA();

        public M2A_PeachTreeWater()
        {
            base.ID = Network.ProtocolID.M2A_PeachTreeWater;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker bp = new BinaryPacker();
            if (packID)
            {
                bp.PackU32((uint)base.ID);
            }
            PackMembers(ref bp);
            base.Data = bp.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(this.aid);

            // The false argument goes to the packer for the nested record. UnpackMembers passes
            // the same false to GetProtocolBase, and the two sides should be kept the same.
            packer.PackProtocolBase(this.tPeachData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.aid = Unpacker.Get_int64();

            this.tPeachData =
                Unpacker.GetProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.PEACHTREE_DATA>(false);

        }

        public override string DefaultToString()
        {
            string desc = base.DefaultToString();

            if (desc != string.Empty)
            {
                desc = "{" + desc + "},";
            }
            else
            {
                desc = "{},";
            }

            desc += this.aid.ToString("x") + ",";

            // The nested record's own text is wrapped in braces and ends with a comma, as
            // "{...},".
            desc += "{" + this.tPeachData.ToString() + "},";

            return desc;
        }

        public override bool DefaultParse(ref string p)
        {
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
                int i = p.IndexOf("},");
                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            if (!ProtocolBase.ParseLong(ref p, ref this.aid))
            {
                return false;
            }

            // Because this is an out parameter, the call assigns tPeachData whenever it returns,
            // so a false result can still leave the record replaced; aid has already been set by
            // then.
            if (!ProtocolBase.ParseProtocol<PEACHTREE_DATA>(ref p, out this.tPeachData))
            {
                return false;
            }
    


            return true;
        }

    }
}
