/*
 * Defines messages for casino gambler data, knockout sign-up, bet-fighter queries and bets. Each
 * one converts a fixed set of public fields to and from a binary buffer and a comma-separated text
 * form. Each constructor sets the message's ProtocolID. DefaultPack optionally writes that ID as a
 * 32-bit value, calls PackMembers and stores the buffer in Data, and DefaultUnpack mirrors this
 * and records in UnpackedIndex where reading stopped. PackMembers, UnpackMembers, DefaultToString
 * and DefaultParse handle the base first and then the fields in one shared order, so moving a
 * field in only one of them misaligns every later field.
 */
using TELRELIN.Network.Protocols;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries one DB_CASINO_DATA record and a 64-bit lAID. In every form the record comes before
	/// lAID, even though lAID is declared first.
	/// </summary>
	public class M2A_GetCasinoGamblerData : ProtocolBase
	{
		public long lAID;
		/// <summary>
		/// Starts as a new instance so packing or printing a fresh message has an object to work
		/// on; UnpackMembers and DefaultParse replace it.
		/// </summary>
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public M2A_GetCasinoGamblerData()
		{
			// Sets the identifier that DefaultPack writes when packID is true.
			ID = ProtocolID.M2A_GetCasinoGamblerData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// With packID true the 32-bit ID goes first, so the reader must call DefaultUnpack
			// with unpackID true; if the two flags differ, every field is read from the wrong
			// offset.
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			// Data holds the finished buffer; calling DefaultPack again rebuilds it from the
			// current field values.
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base fields are written before this class's own, matching the base-first read in
			// UnpackMembers.
			base.PackMembers(ref packer);
			// The false flag here matches the false passed to GetProtocolBase in UnpackMembers;
			// keep the two in step.
			packer.PackProtocolBase(this.playerGamblerData,false);
			packer.Pack_int64(this.lAID);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// ID is overwritten with whatever the buffer carries, and the code does not
				// compare it with this class's own ID.
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			// Records the unpacker's position after the last field so the caller can see where
			// reading stopped in UnpackData.
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Reads in the order PackMembers wrote: the record first, then lAID.
			playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			lAID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			// The base text is wrapped in braces with a trailing comma. An empty base gives "{},",
			// so the output always starts with a brace section for DefaultParse to skip.
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+playerGamblerData.ToString()+"},";
			// Numbers are written in lowercase hex with no prefix: an lAID of 255 becomes "ff,"
			// and -1 becomes sixteen "f" characters.
			fs+=lAID.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field at its current value.
			if (p==String.Empty)
			{
				return true;
			}
			// A leading brace marks the base section. The brace is removed, the base parses from
			// there, and then everything through the first "}," is dropped so that p starts at
			// this class's first field.
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// If the base consumes nothing from "},{...},ff,", idx is 0 and p becomes
				// "{...},ff,".
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			// Because the field is passed as out, it is reassigned even when this call returns
			// false. A later failure also leaves fields parsed earlier in this method already
			// changed.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p,ref this.lAID))
			{
				return false;
			}
			// True means every field was read in order; any text left in p stays there for the
			// caller.
			return true;
		}
	}
	/// <summary>
	/// Carries two DB_CASINO_DATA records, an array of schedule records, a byte cResult and a
	/// 64-bit lAID, in that order in every form.
	/// </summary>
	public class A2M_GetCasinoGamblerData : ProtocolBase
	{
		/// <summary>
		/// These values are not referenced by this class's code; cResult is kept as a plain byte.
		/// </summary>
		public enum RESULT
		{
			SUCCESS = 0,
			NOOPEN = 1,
		}
		public byte cResult;
		public long lAID;
		public DB_CASINO_DATA playerGamblerDataA = new DB_CASINO_DATA();
		public DB_CASINO_DATA playerGamblerDataB = new DB_CASINO_DATA();
		/// <summary>
		/// Starts as a zero-length array rather than null, so packing or printing a fresh message
		/// handles an empty array.
		/// </summary>
		public DB_CASINO_SCHEDULE_DATA[] casinoTimeDatas = new DB_CASINO_SCHEDULE_DATA[0];
		public A2M_GetCasinoGamblerData()
		{
			ID = ProtocolID.A2M_GetCasinoGamblerData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// A and B are written in declaration order; UnpackMembers and DefaultParse read them
			// in the same order, so swapping them in only one place would exchange the two
			// records.
			packer.PackProtocolBase(this.playerGamblerDataA,false);
			packer.PackProtocolBase(this.playerGamblerDataB,false);
			// The array sits between the records and cResult; UnpackMembers reads it back with
			// GetArray_ProtocolBase at the same position.
			packer.PackArray(this.casinoTimeDatas);
			packer.Pack_byte(this.cResult);
			packer.Pack_int64(this.lAID);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerGamblerDataA = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			playerGamblerDataB = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			casinoTimeDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_SCHEDULE_DATA>();
			// cResult and then lAID close the body, in the order they were packed.
			cResult = Unpacker.Get_byte();
			lAID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+playerGamblerDataA.ToString()+"},";
			fs+="{"+playerGamblerDataB.ToString()+"},";
			// The whole schedule array becomes one text item followed by a comma, and ParseArray
			// reads it back at the matching position.
			fs+=ProtocolBase.ArrayToString(casinoTimeDatas)+",";
			// A cResult of 1 prints as "1," and a byte of 10 as "a,".
			fs+=cResult.ToString("x")+",";
			fs+=lAID.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerDataA))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerDataB))
			{
				return false;
			}
			// The element type is named explicitly here and in UnpackMembers, so changing the
			// array's type means changing both.
			if (!ProtocolBase.ParseArray<DB_CASINO_SCHEDULE_DATA>(ref p,out this.casinoTimeDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p,ref this.cResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p,ref this.lAID))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Has the same layout as A2M_GetCasinoGamblerData but without lAID, so cResult is the last
	/// field in both binary and text.
	/// </summary>
	public class M2C_GetCasinoGamblerData : ProtocolBase
	{
		public enum RESULT
		{
			SUCCESS = 0,
			NOOPEN = 1,
		}
		public byte cResult;
		public DB_CASINO_DATA playerGamblerDataA = new DB_CASINO_DATA();
		public DB_CASINO_DATA playerGamblerDataB = new DB_CASINO_DATA();
		/// <summary>
		/// An empty default array keeps PackArray and ArrayToString working on a message whose
		/// schedule list was never set.
		/// </summary>
		public DB_CASINO_SCHEDULE_DATA[] casinoTimeDatas = new DB_CASINO_SCHEDULE_DATA[0];
		public M2C_GetCasinoGamblerData()
		{
			ID = ProtocolID.M2C_GetCasinoGamblerData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.playerGamblerDataA,false);
			packer.PackProtocolBase(this.playerGamblerDataB,false);
			packer.PackArray(this.casinoTimeDatas);
			// No lAID follows cResult, so a buffer packed by A2M_GetCasinoGamblerData cannot be
			// unpacked as this class without trailing bytes being left unread.
			packer.Pack_byte(this.cResult);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerGamblerDataA = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			playerGamblerDataB = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			casinoTimeDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_SCHEDULE_DATA>();
			// This is the last read, so UnpackedIndex in DefaultUnpack points just past cResult.
			cResult = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+playerGamblerDataA.ToString()+"},";
			fs+="{"+playerGamblerDataB.ToString()+"},";
			fs+=ProtocolBase.ArrayToString(casinoTimeDatas)+",";
			// The text ends with cResult and its comma, mirroring the binary order.
			fs+=cResult.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerDataA))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerDataB))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_CASINO_SCHEDULE_DATA>(ref p,out this.casinoTimeDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p,ref this.cResult))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries a list of 64-bit values in SignBattleTeam, a stageType byte and an IsBot flag. The
	/// array goes first in every form, even though it is declared last.
	/// </summary>
	public class C2M_SignCasinoKnockout : ProtocolBase
	{
		public byte stageType;
		public bool IsBot;
		/// <summary>
		/// Empty by default, so a message sent without setting the team packs a zero-length array.
		/// </summary>
		public long[] SignBattleTeam = new long[0];
		public C2M_SignCasinoKnockout()
		{
			ID = ProtocolID.C2M_SignCasinoKnockout;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The array is written before stageType and IsBot, and UnpackMembers reads it first
			// with GetArray_int64 to match.
			packer.PackArray(this.SignBattleTeam);
			packer.Pack_byte(this.stageType);
			packer.Pack_boolean(this.IsBot);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			SignBattleTeam = Unpacker.GetArray_int64();
			stageType = Unpacker.Get_byte();
			// The boolean is read last, so a buffer shorter than the other fields leaves it
			// unread.
			IsBot = Unpacker.Get_boolean();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			// The team array becomes one text item, followed by stageType in hex and the flag.
			fs+=ProtocolBase.ArrayToString(SignBattleTeam)+",";
			fs+=stageType.ToString("x")+",";
			// The flag is written as "1," or "0,", not in hex and not as True/False.
			fs+=IsBot?"1,":"0,";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			// Unlike the other ParseArray calls, the element type is inferred here from the long[]
			// out argument.
			if (!ProtocolBase.ParseArray(ref p,out this.SignBattleTeam))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p,ref this.stageType))
			{
				return false;
			}
			if (!ProtocolBase.ParseBool(ref p,ref this.IsBot))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries only one DB_CASINO_DATA record after the base fields.
	/// </summary>
	public class M2A_SignCasinoKnockout : ProtocolBase
	{
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public M2A_SignCasinoKnockout()
		{
			ID = ProtocolID.M2A_SignCasinoKnockout;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The record is the whole body, so the binary size after the base depends only on what
			// PackProtocolBase writes for it.
			packer.PackProtocolBase(this.playerGamblerData,false);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			// The record's own ToString output is wrapped in braces so it forms one brace section
			// in the text.
			fs+="{"+playerGamblerData.ToString()+"},";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			// If the record fails to parse, the method returns false with playerGamblerData
			// already reassigned through out.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerData))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries a DB_CASINO_DATA record and a 32-bit result. The record comes first in every form,
	/// even though result is declared first.
	/// </summary>
	public class A2M_SignCasinoKnockout : ProtocolBase
	{
		public int result;
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public A2M_SignCasinoKnockout()
		{
			ID = ProtocolID.A2M_SignCasinoKnockout;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.playerGamblerData,false);
			// result is packed after the record, matching the read order in UnpackMembers.
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+playerGamblerData.ToString()+"},";
			// result 3 prints as "3,", and -1 prints as "ffffffff," because int hex formatting
			// uses eight digits for negatives.
			fs+=result.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerData))
			{
				return false;
			}
			// result is parsed last because DefaultToString writes it after the record.
			if (!ProtocolBase.ParseInt(ref p,ref this.result))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries a record, a 32-bit result and a 64-bit lNextChangeTeamTime, in that order in every
	/// form.
	/// </summary>
	public class M2C_SignCasinoKnockout : ProtocolBase
	{
		/// <summary>
		/// Result lists named codes, but result is a plain int and this class's code does not
		/// convert between the two.
		/// </summary>
		public enum Result
		{
			SUCCESS = 0,
			ERROR_TIME = 1,
			ERROR_DATA = 2,
			CD_TIME_NOTFINISH = 3,
		}
		public int result;
		/// <summary>
		/// Sent as a raw int64 and printed in hex; this class applies no unit or conversion to it.
		/// </summary>
		public long lNextChangeTeamTime;
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public M2C_SignCasinoKnockout()
		{
			ID = ProtocolID.M2C_SignCasinoKnockout;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.playerGamblerData,false);
			packer.Pack_int32(result);
			// The time value is packed last, so a reader that stops after result would leave it
			// unread.
			packer.Pack_int64(lNextChangeTeamTime);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			result = Unpacker.Get_int32();
			lNextChangeTeamTime = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+playerGamblerData.ToString()+"},";
			fs+=result.ToString("x")+",";
			// A time value of 4096 prints as "1000,".
			fs+=lNextChangeTeamTime.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p,ref this.result))
			{
				return false;
			}
			// ParseLong takes the field by ref, so on failure the field is not reassigned by this
			// method itself.
			if (!ProtocolBase.ParseLong(ref p,ref this.lNextChangeTeamTime))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries one DB_CASINO_SCHEDULE_DATA record and nothing else after the base fields.
	/// </summary>
	public class C2M_GetBetFighterData : ProtocolBase
	{
		/// <summary>
		/// Non-null by default, so DefaultToString can call ToString on a fresh message.
		/// </summary>
		public DB_CASINO_SCHEDULE_DATA casinoTimeData = new DB_CASINO_SCHEDULE_DATA();
		public C2M_GetBetFighterData()
		{
			ID = ProtocolID.C2M_GetBetFighterData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.casinoTimeData,false);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			casinoTimeData = Unpacker.GetProtocolBase<DB_CASINO_SCHEDULE_DATA>(false);
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+="{"+casinoTimeData.ToString()+"},";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			// The record's type parameter here must match the one in UnpackMembers, or the text
			// and binary forms will disagree.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_SCHEDULE_DATA>(ref p,out this.casinoTimeData))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries login_id and then cTimeType, both primitives, so the body is the base fields plus an
	/// int64 and a byte.
	/// </summary>
	public class M2A_GetBetFighterData : ProtocolBase
	{
		public long login_id;
		public byte cTimeType;
		public M2A_GetBetFighterData()
		{
			ID = ProtocolID.M2A_GetBetFighterData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The int64 goes before the byte; reversing the order would make the reader take the
			// byte as part of login_id.
			packer.Pack_int64(this.login_id);
			packer.Pack_byte(this.cTimeType);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cTimeType = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			// login_id 255 prints as "ff," and cTimeType 2 as "2,".
			fs+=login_id.ToString("x")+",";
			fs+=cTimeType.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p,ref this.login_id))
			{
				return false;
			}
			// cTimeType is read last; an input that ends after login_id fails here and returns
			// false with login_id already set.
			if (!ProtocolBase.ParseByte(ref p,ref this.cTimeType))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries login_id, two record arrays and a 32-bit result, in that order in every form.
	/// </summary>
	public class A2M_GetBetFighterData : ProtocolBase
	{
		public long login_id;
		public int result;
		public DB_CASINO_DATA[] FighterDatas = new DB_CASINO_DATA[0];
		/// <summary>
		/// Its element type, DB_CASINO_REVIEW, is named again in UnpackMembers and DefaultParse, so
		/// changing it means changing all three.
		/// </summary>
		public DB_CASINO_REVIEW[] aTopPlayersPos = new DB_CASINO_REVIEW[0];
		public A2M_GetBetFighterData()
		{
			ID = ProtocolID.A2M_GetBetFighterData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			// FighterDatas is written before aTopPlayersPos, and the two must be read back in that
			// order because they differ in element type.
			packer.PackArray(this.FighterDatas);
			packer.PackArray(this.aTopPlayersPos);
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			FighterDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_DATA>();
			aTopPlayersPos = Unpacker.GetArray_ProtocolBase<DB_CASINO_REVIEW>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+=login_id.ToString("x")+",";
			fs+=ProtocolBase.ArrayToString(FighterDatas)+",";
			fs+=ProtocolBase.ArrayToString(aTopPlayersPos)+",";
			// result is the final hex item, so the text ends with its trailing comma.
			fs+=result.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p,ref this.login_id))
			{
				return false;
			}
			// A failure here leaves login_id already parsed and FighterDatas reassigned through
			// out.
			if (!ProtocolBase.ParseArray<DB_CASINO_DATA>(ref p,out this.FighterDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_CASINO_REVIEW>(ref p,out this.aTopPlayersPos))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p,ref this.result))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Has the same arrays and result as A2M_GetBetFighterData but no login_id, so FighterDatas is
	/// the first field after the base.
	/// </summary>
	public class M2C_GetBetFighterData : ProtocolBase
	{
		/// <summary>
		/// These codes are not used in this class's code; result is kept as a plain int.
		/// </summary>
		public enum Result
		{
			SUCCESS = 0,
			ERROR_TIME = 1,
			ERROR_DATA = 2,
		}
		public int result;
		public DB_CASINO_DATA[] FighterDatas = new DB_CASINO_DATA[0];
		/// <summary>
		/// Holds the same element type as aTopPlayersPos in A2M_GetBetFighterData under a different
		/// name.
		/// </summary>
		public DB_CASINO_REVIEW[] TopPlayerReview = new DB_CASINO_REVIEW[0];
		public M2C_GetBetFighterData()
		{
			ID = ProtocolID.M2C_GetBetFighterData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Without login_id, the binary body starts directly with FighterDatas after the base
			// fields.
			packer.PackArray(this.FighterDatas);
			packer.PackArray(this.TopPlayerReview);
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			FighterDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_DATA>();
			TopPlayerReview = Unpacker.GetArray_ProtocolBase<DB_CASINO_REVIEW>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+=ProtocolBase.ArrayToString(FighterDatas)+",";
			fs+=ProtocolBase.ArrayToString(TopPlayerReview)+",";
			// A result of 2 prints as "2,".
			fs+=result.ToString("x")+",";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseArray<DB_CASINO_DATA>(ref p,out this.FighterDatas))
			{
				return false;
			}
			// The review array must follow the fighter array here as it does in PackMembers and
			// DefaultToString.
			if (!ProtocolBase.ParseArray<DB_CASINO_REVIEW>(ref p,out this.TopPlayerReview))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p,ref this.result))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries lBetid, nBetNum, a gambler record and a schedule record. Unlike most classes here,
	/// the primitives come before the records in every form.
	/// </summary>
	public class C2M_GamblerBetEntrant : ProtocolBase
	{
		public long lBetid;
		/// <summary>
		/// A 32-bit signed value; nothing in this class limits its range, so negative numbers pack
		/// and parse like any other int.
		/// </summary>
		public int nBetNum;
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public DB_CASINO_SCHEDULE_DATA casinoTimeData = new DB_CASINO_SCHEDULE_DATA();
		public C2M_GamblerBetEntrant()
		{
			ID = ProtocolID.C2M_GamblerBetEntrant;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lBetid);
			// lBetid and nBetNum come before both records; UnpackMembers reads the int64 and then
			// the int32 before any record.
			packer.Pack_int32(this.nBetNum);
			packer.PackProtocolBase(this.playerGamblerData,false);
			packer.PackProtocolBase(this.casinoTimeData,false);
		}
		public override void DefaultUnpack(byte [] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lBetid = Unpacker.Get_int64();
			nBetNum = Unpacker.Get_int32();
			playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			// The schedule record is read last, after the gambler record, matching the pack order.
			casinoTimeData = Unpacker.GetProtocolBase<DB_CASINO_SCHEDULE_DATA>(false);
		}
		public override string DefaultToString()
		{
			string fs = base.DefaultToString();
			if (fs!=String.Empty)
			{
				fs="{"+fs+"},";
			}
			else
			{
				fs="{},";
			}
			fs+=lBetid.ToString("x")+",";
			// nBetNum 100 prints as "64,", because every number in the text form is hex.
			fs+=nBetNum.ToString("x")+",";
			fs+="{"+playerGamblerData.ToString()+"},";
			fs+="{"+casinoTimeData.ToString()+"},";
			return fs;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p==String.Empty)
			{
				return true;
			}
			if (p[0]=='{')
			{
				p=p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int idx=p.IndexOf("},");
				if (idx>=0)
				{
					p=p.Substring(idx+2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p,ref this.lBetid))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p,ref this.nBetNum))
			{
				return false;
			}
			// Both records are passed as out, so each is reassigned by its own call even if that
			// call fails.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p,out this.playerGamblerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_SCHEDULE_DATA>(ref p,out this.casinoTimeData))
			{
				return false;
			}
			// Success means all four fields were parsed in order; p keeps anything after the
			// schedule record's text.
			return true;
		}
	}
}
