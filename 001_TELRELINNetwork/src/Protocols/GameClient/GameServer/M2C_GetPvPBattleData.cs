/*
 * Transfers a battle-data snapshot: the player's battle data, an array of defender battle data,
 * seven uint arrays (dRBuff through dOtherBuff), a 64-bit lChangeBuffTime and a result code.
 * PackMembers and UnpackMembers walk these fields in one fixed order after the base members, and
 * DefaultToString and DefaultParse walk the same order in text. The seven arrays share a type, so
 * swapping two of them in one method but not its partner would leave the byte layout unchanged
 * while filling the wrong fields.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetPvPBattleData : ProtocolBase
	{
		public M2C_GetPvPBattleData()
		{
			ID = ProtocolID.M2C_GetPvPBattleData;
		}

		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];
		/// <summary>
		/// Each buff array starts empty, so an unfilled one holds zero elements rather than null.
		/// </summary>
		public uint[] dRBuff = new uint[0];
		public uint[] dGBuff = new uint[0];
		public uint[] dBBuff = new uint[0];
		public uint[] dChinaBuff = new uint[0];
		public uint[] dIndiaBuff = new uint[0];
		public uint[] dJapanBuff = new uint[0];
		public uint[] dOtherBuff = new uint[0];
		public long lChangeBuffTime;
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
			packer.PackArray(defenderPvPDatas);
			// The seven uint arrays are packed in this order, and UnpackMembers, DefaultToString
			// and DefaultParse use the same sequence.
			packer.PackArray(dRBuff);
			packer.PackArray(dGBuff);
			packer.PackArray(dBBuff);
			packer.PackArray(dChinaBuff);
			packer.PackArray(dIndiaBuff);
			packer.PackArray(dJapanBuff);
			packer.PackArray(dOtherBuff);
			// lChangeBuffTime and result follow the arrays as an int64 and an int32.
			packer.Pack_int64(lChangeBuffTime);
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
			this.defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();
			this.dRBuff = Unpacker.GetArray_uint32();
			this.dGBuff = Unpacker.GetArray_uint32();
			this.dBBuff = Unpacker.GetArray_uint32();
			this.dChinaBuff = Unpacker.GetArray_uint32();
			this.dIndiaBuff = Unpacker.GetArray_uint32();
			this.dJapanBuff = Unpacker.GetArray_uint32();
			this.dOtherBuff = Unpacker.GetArray_uint32();
			this.lChangeBuffTime = Unpacker.Get_int64();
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
			str += ProtocolBase.ArrayToString(defenderPvPDatas) + ",";
			// The uint arrays go through ArrayToString without extra braces, like the defender
			// array, and each is followed by a comma.
			str += ProtocolBase.ArrayToString(dRBuff) + ",";
			str += ProtocolBase.ArrayToString(dGBuff) + ",";
			str += ProtocolBase.ArrayToString(dBBuff) + ",";
			str += ProtocolBase.ArrayToString(dChinaBuff) + ",";
			str += ProtocolBase.ArrayToString(dIndiaBuff) + ",";
			str += ProtocolBase.ArrayToString(dJapanBuff) + ",";
			str += ProtocolBase.ArrayToString(dOtherBuff) + ",";
			// lChangeBuffTime is written in hex, so 255 becomes "ff,".
			str += this.lChangeBuffTime.ToString("x") + ",";
			str += this.result.ToString("x") + ",";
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
			if ( !ProtocolBase.ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray<PVP_BATTLE_DATA>(ref p, out defenderPvPDatas) )
			{
				return false;
			}
			// ParseArray is called here without a type argument, and the element type follows from
			// the uint[] out parameter.
			if ( !ProtocolBase.ParseArray(ref p, out dRBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dGBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dBBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dChinaBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dIndiaBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dJapanBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray(ref p, out dOtherBuff) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseLong(ref p, ref lChangeBuffTime) )
			{
				return false;
			}
			// A failure at result leaves every earlier field already overwritten, so a partly
			// parsed message is not rolled back.
			if ( !ProtocolBase.ParseInt(ref p, ref result) )
			{
				return false;
			}
			return true;
		}
	};
}
