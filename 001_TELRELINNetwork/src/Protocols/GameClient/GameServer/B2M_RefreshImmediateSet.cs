/*
 * Wraps a single DB_IMMEDIATE_SCHEDULE_DATA record as a message. It turns the message into a
 * binary buffer and a comma-separated text form and reads it back. The record is nested inline
 * right after the base fields in the binary form, and it sits inside its own braces in the text
 * form.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 通知内服战场创建一个新的战场，战场ID的参数为当前场次* 
	/// </remarks>
	public class B2M_RefreshImmediateSet : ProtocolBase
	{
		/// <summary>
		/// Created up front so a new message always has a record to pack and print. UnpackMembers
		/// and DefaultParse replace the reference rather than filling in this instance.
		/// </summary>
		public DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet = new DB_IMMEDIATE_SCHEDULE_DATA();//SProtocolElement DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet

		public B2M_RefreshImmediateSet()
		{
			ID = ProtocolID.B2M_RefreshImmediateSet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false passed here matches the false given to GetProtocolBase in UnpackMembers.
			// Changing one without the other would break the layout agreement.
			packer.PackProtocolBase(aImmediateSet, false);//SProtocolElement DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aImmediateSet = Unpacker.GetProtocolBase<DB_IMMEDIATE_SCHEDULE_DATA>(false);//SProtocolElement DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			// The record's own text is wrapped in braces after the base section, so the whole line
			// reads "{base},{record},".
			str += '{' + aImmediateSet.ToString() + "},";//SProtocolElement DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int nEnd = p.IndexOf("},");
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_SCHEDULE_DATA>(ref p, out aImmediateSet))//SProtocolElement DB_IMMEDIATE_SCHEDULE_DATA aImmediateSet
				return false;
			return true;
		}

	}

}
