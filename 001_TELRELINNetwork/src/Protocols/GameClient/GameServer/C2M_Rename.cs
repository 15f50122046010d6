/*
 * A client request that carries a new name string. The name is written after the base members in
 * binary and after the braced base block in text. DefaultPack and DefaultUnpack can add the 32-bit
 * ID, and DefaultUnpack records the bytes read in UnpackedIndex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_Rename : ProtocolBase
	{
		public C2M_Rename()
		{
			this.ID = ProtocolID.C2M_Rename;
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
			// The name is added as it is, not as hex, followed by a comma; for example "abc" gives
			// "{},abc," when the base text is empty.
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
			// ParseString reads the name from what is left after the base block, and its success
			// is the method's result.
			return ProtocolBase.ParseString(ref p, ref this.new_name);
		}

		/// <summary>
		/// It starts as an empty string, so a fresh request can be packed or printed before a name
		/// is set.
		/// </summary>
		public string new_name = string.Empty;
	}
}
