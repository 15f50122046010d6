/*
 * Carries a ranking table type, an unsigned ID and a login_id, and turns them into binary and
 * comma-separated text and back. Every conversion uses the order eType, uActID, login_id, so
 * changing one of the four methods means changing all of them.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 内服发中心。
	/// </remarks>
	public class M2B_GetRanking : ProtocolBase
	{
		/// <remarks>
		/// 请求的排行表格类型（RANKING_TYPE）。
		/// </remarks>
		public byte eType;
		/// <remarks>
		/// 排行表的场次ID。
		/// </remarks>
		public uint uActID;
		/// <remarks>
		/// 请求查看排行榜的玩家login_id，如果无需排名，则传递0.
		/// </remarks>
		public long login_id;

		public M2B_GetRanking()
		{
			ID = ProtocolID.M2B_GetRanking;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(eType);//SMemberElement<byte> eType
			// uActID is unsigned and goes through Pack_uint32, Get_uint32 and ParseUInt, so values
			// above int.MaxValue keep their meaning. For example, 3000000000 prints as
			// "b2d05e00,".
			packer.Pack_uint32(uActID);//SMemberElement<uint> uActID
			packer.Pack_int64(login_id);//SMemberElement<long> login_id
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			eType = Unpacker.Get_byte();//SMemberElement<byte> eType
			uActID = Unpacker.Get_uint32();//SMemberElement<uint> uActID
			login_id = Unpacker.Get_int64();//SMemberElement<long> login_id
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			// eType is a single byte, so its text is at most two hex digits, from "0," up to
			// "ff,".
			str += eType.ToString("x") + ",";//SMemberElement<byte> eType
			str += uActID.ToString("x") + ",";//SMemberElement<uint> uActID
			str += login_id.ToString("x") + ",";//SMemberElement<long> login_id
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int nEnd = p.IndexOf("},");
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			if (!ProtocolBase.ParseByte(ref p, ref eType))//SMemberElement<byte> eType
				return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uActID))//SMemberElement<uint> uActID
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref login_id))//SMemberElement<long> login_id
				return false;
			return true;
		}

	}

}
