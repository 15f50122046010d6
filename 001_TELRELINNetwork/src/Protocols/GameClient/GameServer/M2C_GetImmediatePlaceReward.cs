/*
 * Carries the reply to an immediate place reward request: a result byte, a DB_IMMEDIATE_FIGHT_DATA
 * record, an array of items and an unsigned item ID. It converts the reply to and from a byte
 * buffer and a comma-separated text. Unlike the other replies here, the result comes first on the
 * wire. The pack, unpack, print and parse methods all keep the declared order after the base
 * fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetImmediatePlaceReward : ProtocolBase
    {
        /// <summary>
        /// All five values are set explicitly, so reordering the names would not change their
        /// numbers.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS = 0,
            NO_GET_TIME = 1,
            DATA_ERROR = 2,
            ISGET = 3,
            NOGIFT = 4
        }

        public byte bResult;
        /// <summary>
        /// Starts as a fresh record and an empty array, so DefaultToString works on a newly built
        /// reply.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
        public uint personitemID;

        public M2C_GetImmediatePlaceReward()
        {
            ID = ProtocolID.M2C_GetImmediatePlaceReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; the reader must pass the same
                // choice.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Wire order after the base fields is result byte, nested record packed with false,
            // item array, then uint32. UnpackMembers reads them in the same order with the same
            // false flag.
            base.PackMembers(ref packer);
            packer.Pack_byte(this.bResult);
            packer.PackProtocolBase(this.aImmediateData, false);
            packer.PackArray(this.aAllItems);
            packer.Pack_uint32(this.personitemID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Records the unpacker's position after personitemID.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.bResult = Unpacker.Get_byte();
            this.aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);
            this.aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            this.personitemID = Unpacker.Get_uint32();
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
            // Numbers print in hex: bResult 3 (ISGET) prints "3", and personitemID 300 prints
            // "12c".
            Out += this.bResult.ToString("x") + ","; // byte
            Out += "{" + this.aImmediateData.ToString() + "},"; // DB_IMMEDIATE_FIGHT_DATA
            Out += ArrayToString(this.aAllItems) + ","; // DB_ITEM_DATA[] 
            Out += this.personitemID.ToString("x") + ","; // uint 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input counts as success and leaves the members unchanged.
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
                // Skips past the first "}," remaining after the base part, if one exists.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Members are parsed in wire order. The first failure returns false, and the members
            // after it are left as they were.
            if (!ParseByte(ref p, ref this.bResult))
            {
                return false;
            }
            if (!ParseProtocol(ref p, out this.aImmediateData))
            {
                return false;
            }
            if (!ParseArray(ref p, out this.aAllItems))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref this.personitemID))
            {
                return false;
            }
            return true;
        }

    }
}
