/*
 * Carries a page of DB_MAIL_TITLE entries with the bUnReadOnly flag, the page number and a total
 * count. Both forms keep the same order after the base members: flag, nPage, nTotalCnt, then the
 * list. Pack must match unpack, and ToString must match Parse, field for field.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_LoadMailList: ProtocolToClient
	{
		public bool			bUnReadOnly;
		public int			nPage;
		public int			nTotalCnt;
		public DB_MAIL_TITLE[]			DBMailList;
		

		#region init
		public A2M_LoadMailList()
		{
			ID = ProtocolID.A2M_LoadMailList;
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
			// Wire order is flag, page, count, list; UnpackMembers reads it in that same order.
			packer.Pack_boolean(bUnReadOnly);
			packer.Pack_int32(nPage);
			packer.Pack_int32(nTotalCnt);
			packer.PackArray(DBMailList);
			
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
			bUnReadOnly = Unpacker.Get_boolean();
			nPage = Unpacker.Get_int32();
			nTotalCnt = Unpacker.Get_int32();
			// The array comes last, so any bytes it leaves unread are reported through
			// UnpackedIndex.
			DBMailList = Unpacker.GetArray_ProtocolBase<DB_MAIL_TITLE>();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// The flag becomes "1," or "0,", the form ParseBool reads back.
			str += (bUnReadOnly ? "1," : "0,");
			str += nPage.ToString("x") + ",";
			// Hex form, e.g. nTotalCnt 300 becomes "12c,".
			str += nTotalCnt.ToString("x") + ",";
			str += ArrayToString(DBMailList) + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				// A failed base parse returns here, so no field of this class is read from a
				// misaligned string.
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			// Fields are parsed in the order DefaultToString writes them; a failure stops at once.
			if ( !ParseBool(ref p, ref bUnReadOnly)) return false;
			if ( !ParseInt(ref p, ref nPage)) return false;
			if ( !ParseInt(ref p, ref nTotalCnt)) return false;
			if ( !ParseArray<DB_MAIL_TITLE>(ref p, out DBMailList)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
