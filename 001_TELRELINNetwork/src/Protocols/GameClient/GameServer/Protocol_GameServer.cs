/*
 * Defines the message classes for guild message history, the guild list, and guild creation and
 * renaming. Each class derives from ProtocolBase and overrides the same six methods. DefaultPack
 * optionally writes the ProtocolID as an unsigned 32-bit value, then calls PackMembers to append
 * the base fields and then this class's fields into Data. DefaultUnpack must be given the same ID
 * flag, and UnpackMembers reads the fields back in the same order. DefaultToString and
 * DefaultParse make a matching text form: a braced base part, then each field in pack order with a
 * trailing comma. Among the shown classes, login_id appears only in the M2A and A2M forms.
 */
using System;

using TELRELIN.Network;
using TELRELIN.Network.Protocols;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	// ---- communication with DBA----

	// Guild message sending
	public class A2M_SendGuildMsg : ProtocolBase
	{
		/// <summary>
		/// Packed as a single byte straight after the base members. M2C_SendGuildMsg carries the
		/// same leading byte but no login_id after it.
		/// </summary>
		public byte aResult;
		// login ID
		public Int64        login_id;
		/// <summary>
		/// Starts as an empty array rather than null, so a freshly built message can be packed or
		/// printed without setting it. Unpacking and parsing both replace the array instead of
		/// adding to it.
		/// </summary>
		public GuildMsgObj[]  guildMsg = new GuildMsgObj[0];
		/// <summary>
		/// Sets ID to this message's ProtocolID. DefaultUnpack overwrites ID only when told to read
		/// it from the data.
		/// </summary>
		public A2M_SendGuildMsg()
		{
			ID = ProtocolID.A2M_SendGuildMsg;
		}

		/// <summary>
		/// Builds the wire bytes into Data. With packID true the buffer starts with ID as an
		/// unsigned 32-bit value, followed by everything PackMembers appends. The receiver must
		/// call DefaultUnpack with the same flag. Otherwise it takes the first field as the ID, or
		/// the ID as the first field.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// The order of these calls is the wire format: base fields, then byte, int64, array.
		/// UnpackMembers must read in exactly this order, because nothing in the bytes marks which
		/// field is which.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(aResult);
			packer.Pack_int64(login_id);
			packer.PackArray(guildMsg);
		}

		/// <summary>
		/// Mirrors DefaultPack. UnpackedIndex stores the position the unpacker reached after the
		/// last field, so the caller can see how much of UnpackData this message took.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		/// <summary>
		/// Reads the fields back in the order PackMembers wrote them. The array read here replaces
		/// any previous contents of guildMsg.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aResult = Unpacker.Get_byte();
			login_id = Unpacker.Get_int64();
			guildMsg = Unpacker.GetArray_ProtocolBase<GuildMsgObj>();
		}
		/// <summary>
		/// Produces the text form: the base string in braces, or {} when it is empty, then each
		/// field followed by a comma, with numbers in lowercase hex. With an empty base, aResult 1
		/// and login_id 255, it gives {},1,ff, followed by ArrayToString's output and a comma.
		/// </summary>
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + aResult.ToString("x") + ",";
			str = str + login_id.ToString("x") + ",";
			str = str + ArrayToString(guildMsg) + ",";
			return str;
		}

		/// <summary>
		/// Reads the DefaultToString form back and consumes p as it goes. An empty p returns true
		/// and leaves every field untouched. A leading brace is stripped and the rest is handed to
		/// base.DefaultParse. Without a leading brace, the base part is not parsed at all.
		/// </summary>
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
				// Jumps to just past the first "}," so the field list starts cleanly. If no "},"
				// is found, p stays where base.DefaultParse left it.
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			// Parses the fields in DefaultToString order. The first failure returns false, and any
			// fields already parsed keep their new values.
			if (!ParseByte(ref p, ref aResult))
				return false;
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseArray<GuildMsgObj>(ref p, out guildMsg))
				return false;
			return true;
		}
	} // end of class A2M_SendGuildMsg


	// Guild message sending
	public class M2C_SendGuildMsg : ProtocolBase
	{
		public byte aResult;	// success or not
		public GuildMsgObj[]  guildMsg = new GuildMsgObj[0];
		/// <summary>
		/// Same layout as A2M_SendGuildMsg minus login_id: the result byte, then the message array.
		/// </summary>
		public M2C_SendGuildMsg()
		{
			ID = ProtocolID.M2C_SendGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// Wire order is aResult, then guildMsg. UnpackMembers, DefaultToString and DefaultParse
		/// follow the same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(aResult);
			packer.PackArray(guildMsg);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aResult = Unpacker.Get_byte();
			guildMsg = Unpacker.GetArray_ProtocolBase<GuildMsgObj>();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			// With an empty base and aResult 0, the text begins {},0, and the array text with its
			// comma follows.
			str = str + aResult.ToString("x") + ",";
			str = str + ArrayToString(guildMsg) + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseByte(ref p, ref aResult))
				return false;
			if (!ParseArray<GuildMsgObj>(ref p, out guildMsg))
				return false;
			return true;
		}
	} // end of class M2C_SendGuildMsg


	// Fetch older guild messages
	public class C2M_GetOldGuildMsg : ProtocolBase
	{
		/// <summary>
		/// Result codes declared inside this request class. F_NO_GUILD has no explicit value, so it
		/// takes 2 by following F_LOAD_NOT_FINISHED.
		/// </summary>
		public enum RESULT_TYPE
		{
			SUCCESS = 0,
			F_LOAD_NOT_FINISHED = 1,
			F_NO_GUILD,
		}
		/// <summary>
		/// The only field on the wire besides the base members, packed as a signed 64-bit value.
		/// </summary>
		public Int64	lOldestMsgID;

		public C2M_GetOldGuildMsg()
		{
			ID = ProtocolID.C2M_GetOldGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lOldestMsgID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lOldestMsgID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			// Printed in hex, so a value of 4096 appears as 1000 and must be parsed back as hex.
			str = str + lOldestMsgID.ToString("x") + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseLong(ref p, ref lOldestMsgID))
				return false;
			return true;
		}
	} // end of class C2M_GetOldGuildMsg

	// Fetch older guild messages
	public class M2A_GetOldGuildMsg : ProtocolBase
	{
		// login ID
		public Int64    login_id;
		/// <summary>
		/// Same type and text form as in C2M_GetOldGuildMsg; on the wire it comes after login_id.
		/// </summary>
		public Int64	lOldestMsgID;

		public M2A_GetOldGuildMsg()
		{
			ID = ProtocolID.M2A_GetOldGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// Two int64 values, login_id then lOldestMsgID. Both are the same size, so reading them in
		/// the wrong order would not fail; it would quietly swap the two values.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lOldestMsgID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lOldestMsgID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + login_id.ToString("x") + ",";
			str = str + lOldestMsgID.ToString("x") + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			// Parse order matches the pack order, login_id first.
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseLong(ref p, ref lOldestMsgID))
				return false;
			return true;
		}
	} // end of class M2A_GetOldGuildMsg

	// Fetch older guild messages
	public class A2M_GetOldGuildMsg : ProtocolBase
	{
		public byte aResult;
		// login ID
		public Int64        login_id;
		/// <summary>
		/// Packed with Pack_boolean between login_id and the message array. In text it is written
		/// as 1 or 0.
		/// </summary>
		public bool         bMoreMsg;
		public GuildMsgObj[]  guildMsg = new GuildMsgObj[0];
		public A2M_GetOldGuildMsg()
		{
			ID = ProtocolID.A2M_GetOldGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// Wire order is byte, int64, bool, array. UnpackMembers reads the same sequence.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(aResult);
			packer.Pack_int64(login_id);
			packer.Pack_boolean(bMoreMsg);
			packer.PackArray(guildMsg);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aResult = Unpacker.Get_byte();
			login_id = Unpacker.Get_int64();
			bMoreMsg = Unpacker.Get_boolean();
			guildMsg = Unpacker.GetArray_ProtocolBase<GuildMsgObj>();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + aResult.ToString("x") + ",";
			str = str + login_id.ToString("x") + ",";
			// Booleans are printed as 1 or 0, the form ParseBool reads back below.
			str = str + (bMoreMsg ? "1" : "0") + ",";
			str = str + ArrayToString(guildMsg) + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseByte(ref p, ref aResult))
				return false;
			if (!ParseLong(ref p, ref login_id))
				return false;
			// The flag must be parsed before the array to keep step with DefaultToString.
			if (!ParseBool(ref p, ref bMoreMsg))
				return false;
			if (!ParseArray<GuildMsgObj>(ref p, out guildMsg))
				return false;
			return true;
		}
	} // end of class A2M_GetOldGuildMsg


	// Fetch older guild messages
	public class M2C_GetOldGuildMsg : ProtocolBase
	{
		public byte aResult;	// success or not
		/// <summary>
		/// Same flag as in A2M_GetOldGuildMsg; here it is packed directly after aResult.
		/// </summary>
		public bool bMoreMsg;
		public GuildMsgObj[]  guildMsg = new GuildMsgObj[0];
		public M2C_GetOldGuildMsg()
		{
			ID = ProtocolID.M2C_GetOldGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// Wire order is aResult, bMoreMsg, guildMsg: the A2M_GetOldGuildMsg layout without
		/// login_id.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(aResult);
			packer.Pack_boolean(bMoreMsg);
			packer.PackArray(guildMsg);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aResult = Unpacker.Get_byte();
			bMoreMsg = Unpacker.Get_boolean();
			guildMsg = Unpacker.GetArray_ProtocolBase<GuildMsgObj>();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + aResult.ToString("x") + ",";
			str = str + (bMoreMsg ? "1" : "0") + ",";
			str = str + ArrayToString(guildMsg) + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseByte(ref p, ref aResult))
				return false;
			if (!ParseBool(ref p, ref bMoreMsg))
				return false;
			if (!ParseArray<GuildMsgObj>(ref p, out guildMsg))
				return false;
			return true;
		}
	} // end of class M2C_GetOldGuildMsg

	// 读取公会列表
	public class C2M_GetGuildList : ProtocolBase
	{
		/// <summary>
		/// Page number, packed as int32 before the filter string and printed in hex, so page 10
		/// appears as a.
		/// </summary>
		public Int32	nPage;
		/// <summary>
		/// Defaults to an empty string, so a request with no filter set can still be packed and
		/// printed.
		/// </summary>
		public string pFilterStr = string.Empty;
		public C2M_GetGuildList()
		{
			ID = ProtocolID.C2M_GetGuildList;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nPage);
			packer.Pack_string(pFilterStr);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nPage = Unpacker.Get_int32();
			pFilterStr = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + nPage.ToString("x") + ",";
			// The filter string is inserted as it is, not in hex, so its characters sit directly
			// between the surrounding commas.
			str = str + pFilterStr + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			// Parses nPage, then the filter, the same order in which they were written.
			if (!ParseInt(ref p, ref nPage))
				return false;
			if (!ParseString(ref p, ref pFilterStr))
				return false;
			return true;
		}
	} //class C2M_GetGuildList

	/// <summary>
	/// Carries the C2M_GetGuildList fields plus login_id, gid and EndPointID.
	/// </summary>
	public class M2A_GetGuildList : ProtocolBase
	{
		public Int32	nPage;
		public Int64	login_id;
		public Int64	gid;
		/// <summary>
		/// Unsigned, so it is packed with Pack_uint64, read with Get_uint64 and parsed with
		/// ParseULong rather than the signed calls.
		/// </summary>
		public UInt64	EndPointID;
		public string	pFilterStr = string.Empty;
		public M2A_GetGuildList()
		{
			ID = ProtocolID.M2A_GetGuildList;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// The wire order differs from the declaration order: nPage, pFilterStr, login_id, gid,
		/// EndPointID. UnpackMembers, DefaultToString and DefaultParse all use this order. A new
		/// field must go in the same position in all four methods.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nPage);
			packer.Pack_string(pFilterStr);
			packer.Pack_int64(login_id);
			packer.Pack_int64(gid);
			packer.Pack_uint64(EndPointID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nPage = Unpacker.Get_int32();
			pFilterStr = Unpacker.Get_string();
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + nPage.ToString("x") + ",";
			str = str + pFilterStr + ",";
			str = str + login_id.ToString("x") + ",";
			str = str + gid.ToString("x") + ",";
			str = str + EndPointID.ToString("x") + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			// Parsed in the pack order, so the filter string comes second, before the three 64-bit
			// values.
			if (!ParseInt(ref p, ref nPage))
				return false;
			if (!ParseString(ref p, ref pFilterStr))
				return false;
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseLong(ref p, ref gid))
				return false;
			if (!ParseULong(ref p, ref EndPointID))
				return false;
			return true;
		}
	} // class M2A_GetGuildList
	/// <summary>
	/// Guild list message carrying the page count, a bGuild flag, one separately held GuildInfo and
	/// an array of GuildInfo. The gid and EndPointID fields of M2A_GetGuildList are not part of it.
	/// </summary>
	public class A2M_GetGuildList : ProtocolBase
	{
		public Int32        nPage;
		/// <summary>
		/// Packed right after nPage and before the filter string, in both the bytes and the text.
		/// </summary>
		public Int32		nMaxPages;
		public Int64		login_id;
		public bool			bGuild;
		public string	pFilterStr = string.Empty;
		/// <summary>
		/// Starts as a new GuildInfo, so packing and printing have an object to work with before
		/// any data arrives. UnpackMembers and DefaultParse replace it.
		/// </summary>
		public GuildInfo	myGuildInfo = new GuildInfo();
		public GuildInfo[]		guildInfo = new GuildInfo[0];
		public A2M_GetGuildList()
		{
			ID = ProtocolID.A2M_GetGuildList;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nPage);
			packer.Pack_int32(nMaxPages);
			packer.Pack_string(pFilterStr);
			packer.Pack_int64(login_id);
			packer.Pack_boolean(bGuild);
			// The single GuildInfo is packed with the flag false, and UnpackMembers reads it with
			// GetProtocolBase using false as well. Both sides must pass the same flag so that
			// writer and reader lay out these bytes alike.
			packer.PackProtocolBase(myGuildInfo, false);
			packer.PackArray(guildInfo);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nPage = Unpacker.Get_int32();
			nMaxPages = Unpacker.Get_int32();
			pFilterStr = Unpacker.Get_string();
			login_id = Unpacker.Get_int64();
			bGuild = Unpacker.Get_boolean();
			// Reads the single GuildInfo before the array, matching the pack order.
			myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			guildInfo = Unpacker.GetArray_ProtocolBase<GuildInfo>();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + nPage.ToString("x") + ",";
			str = str + nMaxPages.ToString("x") + ",";
			str = str + pFilterStr + ",";
			str = str + login_id.ToString("x") + ",";
			str = str + (bGuild ? "1" : "0") + ",";
			// The single GuildInfo is printed as its ToString result wrapped in braces, followed
			// by a comma, ahead of the array text.
			str = str + "{" + myGuildInfo.ToString() + "},";
			str = str + ArrayToString(guildInfo) + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseInt(ref p, ref nPage))
				return false;
			if (!ParseInt(ref p, ref nMaxPages))
				return false;
			if (!ParseString(ref p, ref pFilterStr))
				return false;
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseBool(ref p, ref bGuild))
				return false;
			// The nested GuildInfo is parsed before the array, matching the print order.
			if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo))
				return false;
			if (!ParseArray<GuildInfo>(ref p, out guildInfo))
				return false;
			return true;
		}
	} // class A2M_GetGuildList
	/// <summary>
	/// Same layout as A2M_GetGuildList without login_id and bGuild: nPage, nMaxPages, filter,
	/// myGuildInfo, guildInfo.
	/// </summary>
	public class M2C_GetGuildList : ProtocolBase
	{
		public Int32        nPage;
		public Int32		nMaxPages;
		public string	pFilterStr = string.Empty;
		public GuildInfo	myGuildInfo = new GuildInfo();
		public GuildInfo	[]	guildInfo = new GuildInfo[0];
		public M2C_GetGuildList()
		{
			ID = ProtocolID.M2C_GetGuildList;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nPage);
			packer.Pack_int32(nMaxPages);
			packer.Pack_string(pFilterStr);
			// Written with the same false flag that UnpackMembers passes to GetProtocolBase below.
			packer.PackProtocolBase(myGuildInfo, false);
			packer.PackArray(guildInfo);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nPage = Unpacker.Get_int32();
			nMaxPages = Unpacker.Get_int32();
			pFilterStr = Unpacker.Get_string();
			myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			guildInfo = Unpacker.GetArray_ProtocolBase<GuildInfo>();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + nPage.ToString("x") + ",";
			str = str + nMaxPages.ToString("x") + ",";
			str = str + pFilterStr + ",";
			// As in A2M_GetGuildList, the single GuildInfo is printed in braces before the array.
			str = str + "{" + myGuildInfo.ToString() + "},";
			str = str + ArrayToString(guildInfo) + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}

			if (!ParseInt(ref p, ref nPage))
				return false;
			if (!ParseInt(ref p, ref nMaxPages))
				return false;
			if (!ParseString(ref p, ref pFilterStr))
				return false;
			if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo))
				return false;
			if (!ParseArray<GuildInfo>(ref p, out guildInfo))
				return false;
			return true;
		}
	} // class M2C_GetGuildList

	/// <summary>创建公会</summary>
	public class C2M_CreateGuild : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, unlike most string fields in this file, so it is null until it is
		/// set or unpacked.
		/// </summary>
		public string pName;
		public C2M_CreateGuild()
		{
			ID = ProtocolID.C2M_CreateGuild;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The name string is the only field on the wire after the base members.
			packer.Pack_string(pName);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pName = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			// The name is printed as it is with a trailing comma. A null pName prints as nothing,
			// because string concatenation treats null as empty.
			str = str + pName + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}
			// The name is the only field to parse after the optional braced base part.
			if (!ParseString(ref p, ref pName))
				return false;
			return true;
		}
	}
	 //class C2M_CreateGuild
	/// <summary>改名</summary>
	public class C2M_RenameGuild : ProtocolBase
	{
		/// <summary>
		/// Like pName in C2M_CreateGuild, it has no initializer and stays null until it is set or
		/// unpacked.
		/// </summary>
		public string name;
		public C2M_RenameGuild()
		{
			ID = ProtocolID.C2M_RenameGuild;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The new name is the only field on the wire after the base members.
			packer.Pack_string(name);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			name = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str = str + name + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}
			if (!ParseString(ref p, ref name))
				return false;
			return true;
		}
	}
	 //class C2M_RenameGuild
	/// <summary>改名</summary>
	public class M2A_RenameGuild : ProtocolBase
	{
		public Int64 login_id;
		/// <summary>
		/// Initialized to empty, so this message can be packed and printed before a name is
		/// assigned.
		/// </summary>
		public string name = string.Empty;
		public M2A_RenameGuild()
		{
			ID = ProtocolID.M2A_RenameGuild;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			PackMembers(ref Packer);

			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// Wire order is login_id, then name. UnpackMembers, DefaultToString and DefaultParse
		/// follow the same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_string(name);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			name = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			// login_id is printed in hex, so a value of 255 appears as ff, and the name follows it
			// as plain text.
			str = str + login_id.ToString("x") + ",";
			str = str + name + ",";
			return str;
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
				Int32 t1 = p.IndexOf("},");
				if (t1 >= 0)
				{
					p = p.Substring(t1 + 2);
				}
			}
			// Parses login_id before the name, in the order DefaultToString writes them. A failure
			// on either field returns false.
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseString(ref p, ref name))
				return false;
			return true;
		}
	}
	 //class M2A_RenameGuild
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
