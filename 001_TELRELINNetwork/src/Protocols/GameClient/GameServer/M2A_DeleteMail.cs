/*
 * Carries login_id and an array of 64-bit ids in lMaiIDs. Binary order after the base members is
 * login_id, then the array. Text order is the same: login_id in hex, then ArrayToString output.
 * Each pack step has a matching unpack step, and each ToString field has a matching Parse step.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_DeleteMail: ProtocolBase
	{
		public long	login_id;
		/// <summary>
		/// Plain long values, packed and unpacked with the 64-bit array helpers rather than as
		/// nested objects.
		/// </summary>
		public long[]	lMaiIDs;
		

		#region init
		public M2A_DeleteMail()
		{
			ID = ProtocolID.M2A_DeleteMail;
		}
		#endregion
		#region pack/unpack
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID){
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// login_id comes first on the wire; Get_int64 in UnpackMembers expects it there.
			packer.Pack_int64(login_id);
			packer.PackArray(lMaiIDs);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			// The array reader used here must match the array writer used by PackArray for a
			// long[].
			lMaiIDs = Unpacker.GetArray_int64();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// A 64-bit value in lowercase hex, e.g. 4096 becomes "1000,".
			str += login_id.ToString("x") + ",";
			str += ArrayToString(lMaiIDs) + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty input succeeds and keeps the current field values.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			if ( !ParseLong(ref p, ref login_id)) return false;
			// The untyped ParseArray overload reads the long array format that ArrayToString
			// wrote.
			if ( !ParseArray(ref p, out lMaiIDs)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
