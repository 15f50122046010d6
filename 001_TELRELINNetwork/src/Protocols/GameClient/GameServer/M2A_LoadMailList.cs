/*
 * Carries login_id, the bUnReadOnly flag and nPage after the base members. The binary order is
 * 64-bit id, boolean, 32-bit page. The text form uses that same order, with hex numbers and "1" or
 * "0" for the flag. Each pair of methods (pack and unpack, ToString and Parse) has to list these
 * fields in the same sequence.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_LoadMailList: ProtocolBase
	{
		public long	login_id;
		public bool			bUnReadOnly;
		public int			nPage;
		

		#region init
		public M2A_LoadMailList()
		{
			ID = ProtocolID.M2A_LoadMailList;
		}
		#endregion
		#region pack/unpack
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID){
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			// The boolean sits between two numbers, so its packed size fixes where nPage starts.
			packer.Pack_boolean(bUnReadOnly);
			packer.Pack_int32(nPage);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// The reader's final position goes to UnpackedIndex.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			bUnReadOnly = Unpacker.Get_boolean();
			nPage = Unpacker.Get_int32();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			str += login_id.ToString("x") + ",";
			// The flag is written as "1," or "0,", which ParseBool expects.
			str += (bUnReadOnly ? "1," : "0,");
			// Hex page number, e.g. nPage 12 becomes "c,".
			str += nPage.ToString("x") + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text is accepted without changing any field.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Skips to just past the base clause's closing "},".
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			// Parsed in write order; the first failure returns false and later fields stay
			// untouched.
			if ( !ParseLong(ref p, ref login_id)) return false;
			if ( !ParseBool(ref p, ref bUnReadOnly)) return false;
			if ( !ParseInt(ref p, ref nPage)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
