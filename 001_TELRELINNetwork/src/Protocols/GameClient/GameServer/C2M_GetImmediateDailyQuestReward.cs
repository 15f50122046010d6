/*
 * Defines five message types that share one pattern. Each constructor fixes the protocol ID.
 * PackMembers and UnpackMembers handle the base members and then each field in a fixed order, and
 * DefaultToString and DefaultParse produce and read a comma-separated text form with the base part
 * in braces. The types differ only in payload: none; a 64-bit login value; that value plus a
 * DB_IMMEDIATE_FIGHT_DATA record; a byte result code, an item ID, a record and an item array; and
 * a single 64-bit login value. DefaultPack and DefaultUnpack are the only places where the
 * optional leading 32-bit ID is handled.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //领取限时任务奖励
    public class C2M_GetImmediateDailyQuestReward : ProtocolBase
    {

        /// <summary>
        /// This type carries no fields of its own, so its packed body is just the base members,
        /// preceded by the ID if requested.
        /// </summary>
        public C2M_GetImmediateDailyQuestReward()
        {
            ID = ProtocolID.C2M_GetImmediateDailyQuestReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // This only calls base, so the type still serializes whatever ProtocolBase
            // contributes.
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            // With an empty base string the whole text is "{},", since there is nothing else to
            // append.
            return result;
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

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            // Returns true even when p still holds text. Anything after the base section is left
            // unread in p for the caller.
            return true;
        }
    }
    //领取限时任务奖励中转消息
    public class M2B_GetImmediateDailyQuestReward : ProtocolBase
    {
        /// <summary>
        /// loginID is the only payload and travels as an int64 after the base members.
        /// </summary>
        public long loginID;

        public M2B_GetImmediateDailyQuestReward()
        {
            ID = ProtocolID.M2B_GetImmediateDailyQuestReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(loginID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            loginID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            // Written in lowercase hex. For example, loginID = 4096 gives "1000,".
            result += loginID.ToString("x") + ",";

            return result;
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

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref loginID))
                return false;

            return true;
        }
    }
    //领取限时任务奖励
    public class B2M_GetImmediateDailyQuestReward : ProtocolBase
    {
        public long loginID;
        /// <summary>
        /// The record starts as a new object, so DefaultToString and PackProtocolBase have an
        /// instance to work on in a freshly built message.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public B2M_GetImmediateDailyQuestReward()
        {
            ID = ProtocolID.B2M_GetImmediateDailyQuestReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // loginID goes before the record. UnpackMembers reads them in this order, and
            // DefaultToString and DefaultParse follow it too.
            packer.Pack_int64(loginID);
            packer.PackProtocolBase(aImmediateData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            loginID = Unpacker.Get_int64();
            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += loginID.ToString("x") + ",";
            // The record's own ToString output is wrapped in braces, giving text of the form
            // {base},hex loginID,{record},.
            result += '{' + aImmediateData.ToString() + "},";

            return result;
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

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            // Parses in the order DefaultToString writes: loginID first, then the braced record.
            // The record is attempted only if loginID succeeded.
            if (!ProtocolBase.ParseLong(ref p, ref loginID))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData))
                return false;

            return true;
        }
    }
    //领取限时任务奖励
    public class M2C_GetImmediateDailyQuestReward : ProtocolBase
    {
        /// <summary>
        /// C# numbers these members implicitly from SUCCESS = 0, so ERROR is 1 and CLOSE is 5.
        /// Nothing in this class converts cResult to or from this enum.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = 0,
            ERROR,
            NOTFINISH,
            ALREADYGET,
            CLEAR_TIME,
            CLOSE,
        }

        /// <summary>
        /// cResult is a single byte both in the buffer and in text. For example, 3 prints as "3,"
        /// and 15 as "f,".
        /// </summary>
        public byte cResult;
        public uint uItemID;
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();
        /// <summary>
        /// Starts as an empty array rather than null, so a message built without items still has an
        /// array for PackArray and ArrayToString.
        /// </summary>
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];

        public M2C_GetImmediateDailyQuestReward()
        {
            ID = ProtocolID.M2C_GetImmediateDailyQuestReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is cResult, uItemID, the record, then the item array. UnpackMembers must
            // read in exactly this order, or every later field comes from the wrong offset.
            packer.Pack_byte(cResult);
            packer.Pack_uint32(uItemID);
            packer.PackProtocolBase(aImmediateData, false);
            packer.PackArray(aAllItems);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            uItemID = Unpacker.Get_uint32();
            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);
            // The array is read with GetArray_ProtocolBase, which pairs with the PackArray call in
            // PackMembers.
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += cResult.ToString("x") + ",";
            result += uItemID.ToString("x") + ",";
            result += '{' + aImmediateData.ToString() + "},";
            // ArrayToString does its own formatting, so no braces are added here, unlike the
            // single record on the line above.
            result += ProtocolBase.ArrayToString(aAllItems) + ",";

            return result;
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

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            if (!ProtocolBase.ParseByte(ref p, ref cResult))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uItemID))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData))
                return false;
            // Parsing stops at the first field that fails, and fields after it keep whatever
            // values they had.
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;

            return true;
        }
    }
    //限时任务奖励已领取刷新任务奖励
    public class M2B_UpDateImmediateDailyRrwardFlag : ProtocolBase
    {
        /// <summary>
        /// Named lLoginID here, unlike loginID in the other types, but packed the same way: as an
        /// int64 after the base members.
        /// </summary>
        public long lLoginID;

        public M2B_UpDateImmediateDailyRrwardFlag()
        {
            ID = ProtocolID.M2B_UpDateImmediateDailyRrwardFlag;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lLoginID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += lLoginID.ToString("x") + ",";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true and leaves lLoginID at its current value.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref lLoginID))
                return false;

            return true;
        }
    }
}
