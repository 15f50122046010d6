/*
 * Carries the request to start a drill battle with four hero choices, and the reply with a result
 * code and a PVE_CREATE_BATTLE block. In both classes, DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers around an optional 32-bit ID. DefaultToString and DefaultParse map
 * the same fields to and from comma-separated hex text. The request's four heroes go out as 64-bit
 * values in slot order: front-upper, front-lower, back-upper, back-lower.
 */
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{       
    /// <summary>
    ///  请求开启演练战斗
    /// </summary>
    public class C2M_PvECreateBattle : ProtocolBase
    {
        /// <summary>
        /// 前排上位英雄
        /// </summary>
        public long lHeroiIDFU;

        /// <summary>
        /// 前排下位英雄
        /// </summary>
        public long lHeroiIDFD;

        /// <summary>
        /// 后排上位英雄
        /// </summary>
        public long lHeroiIDBU;

        /// <summary>
        /// 后排下位英雄
        /// </summary>
        public long lHeroiIDBD;
        public C2M_PvECreateBattle()
        {
          ID = ProtocolID.C2M_PvECreateBattle;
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
            // Each hero ID is a 64-bit value written in this slot order. UnpackMembers must read
            // them in the same order, or heroes land in the wrong positions.
            packer.Pack_int64(lHeroiIDFU);
            packer.Pack_int64(lHeroiIDFD);
            packer.Pack_int64(lHeroiIDBU);
            packer.Pack_int64(lHeroiIDBD);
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
            lHeroiIDFU = Unpacker.Get_int64();
            lHeroiIDFD = Unpacker.Get_int64();
            lHeroiIDBU = Unpacker.Get_int64();
            lHeroiIDBD = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // Example: lHeroiIDFU = 4096 prints as "1000,", and an empty slot holding 0 prints as
            // "0,".
            p += lHeroiIDFU.ToString("x") + ",";
            p += lHeroiIDFD.ToString("x") + ",";
            p += lHeroiIDBU.ToString("x") + ",";
            p += lHeroiIDBD.ToString("x") + ",";
            return p;
        }
        
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            // If p does not start with a brace, the base section is treated as absent and parsing
            // begins directly with the first hero ID.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            // Each parse consumes one value from the front of p. A failure returns false at once,
            // and the later hero fields are not touched.
            if (!ProtocolBase.ParseLong(ref p, ref lHeroiIDFU))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lHeroiIDFD))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lHeroiIDBU))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lHeroiIDBD))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 向客户端发送请求开启演练战斗响应协议
    /// </summary>
    public class M2C_PvECreateBattle : ProtocolBase
    {
        public int iResult;
        /// <summary>
        /// Created up front so a reply without battle data still packs and prints. UnpackMembers
        /// and DefaultParse replace it.
        /// </summary>
        public PVE_CREATE_BATTLE pBattle = new PVE_CREATE_BATTLE();
        public M2C_PvECreateBattle()
        {
          ID = ProtocolID.M2C_PvECreateBattle;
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
            // Here iResult comes before the nested battle block, and UnpackMembers,
            // DefaultToString and DefaultParse follow that same order.
            packer.Pack_int32(iResult);
            packer.PackProtocolBase(pBattle);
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
            iResult = Unpacker.Get_int32();
            pBattle = Unpacker.GetProtocolBase<PVE_CREATE_BATTLE>();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += iResult.ToString("x") + ",";
            // The nested block's ToString output is wrapped in braces and followed by a comma, the
            // same framing used for the base section.
            p += "{" + pBattle.ToString() +"},";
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
            if (!ProtocolBase.ParseInt(ref p, ref iResult))
                return false;
            if (!ProtocolBase.ParseProtocol<PVE_CREATE_BATTLE>(ref p, out pBattle))
                return false;
            return true;
        }
    }
}
