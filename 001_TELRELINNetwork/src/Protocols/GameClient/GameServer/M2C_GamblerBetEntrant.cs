/*
 * Converts a DB_CASINO_DATA record, an int result and an M2C_AccResData record between binary and
 * text forms, and defines a Result enumeration. The wire order is base part, playerGamblerData,
 * result, accResData. Both nested records are written without their own IDs. Compared with
 * A2M_GamblerBetEntrant, this message adds accResData after result.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GamblerBetEntrant : ProtocolBase
	{
		public M2C_GamblerBetEntrant()
		{
			this.ID = ProtocolID.M2C_GamblerBetEntrant;
		}

		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public int result;
		/// <summary>
		/// Created up front so ToString and packing work on a new instance.
		/// </summary>
		public M2C_AccResData accResData = new M2C_AccResData();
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
			packer.PackProtocolBase(this.playerGamblerData, false);
			packer.Pack_int32(this.result);
			// The second nested record also omits its ID. It follows the four-byte result, so its
			// position depends on the size of the first record.
			packer.PackProtocolBase(this.accResData, false);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// The offset after accResData.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			this.result = Unpacker.Get_int32();
			this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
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
			text = text + "{" + this.playerGamblerData.ToString() + "},";
			// result prints as lowercase hex between the two braced records, so 2 gives "2,".
			text = text + this.result.ToString("x") + ",";
			text = text + "{" + this.accResData.ToString() + "},";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// The base part is parsed only when the text opens with a brace.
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
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out this.playerGamblerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.result))
			{
				return false;
			}
			// accResData is parsed last, after result, matching the printed order.
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.accResData))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Its members take the default values SUCCESS = 0, ERROR_TIME = 1 and ERROR_DATA = 2.
		/// </summary>
		public enum Result
		{
			SUCCESS,
			ERROR_TIME,
			ERROR_DATA
		}
	}
}
