/*
 * Sends one string, sContents, as a ProtocolBase message and declares RESULT_TYPE, byte-backed
 * codes numbered 0 to 5 with SUCCESS_SET_RECRUIT as 0. The binary form is the optional 32-bit ID,
 * the base members and the string. DefaultToString and DefaultParse handle the same fields as
 * text.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╡О╫Г╒╒╩г╓╞Ы╙╝Ась╧нг
	///</summary>
 	public class C2M_SetRecruitBoard : ProtocolBase
	{
		/// <summary>
		/// Each member's value is set explicitly, so reordering the members does not change the
		/// number each name stands for.
		/// </summary>
		public enum RESULT_TYPE : byte
		{
			SUCCESS_SET_RECRUIT =	0,//Ы╙╝Э│╔╣ж
			F_LOAD_NOT_FINISHED =	1,//це╝з╩о╖╓▓╗╫у
			F_HAS_BAN_WORD =		2,//■╪=╔♓╜╝╥р
			F_TOO_LONG =			3,//╠ь╓к╔■гя■╔
			F_NO_GUILD =			4,//▓╗╠╘╩╛▓╗╦ь╠╪╥р
			F_NO_PURIVIEW =			5,//Ы╙╝юП╒▒р
		}

		//╫ь╗сЙо
		public string sContents = string.Empty;
		public C2M_SetRecruitBoard():base()
		{
			ID = ProtocolID.C2M_SetRecruitBoard;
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
			// This is set after the last field is read, so UnpackedIndex covers the optional ID,
			// the base members and sContents.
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
			if (false == ParseString (ref p, ref sContents)) return false;
			return true;
		}
	}
}
