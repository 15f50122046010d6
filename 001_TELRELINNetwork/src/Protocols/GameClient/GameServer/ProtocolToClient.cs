/*
 * Message that carries two signed 64-bit values, login_id and gid, packed in that order after any
 * base members. The body is therefore 16 bytes plus the base part, with 4 more in front when the
 * ID is packed. Pack, unpack, text output and parsing all use the same field order.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class ProtocolToClient : ProtocolBase
	{
		public Int64 login_id;
		public Int64 gid;

		#region Constructors
		public ProtocolToClient() {
			this.ID = ProtocolID.ProtocolToClient;
		}
		#endregion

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
			packer.Pack_int64(login_id); 
			packer.Pack_int64(gid); 
		}

		/// <summary>
		/// Builds a new unpacker over the given bytes, so reading starts at offset 0. UnpackedIndex
		/// then records how many bytes were used, which lets a reader holding this as a nested
		/// message skip exactly that much.
		/// </summary>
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
			login_id = Unpacker.Get_int64(); 
			// Reads 8 bytes for each value, in the order they were packed.
			gid = Unpacker.Get_int64(); 		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != String.Empty)
				str = "{" + str + "},";
			else
				str = "{},";

			// Both ids are written in lowercase hex, and a negative value shows its
			// two's-complement form.
			str += login_id.ToString("x")+",";
			str += gid.ToString("x")+",";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == String.Empty) return true;
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) return false;
				int st = p.IndexOf(@"},");
				if(st >=0) p = p.Substring(st+2);
			}

			// An empty string returns true before this point and leaves both ids unchanged.
			if(!ProtocolBase.ParseLong(ref p, ref login_id)) return false; 
			if(!ProtocolBase.ParseLong(ref p, ref gid)) return false; 
			return true; 
		}
	}
}
