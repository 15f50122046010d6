/*
 * Defines a request and a reply for accumulated-charge gifts. M2A_GetAccChargeGift carries a
 * 64-bit login_id and a 32-bit nQuestID. A2M_GetAccChargeGift carries the quest ID, a result byte,
 * an accumulated point count, one nested M2C_PointsData and two arrays. In every method the fields
 * follow the base members in declaration order, in binary (PackMembers and UnpackMembers) and in
 * text (DefaultToString and DefaultParse). Adding or moving a field therefore means changing all
 * four methods together.
 */
using TELRELIN.Network.Protocols.Structure;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetAccChargeGift : ProtocolBase
    {
        /*! 玩家ID */
        public long login_id;
        /*! 任务ID */
        public int nQuestID;

        public M2A_GetAccChargeGift()
        {
            this.ID = ProtocolID.M2A_GetAccChargeGift;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The 64-bit login_id is written first, then the 32-bit quest ID. UnpackMembers reads
            // Get_int64 and then Get_int32 in the same order.
            packer.Pack_int64(this.login_id);
            packer.Pack_int32(this.nQuestID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            // Marks where reading stopped after nQuestID.
            this.UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.login_id = Unpacker.Get_int64();
            this.nQuestID = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";
            
            buffer = buffer + this.login_id.ToString("x") + ",";
            // Both numbers print in lowercase hex: login_id 26 and nQuestID 10 give "1a,a,".
            buffer = buffer + this.nQuestID.ToString("x") + ",";

            return buffer;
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

                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            if (!ParseLong(ref p, ref this.login_id)) return false;
            // ParseInt runs only if ParseLong succeeded, so a bad login_id leaves nQuestID
            // unchanged.
            if (!ParseInt(ref p, ref this.nQuestID)) return false;

            return true;
        }
    }

    public class A2M_GetAccChargeGift : ProtocolToClient
    {
        /*! 任务ID */
        public int nQuestID;
        /*! 结果 */
        public byte cResult;
        /*! 累计充值点数 */
        public int nAccPoints;
        /*! 玩家点数数据 */
        public M2C_PointsData aPointsData;
        /*! 累充数据 */
        public TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACC_CHARGE_DATA[] dbAccChargeDatas = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACC_CHARGE_DATA[0];
        /*! 累充奖励数据 */
        public TELRELIN.Network.Protocols.GameClient.GameServer.AccChargeGift[] accChargeGifts = new TELRELIN.Network.Protocols.GameClient.GameServer.AccChargeGift[0];

        public A2M_GetAccChargeGift()
        {
            this.ID = ProtocolID.A2M_GetAccChargeGift;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int32(this.nQuestID);
            packer.Pack_byte(this.cResult);
            packer.Pack_int32(this.nAccPoints);
            // The nested points data is packed with the flag false, and UnpackMembers reads it
            // with GetProtocolBase passing false as well. The two calls must stay matched.
            packer.PackProtocolBase(this.aPointsData, false);
            // Both arrays start empty rather than null and are written after the nested points
            // data, charge data first and gifts second.
            packer.PackArray(this.dbAccChargeDatas);
            packer.PackArray(this.accChargeGifts);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID) Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.nQuestID = Unpacker.Get_int32();
            this.cResult = Unpacker.Get_byte();
            this.nAccPoints = Unpacker.Get_int32();
            // The nested M2C_PointsData is read at the same place it was written: after nAccPoints
            // and before the arrays.
            this.aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            this.dbAccChargeDatas = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACC_CHARGE_DATA>();
            this.accChargeGifts = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.AccChargeGift>();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            buffer = buffer + this.nQuestID.ToString("x") + ",";
            // cResult is a byte, so it prints as at most two hex digits; 200, for example, prints
            // as "c8".
            buffer = buffer + this.cResult.ToString("x") + ",";
            buffer = buffer + this.nAccPoints.ToString("x") + ",";
            // aPointsData is printed through its own ToString inside braces, so it must not be
            // null here; a null value throws NullReferenceException.
            buffer = buffer + "{" + this.aPointsData.ToString() + "},";
            buffer = buffer + ArrayToString(this.dbAccChargeDatas) + ",";
            buffer = buffer + ArrayToString(this.accChargeGifts) + ",";

            return buffer;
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

                int endIndex = p.IndexOf("},");
                // After the base section is skipped, p should start at nQuestID.
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            if (!ParseInt(ref p, ref this.nQuestID)) return false;
            if (!ParseByte(ref p, ref this.cResult)) return false;
            if (!ParseInt(ref p, ref this.nAccPoints)) return false;
            // The nested points data is parsed between the scalar fields and the arrays, which
            // matches where DefaultToString places it.
            if (!ParseProtocol<M2C_PointsData>(ref p, out this.aPointsData)) return false;
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACC_CHARGE_DATA>(ref p, out this.dbAccChargeDatas)) return false;
            // Each step returns false on failure, so fields after a failed one keep their earlier
            // values.
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.AccChargeGift>(ref p, out this.accChargeGifts)) return false;

            return true;
        }
    }

}
