/*
 * Carries two 64-bit values, login_id and lID, after the base members. Both forms keep login_id
 * first and lID second, as 64-bit ints in binary and lowercase hex in text. Pack and unpack must
 * list the fields in the same order, and so must ToString and Parse.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_LoadMailData: ProtocolBase
	{
		public long	login_id;
		/// <summary>
		/// Second 64-bit field, always after login_id in both forms.
		/// </summary>
		public long			lID;
		

		#region init
		public M2A_LoadMailData()
		{
			ID = ProtocolID.M2A_LoadMailData;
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
			packer.Pack_int64(login_id);
			// Two back-to-back 64-bit values; swapping these calls would swap the two fields for
			// the reader.
			packer.Pack_int64(lID);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores how far the reader got, which the caller can use to check the whole buffer
			// was read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lID = Unpacker.Get_int64();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			str += login_id.ToString("x") + ",";
			// Hex, e.g. lID 255 becomes "ff,".
			str += lID.ToString("x") + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string returns true and both ids keep their values.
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
			// A failure on login_id returns before lID is read.
			if ( !ParseLong(ref p, ref lID)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
