/*
 * Defines the request and reply pair for collecting a guild commission, and how each one becomes
 * bytes and a debug text form. DefaultPack builds a BinaryPacker, optionally writes the protocol
 * ID as a 32-bit value, lets PackMembers append the fields and stores the result in Data.
 * DefaultUnpack reads the same layout back. DefaultToString and DefaultParse make the same round
 * trip through a comma-separated string, so in each class the pack, unpack, string and parse
 * orders must stay identical.
 */
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{       
    /// <summary>
    /// 领取行会提成
    /// </summary>
    public class C2M_GetGuildCommission : ProtocolBase
    {
        /// <summary>
        /// DefaultPack writes the ID set here when packID is true. DefaultUnpack with unpackID true
        /// replaces it with whatever number it reads, because the enum cast does not check the
        /// value.
        /// </summary>
        public C2M_GetGuildCommission()
        {
          ID = ProtocolID.C2M_GetGuildCommission;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            // The request has no fields of its own, so its body is the optional ID followed only
            // by what the base class packs.
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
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
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // The base section is always written as a braced group followed by a comma, even when
            // empty, so DefaultParse can find it by the leading brace.
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            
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
                // After the base class parses its part, everything up to and including the first
                // closing brace and comma is dropped, so the next field starts at the front of p.
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            return true;
        }
    }

    /// <summary>
    /// 向客户端发送领取行会提成响应协议
    /// </summary>
    public class M2C_GetGuildCommission : ProtocolBase
    {
        public int iCost;
        public int iResult;
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public M2C_GetGuildCommission()
        {
          ID = ProtocolID.M2C_GetGuildCommission;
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
            // Wire order is aAccResData, then iCost, then iResult, which differs from the
            // declaration order. UnpackMembers, DefaultToString and DefaultParse follow the same
            // sequence and must change together.
            packer.PackProtocolBase(aAccResData);
            packer.Pack_int32(iCost);
            packer.Pack_int32(iResult);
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
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            iCost = Unpacker.Get_int32();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += "{" + aAccResData.ToString() +"},";
            // Integers are written in lowercase hexadecimal, so iCost = 255 becomes "ff," and -1
            // becomes "ffffffff,".
            p += iCost.ToString("x") + ",";
            p += iResult.ToString("x") + ",";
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
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iCost))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iResult))
                return false;
            return true;
        }
    }
}
