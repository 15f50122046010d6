/*
 * Carries an array of DB_PRINCESS_MAKER_DATA records as one ProtocolBase message. PackArray writes
 * the array after the base members, and GetArray_ProtocolBase rebuilds it on unpack. ArrayToString
 * and ParseArray give the matching text form. The field starts as an empty array, so a message
 * packed without filling it has no records.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╦нФЪ╕нн╠ь╦╦╢╚
	///</summary>
 	public class A2M_RefreshPrincessMaker : ProtocolBase
	{
		//Principess╧Ь╧Ф
		public DB_PRINCESS_MAKER_DATA[] cPrincessMakerDatas = new DB_PRINCESS_MAKER_DATA[0];
		public A2M_RefreshPrincessMaker():base()
		{
			ID = ProtocolID.A2M_RefreshPrincessMaker;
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
			packer.PackArray(cPrincessMakerDatas);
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
			// The unpacked array replaces the field's previous array reference instead of filling
			// the old array in place.
			cPrincessMakerDatas = Unpacker.GetArray_ProtocolBase<DB_PRINCESS_MAKER_DATA>();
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
			str += ArrayToString(cPrincessMakerDatas) + ",";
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
			// ParseArray hands back its array through out, so the field holds whatever the call
			// produced even when it returns false.
			if (false == ParseArray<DB_PRINCESS_MAKER_DATA>(ref p, out cPrincessMakerDatas)) return false;
			return true;
		}
	}
}
