/*
 * Extends the battle-result request layout with one extra byte, bWinOrLoseOrError, placed between
 * fackId and the nested PVP_CREATE_BATTLE. The binary and text forms both run base members,
 * login_id, defender_login_id, fackId, the byte, then pPvPBattle. Because the byte sits in the
 * middle, this layout differs from A2M_GetPvPBattleResult from pPvPBattle onward.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GetPvPBattleResult : ProtocolBase
	{
		public M2A_GetPvPBattleResult()
		{
			ID = ProtocolID.M2A_GetPvPBattleResult;
		}

		public long login_id;
		public long defender_login_id;
		public uint fackId;
		/// <summary>
		/// Goes on the wire as a single byte via Pack_byte and Get_byte. Its text form is hex, so
		/// 10 prints as "a,".
		/// </summary>
		public byte bWinOrLoseOrError;
		public PVP_CREATE_BATTLE pPvPBattle = new PVP_CREATE_BATTLE();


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
			// Written after fackId and before pPvPBattle, and UnpackMembers reads it at the same
			// point.
			packer.Pack_byte(bWinOrLoseOrError);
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
			// UnpackedIndex is the unpacker's position after the last field read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.defender_login_id = Unpacker.Get_int64();
			this.fackId = Unpacker.Get_uint32();
			this.bWinOrLoseOrError = Unpacker.Get_byte();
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
			str += this.login_id.ToString("x") + ",";
			str += this.defender_login_id.ToString("x") + ",";
			str += this.fackId.ToString("x") + ",";
			str += this.bWinOrLoseOrError.ToString("x") + ",";
			str += "{" + pPvPBattle.ToString() + "},";
			return str;
		}

		/// <summary>
		/// Parsing follows DefaultToString's order. A false from any step returns immediately, so
		/// the fields after it keep their earlier values.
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
			if ( !ProtocolBase.ParseByte(ref p, ref bWinOrLoseOrError) )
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
