/*
 * Carries a guild-creation result: a one-byte aResult followed by a nested M2C_GuildData.
 * PackMembers writes the base fields, then aResult, then the nested data inline, and UnpackMembers
 * reads them in that order. DefaultToString wraps the base part and the nested data in braces, and
 * DefaultParse reads the result byte and the nested protocol back after skipping the base part.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateGuild : ProtocolBase
    {
        public byte aResult;
        /// <summary>
        /// Starts as an empty instance so packing and DefaultToString's call on it have an object
        /// before UnpackMembers or DefaultParse replaces it.
        /// </summary>
        public M2C_GuildData guildData = new M2C_GuildData();

        public M2C_CreateGuild()
        {
            this.ID = ProtocolID.M2C_CreateGuild;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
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
            packer.Pack_byte(this.aResult);
            // The false flag is matched by GetProtocolBase in UnpackMembers, so the nested data is
            // read in the same form it was written.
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
            // Records the position after the nested guild data, the end of this message.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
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
            // With an empty base part and aResult 2, the text starts "{},2," and the guild data
            // follows inside its own braces.
            ret += this.aResult.ToString("x") + ",";
            ret += "{" + this.guildData.ToString() + "}" + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and changes nothing.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int intAux;
                intAux = p.IndexOf("},");
                if (intAux >= 0)
                {
                    p = p.Substring(intAux + 2);
                }
            }
            if (!ParseByte(ref p, ref this.aResult))
            {
                return false;
            }
            // guildData is an out argument, so ParseProtocol assigns it before returning, whether
            // it succeeds or not.
            if (!ParseProtocol<M2C_GuildData>(ref p, out this.guildData))
            {
                return false;
            }
            return true;
        }

    }
    
}
