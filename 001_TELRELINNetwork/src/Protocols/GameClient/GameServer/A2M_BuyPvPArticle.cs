/*
 * Carries a purchase record (the player's PVP_BATTLE_DATA, an article id, a count and a result
 * code) in two forms. DefaultPack and PackMembers build a binary body that DefaultUnpack and
 * UnpackMembers read back. DefaultToString writes a comma-separated text form that DefaultParse
 * reads back. Every path handles the base-class members first and then the four fields in one
 * fixed order, so the pack and unpack pair, and the ToString and Parse pair, must be changed
 * together.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_BuyPvPArticle : ProtocolBase
	{
		public A2M_BuyPvPArticle()
		{
			// The ID set here is what DefaultPack writes as a leading U32 when packID is true.
			ID = ProtocolID.A2M_BuyPvPArticle;
		}

		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public int iArticleID;
		public int iCount;
		public int result;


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
			base.PackMembers( ref packer );
			packer.PackProtocolBase(playerPvPData,false);
			packer.Pack_int32(iArticleID);
			packer.Pack_int32(iCount);
			packer.Pack_int32(result);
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
			this.result = Unpacker.Get_int32();
		}

		/// <summary>
		/// Integers are written in hex, so an iCount of 26 appears as "1a," and -1 as "ffffffff,".
		/// </summary>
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
			str += this.iCount.ToString("x") + ",";
			str += this.result.ToString("x") + ",";
			return str;
		}

		/// <summary>
		/// An empty string succeeds and leaves every field as it was. A leading '{' marks the base
		/// block, which is parsed and then skipped up to and past the first "},".
		/// </summary>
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
			if ( !ProtocolBase.ParseInt(ref p, ref result) )
			{
				return false;
			}
			return true;
		}
	};
}
