/*
 * Answers with a nested M2C_SelfData, an array of DB_ITEM_DATA records and a one-byte result,
 * packed in that order after the base members. This wire order differs from the field declaration
 * order, where result comes first. UnpackMembers, DefaultToString and DefaultParse all follow the
 * wire order, so a new field must go into all four methods at the same position.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///M2C_BuyInteractiveTimes
	///</summary>
 	public class M2C_BuyInteractiveTimes : ProtocolBase
	{
		//╫ец╪╨В
		public byte result;
		//MYSelfData
		public M2C_SelfData mySelfData = new M2C_SelfData ();
		/// <summary>
		/// Starts as an empty array, so a message packed without filling it carries no item
		/// records.
		/// </summary>
		public DB_ITEM_DATA[] newItemDatas = new DB_ITEM_DATA[0];
		public M2C_BuyInteractiveTimes():base()
		{
			ID = ProtocolID.M2C_BuyInteractiveTimes;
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
			// mySelfData is packed with the flag false, matched by GetProtocolBase with false on
			// unpack.
			packer.PackProtocolBase(mySelfData,false);
			packer.PackArray(newItemDatas);
			packer.Pack_byte(result);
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
			mySelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
			newItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			result = Unpacker.Get_byte();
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
			str += "{" + mySelfData.ToString() + "},";
			str += ArrayToString(newItemDatas) + ",";
			str += result.ToString("x") + ",";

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
			if (false == ParseProtocol<M2C_SelfData>(ref p, out mySelfData)) return false;
			if (false == ParseArray<DB_ITEM_DATA>(ref p, out newItemDatas)) return false;
			// result is the last item in the text, after the braced self data and the array.
			if (false == ParseByte (ref p, ref result)) return false;
			return true;
		}
	}
}
