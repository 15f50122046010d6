/*
 * Serializes a request to start a battle: a 64-bit login_id, the player's hero array and one
 * defender's battle data. The binary pair and the text pair both use the same order: base members,
 * login_id, playerHeroData, defenderPvPData. DefaultParse rejects the text as soon as any field
 * fails to parse.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_StartPvPBattle : ProtocolBase
	{
		public C2M_StartPvPBattle()
		{
			ID = ProtocolID.C2M_StartPvPBattle;
		}

		public long login_id;
		/// <summary>
		/// Empty by default, so a new message carries zero heroes rather than null.
		/// </summary>
		public DB_HERO_DATA[] playerHeroData = new DB_HERO_DATA[0];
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
			str += this.login_id.ToString("x") + ",";
			// ArrayToString writes the hero array without extra braces, unlike the single
			// defenderPvPData, which is wrapped in "{...}".
			str += ProtocolBase.ArrayToString(playerHeroData) + ",";
			str += "{" + defenderPvPData.ToString() + "},";
			return str;
		}

		public override bool DefaultParse( ref string p )
		{
			// An empty string counts as success and changes no field.
			if (p == string.Empty)
			{
				return true;
			}
			// Without a leading '{' the base block is not parsed, and login_id is read from the
			// start of p.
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
