/*
 * Carries a guild-creation result for one login: a 64-bit login_id, a one-byte aResult and a
 * nested M2C_GuildData. DefaultPack builds a byte buffer around PackMembers, and DefaultUnpack
 * reads one back through UnpackMembers; both pairs handle the base class's fields first and then
 * these three in one fixed order. DefaultToString and DefaultParse do the same for a
 * comma-separated text form in which the base part sits inside braces.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_CreateGuild : ProtocolBase
    {
        public Int64 login_id;
        public byte aResult;
        /// <summary>
        /// Starts as an empty instance so DefaultToString's call on it and packing both have an
        /// object before UnpackMembers or DefaultParse replaces it.
        /// </summary>
        public M2C_GuildData guildData = new M2C_GuildData();

        public A2M_CreateGuild()
        {
            this.ID = ProtocolID.A2M_CreateGuild;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // The ID prefix is written only when packID is set, so the reader must pass the same
            // choice as unpackID or every later field is read from the wrong offset.
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_byte(this.aResult);
            // The false flag here is matched by GetProtocolBase in UnpackMembers, so the nested
            // data is written and read the same way, inline after aResult.
            packer.PackProtocolBase(this.guildData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the unpacker's position after the last field, which tells the caller how
            // much of UnpackData this message took.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.aResult = Unpacker.Get_byte();
            this.guildData = Unpacker.GetProtocolBase<M2C_GuildData>(false);

        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            else
            {
                ret = "{}" + ",";
            }
            // Numbers are written in hex, so with an empty base part, login_id 255 and aResult 3
            // give "{},ff,3," before the braced guild data.
            ret += this.login_id.ToString("x") + ",";
            ret += this.aResult.ToString("x") + ",";
            ret += "{" + this.guildData.ToString() + "}" + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int intAux;
                // Drops text up to and including the first "}," so the field parsers start after
                // the base part; if none is found, p stays as the base parse left it.
                intAux = p.IndexOf("},");
                if (intAux >= 0)
                {
                    p = p.Substring(intAux + 2);
                }
            }
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.aResult))
            {
                return false;
            }
            if (!ParseProtocol<M2C_GuildData>(ref p, out this.guildData))
            {
                return false;
            }
            return true;
        }

    }
    
}
