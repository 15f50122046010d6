/*
 * Pairs a MemberObj with a DB_HERO_DATA and serves as the element type of the invite arrays in the
 * LoadBattleInvite messages. In binary both objects are nested after the base members without
 * their own ID headers, member first and hero second. In text each one becomes its own braced
 * clause in the same order.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class BattleInvitePlayer: ProtocolBase
	{
		/// <summary>
		/// Packed first; swapping it with aHero would break every reader of this layout.
		/// </summary>
		public MemberObj			aMemberObj;
		public DB_HERO_DATA			aHero;
		

		#region init
		public BattleInvitePlayer()
		{
			ID = ProtocolID.BattleInvitePlayer;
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
			// Both nested objects use the false ID flag, matching GetProtocolBase in
			// UnpackMembers.
			packer.PackProtocolBase(aMemberObj, false);
			packer.PackProtocolBase(aHero, false);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// When this is an array element, the parent reader, not this method, keeps its own
			// position.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aMemberObj = Unpacker.GetProtocolBase<MemberObj>(false);
			aHero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// Each nested object gets its own braces, so the two clauses stay distinct when
			// parsed.
			str += "{" + aMemberObj.ToString() + "},";
			str += "{" + aHero.ToString() + "},";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string succeeds and leaves both objects unchanged.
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
			
			// MemberObj is parsed before DB_HERO_DATA, matching the write order; a failure on the
			// first skips the second.
			if ( !ParseProtocol<MemberObj>(ref p, out aMemberObj)) return false;
			if ( !ParseProtocol<DB_HERO_DATA>(ref p, out aHero)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
