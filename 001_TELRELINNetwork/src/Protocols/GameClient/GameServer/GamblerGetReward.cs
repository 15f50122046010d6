/*
 * Defines three message types. M2A_GamblerGetReward carries a 64-bit login_id and a byte
 * cTimeType. A2M_GamblerGetReward carries a DB_CASINO_DATA record and two int32 values.
 * M2C_GamblerGetReward carries an int32, an M2C_AccResData record, a DB_CASINO_DATA record and
 * another int32. In each type, PackMembers and UnpackMembers handle the base members and then the
 * fields in a fixed order. DefaultPack and DefaultUnpack wrap that with the optional 32-bit ID and
 * record UnpackedIndex, and DefaultToString and DefaultParse use the same order for a
 * lowercase-hex text form.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GamblerGetReward : ProtocolBase
    {
        public M2A_GamblerGetReward()
        {
            // Setting ID here lets a new instance pack under its own protocol number without the
            // caller assigning it.
            this.ID = ProtocolID.M2A_GamblerGetReward;
        }

        public long login_id;
        public byte cTimeType;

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
            // login_id is written first, then cTimeType. UnpackMembers reads the int64 and then
            // the byte in the same order.
            packer.Pack_int64(login_id);
            packer.Pack_byte(cTimeType);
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
            login_id = Unpacker.Get_int64();
            cTimeType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += login_id.ToString("x") + ",";
            // cTimeType prints as one or two hex digits. For example, 10 gives "a," and 255 gives
            // "ff,".
            result += cTimeType.ToString("x") + ",";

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

            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            // Fields are parsed in the order DefaultToString writes them. A failure on login_id
            // returns before cTimeType is read.
            if (!ProtocolBase.ParseByte(ref p, ref cTimeType))
                return false;

            return true;
        }
    }

    public class A2M_GamblerGetReward : ProtocolBase
    {
        public A2M_GamblerGetReward()
        {
            this.ID = ProtocolID.A2M_GamblerGetReward;
        }

        public int reward;
        public int result;
        public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();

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
            // The record goes first and the two int32 values follow, which differs from the
            // declaration order. UnpackMembers, DefaultToString and DefaultParse all follow this
            // packed order.
            packer.PackProtocolBase(playerGamblerData, false);
            packer.Pack_int32(reward);
            packer.Pack_int32(result);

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
            playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
            reward = Unpacker.Get_int32();
            result = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            // This local result hides the int32 field of the same name, which is why the field is
            // reached as this.result further down.
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += '{' + playerGamblerData.ToString() + "},";
            result += reward.ToString("x") + ",";
            // this.result is the int32 field. A negative value prints in two's complement; for
            // example, -1 gives "ffffffff,".
            result += this.result.ToString("x") + ",";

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

            if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out playerGamblerData))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref reward))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref result))
                return false;
            return true;
        }
    }

    public class M2C_GamblerGetReward : ProtocolBase
    {
        /// <summary>
        /// C# numbers these members implicitly as 0, 1 and 2. The result field is an int, and no
        /// code here converts it to this enum.
        /// </summary>
        public enum Result
        {
            SUCCESS = 0,
            ERROR_TIME,
            ERROR_DATA,
        }

        public M2C_GamblerGetReward()
        {
            this.ID = ProtocolID.M2C_GamblerGetReward;
        }

        public int reward;
        /// <summary>
        /// Both records are created up front so DefaultToString can call ToString on a freshly
        /// built message.
        /// </summary>
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
        public int result;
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
            // The order is reward, the two records, then result. UnpackMembers reads them the same
            // way, so any change here must be repeated there.
            packer.Pack_int32(reward);
            packer.PackProtocolBase(aAccResData, false);
            packer.PackProtocolBase(playerGamblerData, false);
            packer.Pack_int32(result);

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
            reward = Unpacker.Get_int32();
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
            result = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            // As in A2M_GamblerGetReward, the local string result hides the int field, so the
            // field is reached as this.result.
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += reward.ToString("x") + ",";
            result += '{' + aAccResData.ToString() + "},";
            result += '{' + playerGamblerData.ToString() + "},";
            result += this.result.ToString("x") + ",";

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

            if (!ProtocolBase.ParseInt(ref p, ref reward))
                return false;
            // The type argument is inferred from aAccResData's declared type, M2C_AccResData.
            if (!ProtocolBase.ParseProtocol(ref p, out aAccResData))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out playerGamblerData))
                return false;
            // Each helper takes p by ref, so this call picks up after the two records.
            if (!ProtocolBase.ParseInt(ref p, ref result))
                return false;
            return true;
        }
    }
}
