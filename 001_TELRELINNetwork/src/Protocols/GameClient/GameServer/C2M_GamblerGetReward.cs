/*
 * Packs and parses a request that carries two nested records after the base members: a
 * DB_CASINO_DATA and then a DB_CASINO_SCHEDULE_DATA. Each record is written with PackProtocolBase
 * and read back with GetProtocolBase in that same order. In the text form, each record's ToString
 * output is wrapped in braces and follows the braced base section.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //领取奖励
    public class C2M_GamblerGetReward : ProtocolBase
    {
        /// <summary>
        /// Both records start as new instances, so DefaultToString can call ToString on them before
        /// any unpack. UnpackMembers and DefaultParse assign new objects rather than filling these
        /// in.
        /// </summary>
        public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
        public DB_CASINO_SCHEDULE_DATA casinoTimeData = new DB_CASINO_SCHEDULE_DATA();

        public C2M_GamblerGetReward()
        {
            ID = ProtocolID.C2M_GamblerGetReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // GetProtocolBase in UnpackMembers is given the same false flag. The two sides have to
            // agree for the later bytes to line up.
            packer.PackProtocolBase(playerGamblerData, false);
            packer.PackProtocolBase(casinoTimeData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the records in the order PackMembers wrote them: the casino data first, then
            // the schedule data.
            playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
            casinoTimeData = Unpacker.GetProtocolBase<DB_CASINO_SCHEDULE_DATA>(false);
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += '{' + playerGamblerData.ToString() + "},";
            result += '{' + casinoTimeData.ToString() + "},";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            // If this step fails, parsing stops before casinoTimeData is touched, although
            // playerGamblerData has already been assigned through out.
            if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out playerGamblerData))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_CASINO_SCHEDULE_DATA>(ref p, out casinoTimeData))
                return false;

            return true;
        }
    }
}
