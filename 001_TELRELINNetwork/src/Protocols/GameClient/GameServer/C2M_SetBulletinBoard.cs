/*
 * Carries one string, sContents, as a ProtocolBase message, and also declares RESULT_TYPE, a
 * byte-based set of outcome codes. sContents is packed after the base members and read back from
 * the same place. The text form adds it unquoted after the braced base part.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╡О╫Г╒╒╩г╓╞╟щ╟сспят╡Ь╨п┤Й╘н╒╙╝Ось╧нг
	///</summary>
 	public class C2M_SetBulletinBoard : ProtocolBase
	{
		/// <summary>
		/// Backed by byte, so each code fits in a one-byte field. 0 is the success value, and 1 to
		/// 5 are the failure values, one per member.
		/// </summary>
		public enum RESULT_TYPE : byte
		{
			SUCCESS_SET_BULLETIN =	0,//═ищ╟ь│╔╣ж
			F_LOAD_NOT_FINISHED =		1,//це╝з╩о╖╓▓╗╫у
			F_HAS_BAN_WORD =			2,//■╪=╔♓╜╝╥р
			F_TOO_LONG =				3,//╠ь╓к╔■п▐■╔
			F_NO_GUILD =				4,//▓╗╠╘╩╛▓╗╦ь╠╪╥р
			F_NO_PURIVIEW =			5,//Ы╙╝юП╒▒р
		}

		//╟щ╟сспят╡Ь╨п┤Й╘н╒╙╝ю
		public string sContents = string.Empty;
		public C2M_SetBulletinBoard():base()
		{
			ID = ProtocolID.C2M_SetBulletinBoard;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(sContents);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			sContents = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str += sContents + ",";
			return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) { return true; }
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (false == base.DefaultParse(ref p)) return false;
				int nIndex = p.IndexOf("},");
				if (nIndex >= 0) p = p.Substring(nIndex + 2);
			}
			// Returns false as soon as ParseString fails. On empty input the method has already
			// returned true above, leaving sContents as it was.
			if (false == ParseString (ref p, ref sContents)) return false;
			return true;
		}
	}
}
