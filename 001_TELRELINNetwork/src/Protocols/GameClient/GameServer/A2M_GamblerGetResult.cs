/*
 * Converts a login id, a total bet amount, a name string, a winner DB_CASINO_DATA record and an
 * int result between a binary buffer and comma-separated text. Both forms use one field order:
 * base fields, login_id, TotalBetPrice, LuckierName, WinnerData, result. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse each walk this list. A field added to one of
 * them has to go in at the same place in the other three.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GamblerGetResult : ProtocolBase
	{
		public A2M_GamblerGetResult()
		{
			this.ID = ProtocolID.A2M_GamblerGetResult;
		}

		public long login_id;
		public int TotalBetPrice;
		/// <summary>
		/// Starts as an empty string rather than null, so a fresh instance has a string to pack and
		/// print.
		/// </summary>
		public string LuckierName = string.Empty;
		public DB_CASINO_DATA WinnerData = new DB_CASINO_DATA();
		public int result;
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			packer.Pack_int32(this.TotalBetPrice);
			// The position of WinnerData and result in the buffer depends on where Get_string
			// stops reading. Any change to how this string is written shifts both of them.
			packer.Pack_string(this.LuckierName);
			packer.PackProtocolBase(this.WinnerData, false);
			packer.Pack_int32(this.result);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.TotalBetPrice = Unpacker.Get_int32();
			this.LuckierName = Unpacker.Get_string();
			this.WinnerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			this.result = Unpacker.Get_int32();
		}


		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text = "{},";
			}
			// login_id is printed as 64-bit lowercase hex, so 255 prints as "ff,".
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.TotalBetPrice.ToString("x") + ",";
			// The name is written as it is, with no quoting, and then a comma.
			text = text + this.LuckierName + ",";
			text = text + "{" + this.WinnerData.ToString() + "},";
			text = text + this.result.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Fields are parsed in the printed order. The method stops at the first field that
			// fails and returns false without trying the rest.
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.TotalBetPrice))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.LuckierName))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out this.WinnerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.result))
			{
				return false;
			}
			return true;
		}
	}
}
