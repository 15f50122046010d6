/*
 * Sends a list of uint event IDs together with a device ID string, in binary or comma-separated
 * text form. The packet carries the optional ID, the base fields, the uint array and then the
 * string. Text is written and parsed in that same order. The nested RESULT enum lists outcome
 * codes, with SUCCESS at 0.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetEventVitem : ProtocolBase
    {
		/// <summary>
		/// The underlying type is byte, so each value casts to a single byte without loss.
		/// </summary>
		public enum RESULT : byte
		 {
			 ///成功
			SUCCESS = 0,	
			///包含非法eventid的非法协议，例如冗余ID
			F_ILLEGAL = 1,	
			///以前已经领取过了
			F_ACCEPTED = 2,	
				
		 };
		/// <summary>
		/// This is initialized to an empty array, so a fresh message holds zero IDs rather than
		/// null.
		/// </summary>
		public uint[] uBKEventID = new uint[0];
		/// <summary>
		/// This starts as the empty string, so DefaultToString on a fresh instance ends with a bare
		/// ",".
		/// </summary>
		public string uDeviceID = string.Empty;
	
        public C2M_GetEventVitem()
        {
            this.ID = ProtocolID.C2M_GetEventVitem;
        }
		
        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref  BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(uBKEventID);
			packer.Pack_string(uDeviceID);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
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
			// The IDs are read as a plain uint32 array, not through GetArray_ProtocolBase, to
			// mirror PackArray of a uint[] in PackMembers.
			uBKEventID = Unpacker.GetArray_uint32();
			uDeviceID = Unpacker.Get_string();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += ProtocolBase.ArrayToString(uBKEventID) + ",";
			str += uDeviceID + ",";
			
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
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			// The element type is inferred from the out uint[] field.
			if (!ProtocolBase.ParseArray(ref p, out uBKEventID))
				return false;
			if (!ProtocolBase.ParseString(ref p, ref uDeviceID))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
