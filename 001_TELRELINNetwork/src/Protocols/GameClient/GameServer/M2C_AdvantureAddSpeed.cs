/*
 * Server reply carrying three nested records: an adventure record followed by two result records,
 * each serialized by its own type. Packing, unpacking, printing and parsing all take them in the
 * order UpdateData, accResData, pointsData, and that order is the contract between the two ends.
 * These fields have no initializers, unlike several other replies, so they stay null until they
 * are assigned or unpacked.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 冒险加速成功返回
    /// </summary>
    public class M2C_AdvantureAddSpeed : ProtocolBase
    {
        /// <summary>
        /// DefaultToString calls ToString on all three fields, so each one must be non-null before
        /// printing.
        /// </summary>
        public DB_ADVANTURE_DATA UpdateData;
        public M2C_AccResData accResData;
        public M2C_PointsData pointsData;

        public M2C_AdvantureAddSpeed() : base()
        {
            ID = ProtocolID.M2C_AdvantureAddSpeed;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(UpdateData);
            packer.PackProtocolBase(accResData);
            // Each nested record writes its own bytes, so a layout change in any of these types
            // also changes this message.
            packer.PackProtocolBase(pointsData);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each field is replaced by the record read from the bytes, in the same order
            // PackMembers wrote them.
            UpdateData = (DB_ADVANTURE_DATA)Unpacker.GetProtocolBase<DB_ADVANTURE_DATA>();
            accResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>();
            pointsData = (M2C_PointsData)Unpacker.GetProtocolBase<M2C_PointsData>();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            Parent += "{" + UpdateData.ToString() + "},";
           Parent += "{" + accResData.ToString() + "},";
            Parent += "{" + pointsData.ToString() + "},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            // Parsing stops at the first record that fails. Fields parsed before it keep their new
            // values, and later fields are not touched.
            if (ParseProtocol<DB_ADVANTURE_DATA>(ref p, out UpdateData) == false) { return false; }
            if (ParseProtocol<M2C_AccResData>(ref p, out accResData) == false) { return false; }
            if (ParseProtocol<M2C_PointsData>(ref p, out pointsData) == false) { return false; }
			return true;
        }        
    }
}
