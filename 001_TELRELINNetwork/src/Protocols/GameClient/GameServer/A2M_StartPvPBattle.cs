/*
 * Holds a start-battle message: the player's battle data, the created battle, a variable-length
 * array of defender battle data, a result code, a rank change and a win flag. PackMembers and
 * UnpackMembers read and write these in one order after the base members. DefaultToString and
 * DefaultParse mirror that order in text, so a reordered field must be moved in all four methods.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_StartPvPBattle : ProtocolBase
	{
		public A2M_StartPvPBattle()
		{
			ID = ProtocolID.A2M_StartPvPBattle;
		}

		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public PVP_CREATE_BATTLE pPvPBattle = new PVP_CREATE_BATTLE();
		/// <summary>
		/// Starts as an empty array, so a freshly built message holds no defenders rather than
		/// null.
		/// </summary>
		public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];
		public int result;
		public int iChangeRank;
		public bool bWinOrLose;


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
			packer.PackProtocolBase(pPvPBattle,false);
			// The array goes through PackArray and comes back through GetArray_ProtocolBase. Its
			// element count is whatever those helpers encode, and nothing here fixes the number of
			// defenders.
			packer.PackArray(defenderPvPDatas);
			packer.Pack_int32(result);
			packer.Pack_int32(iChangeRank);
			packer.Pack_boolean(bWinOrLose);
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
			this.pPvPBattle = Unpacker.GetProtocolBase<PVP_CREATE_BATTLE>(false);
			this.defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();
			this.result = Unpacker.Get_int32();
			this.iChangeRank = Unpacker.Get_int32();
			this.bWinOrLose = Unpacker.Get_boolean();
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
			str += "{" + pPvPBattle.ToString() + "},";
			str += ProtocolBase.ArrayToString(defenderPvPDatas) + ",";
			str += this.result.ToString("x") + ",";
			// iChangeRank is printed in hex, so -3 appears as "fffffffd,".
			str += this.iChangeRank.ToString("x") + ",";
			// The flag is written as "1," or "0," rather than True or False, and ParseBool
			// receives it in that form.
			if (this.bWinOrLose == true){str += "1,";}else{str += "0,";}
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
			if ( !ProtocolBase.ParseProtocol<PVP_CREATE_BATTLE>(ref p, out pPvPBattle) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseArray<PVP_BATTLE_DATA>(ref p, out defenderPvPDatas) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseInt(ref p, ref result) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseInt(ref p, ref iChangeRank) )
			{
				return false;
			}
			if ( !ProtocolBase.ParseBool(ref p, ref bWinOrLose) )
			{
				return false;
			}
			return true;
		}
	};
}
