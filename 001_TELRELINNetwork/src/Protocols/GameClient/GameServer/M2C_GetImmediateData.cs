/*
 * Carries a result code, a rank, an int ID, an end time, a fight record, a schedule record, a
 * champion record and a champion text. It turns them into a binary buffer and a comma-separated
 * text form and reads them back. Both forms use the order: fight record, schedule record, rank,
 * champion record, ID, text, end time, result. That differs from the declaration order, so
 * PackMembers, UnpackMembers, DefaultToString and DefaultParse must be kept in step by hand. The
 * three records are nested inline after the base fields.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	///  从内服返回即时战场数据
	/// </remarks>
	public class M2C_GetImmediateData : ProtocolBase
	{

    /// <summary>
    /// Members are numbered from 0 by position, so SUCCESS is 0, NODATA is 2 and CLOSE is 4.
    /// Inserting or reordering members shifts those numbers.
    /// </summary>
    public enum RESULT
    {
      SUCCESS,//成功
      ERROR,//错误
			NODATA,//没数据
			CLEAR_TIME,//清掉时间
			CLOSE,//关闭
    }

		public int iMyRank;
		public int iActID;
		public long lEndTime;
		public byte cResult;
		/// <summary>
		/// The three record fields start as new instances, so a freshly built message packs and
		/// prints default records. Unpacking and parsing replace these references.
		/// </summary>
		public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmediateData
		/// <remarks>
		/// 当前场次信息。
		/// </remarks>
		public DB_IMMEDIATE_SCHEDULE_DATA aImmediateScheduleData = new DB_IMMEDIATE_SCHEDULE_DATA();//SMemberElement<DB_IMMEDIATE_SCHEDULE_DATA> aImmediateScheduleData
		public RANKING_DATA cChampionData = new RANKING_DATA();//SMemberElement<RANKING_DATA> cChampionData
		/// <summary>
		/// Starts empty so packing and printing have a string before one is assigned.
		/// </summary>
		public string cChampionTalk = string.Empty;//SElement<string> cChampionTalk

		public M2C_GetImmediateData()
		{
			ID = ProtocolID.M2C_GetImmediateData;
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
			// The nested records go first, ahead of every scalar field, and UnpackMembers reads
			// them in the same sequence.
			packer.PackProtocolBase(aImmediateData, false);//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmediateData
			packer.PackProtocolBase(aImmediateScheduleData, false);//SMemberElement<DB_IMMEDIATE_SCHEDULE_DATA> aImmediateScheduleData
			packer.Pack_int32(iMyRank);//SElement<int> iMyRank
			packer.PackProtocolBase(cChampionData, false);//SMemberElement<RANKING_DATA> cChampionData
			packer.Pack_int32(iActID);//SElement<int> iActID
			packer.Pack_string(cChampionTalk);//SElement<string> cChampionTalk
			packer.Pack_int64(lEndTime);//SElement<long> lEndTime
			// The result byte is written last. A reader has to get through every preceding member,
			// including the champion text, before it reaches the result.
			packer.Pack_byte(cResult);//SElement<byte> cResult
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
			aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmediateData
			// The schedule record is read right after the fight record. Reading them in the other
			// order would load each record's bytes into the wrong type.
			aImmediateScheduleData = Unpacker.GetProtocolBase<DB_IMMEDIATE_SCHEDULE_DATA>(false);//SMemberElement<DB_IMMEDIATE_SCHEDULE_DATA> aImmediateScheduleData
			iMyRank = Unpacker.Get_int32();//SElement<int> iMyRank
			cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);//SMemberElement<RANKING_DATA> cChampionData
			iActID = Unpacker.Get_int32();//SElement<int> iActID
			cChampionTalk = Unpacker.Get_string();//SElement<string> cChampionTalk
			lEndTime = Unpacker.Get_int64();//SElement<long> lEndTime
			cResult = Unpacker.Get_byte();//SElement<byte> cResult
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			str += '{' + aImmediateData.ToString() + "},";//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmediateData
			str += '{' + aImmediateScheduleData.ToString() + "},";//SMemberElement<DB_IMMEDIATE_SCHEDULE_DATA> aImmediateScheduleData
			str += iMyRank.ToString("x") + ",";//SElement<int> iMyRank
			str += '{' + cChampionData.ToString() + "},";//SMemberElement<RANKING_DATA> cChampionData
			// iActID also prints in hex, so an ID of 26 shows as "1a,".
			str += iActID.ToString("x") + ",";//SElement<int> iActID
			str += cChampionTalk + ",";//SElement<string> cChampionTalk
			// An end time of 65536 shows as "10000,", because longs use the same lowercase hex
			// format.
			str += lEndTime.ToString("x") + ",";//SElement<long> lEndTime
			str += cResult.ToString("x") + ",";//SElement<byte> cResult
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
			// Parsing follows the DefaultToString order, with the records first and the result
			// byte last. The first field that fails ends the method with false.
			if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData))//SMemberElement<DB_IMMEDIATE_FIGHT_DATA> aImmediateData
				return false;
			if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_SCHEDULE_DATA>(ref p, out aImmediateScheduleData))//SMemberElement<DB_IMMEDIATE_SCHEDULE_DATA> aImmediateScheduleData
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iMyRank))//SElement<int> iMyRank
				return false;
			if (!ProtocolBase.ParseProtocol<RANKING_DATA>(ref p, out cChampionData))//SMemberElement<RANKING_DATA> cChampionData
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iActID))//SElement<int> iActID
				return false;
			if (!ProtocolBase.ParseString(ref p, ref cChampionTalk))//SElement<string> cChampionTalk
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lEndTime))//SElement<long> lEndTime
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref cResult))//SElement<byte> cResult
				return false;
			return true;
		}

	}

}
