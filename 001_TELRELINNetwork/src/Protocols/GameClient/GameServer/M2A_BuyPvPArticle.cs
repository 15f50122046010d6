/*
 * Carries the same three fields as C2M_BuyPvPArticle (player battle data, article id and count)
 * under the M2A_BuyPvPArticle ID, and converts them to and from bytes and comma-separated text.
 * The byte layout and the text layout both run base members, playerPvPData, iArticleID, iCount, so
 * the two halves of each pair must stay in step.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_BuyPvPArticle : ProtocolBase
	{
		public M2A_BuyPvPArticle()
		{
			ID = ProtocolID.M2A_BuyPvPArticle;
		}

		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public int iArticleID;
		public int iCount;


		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
			{
				packer.PackU32((uint)ID);
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			// Base members are written before this class's own fields and are read back first in
			// UnpackMembers.
			base.PackMembers( ref packer );
			packer.PackProtocolBase(playerPvPData,false);
			packer.Pack_int32(iArticleID);
			packer.Pack_int32(iCount);
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if ( unpackID ) 
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			this.playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>(false);
			this.iArticleID = Unpacker.Get_int32();
			this.iCount = Unpacker.Get_int32();
		}

		public override string DefaultToString( )
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str += "{" + playerPvPData.ToString() + "},";
			// An iCount of 10 is written "a," in hex.
			str += this.iArticleID.ToString("x") + ",";
			str += this.iCount.ToString("x") + ",";
			return str;
		}

		public override bool DefaultParse( ref string p )
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if ( !(base.DefaultParse(ref p)) )
				{
					return false;
				}
				// Skips past the first "}," after the base block. If none is found, p is left
				// where base.DefaultParse stopped.
				int index = p.IndexOf("},");
				if ( index >= 0 )
				{
					p = p.Substring(index + 2);
				}
			}
			if ( !ProtocolBase.ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseInt(ref p, ref iArticleID) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseInt(ref p, ref iCount) )
			{
				return false;
			}
			return true;
		}
	};
}
