/*
 * Sends one DB_HERO_DATA object after the base fields, in binary or comma-separated text form.
 * Packing, unpacking, printing and parsing each handle only this nested object.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_OpenHeroWnd : ProtocolBase
    {
		/// <summary>
		/// There is no initializer, so dbHeroData is null on a new instance. It must be assigned
		/// before DefaultToString, which calls its ToString.
		/// </summary>
		public DB_HERO_DATA dbHeroData;

        public M2C_OpenHeroWnd()
        {
            this.ID = ProtocolID.M2C_OpenHeroWnd;
        }
		
        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref  BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The nested object is packed as a whole, with no count or array framing.
			packer.PackProtocolBase(dbHeroData);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The field is replaced with a newly unpacked DB_HERO_DATA.
			dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			// Braces group the nested hero text, so its inner commas stay separated from this
			// message's own fields.
			str += "{" + dbHeroData.ToString() + "}" + ",";
			
            return str;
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
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			// A failed nested parse makes the whole parse return false.
			if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out dbHeroData))
				return false;
			return true;
		}
    }

} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
