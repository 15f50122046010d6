/*
 * Holds a purchase outcome with the same fields and layout as A2M_BuyPvPArticle (player battle
 * data, article id, count and result) under the M2C_BuyPvPArticle ID. Binary packing, binary
 * unpacking, text output and text parsing all take the base members first and then these four
 * fields in the same order.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BuyPvPArticle : ProtocolBase
	{
		public M2C_BuyPvPArticle()
		{
			ID = ProtocolID.M2C_BuyPvPArticle;
		}

		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public int iArticleID;
		public int iCount;
		/// <summary>
		/// result is the last field both on the wire and in text.
		/// </summary>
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
			// Each Pack_int32 here pairs with a Get_int32 in UnpackMembers. Changing one type
			// without the other shifts every following read.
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
			// A result of 0 is written "0," and -1 is written "ffffffff,".
			str += this.result.ToString("x") + ",";
			return str;
		}

		public override bool DefaultParse( ref string p )
		{
			if (p == string.Empty)
			{
				return true;
			}
			// Only text that starts with '{' carries a base block. Otherwise parsing starts at
			// playerPvPData.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if ( !(base.DefaultParse(ref p)) )
				{
					return false;
				}
				int index = p.IndexOf("},");
				// If no "}," is found, p is left where base.DefaultParse stopped.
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
