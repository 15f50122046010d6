/*
 * Converts a request that carries one 64-bit field, lAID, to and from two forms: a byte buffer
 * built with BinaryPacker and read with BinaryUnpacker, and a comma-separated text form that
 * writes numbers in lowercase hex. DefaultPack and DefaultUnpack create the packer or unpacker and
 * handle the optional leading 32-bit protocol ID. They then hand field order to PackMembers and
 * UnpackMembers, which both process the base members before lAID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    public class C2B_CloseBattleRoom : ProtocolBase {
        public long lAID;
        
        public C2B_CloseBattleRoom() {
            // The constructor fixes ID, so DefaultPack writes the right protocol number without
            // the caller having to set it.
            ID = ProtocolID.C2B_CloseBattleRoom;
        }
        
        public override void DefaultPack(bool packID) {
            //创建打包工具
            BinaryPacker Packer = new BinaryPacker();
            
            //打包协议号,如果传入的参数确定需要打包协议号
            if (packID)
                Packer.PackU32((uint)ID);
            
            //打包成员
            this.PackMembers(ref Packer);
            
            //获取打包的数据
            Data = Packer.GetBuffer();
        }
        
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            // This must sit at the same position as the Get_int64 in UnpackMembers, or lAID would
            // be read from the wrong bytes.
            packer.Pack_int64(lAID);
        }
        
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            //创建解包工具
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            
            //解出协议号,如果传入的参数确定需要拆出协议号
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            
            // UnpackedIndex is read after the members are unpacked, so it marks the byte just past
            // lAID.
            this.UnpackMembers(ref Unpacker);
            //记录解包完成的位置
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            lAID = Unpacker.Get_int64();
        }
        
        public override string DefaultToString() {
            //取父类的结果,协议号不算入结果,SEQ如果存在也不算入结果
            string result = base.DefaultToString();
            //判定父类的结果是否为空,为空则该成员是第一个成员,否则就为其成员
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";
            
            // Negative values print in two's complement. For example, lAID = -1 gives
            // "ffffffffffffffff,", and with an empty base the whole text is
            // "{},ffffffffffffffff,".
            result += lAID.ToString("x") + ",";
            
            return result;
        }
        
        public override bool DefaultParse(ref string p) {
            // Empty input counts as success and leaves lAID unchanged.
            if (p == string.Empty)
                return true;
            
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                
                // Moves p to just past the first "}," left after the base parse. If there is no
                // match, p stays as the base returned it.
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            
            //以下是成员解析
            if (!ProtocolBase.ParseLong(ref p, ref lAID))
                return false;
            
            return true;
        }
    }
}
