/*
 * Carries login_id and three strings, pRName, pTitle and pContent, after the base members. Binary
 * order is the 64-bit id and then the strings in that sequence. The text form writes the id in hex
 * and each string as it is, each followed by a comma, and parses them back in the same order. Pack
 * must match unpack, and ToString must match Parse.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_SendMail: ProtocolBase
	{
		public long	login_id;
		/// <summary>
		/// The strings start empty rather than null, so a new instance can be packed or printed at
		/// once.
		/// </summary>
		public string			pRName = string.Empty;
		public string			pTitle = string.Empty;
		public string			pContent = string.Empty;
		

		#region init
		public M2A_SendMail()
		{
			ID = ProtocolID.M2A_SendMail;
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
			// Three strings in a row; their order is the wire layout and must match the Get_string
			// calls below.
			packer.Pack_string(pRName);
			packer.Pack_string(pTitle);
			packer.Pack_string(pContent);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// The reader's final Index is kept for the caller.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			pRName = Unpacker.Get_string();
			pTitle = Unpacker.Get_string();
			pContent = Unpacker.Get_string();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			str += login_id.ToString("x") + ",";
			// The strings go in with no braces or quotes around them, each ended only by a comma.
			str += pRName + ",";
			str += pTitle + ",";
			str += pContent + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string succeeds and all four fields keep their values.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			// login_id is read first, then each string in write order; a failure returns at once.
			if ( !ParseLong(ref p, ref login_id)) return false;
			if ( !ParseString(ref p, ref pRName)) return false;
			if ( !ParseString(ref p, ref pTitle)) return false;
			if ( !ParseString(ref p, ref pContent)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
