/*
 * Carries a seed, a nested M2C_AccResData record, an array of tech IDs, an array of DB_HERO_DATA
 * entries, a DB_HITWALL_DATA record and a map ID. The binary order is fixed by PackMembers and
 * mirrored by UnpackMembers, after the base members and an optional leading ID. DefaultToString
 * writes the same sequence as text, with nested records in braces and numbers in hex. DefaultParse
 * reads it back in that order and stops at the first field that fails.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class HITWALL_CREATE_BATTLE : ProtocolBase
    {
        /// <summary>
        /// nSeed is declared first but packed fourth, after the hero array; the wire order comes
        /// only from PackMembers and UnpackMembers, not from the order of these declarations.
        /// </summary>
        public int nSeed;
        //竞技数据
        public M2C_AccResData aAccResData = new M2C_AccResData();
        //科技数据
        public UInt32[] uPlayerTechDataIDs = new UInt32[0];
        //英雄数据
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
        //打墙数据
        public DB_HITWALL_DATA aWallHitData = new DB_HITWALL_DATA();
        //地图ID
        public UInt32 uMapID;
        public HITWALL_CREATE_BATTLE()
        {
            ID = ProtocolID.HITWALL_CREATE_BATTLE;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Nested records are packed inline with the flag false here and read with the same
            // flag in UnpackMembers; changing one side without the other shifts every later field.
            packer.PackProtocolBase(aAccResData, false);
            packer.PackArray(uPlayerTechDataIDs);
            packer.PackArray(cPlayerHeros);
            packer.Pack_int32(nSeed);
            packer.PackProtocolBase(aWallHitData, false);
            packer.Pack_uint32(uMapID);
        }
        

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each field is replaced by what the unpacker returns, so the initial empty arrays and
            // records only matter for an object that is packed or printed before being filled.
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            uPlayerTechDataIDs = Unpacker.GetArray_uint32();
            cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            nSeed = Unpacker.Get_int32();
            aWallHitData = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            uMapID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            pstrProtocol += "{" + aAccResData.ToString() + "}" + ",";
            pstrProtocol += ArrayToString(uPlayerTechDataIDs) + ",";
            pstrProtocol += ArrayToString(cPlayerHeros) + ",";
            pstrProtocol += nSeed.ToString("x") + ",";
            pstrProtocol += "{" + aWallHitData.ToString() + "}" + ",";
            pstrProtocol += uMapID.ToString("x") + ",";
            return pstrProtocol;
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
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            // A failure returns false at once, so the fields after the failing one keep whatever
            // values they had before parsing.
            if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
                return false;
            if (!ParseArray(ref p, out uPlayerTechDataIDs))
                return false;
            if (!ParseArray<DB_HERO_DATA>(ref p, out cPlayerHeros))
                return false;
            if (!ParseInt(ref p, ref nSeed))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aWallHitData))
                return false;
            if (!ParseUInt(ref p, ref uMapID))
                return false;
            return true;
        }
    }
}
