/*
 * Carries one M2C_SendMail object as its only payload, placed after the base members. In binary it
 * is nested without its own ID header. In text its ToString output sits inside braces and
 * ParseProtocol reads it back.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_SendMail: ProtocolToClient
	{
		/// <summary>
		/// This is a whole nested message; its own fields set the layout that follows the base
		/// members.
		/// </summary>
		public M2C_SendMail			aResult;
		

		#region init
		public A2M_SendMail()
		{
			ID = ProtocolID.A2M_SendMail;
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
			// The false flag leaves out the nested object's ID; GetProtocolBase in UnpackMembers
			// reads it with the same flag.
			packer.PackProtocolBase(aResult, false);
			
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
			// Builds a new M2C_SendMail from the bytes at the reader's current position.
			aResult = Unpacker.GetProtocolBase<M2C_SendMail>(false);
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// The nested text is braced so its inner commas stay apart from this message's fields.
			str += "{" + aResult.ToString() + "},";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty input succeeds and leaves aResult as it was.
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
			
			// Reads the braced clause that DefaultToString wrote for aResult.
			if ( !ParseProtocol<M2C_SendMail>(ref p, out aResult)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
