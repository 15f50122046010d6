/*
 * Carries a single 64-bit item unique ID after the base fields, converting it to and from a byte
 * buffer and a comma-separated hex text. The pack, unpack, print and parse paths each handle just
 * this one field, after whatever the base class handles.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadEquipBuffData : ProtocolBase
    {
        public long lItemUniqueID;

        public C2M_LoadEquipBuffData()
        {
            ID = ProtocolID.C2M_LoadEquipBuffData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; the reader must pass the same choice
                // as unpackID.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The only field of this message is one int64 after the base fields.
            packer.Pack_int64(this.lItemUniqueID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Keeps the unpacker's position after lItemUniqueID is read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lItemUniqueID = Unpacker.Get_int64();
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
            // Printed in hex: an ID of 255 prints "ff,", and a negative ID prints in two's
            // complement.
            Out += this.lItemUniqueID.ToString("x") + ","; // long 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is treated as success and leaves lItemUniqueID unchanged.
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
                // Skips past the first "}," left after the base part is parsed; if there is none,
                // p is unchanged.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseLong(ref p, ref this.lItemUniqueID))
            {
                return false;
            }
            return true;
        }

    }
}
