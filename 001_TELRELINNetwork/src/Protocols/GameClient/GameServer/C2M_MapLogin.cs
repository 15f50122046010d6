/*
 * Client login request to the map server, carrying a login id, a verification string and a nested
 * notify token. PackMembers, UnpackMembers, DefaultToString and DefaultParse all handle these
 * three fields in that order, and both sides must keep the same order. The token is written and
 * read without its own message ID.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_MapLogin : ProtocolBase
	{
// BEGIN_DECL
		public Int64 login_id;	// login id
		public String pVerify = String.Empty;	// 검증 문자열
		public DB_NotifyToken notify_token;	// Notify Token
// END_DECL

		#region Constructors
		public C2M_MapLogin() {
			this.ID = ProtocolID.C2M_MapLogin;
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
			packer.Pack_string(pVerify); 
			// The token is packed without its ID, matching the false passed when it is read back.
			packer.PackProtocolBase(notify_token, false); 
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
			login_id = Unpacker.Get_int64(); 
			pVerify = Unpacker.Get_string(); 
			// Decodes the token from the rest of the buffer and moves past exactly the bytes it
			// used.
			notify_token = Unpacker.GetProtocolBase<DB_NotifyToken>(false); 		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != String.Empty)
				str = "{" + str + "},";
			else
				str = "{},";

			// The id is written as lowercase hex, so 255 appears as "ff". A negative id shows its
			// two's-complement form, so -1 appears as sixteen f's.
			str += login_id.ToString("x")+",";
			str += pVerify+",";
			str += "{"+notify_token.ToString()+"},";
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

			if(!ProtocolBase.ParseLong(ref p, ref login_id)) return false; 
			if(!ProtocolBase.ParseString(ref p, ref pVerify)) return false; 
			// Parsing stops at the first field that fails. Fields parsed before it keep their new
			// values.
			if(!ProtocolBase.ParseProtocol<DB_NotifyToken>(ref p, out notify_token)) return false; 
			return true; 
		}
	}
}
