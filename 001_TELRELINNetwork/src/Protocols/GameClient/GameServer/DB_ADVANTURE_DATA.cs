/*
 * A record for one hero's timed entry: an account ID, a hero unique ID, a finish time, a group ID,
 * an index byte and a notify ID. PackMembers and UnpackMembers move these six fields in one fixed
 * order after the base members. DefaultToString and DefaultParse use the same order as hex text,
 * so a change to any one of these four methods needs the same change in the other three. CopyData
 * builds a separate object from the fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_ADVANTURE_DATA : ProtocolBase
	{
		public DB_ADVANTURE_DATA()
		{
			this.ID = ProtocolID.DB_ADVANTURE_DATA;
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
			packer.Pack_int64(this.login_id);
			packer.Pack_int64(this.lHeroUniqueID);
			packer.Pack_int64(this.lFinishTime);
			packer.Pack_uint32(this.uAdvantureGroupID);
			// Packed as a single byte, so cAdvantureIndex holds 0 to 255 on the wire.
			packer.Pack_byte(this.cAdvantureIndex);
			packer.Pack_int64(this.lNotifyID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.lHeroUniqueID = Unpacker.Get_int64();
			this.lFinishTime = Unpacker.Get_int64();
			this.uAdvantureGroupID = Unpacker.Get_uint32();
			this.cAdvantureIndex = Unpacker.Get_byte();
			// lNotifyID is the last value read, so UnpackedIndex ends up just after it.
			this.lNotifyID = Unpacker.Get_int64();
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
				text += "{},";
			}
			// Every field is written as hex with a trailing comma; for example uAdvantureGroupID
			// 300 gives "12c,".
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.lHeroUniqueID.ToString("x") + ",";
			text = text + this.lFinishTime.ToString("x") + ",";
			text = text + this.uAdvantureGroupID.ToString("x") + ",";
			text = text + this.cAdvantureIndex.ToString("x") + ",";
			return text + this.lNotifyID.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field as it was.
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The && chain stops at the first field that fails to parse and returns false; fields
			// before it have already been overwritten and the later ones are left unchanged.
			return ProtocolBase.ParseLong(ref p, ref this.login_id) && ProtocolBase.ParseLong(ref p, ref this.lHeroUniqueID) && ProtocolBase.ParseLong(ref p, ref this.lFinishTime) && ProtocolBase.ParseUInt(ref p, ref this.uAdvantureGroupID) && ProtocolBase.ParseByte(ref p, ref this.cAdvantureIndex) && ProtocolBase.ParseLong(ref p, ref this.lNotifyID);
		}

		/// <summary>
		/// Returns a new object whose ID comes from the constructor. The fields named in the
		/// initializer are value types copied into it, so later changes to either object don't
		/// affect the other.
		/// </summary>
		public DB_ADVANTURE_DATA CopyData()
		{
			return new DB_ADVANTURE_DATA
			{
				login_id = this.login_id,
				lHeroUniqueID = this.lHeroUniqueID,
				lFinishTime = this.lFinishTime,
				uAdvantureGroupID = this.uAdvantureGroupID,
				cAdvantureIndex = this.cAdvantureIndex
			};
		}

		public long login_id;

		public long lHeroUniqueID;

		public long lFinishTime;

		public uint uAdvantureGroupID;

		public byte cAdvantureIndex;

		public long lNotifyID;
	}
}
