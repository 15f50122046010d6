/*
 * Carries a login_id and two request flags, and turns them into a binary buffer and a
 * comma-separated text form and back. The flags are written with Pack_boolean and read with
 * Get_boolean. Every conversion uses the order login_id, bGetChampion, bGetMyRank.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	///  请求获得即时战场数据
	/// </remarks>
	public class M2B_GetImmediateData : ProtocolBase
	{
		public long login_id;
		/// <remarks>
		/// 请求中心服务器获得本场即时战场的冠军信息
		/// </remarks>
		public bool bGetChampion = false;
		/// <remarks>
		/// 中心服务器返回前MAX_TOP_RANKING名玩家信息，以及自己的排名信息
		/// </remarks>
		public bool bGetMyRank = false;

		public M2B_GetImmediateData()
		{
			ID = ProtocolID.M2B_GetImmediateData;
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
			// login_id is written before both flags. UnpackMembers depends on this order to know
			// which bytes belong to the long and which to the flags.
			packer.Pack_int64(login_id);//SMemberElement<long> login_id
			packer.Pack_boolean(bGetChampion);//SMemberElement<bool> bGetChampion
			packer.Pack_boolean(bGetMyRank);//SMemberElement<bool> bGetMyRank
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
			login_id = Unpacker.Get_int64();//SMemberElement<long> login_id
			bGetChampion = Unpacker.Get_boolean();//SMemberElement<bool> bGetChampion
			bGetMyRank = Unpacker.Get_boolean();//SMemberElement<bool> bGetMyRank
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			str += login_id.ToString("x") + ",";//SMemberElement<long> login_id
			// True is written as "1," and false as "0," rather than the "True"/"False" text of
			// bool.ToString.
			str += bGetChampion ? "1," : "0,";//SMemberElement<bool> bGetChampion
			str += bGetMyRank ? "1," : "0,";//SMemberElement<bool> bGetMyRank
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
			if (!ProtocolBase.ParseLong(ref p, ref login_id))//SMemberElement<long> login_id
				return false;
			if (!ProtocolBase.ParseBool(ref p, ref bGetChampion))//SMemberElement<bool> bGetChampion
				return false;
			if (!ProtocolBase.ParseBool(ref p, ref bGetMyRank))//SMemberElement<bool> bGetMyRank
				return false;
			return true;
		}

	}

}
