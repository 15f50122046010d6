/*
 * Serializes a battle-result request made of two 64-bit login ids, a 32-bit fackId and a nested
 * PVP_CREATE_BATTLE, either to bytes or to comma-separated text, and restores it from either form.
 * The binary layout is base members, login_id, defender_login_id, fackId, then pPvPBattle. The
 * text layout follows the same order, with the base block and the nested battle each wrapped in
 * braces.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetPvPBattleResult : ProtocolBase
	{
		public A2M_GetPvPBattleResult()
		{
			ID = ProtocolID.A2M_GetPvPBattleResult;
		}

		public long login_id;
		public long defender_login_id;
		public uint fackId;
		public PVP_CREATE_BATTLE pPvPBattle = new PVP_CREATE_BATTLE();


		/// <summary>
		/// Without packID the buffer starts straight at the base members. The reader must call
		/// DefaultUnpack with the same flag, or every later field is read from the wrong offset.
		/// </summary>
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
			packer.Pack_int64(defender_login_id);
			packer.Pack_uint32(fackId);
			packer.PackProtocolBase(pPvPBattle,false);
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if ( unpackID ) 
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			// UnpackedIndex records where the unpacker stopped, that is, how much of UnpackData
			// this message used.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.defender_login_id = Unpacker.Get_int64();
			this.fackId = Unpacker.Get_uint32();
			this.pPvPBattle = Unpacker.GetProtocolBase<PVP_CREATE_BATTLE>(false);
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
			// Longs are written in hex too, so a login_id of 255 is written "ff,".
			str += this.login_id.ToString("x") + ",";
			str += this.defender_login_id.ToString("x") + ",";
			str += this.fackId.ToString("x") + ",";
			str += "{" + pPvPBattle.ToString() + "},";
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
			if ( !ProtocolBase.ParseLong(ref p, ref login_id) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseLong(ref p, ref defender_login_id) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseUInt(ref p, ref fackId) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseProtocol<PVP_CREATE_BATTLE>(ref p, out pPvPBattle) )
			{
				return false;
			}
			return true;
		}
	};
}
