/*
 * Carries one 64-bit switch mask, packed as an int64 after the optional ID and the base members
 * and shown as hex in text. It derives from ProtocolBase and packs the same single field as
 * A2M_SNSwitch, but declares no flag enum of its own.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SNSwitch : ProtocolBase
	{
		/// <summary>
		/// Any bit pattern is kept as it is; for example, 4294967296 (bit 32) prints as
		/// "100000000,".
		/// </summary>
		public long lSystemSwitch;

		public M2C_SNSwitch()
		{
			this.ID = ProtocolID.M2C_SNSwitch;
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
			packer.Pack_int64(this.lSystemSwitch);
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
			this.lSystemSwitch = Unpacker.Get_int64();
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
			return text + this.lSystemSwitch.ToString("x") + ",";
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
			// Reads the mask straight after the base part, or from the start of p when there is no
			// leading brace.
			return ProtocolBase.ParseLong(ref p, ref this.lSystemSwitch);
		}
	}
}
