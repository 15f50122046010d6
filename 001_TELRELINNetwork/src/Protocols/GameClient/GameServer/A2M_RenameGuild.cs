/*
 * Carries a guild rename outcome for one login: a one-byte result, the 64-bit login_id and the new
 * name. Here result comes before login_id, and PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse all keep that order. The binary form is framed by DefaultPack and DefaultUnpack,
 * which optionally put the protocol ID in front and note how many bytes were consumed.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_RenameGuild : ProtocolBase
    {
        public byte result;
        public Int64 login_id;
        /// <summary>
        /// Starts as an empty string rather than null, so the field holds a string before a name is
        /// assigned.
        /// </summary>
        public string name = string.Empty;

        public A2M_RenameGuild()
        {
            this.ID = ProtocolID.A2M_RenameGuild;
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
            // result goes before login_id in this message; UnpackMembers reads in the same order,
            // and swapping either side alone would read the result byte as the start of the 64-bit
            // id.
            packer.Pack_byte(this.result);
            packer.Pack_int64(this.login_id);
            packer.Pack_string(this.name);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // The recorded index marks the end of the name, the last field read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.result = Unpacker.Get_byte();
            this.login_id = Unpacker.Get_int64();
            this.name = Unpacker.Get_string();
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
            ret += this.result.ToString("x") + ",";
            ret += this.login_id.ToString("x") + ",";
            // The name is appended as it is, without quoting, so result 1, login_id 42 and name
            // "Blue" give "{},1,2a,Blue," after an empty base part.
            ret += this.name + ",";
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
                intAux = p.IndexOf("},");
                if (intAux >= 0)
                {
                    p = p.Substring(intAux + 2);
                }
            }
            // The parsers run in the order DefaultToString wrote: result, then login_id, then
            // name.
            if (!ParseByte(ref p, ref this.result))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseString(ref p, ref this.name))
            {
                return false;
            }
            return true;
        }

    }
    
}
