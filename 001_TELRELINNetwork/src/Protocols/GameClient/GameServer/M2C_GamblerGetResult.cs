/*
 * Converts a total bet amount, two strings, a winner DB_CASINO_DATA record and an int result
 * between binary and comma-separated text. The order is base part, TotalBetPrice, LuckierName,
 * ChampionTalk, WinnerData, result, and it is the same in all four member methods. It carries the
 * same fields as A2M_GamblerGetResult except login_id, and adds ChampionTalk after LuckierName. It
 * also defines a Result enumeration.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GamblerGetResult : ProtocolBase
	{
		public M2C_GamblerGetResult()
		{
			this.ID = ProtocolID.M2C_GamblerGetResult;
		}

		public int TotalBetPrice;
		/// <summary>
		/// Both strings start empty rather than null, so a new instance can be packed and printed.
		/// </summary>
		public string LuckierName = string.Empty;
		public string ChampionTalk = string.Empty;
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
			packer.Pack_int32(this.TotalBetPrice);
			packer.Pack_string(this.LuckierName);
			// Two variable-length strings in a row. WinnerData and result start wherever the
			// second Get_string stops reading.
			packer.Pack_string(this.ChampionTalk);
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
			// Position just past result.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.TotalBetPrice = Unpacker.Get_int32();
			this.LuckierName = Unpacker.Get_string();
			this.ChampionTalk = Unpacker.Get_string();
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
			// TotalBetPrice prints in lowercase hex, so 1000 becomes "3e8,".
			text = text + this.TotalBetPrice.ToString("x") + ",";
			// Both strings are written raw, each followed by a comma, with no quoting.
			text = text + this.LuckierName + ",";
			text = text + this.ChampionTalk + ",";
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
			// A leading brace marks the base part. Otherwise parsing starts at TotalBetPrice.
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
			if (!ProtocolBase.ParseInt(ref p, ref this.TotalBetPrice))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.LuckierName))
			{
				return false;
			}
			// ChampionTalk is parsed right after LuckierName, so the order of these two calls must
			// match DefaultToString.
			if (!ProtocolBase.ParseString(ref p, ref this.ChampionTalk))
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

		/// <summary>
		/// Default numbering gives SUCCESS = 0, ERROR_TIME = 1 and ERROR_DATA = 2.
		/// </summary>
		public enum Result
		{
			SUCCESS,
			ERROR_TIME,
			ERROR_DATA
		}
	}
}
