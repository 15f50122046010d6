/*
 * Carries a guild-creation request with the guild name pName, the 64-bit login_id and an unsigned
 * 64-bit EndPointID. PackMembers and UnpackMembers write and read these after the base fields in
 * that order, and DefaultToString and DefaultParse keep the same order in the text form.
 * DefaultPack and DefaultUnpack frame the binary form with an optional protocol ID and record how
 * many bytes were consumed.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_CreateGuild : ProtocolBase
    {

        /// <summary>
        /// Has no initializer, so pName is null until a caller, UnpackMembers or DefaultParse
        /// assigns it.
        /// </summary>
        public string pName;
        public Int64 login_id;

        /// <summary>
        /// Unsigned, so it goes through Pack_uint64, Get_uint64 and ParseULong rather than the
        /// signed calls used for login_id.
        /// </summary>
        public UInt64 EndPointID;

        public M2A_CreateGuild()
        {
            this.ID = ProtocolID.M2A_CreateGuild;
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
            // The string goes first, before the two 64-bit values; UnpackMembers reads Get_string
            // first to stay aligned.
            packer.Pack_string(this.pName);
            packer.Pack_int64(this.login_id);
            packer.Pack_uint64(this.EndPointID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the position after EndPointID, the last field read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pName = Unpacker.Get_string();
            this.login_id = Unpacker.Get_int64();
            this.EndPointID = Unpacker.Get_uint64();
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
            // With an empty base part, pName "Oak", login_id 7 and EndPointID 255 give
            // "{},Oak,7,ff,"; the name is written without quoting.
            ret += this.pName + ",";
            ret += this.login_id.ToString("x") + ",";
            ret += this.EndPointID.ToString("x") + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is treated as success and leaves every field as it was.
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
            // The parsers follow the order DefaultToString wrote: name, login_id, then EndPointID.
            if (!ParseString(ref p, ref this.pName))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseULong(ref p, ref this.EndPointID))
            {
                return false;
            }
            return true;
        }

    }
    
}
