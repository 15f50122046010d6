/*
 * Carries one page of BattleInvitePlayer entries with nPage and nMaxPage. Its layout matches
 * A2M_LoadBattleInvite, but it derives from ProtocolBase. Both forms keep the order: base members,
 * the array, nPage, then nMaxPage. DefaultPack adds an optional 32-bit ID before the members.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_LoadBattleInvite: ProtocolBase
	{
		/// <summary>
		/// Each element is packed through BattleInvitePlayer, so that class sets the element
		/// layout.
		/// </summary>
		public BattleInvitePlayer[]			InvitePlayers;
		public int			nPage;
		public int			nMaxPage;
		

		#region init
		public M2C_LoadBattleInvite()
		{
			ID = ProtocolID.M2C_LoadBattleInvite;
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
			// This order is the wire format; UnpackMembers reads it back the same way.
			packer.PackArray(InvitePlayers);
			packer.Pack_int32(nPage);
			packer.Pack_int32(nMaxPage);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// UnpackedIndex shows how many bytes the reader used.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			InvitePlayers = Unpacker.GetArray_ProtocolBase<BattleInvitePlayer>();
			nPage = Unpacker.Get_int32();
			nMaxPage = Unpacker.Get_int32();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			str += ArrayToString(InvitePlayers) + ",";
			// Page numbers are written in hex, e.g. nMaxPage 16 becomes "10,".
			str += nPage.ToString("x") + ",";
			str += nMaxPage.ToString("x") + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text is accepted and no field changes.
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
			
			// The array is parsed first, then the two ints; the first failure returns false.
			if ( !ParseArray<BattleInvitePlayer>(ref p, out InvitePlayers)) return false;
			if ( !ParseInt(ref p, ref nPage)) return false;
			if ( !ParseInt(ref p, ref nMaxPage)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
