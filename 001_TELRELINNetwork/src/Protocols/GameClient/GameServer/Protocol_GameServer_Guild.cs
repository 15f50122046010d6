/*
 * Converts a set of request and reply messages both to and from a binary buffer through
 * BinaryPacker and BinaryUnpacker, and to and from comma-separated text. Every class repeats one
 * pattern: PackMembers writes the base fields and then its own fields, DefaultPack optionally puts
 * a 32-bit ID first, UnpackMembers reads in the same order, and DefaultToString and DefaultParse
 * mirror that order as text. Several classes share layouts: M2A_GuildAsk is C2M_GuildAsk with
 * login_id in front, A2M_GuildAsk is M2C_GuildAsk with login_id and lGid in front, and
 * A2M_EnterGuild is M2C_EnterGuild with login_id in front. Nested messages are written and read
 * with the same false flag.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Request with a page number, a 64-bit id and a filter string. Its RESULT_TYPE enum holds byte
	/// codes 0 to 6.
	/// </summary>
	public class C2M_GuildAsk : ProtocolBase
	{
		public C2M_GuildAsk()
		{
			this.ID = ProtocolID.C2M_GuildAsk;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The write order nPage, lGid, pFilterStr is the contract with UnpackMembers, which
			// reads by position only.
			packer.Pack_int32(this.nPage);
			packer.Pack_int64(this.lGid);
			packer.Pack_string(this.pFilterStr);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// With packID true the buffer begins with the ID as an unsigned 32-bit value. The
				// matching DefaultUnpack call must then pass unpackID true, or the reader would
				// take those ID bytes as the start of the base fields.
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.nPage = Unpacker.Get_int32();
			this.lGid = Unpacker.Get_int64();
			this.pFilterStr = Unpacker.Get_string();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Records the reader position after pFilterStr, so the consumed length is known once
			// unpacking ends.
			this.UnpackedIndex = unpacker.Index;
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
			// Example: with empty base text, nPage 26, lGid 255 and filter "abc", the output is
			// "{},1a,ff,abc,".
			text = text + this.nPage.ToString("x") + ",";
			text = text + this.lGid.ToString("x") + ",";
			return text + this.pFilterStr + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty input counts as success and leaves every field holding its current value.
			if (p == string.Empty)
			{
				return true;
			}
			// Only a leading brace marks the base-class block. Without it, the own fields are
			// parsed from the start of p.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Skips past the first "}," left after the base parse. If none is found, p stays
				// where the base parse left it.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.nPage))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lGid))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pFilterStr))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts as an empty string, so this field is not null on a new instance.
		/// </summary>
		public string pFilterStr = string.Empty;

		public int nPage;

		public long lGid;

		/// <summary>
		/// Values follow declaration order from 0: SUCCESS is 0, F_NO_GUILD is 2, F_NO_PLAYER is 5
		/// and SUCCESS_MEMBER is 6.
		/// </summary>
		public enum RESULT_TYPE : byte
		{
			SUCCESS,
			F_LOAD_NOT_FINISHED,
			F_NO_GUILD,
			F_ALREADY_IN_ONE_GUILD,
			F_MEMBER_NUM_REACHED_LIMIT,
			F_NO_PLAYER,
			SUCCESS_MEMBER
		}
	}

	/// <summary>
	/// Carries the request fields of C2M_GuildAsk with login_id placed first, in both binary and
	/// text order.
	/// </summary>
	public class M2A_GuildAsk : ProtocolBase
	{
		public M2A_GuildAsk()
		{
			this.ID = ProtocolID.M2A_GuildAsk;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// login_id is written before the request fields, and UnpackMembers and DefaultParse
			// also take it first. Moving it on one side only would misread every field.
			packer.Pack_int64(this.login_id);
			packer.Pack_int32(this.nPage);
			packer.Pack_int64(this.lGid);
			packer.Pack_string(this.pFilterStr);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.nPage = Unpacker.Get_int32();
			this.lGid = Unpacker.Get_int64();
			this.pFilterStr = Unpacker.Get_string();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// Example: login_id 4096 prints as "1000," ahead of the page, id and filter.
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.nPage.ToString("x") + ",";
			text = text + this.lGid.ToString("x") + ",";
			return text + this.pFilterStr + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Parses in the order DefaultToString writes: login_id, nPage, lGid, then pFilterStr.
			// The method returns false at the first step that fails.
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.nPage))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lGid))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pFilterStr))
			{
				return false;
			}
			return true;
		}

		public long login_id;

		public string pFilterStr = string.Empty;

		public int nPage;

		public long lGid;
	}

	/// <summary>
	/// Reply with login_id and lGid, followed by the same fields as M2C_GuildAsk: a nested
	/// guild-list message, a result byte and two names.
	/// </summary>
	public class A2M_GuildAsk : ProtocolBase
	{
		public A2M_GuildAsk()
		{
			this.ID = ProtocolID.A2M_GuildAsk;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			packer.Pack_int64(this.lGid);
			// The nested message is written with the false flag. UnpackMembers reads it with
			// GetProtocolBase<M2C_GetGuildList>(false), so the flag and the type must match on
			// both sides.
			packer.PackProtocolBase(this.UpdateGuildList, false);
			packer.Pack_byte(this.aResult);
			packer.Pack_string(this.pNewGuildName);
			packer.Pack_string(this.pOldGuildName);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.lGid = Unpacker.Get_int64();
			// The type argument decides which class is built from the bytes, so it must be the
			// class written in PackMembers.
			this.UpdateGuildList = Unpacker.GetProtocolBase<M2C_GetGuildList>(false);
			this.aResult = Unpacker.Get_byte();
			this.pNewGuildName = Unpacker.Get_string();
			this.pOldGuildName = Unpacker.Get_string();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.lGid.ToString("x") + ",";
			// Nested messages are wrapped as "{...},". UpdateGuildList has no initializer, so it
			// needs a value before this line runs, or the ToString call is made on null.
			text = text + "{" + this.UpdateGuildList.ToString() + "},";
			text = text + this.aResult.ToString("x") + ",";
			text = text + this.pNewGuildName + ",";
			return text + this.pOldGuildName + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lGid))
			{
				return false;
			}
			// Reads the braced block written for the nested list and assigns a new
			// M2C_GetGuildList through the out parameter.
			if (!ProtocolBase.ParseProtocol<M2C_GetGuildList>(ref p, out this.UpdateGuildList))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.aResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pNewGuildName))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pOldGuildName))
			{
				return false;
			}
			return true;
		}

		public long login_id;

		public long lGid;

		/// <summary>
		/// Starts null, unlike the GuildInfo and MemberObj fields of the enter-guild messages,
		/// which are created up front.
		/// </summary>
		public M2C_GetGuildList UpdateGuildList;

		public byte aResult;

		/// <summary>
		/// Both names default to empty strings, so a new instance prints "," for each name rather
		/// than failing on a missing value.
		/// </summary>
		public string pNewGuildName = string.Empty;

		public string pOldGuildName = string.Empty;
	}

	/// <summary>
	/// Reply with a nested guild list, a result byte and the new and old guild names, kept in that
	/// order on all four paths.
	/// </summary>
	public class M2C_GuildAsk : ProtocolBase
	{
		public M2C_GuildAsk()
		{
			this.ID = ProtocolID.M2C_GuildAsk;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// A change to this order must be made in UnpackMembers, DefaultToString and
			// DefaultParse as well, because each of them walks the fields by position.
			packer.PackProtocolBase(this.UpdateGuildList, false);
			packer.Pack_byte(this.aResult);
			packer.Pack_string(this.pNewGuildName);
			packer.Pack_string(this.pOldGuildName);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.UpdateGuildList = Unpacker.GetProtocolBase<M2C_GetGuildList>(false);
			this.aResult = Unpacker.Get_byte();
			this.pNewGuildName = Unpacker.Get_string();
			this.pOldGuildName = Unpacker.Get_string();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// Example: with empty base text and aResult 2, the output is
			// "{},{<list>},2,<new>,<old>,", where <list> is the nested message's own text.
			text = text + "{" + this.UpdateGuildList.ToString() + "},";
			text = text + this.aResult.ToString("x") + ",";
			text = text + this.pNewGuildName + ",";
			return text + this.pOldGuildName + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Parses the list block, then the result byte, then both names, matching the write
			// order.
			if (!ProtocolBase.ParseProtocol<M2C_GetGuildList>(ref p, out this.UpdateGuildList))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.aResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pNewGuildName))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pOldGuildName))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// No initializer, so DefaultToString needs this set first, as in A2M_GuildAsk.
		/// </summary>
		public M2C_GetGuildList UpdateGuildList;

		public byte aResult;

		public string pNewGuildName = string.Empty;

		public string pOldGuildName = string.Empty;
	}

	/// <summary>
	/// Message with no fields of its own. Its binary form is only the base fields plus the optional
	/// ID, and its text form is only the base block. RESULT_TYPE has SUCCESS = 0 and F_NO_GUILD =
	/// 1.
	/// </summary>
	public class C2M_EnterGuild : ProtocolBase
	{
		public C2M_EnterGuild()
		{
			this.ID = ProtocolID.C2M_EnterGuild;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Writes only what the base class writes. Adding a field here requires the same field
			// to be added in UnpackMembers and both text methods.
			base.PackMembers(ref packer);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// With empty base text the whole output is "{},".
			return text;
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Nothing follows the base block, so the method succeeds once that block is skipped.
			return true;
		}

		public enum RESULT_TYPE : byte
		{
			SUCCESS,
			F_NO_GUILD
		}
	}

	/// <summary>
	/// Carries two 64-bit values, login_id then gid, in every form.
	/// </summary>
	public class M2A_EnterGuild : ProtocolBase
	{
		public M2A_EnterGuild()
		{
			this.ID = ProtocolID.M2A_EnterGuild;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			packer.Pack_int64(this.gid);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.gid = Unpacker.Get_int64();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			text = text + this.login_id.ToString("x") + ",";
			// Example: login_id 1 and gid 31 give "{},1,1f," when the base text is empty.
			return text + this.gid.ToString("x") + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// login_id is parsed before gid because DefaultToString prints it first.
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.gid))
			{
				return false;
			}
			return true;
		}

		public long login_id;

		public long gid;
	}

	/// <summary>
	/// Carries the same fields as M2C_EnterGuild with login_id first: a nested GuildInfo, a result
	/// byte and a nested MemberObj.
	/// </summary>
	public class A2M_EnterGuild : ProtocolBase
	{
		public A2M_EnterGuild()
		{
			this.ID = ProtocolID.A2M_EnterGuild;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			// aResult sits between the two nested messages in both binary and text order. Any
			// reordering must touch PackMembers, UnpackMembers, DefaultToString and DefaultParse
			// together.
			packer.PackProtocolBase(this.guildInfo, false);
			packer.Pack_byte(this.aResult);
			packer.PackProtocolBase(this.guildMyInfo, false);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			// Both nested objects are read with the false flag used when writing. The field is
			// reassigned with the returned object rather than filled in place.
			this.guildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			this.aResult = Unpacker.Get_byte();
			this.guildMyInfo = Unpacker.GetProtocolBase<MemberObj>(false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			text = text + this.login_id.ToString("x") + ",";
			// guildInfo and guildMyInfo start as new objects, so a fresh instance can be printed
			// without setting them.
			text = text + "{" + this.guildInfo.ToString() + "},";
			text = text + this.aResult.ToString("x") + ",";
			return text + "{" + this.guildMyInfo.ToString() + "},";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			// The out parameter replaces the guildInfo instance with the parsed one.
			if (!ProtocolBase.ParseProtocol<GuildInfo>(ref p, out this.guildInfo))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.aResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<MemberObj>(ref p, out this.guildMyInfo))
			{
				return false;
			}
			return true;
		}

		public long login_id;

		public byte aResult;

		/// <summary>
		/// Created up front. UnpackMembers and DefaultParse both reassign this field rather than
		/// reuse the first instance.
		/// </summary>
		public GuildInfo guildInfo = new GuildInfo();

		public MemberObj guildMyInfo = new MemberObj();
	}

	/// <summary>
	/// Reply with a nested GuildInfo, a result byte and a nested MemberObj, in that order.
	/// </summary>
	public class M2C_EnterGuild : ProtocolBase
	{
		public M2C_EnterGuild()
		{
			this.ID = ProtocolID.M2C_EnterGuild;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.guildInfo, false);
			packer.Pack_byte(this.aResult);
			packer.PackProtocolBase(this.guildMyInfo, false);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.guildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			this.aResult = Unpacker.Get_byte();
			this.guildMyInfo = Unpacker.GetProtocolBase<MemberObj>(false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// Example: aResult 1 prints as "1," between the two braced blocks "{<guild>}," and
			// "{<member>},".
			text = text + "{" + this.guildInfo.ToString() + "},";
			text = text + this.aResult.ToString("x") + ",";
			return text + "{" + this.guildMyInfo.ToString() + "},";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The parse order is guildInfo, aResult, then guildMyInfo, matching PackMembers.
			if (!ProtocolBase.ParseProtocol<GuildInfo>(ref p, out this.guildInfo))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.aResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<MemberObj>(ref p, out this.guildMyInfo))
			{
				return false;
			}
			return true;
		}

		public byte aResult;

		public GuildInfo guildInfo = new GuildInfo();

		public MemberObj guildMyInfo = new MemberObj();
	}

	/// <summary>
	/// Request with a single int, nConnectionid. Its TYPE enum has byte codes from SUCCESS = 0 to
	/// F_ERROR_PASSWORD = 4.
	/// </summary>
	public class C2M_ProduceContinueCode : ProtocolBase
	{
		public C2M_ProduceContinueCode()
		{
			this.ID = ProtocolID.C2M_ProduceContinueCode;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(this.nConnectionid);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.nConnectionid = Unpacker.Get_int32();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// Example: nConnectionid -1 prints as "ffffffff," because hex formatting of an int
			// shows its two's-complement bits.
			return text + this.nConnectionid.ToString("x") + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The only own field, so its parse result decides the method's result.
			if (!ProtocolBase.ParseInt(ref p, ref this.nConnectionid))
			{
				return false;
			}
			return true;
		}

		public int nConnectionid;

		public enum TYPE : byte
		{
			SUCCESS,
			F_APPLY_FAILED,
			F_ALEADY_USED,
			F_STILL_ALIVED,
			F_ERROR_PASSWORD
		}
	}

	/// <summary>
	/// Reply with a 64-bit lDeadLine, a string and a result byte, written and read in that order.
	/// </summary>
	public class M2C_ProduceContinueCode : ProtocolBase
	{
		public M2C_ProduceContinueCode()
		{
			this.ID = ProtocolID.M2C_ProduceContinueCode;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lDeadLine);
			packer.Pack_string(this.pPassword);
			// The result byte comes last in every form, after the two other fields.
			packer.Pack_byte(this.cResultType);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lDeadLine = Unpacker.Get_int64();
			this.pPassword = Unpacker.Get_string();
			this.cResultType = Unpacker.Get_byte();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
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
			// lDeadLine prints in hex like the other numbers. For example, 3600 becomes "e10,".
			text = text + this.lDeadLine.ToString("x") + ",";
			text = text + this.pPassword + ",";
			return text + this.cResultType.ToString("x") + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Parses lDeadLine, then the string, then cResultType, in the order DefaultToString
			// writes them.
			if (!ProtocolBase.ParseLong(ref p, ref this.lDeadLine))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pPassword))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cResultType))
			{
				return false;
			}
			return true;
		}

		public long lDeadLine;

		public string pPassword = string.Empty;

		public byte cResultType;
	}

	/// <summary>
	/// Message with a single string field. TYPE lists SUCCESS = 0, F_ERROR_ID_OR_PWD = 1 and
	/// F_TIME_OUT = 2.
	/// </summary>
	public class C2A_InputContinueCode : ProtocolBase
	{
		public C2A_InputContinueCode()
		{
			this.ID = ProtocolID.C2A_InputContinueCode;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.pPassword);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pPassword = Unpacker.Get_string();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Records the reader position after the one string field.
			this.UnpackedIndex = unpacker.Index;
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
			// Example: a value of "k9" with empty base text gives "{},k9,".
			return text + this.pPassword + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The last parse step. Since no fields follow, its result is the method's result.
			if (!ProtocolBase.ParseString(ref p, ref this.pPassword))
			{
				return false;
			}
			return true;
		}

		public string pPassword = string.Empty;

		public enum TYPE : byte
		{
			SUCCESS,
			F_ERROR_ID_OR_PWD,
			F_TIME_OUT
		}
	}
}
