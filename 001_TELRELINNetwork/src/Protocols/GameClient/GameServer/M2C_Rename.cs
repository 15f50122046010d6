/*
 * The server's reply to a rename: a result byte followed by the name. Both are packed after the
 * base members and printed as a hex byte and then the raw name. All four serialisation methods
 * keep this order, and DefaultPack and DefaultUnpack can add or read the 32-bit ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_Rename : ProtocolBase
	{
		public M2C_Rename()
		{
			this.ID = ProtocolID.M2C_Rename;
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
			// The result goes first, so a reader must take one byte before the string.
			packer.Pack_byte(this.result);
			packer.Pack_string(this.new_name);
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
			this.result = Unpacker.Get_byte();
			this.new_name = Unpacker.Get_string();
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
			text = text + this.result.ToString("x") + ",";
			// For example result 0 and name "abc" give "{},0,abc," when the base text is empty.
			return text + this.new_name + ",";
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
			// Reads the byte and then the string; if the byte fails, the name is left as it was.
			return ProtocolBase.ParseByte(ref p, ref this.result) && ProtocolBase.ParseString(ref p, ref this.new_name);
		}

		public byte result;

		/// <summary>
		/// Starts empty, so a fresh reply can be packed or printed before a name is set.
		/// </summary>
		public string new_name = string.Empty;
	}
}
