/*
 * Carries a ranking table type, a player's login_id, that player's rank and an array of
 * RANKING_DATA rows. It turns them into a binary buffer and a comma-separated text form and reads
 * them back. In both forms the array comes before iMyRank, although the fields are declared the
 * other way round. Any change to one of the four conversion methods must be repeated in the other
 * three.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 返回排行榜就可以了。
	/// </remarks>
	public class B2M_GetRanking : ProtocolBase
	{
		/// <remarks>
		/// 返回回去的表格类型（RANKING_TYPE）。
		/// </remarks>
		public byte eType;
		/// <remarks>
		/// 返回请求查看排行榜的玩家login_id。
		/// </remarks>
		public long login_id;
		/// <remarks>
		/// 如果请求的ID大于0的话，那么返回他的排名
		/// </remarks>
		public int iMyRank;
		/// <remarks>
		/// 当前排行的排行榜数据
		/// </remarks>
		public RANKING_DATA[] cRankingDatas = new RANKING_DATA[]{};//SCompoundElement<RANKING_DATA[]> cRankingDatas

		public B2M_GetRanking()
		{
			ID = ProtocolID.B2M_GetRanking;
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
			packer.Pack_int64(login_id);//SMemberElement<long> login_id
			// The array is written ahead of iMyRank, and UnpackMembers reads in this same order.
			// Swapping the order on one side only would misread both the array and the rank.
			packer.PackArray(cRankingDatas);//SCompoundElement<RANKING_DATA[]> cRankingDatas
			packer.Pack_int32(iMyRank);//SMemberElement<int> iMyRank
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
			login_id = Unpacker.Get_int64();//SMemberElement<long> login_id
			// The rows come back as a fresh array reference, which replaces the empty array set at
			// construction.
			cRankingDatas = Unpacker.GetArray_ProtocolBase<RANKING_DATA>();;//SCompoundElement<RANKING_DATA[]> cRankingDatas
			iMyRank = Unpacker.Get_int32();//SMemberElement<int> iMyRank
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			// eType is printed in hex, so a type value of 12 shows as "c,".
			str += eType.ToString("x") + ",";//SMemberElement<byte> eType
			str += login_id.ToString("x") + ",";//SMemberElement<long> login_id
			str += ProtocolBase.ArrayToString(cRankingDatas) + ",";//SCompoundElement<RANKING_DATA[]> cRankingDatas
			str += iMyRank.ToString("x") + ",";//SMemberElement<int> iMyRank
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
			if (!ProtocolBase.ParseLong(ref p, ref login_id))//SMemberElement<long> login_id
				return false;
			// Parses the array before the rank, the same order DefaultToString uses.
			if (!ProtocolBase.ParseArray<RANKING_DATA>(ref p, out cRankingDatas))//SCompoundElement<RANKING_DATA[]> cRankingDatas
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iMyRank))//SMemberElement<int> iMyRank
				return false;
			return true;
		}

	}

}
