/*
 * Carries a guild rename outcome: a one-byte result and the guild name. The four byte constants
 * give named values from 0 to 3 that the result byte can hold, though the class stores any byte
 * value. Binary and text forms both place result before name after the base fields, and the
 * readers depend on that order.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RenameGuild : ProtocolBase
    {
        /// <summary>
        /// Named result values for this message; result is a plain byte, so these can be assigned
        /// to it directly.
        /// </summary>
        public const byte SUCCESS = 0;
        public const byte BAD_NAME = 1;
        public const byte ERROR = 2;
        public const byte REPEAT = 3;

        public byte result;
        /// <summary>
        /// Starts as an empty string, so the field holds a string before a name is set.
        /// </summary>
        public string name = string.Empty;

        public M2C_RenameGuild()
        {
            this.ID = ProtocolID.M2C_RenameGuild;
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
            packer.Pack_byte(this.result);
            // The result byte is written before the string; UnpackMembers reads them in the same
            // order.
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
            // Records the position after the name, the last field read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.result = Unpacker.Get_byte();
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
            // The name is appended without quoting, so result REPEAT and name "Oak" give
            // "{},3,Oak," after an empty base part.
            ret += this.name + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves both fields as they were.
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
            // The result byte is parsed first, then the name, matching DefaultToString.
            if (!ParseByte(ref p, ref this.result))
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
