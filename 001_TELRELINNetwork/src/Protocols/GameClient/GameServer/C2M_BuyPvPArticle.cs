/*
 * Packs and unpacks a purchase request of player battle data, an article id and a count, with no
 * result field, in binary and in comma-separated text. Base members come first in all four
 * serializers, followed by playerPvPData, iArticleID and iCount in that order.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_BuyPvPArticle : ProtocolBase
	{
		public C2M_BuyPvPArticle()
		{
			ID = ProtocolID.C2M_BuyPvPArticle;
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
			// Data is replaced by a fresh packer's buffer on each call, so packing twice does not
			// append.
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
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
			str += this.iArticleID.ToString("x") + ",";
			// An iArticleID of 100 is written "64," in hex.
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
				int index = p.IndexOf("},");
				if ( index >= 0 )
				{
					p = p.Substring(index + 2);
				}
			}
			// A false from any step returns at once, so the fields after it keep their earlier
			// values.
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
