/*
 * Wraps a single points record and moves it through the same binary and text paths as the other
 * messages. The base members come first, then the nested record is packed as one protocol object.
 * In text form the record sits in its own "{...}," block, which ParseProtocol reads back in
 * DefaultParse.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_PointsData : ProtocolToClient
	{
		/// <summary>
		/// Has no initializer, so it stays null until it is assigned or filled by UnpackMembers or
		/// DefaultParse.
		/// </summary>
		public M2C_PointsData aPointsData;	//玩家可用点数

		public A2M_PointsData()
		{
			ID = ProtocolID.A2M_PointsData;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(aPointsData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			// UnpackedIndex records the unpacker's position after the nested record, so it covers
			// the record's bytes too.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			retval += "{" + aPointsData.ToString() + "},";
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}

			if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out aPointsData))
			{
				return false;
			}

			return true;
		}
	}
}
