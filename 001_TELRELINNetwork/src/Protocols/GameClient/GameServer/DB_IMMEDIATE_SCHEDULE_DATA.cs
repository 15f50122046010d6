/*
 * Holds one schedule record, made of two int IDs, three long time values and two byte flags. It
 * turns the record into a binary buffer and a comma-separated text form and reads it back, always
 * in declaration order. B2M_RefreshImmediateSet and M2C_GetImmediateData nest this record inside
 * their own buffers and text, so its member order is also part of their formats.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 即时战斗场次时间信息
	/// </remarks>
	public class DB_IMMEDIATE_SCHEDULE_DATA : ProtocolBase
	{
		public int iID;
		public int iPicID;
		public long lStartTime;
		public long lCleartime;
		public long lEndTime;
		/// <summary>
		/// Both flags are bytes, so they are packed and printed as numbers rather than in the
		/// "1,"/"0," form that bool fields use elsewhere.
		/// </summary>
		public byte bIsClear;
		public byte bIsBackup;

		public DB_IMMEDIATE_SCHEDULE_DATA()
		{
			ID = ProtocolID.DB_IMMEDIATE_SCHEDULE_DATA;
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
			// The members are written in declaration order after the base fields. UnpackMembers
			// must read them in this same sequence, and the three longs in particular must not be
			// swapped with the ints.
			packer.Pack_int32(iID);//SElement<int> iID
			packer.Pack_int32(iPicID);//SElement<int> iPicID
			packer.Pack_int64(lStartTime);//SElement<long> lStartTime
			packer.Pack_int64(lCleartime);//SElement<long> lCleartime
			packer.Pack_int64(lEndTime);//SElement<long> lEndTime
			packer.Pack_byte(bIsClear);//SElement<byte> bIsClear
			packer.Pack_byte(bIsBackup);//SElement<byte> bIsBackup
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
			iID = Unpacker.Get_int32();//SElement<int> iID
			iPicID = Unpacker.Get_int32();//SElement<int> iPicID
			lStartTime = Unpacker.Get_int64();//SElement<long> lStartTime
			lCleartime = Unpacker.Get_int64();//SElement<long> lCleartime
			lEndTime = Unpacker.Get_int64();//SElement<long> lEndTime
			bIsClear = Unpacker.Get_byte();//SElement<byte> bIsClear
			bIsBackup = Unpacker.Get_byte();//SElement<byte> bIsBackup
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			str += iID.ToString("x") + ",";//SElement<int> iID
			str += iPicID.ToString("x") + ",";//SElement<int> iPicID
			// Long values print in lowercase hex, so a time of 4096 shows as "1000,".
			str += lStartTime.ToString("x") + ",";//SElement<long> lStartTime
			str += lCleartime.ToString("x") + ",";//SElement<long> lCleartime
			str += lEndTime.ToString("x") + ",";//SElement<long> lEndTime
			str += bIsClear.ToString("x") + ",";//SElement<byte> bIsClear
			str += bIsBackup.ToString("x") + ",";//SElement<byte> bIsBackup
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
			// Each field is parsed in declaration order, the order DefaultToString wrote them. The
			// first failure returns false and skips the rest.
			if (!ProtocolBase.ParseInt(ref p, ref iID))//SElement<int> iID
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iPicID))//SElement<int> iPicID
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lStartTime))//SElement<long> lStartTime
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lCleartime))//SElement<long> lCleartime
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lEndTime))//SElement<long> lEndTime
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref bIsClear))//SElement<byte> bIsClear
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref bIsBackup))//SElement<byte> bIsBackup
				return false;
			return true;
		}

	}

}
