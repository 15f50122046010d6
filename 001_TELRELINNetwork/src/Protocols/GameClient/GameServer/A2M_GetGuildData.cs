/*
 * Carries a guild lookup result tagged with a login id: an outcome byte, the guild's data and the
 * member entry for that login. DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers
 * with an optional leading protocol ID, while DefaultToString and DefaultParse give a
 * comma-separated text form. The binary and text paths both walk the fields as login_id,
 * guildInfo, aResult, guildMyInfo, which is not the order the fields are declared in.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetGuildData : ProtocolBase
    {
        public Int64 login_id;
        public Byte aResult;
        public GuildInfo guildInfo = new GuildInfo();
        public MemberObj guildMyInfo = new MemberObj();

        public A2M_GetGuildData()
        {
            ID = ProtocolID.A2M_GetGuildData;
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


            packer.Pack_int64(login_id);

            // The wire order puts guildInfo before aResult even though aResult is declared first;
            // UnpackMembers must read in this same order or every later field is misread.
            packer.PackProtocolBase(guildInfo);

            packer.Pack_byte(aResult);

            packer.PackProtocolBase(guildMyInfo);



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


            login_id = Unpacker.Get_int64();

            guildInfo = Unpacker.GetProtocolBase<GuildInfo>();

            aResult = Unpacker.Get_byte();

            guildMyInfo = Unpacker.GetProtocolBase<MemberObj>();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // Numbers are written in lowercase hex, so a login_id of 255 appears as "ff,".
            Msg += login_id.ToString("x") + ",";

            Msg += "{" + guildInfo.ToString() + "},";

            Msg += aResult.ToString("x") + ",";

            Msg += "{" + guildMyInfo.ToString() + "},";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                // Skips past the closing "}," of the base section: for "{},ff,..." the brace is
                // removed above, and if the base parse leaves "},ff,..." this cuts p down to
                // "ff,...".
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseLong(ref p, ref login_id)) return false;

            if (!ParseProtocol<GuildInfo>(ref p, out guildInfo)) return false;

            if (!ParseByte(ref p, ref aResult)) return false;

            if (!ParseProtocol<MemberObj>(ref p, out guildMyInfo)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
