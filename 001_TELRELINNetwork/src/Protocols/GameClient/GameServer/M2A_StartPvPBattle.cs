/*
 * Moves the same start-battle fields as C2M_StartPvPBattle (login_id, the player's hero array and
 * one defender's battle data) under its own protocol ID. DefaultPack and DefaultUnpack produce and
 * consume the binary form, and DefaultToString and DefaultParse handle the text form. All of them
 * put base members first, then the three fields in that order.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_StartPvPBattle : ProtocolBase
	{
		public M2A_StartPvPBattle()
		{
			ID = ProtocolID.M2A_StartPvPBattle;
		}

		public long login_id;
		public DB_HERO_DATA[] playerHeroData = new DB_HERO_DATA[0];
		/// <summary>
		/// A default instance, so defenderPvPData is non-null before any unpack or parse.
		/// </summary>
		public PVP_BATTLE_DATA defenderPvPData = new PVP_BATTLE_DATA();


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
			packer.Pack_int64(login_id);
			// Pack order must match UnpackMembers: an int64, then the array, then the nested
			// protocol.
			packer.PackArray(playerHeroData);
			packer.PackProtocolBase(defenderPvPData,false);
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
			this.login_id = Unpacker.Get_int64();
			this.playerHeroData = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.defenderPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>(false);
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
			// A login_id of 4096 is written "1000," in hex.
			str += this.login_id.ToString("x") + ",";
			str += ProtocolBase.ArrayToString(playerHeroData) + ",";
			str += "{" + defenderPvPData.ToString() + "},";
			return str;
		}

		public override bool DefaultParse( ref string p )
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading '{' means a base block is present. After parsing it, everything up to and
			// including the first "}," is dropped.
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
			if ( !ProtocolBase.ParseLong(ref p, ref login_id) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out playerHeroData) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseProtocol<PVP_BATTLE_DATA>(ref p, out defenderPvPData) )
			{
				return false;
			}
			return true;
		}
	};
}
