/*
 * Carries a flag and a list of friend records in a message with a fixed binary layout and a
 * matching text form. DefaultPack writes an optional ID, the base members, bFirst, then the array,
 * and DefaultUnpack reads them back in that same order, so the two sides must change together.
 * DefaultToString and DefaultParse do the same for comma-separated text, with the base part
 * wrapped in braces.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetAllFriend : ProtocolBase
	{
		public bool bFirst;

		public CLIENT_FRIEND_DATA[] friendDatas;

		public A2M_GetAllFriend()
		{
			// Starts as a zero-length array rather than null, so a fresh message carries an empty
			// list.
			this.friendDatas = new CLIENT_FRIEND_DATA[0];
			this.ID = ProtocolID.A2M_GetAllFriend;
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
			packer.Pack_boolean(this.bFirst);
			packer.PackArray(this.friendDatas);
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
			this.bFirst = Unpacker.Get_boolean();
			this.friendDatas = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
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
			// The flag prints as 1 or 0, so true with an empty base part gives "{},1," ahead of
			// the array text.
			if (this.bFirst)
			{
				text += "1,";
			}
			else
			{
				text += "0,";
			}
			return text + ProtocolBase.ArrayToString(this.friendDatas) + ",";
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
				// Skips past the first "}," after the base part; if none is found, p stays where
				// the base parser stopped.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseBool(ref p, ref this.bFirst) && ProtocolBase.ParseArray<CLIENT_FRIEND_DATA>(ref p, out this.friendDatas);
		}
	}
}
