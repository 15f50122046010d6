/*
 * Defines a request to claim a drill chest, holding one chest number, and a message holding
 * login_id, iRankBase and iWave. In both, DefaultPack and DefaultUnpack surround PackMembers and
 * UnpackMembers with an optional 32-bit ID. DefaultToString and DefaultParse move the same fields
 * through a comma-separated hex string.
 */
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{       
    /// <summary>
    /// 演练领取宝箱
    /// </summary>
    public class C2M_PvEGetChest : ProtocolBase
    {
        public int iChest;
        public C2M_PvEGetChest()
        {
          ID = ProtocolID.C2M_PvEGetChest;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // iChest is the only field, a 32-bit signed value written after the base members.
            packer.Pack_int32(iChest);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            iChest = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // Example: iChest = 3 appends "3," and iChest = 12 appends "c,".
            p += iChest.ToString("x") + ",";
            return p;
        }
        
        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves iChest unchanged.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            if (!ProtocolBase.ParseInt(ref p, ref iChest))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 演练领取宝箱
    /// </summary>
    public class M2A_PvEGetChest : ProtocolBase
    {
        /// <summary>
        /// login_id is 64-bit, while iRankBase and iWave are 32-bit. Each must be read back with
        /// the matching width, in the order PackMembers writes them.
        /// </summary>
        public long login_id;
        public int iRankBase;
        public int iWave;
        public M2A_PvEGetChest()
        {
          ID = ProtocolID.M2A_PvEGetChest;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order login_id, iRankBase, iWave is shared by UnpackMembers, DefaultToString and
            // DefaultParse.
            packer.Pack_int64(login_id);
            packer.Pack_int32(iRankBase);
            packer.Pack_int32(iWave);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the reader position after iWave, so it can be read once
            // unpacking is done.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            iRankBase = Unpacker.Get_int32();
            iWave = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += login_id.ToString("x") + ",";
            // Example: login_id = 1, iRankBase = 10 and iWave = 20 print as "1,a,14,".
            p += iRankBase.ToString("x") + ",";
            p += iWave.ToString("x") + ",";
            return p;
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
                int i = p.IndexOf("},");
                // If no closing brace and comma is found, p stays as the base parse left it, and
                // field parsing continues from there.
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iRankBase))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iWave))
                return false;
            return true;
        }
    }
}
