/*
 * Reply to a rank-data request: a result byte, the item id, one fight record and an array of item
 * records. The fields travel as cResult, uSPItemID, aImmediateData, aAllItems in every path,
 * binary and text. The uSPItemID and record types match those in B2M_GetImmediateDailyRankData.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetImmediateDailyRankData : ProtocolBase
    {
        /// <summary>
        /// Default numbering: SUCCESS 0, ERROR 1, NOTTIME 2, CLEAR_TIME 3, CLOSE 4; the enum is
        /// int-backed, so storing one in cResult needs a cast to Byte.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS	,
            ERROR	,
            NOTTIME	,
            CLEAR_TIME	,
            CLOSE	,


        }
        public Byte cResult;
        public UInt32 uSPItemID;
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();
        /// <summary>
        /// Starts as an empty array rather than null, so packing or printing works before any data
        /// is set; unpacking replaces it with the array read from the buffer.
        /// </summary>
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];

        public M2C_GetImmediateDailyRankData()
        {
            ID = ProtocolID.M2C_GetImmediateDailyRankData;
        }

        //---------------------------------------------------

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.Pack_byte(cResult);

            packer.Pack_uint32(uSPItemID);

            packer.PackProtocolBase(aImmediateData);

            // Written with PackArray and read back below with GetArray_ProtocolBase<DB_ITEM_DATA>,
            // so the element type must stay DB_ITEM_DATA on both sides.
            packer.PackArray(aAllItems);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            cResult = Unpacker.Get_byte();

            uSPItemID = Unpacker.Get_uint32();

            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>();

            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += cResult.ToString("x") + ",";

            Msg += uSPItemID.ToString("x") + ",";

            Msg += "{" + aImmediateData.ToString() + "},";

            // The array text is one entry in the comma list, after the braced record; cResult 0
            // and uSPItemID 26 start the fields as "0,1a,".
            Msg += ArrayToString(aAllItems) + ",";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseByte(ref p, ref cResult)) return false;

            if (!ParseUInt(ref p, ref uSPItemID)) return false;

            if (!ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData)) return false;

            // This is the last field parsed; a failure here returns false after the earlier fields
            // have already been assigned.
            if (!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
