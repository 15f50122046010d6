/*
 * Carries a login id and a list of PvP review records as one message. It can be packed to bytes,
 * unpacked back, or written to and read from a comma-separated text form. PackMembers and
 * UnpackMembers write and read the same field order after the base members. DefaultPack and
 * DefaultUnpack wrap them with an optional leading ID.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetPvPReview : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Starts as an empty array rather than null, so packing and ToString have an array to walk
		/// even if it is never assigned.
		/// </summary>
		public PVP_REVIEW_DATA[] cPvPReviewDatas = new PVP_REVIEW_DATA[0];
		public A2M_GetPvPReview()
		{
			ID = ProtocolID.A2M_GetPvPReview;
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
			packer.Pack_int64(login_id);
			packer.PackArray((ProtocolBase[])cPvPReviewDatas);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Records how far the unpacker read, so the position just past this message in
			// UnpackData is kept.
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cPvPReviewDatas = Unpacker.GetArray_ProtocolBase<PVP_REVIEW_DATA>();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += login_id.ToString("x") + ",";
			s += ArrayToString((ProtocolBase[])cPvPReviewDatas) + ",";
			return s;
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
				int pClussPos = p.IndexOf("},");
				if (pClussPos >= 0)
					p = p.Substring(pClussPos+2);
			}
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseArray<PVP_REVIEW_DATA>(ref p, out cPvPReviewDatas))
				return false;
			return true;
		}
	}
}
