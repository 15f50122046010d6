/*
 * Sends a 64-bit code from the client, packed after the base members and shown as hex in the text
 * form. The nested RESULT enum lists outcomes numbered from SUCCESS = 0 to F_CANT_USE_SELF_CODE =
 * 5. Nothing in this class reads or writes RESULT.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_EnterInviteRewardCode : ProtocolBase
	{
		public C2M_EnterInviteRewardCode()
		{
			this.ID = ProtocolID.C2M_EnterInviteRewardCode;
		}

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
			packer.Pack_int64(this.lCode);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lCode = Unpacker.Get_int64();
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
				text += "{},";
			}
			// ToString("x") on a long gives two's-complement hex, so a code of -1 prints as
			// sixteen f's.
			return text + this.lCode.ToString("x") + ",";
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
			// Runs after the base block is skipped, and its result is the method's result; an
			// empty input returned true earlier with lCode unchanged.
			return ProtocolBase.ParseLong(ref p, ref this.lCode);
		}

		public long lCode;

		/// <summary>
		/// The members take the values 0 through 5 in declaration order, so moving one renumbers
		/// every member after it.
		/// </summary>
		public enum RESULT
		{
			SUCCESS,
			F_USED_CODE,
			F_INVITE_OVER_LIMIT,
			F_INVITEE_OVER_LIMIT,
			F_NOT_EXIST_CODE,
			F_CANT_USE_SELF_CODE
		}
	}
}
