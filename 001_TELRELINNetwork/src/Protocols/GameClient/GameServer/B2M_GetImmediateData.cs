/*
 * Carries a player's login_id, a DB_IMMEDIATE_FIGHT_DATA record, a rank, a RANKING_DATA champion
 * record and a champion text. It turns them into a binary buffer and a comma-separated text form
 * and reads them back. The nested records are written inline with PackProtocolBase and read with
 * GetProtocolBase, each passing false, so the two sides stay symmetric. PackMembers and
 * UnpackMembers must keep the same member order, and so must DefaultToString and DefaultParse.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	///  领队战场信息发给中心战场
	/// </remarks>
	public class B2M_GetImmediateData : ProtocolBase
	{
		public long login_id;
		/// <remarks>
		/// 领队关卡即時战场信息
		/// </remarks>
		public DB_IMMEDIATE_FIGHT_DATA aImmedaiteData = new DB_IMMEDIATE_FIGHT_DATA();//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmedaiteData
		/// <summary>
		/// Printed in hex, so a rank of 255 shows as "ff,". A rank of -1 shows as "ffffffff,"
		/// because .NET hex formatting of a negative int writes its two's-complement bits.
		/// </summary>
		public int iMyRank;
		public RANKING_DATA cChampionData = new RANKING_DATA();//SMemberElement<RANKING_DATA> cChampionData
		/// <summary>
		/// Starts as an empty string, so a newly built message has text to pack and print before
		/// any is assigned.
		/// </summary>
		public string cChampionTalk = string.Empty;//SElement<string> cChampionTalk

		public B2M_GetImmediateData()
		{
			ID = ProtocolID.B2M_GetImmediateData;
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
			packer.Pack_int64(login_id);//SMemberElement<long> login_id
			// Goes right after login_id. UnpackMembers reads the record at the same point, and
			// moving either side alone would shift every later field.
			packer.PackProtocolBase(aImmedaiteData, false);//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmedaiteData
			packer.Pack_int32(iMyRank);//SElement<int> iMyRank
			packer.PackProtocolBase(cChampionData, false);//SMemberElement<RANKING_DATA> cChampionData
			packer.Pack_string(cChampionTalk);//SElement<string> cChampionTalk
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
			aImmedaiteData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmedaiteData
			iMyRank = Unpacker.Get_int32();//SElement<int> iMyRank
			cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);//SMemberElement<RANKING_DATA> cChampionData
			cChampionTalk = Unpacker.Get_string();//SElement<string> cChampionTalk
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			str += login_id.ToString("x") + ",";//SMemberElement<long> login_id
			// Each nested record is printed inside its own braces, so its fields stay grouped
			// apart from this message's fields.
			str += '{' + aImmedaiteData.ToString() + "},";//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmedaiteData
			str += iMyRank.ToString("x") + ",";//SElement<int> iMyRank
			str += '{' + cChampionData.ToString() + "},";//SMemberElement<RANKING_DATA> cChampionData
			str += cChampionTalk + ",";//SElement<string> cChampionTalk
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
			// Fields are parsed in the exact order DefaultToString writes them. The first one that
			// fails ends the method with false, and the remaining fields are not attempted.
			if (!ProtocolBase.ParseLong(ref p, ref login_id))//SMemberElement<long> login_id
				return false;
			if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmedaiteData))//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmedaiteData
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iMyRank))//SElement<int> iMyRank
				return false;
			if (!ProtocolBase.ParseProtocol<RANKING_DATA>(ref p, out cChampionData))//SMemberElement<RANKING_DATA> cChampionData
				return false;
			if (!ProtocolBase.ParseString(ref p, ref cChampionTalk))//SElement<string> cChampionTalk
				return false;
			return true;
		}

	}

}
