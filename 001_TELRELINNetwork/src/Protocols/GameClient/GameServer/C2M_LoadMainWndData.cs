/*
 * Client request that has no fields of its own. Packing writes at most the 4-byte ID plus whatever
 * the base class adds, and unpacking reads the same back. Its text form is just the base part
 * wrapped in braces.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_LoadMainWndData : ProtocolBase
	{
// BEGIN_DECL
// END_DECL

		#region Constructors
		public C2M_LoadMainWndData() {
			this.ID = ProtocolID.C2M_LoadMainWndData;
		}
		#endregion

		/// <summary>
		/// With packID true, the output starts with the ID as a 32-bit unsigned value.
		/// DefaultUnpack reads that ID back only when unpackID is true, so the two flags must
		/// agree.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID) packer.PackU32((uint)this.ID);
			
			this.PackMembers(ref packer);
			
			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) this.ID = (ProtocolID)Unpacker.GetU32();
			
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != String.Empty)
				str = "{" + str + "},";
			else
				str = "{},";

			return str;
		}

		/// <summary>
		/// An empty string parses successfully and changes nothing. A leading brace marks the base
		/// part: the brace is removed, the base parses what follows, and everything up to and
		/// including the first "}," is skipped.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if(p == String.Empty) return true;
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) return false;
				int st = p.IndexOf(@"},");
				if(st >=0) p = p.Substring(st+2);
			}

			return true; 
		}
	}
}
