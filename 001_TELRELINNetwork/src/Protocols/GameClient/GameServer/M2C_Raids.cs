/*
 * Carries the result of a raid request: a result code, a nested M2C_AccResData record, the map ID
 * and count, three gains as signed 32-bit values, and four arrays of heroes, reward items, reward
 * item IDs and reward item counts. PackMembers writes these after the base members in declaration
 * order, and UnpackMembers reads them back in the same order. Adding a field means changing both
 * methods, plus DefaultToString and DefaultParse, which use that same order in text.
 * GetAndSetResult views the raw result byte as the RESULT enum.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Response to C2M_Raids.
    /// </summary>
    public class M2C_Raids : ProtocolBase
    {
        /// <summary>
        /// The raw byte behind GetAndSetResult: 0 is OK and 1 is DATA_ERROR.
        /// </summary>
        public byte result;

        /// <summary>
        /// Created up front, so a new instance has a nested record to pack and print.
        /// </summary>
        public M2C_AccResData accResData = new M2C_AccResData();

        public uint uMapID;  // raids map ID
        public int raidsCount; // raids count
        public int nAddMoney; // money which is added by raids
        public int nAddPlayerExp; // player exp which is added by raids
        public int nAddMeltingPotExp; // melting pot exp which is added by raids
        /// <summary>
        /// All four arrays start empty rather than null, so a new instance packs and prints them as
        /// having no entries.
        /// </summary>
        public DB_HERO_DATA[] addHeros = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] addRewardItems = new DB_ITEM_DATA[0];
        public UInt32[] addRewardItemIDs = new UInt32[0];
        public Int32[] addRewardItemNums = new Int32[0];

        public enum RESULT : byte
        {
            OK = 0,
            /// <summary>
            /// Takes the value 1, the next value after OK.
            /// </summary>
            DATA_ERROR,
        }

        public M2C_Raids()
        {
            this.ID = ProtocolID.M2C_Raids;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The result byte comes first after the base members, both here and in UnpackMembers.
            packer.Pack_byte(this.result);
            // The same false flag is passed to GetProtocolBase in UnpackMembers; the two calls
            // must agree for the nested record's bytes to line up.
            packer.PackProtocolBase(this.accResData, false);
            packer.Pack_uint32(uMapID);
            packer.Pack_int32(raidsCount);
            packer.Pack_int32(nAddMoney);
            packer.Pack_int32(nAddPlayerExp);
            packer.Pack_int32(nAddMeltingPotExp);
            // Both arrays of records are written with PackArray and read back with
            // GetArray_ProtocolBase in the same order.
            packer.PackArray(addHeros);
            packer.PackArray(addRewardItems);
            // IDs and counts go as two separate arrays, IDs first.
            packer.PackArray(addRewardItemIDs);
            packer.PackArray(addRewardItemNums);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.result = Unpacker.Get_byte();
            // Replaces accResData with a new record read from the data.
            this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            this.uMapID = Unpacker.Get_uint32();  // raids map ID
            this.raidsCount = Unpacker.Get_int32(); // raids count
            this.nAddMoney = Unpacker.Get_int32(); // money which is added by raids
            this.nAddPlayerExp = Unpacker.Get_int32(); // player exp which is added by raids
            this.nAddMeltingPotExp = Unpacker.Get_int32(); // melting pot exp which is added by raids
            this.addHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            this.addRewardItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            // Element types must match PackMembers: unsigned for the IDs, signed for the counts.
            this.addRewardItemIDs = Unpacker.GetArray_uint32();
            this.addRewardItemNums = Unpacker.GetArray_int32();
        }

        #region ToString,Parse

        public override string DefaultToString()
        {
            string ans = base.DefaultToString();

            if (ans != string.Empty)
            {
                ans = "{" + ans + "}" + ",";
            }
            else
            {
                ans = "{}" + ",";
            }
            // Printed in hexadecimal, so DATA_ERROR appears as "1".
            ans += this.result.ToString("x") + ",";
            // The nested record's text gets its own braces, which set its fields apart from the
            // ones that follow.
            ans += "{" + this.accResData.ToString() + "}" + ",";
            ans += this.uMapID.ToString("x") + ",";
            ans += this.raidsCount.ToString("x") + ",";
            ans += this.nAddMoney.ToString("x") + ",";
            ans += this.nAddPlayerExp.ToString("x") + ",";
            ans += this.nAddMeltingPotExp.ToString("x") + ",";
            // Each array is followed by exactly one comma that ends it.
            ans += ProtocolBase.ArrayToString(this.addHeros);
            ans += ",";
            ans += ProtocolBase.ArrayToString(this.addRewardItems);
            ans += ",";
            ans += ProtocolBase.ArrayToString(this.addRewardItemIDs);
            ans += ",";
            ans += ProtocolBase.ArrayToString(this.addRewardItemNums);
            ans += ",";
            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds and leaves every field as it was.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }

            // Fields are parsed in the order DefaultToString wrote them. The first failure returns
            // false, and fields not yet reached keep their old values.
            if (!ProtocolBase.ParseByte(ref p, ref this.result)) return false;
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.accResData)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref this.uMapID)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.raidsCount)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddMoney)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddPlayerExp)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddMeltingPotExp)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.addHeros)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.addRewardItems)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.addRewardItemIDs)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.addRewardItemNums)) return false;
            return true;
        }
        #endregion

        #region Accessor
        /// <summary>
        /// Result.<br />
        /// 処理結果
        /// </summary>
        public RESULT GetAndSetResult
        {
            get
            {
                // A byte with no named member, for example 5, still converts and gives an unnamed
                // RESULT value.
                return (RESULT)(this.result);
            }
            set
            {
                // Stores the enum's underlying byte, so setting DATA_ERROR stores 1.
                this.result = (byte)value;
            }
        }
        #endregion
    }
}
