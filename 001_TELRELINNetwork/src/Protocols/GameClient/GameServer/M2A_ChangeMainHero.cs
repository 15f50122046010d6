/*
 * Message carrying one nested hero record, dbHeroData, after the base members. Packing hands the
 * record's bytes to PackProtocolBase, and unpacking rebuilds it through GetProtocolBase, so this
 * message's layout depends on the record's own layout. The text form wraps the record's ToString
 * output in braces so it can be told apart from the base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 玩家队长改变
    /// </summary>
    public class M2A_ChangeMainHero : ProtocolBase
    {
        /// <summary>
        /// 玩家的英雄数据
        /// </summary>
        public DB_HERO_DATA dbHeroData;

        public M2A_ChangeMainHero() : base()
        {
            ID = ProtocolID.M2A_ChangeMainHero;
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
            // The record writes its own bytes here, so any change to its layout also changes this
            // message's layout.
            packer.PackProtocolBase(dbHeroData);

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
            dbHeroData = (DB_HERO_DATA)Unpacker.GetProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // This calls ToString on the record, so dbHeroData must be set before printing. With
            // an empty base text the output has the form "{},{...},".
            Parent += "{" + dbHeroData.ToString()+ "},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            // Reads the braced record that DefaultToString wrote and assigns it through an out
            // argument. Because of that, dbHeroData is overwritten even when the parse fails.
            if (ParseProtocol<DB_HERO_DATA>(ref p, out dbHeroData) == false) { return false; }
			return true;
        }        
    }
}
