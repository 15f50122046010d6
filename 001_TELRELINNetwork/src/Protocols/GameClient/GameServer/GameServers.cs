/*
 * Defines wire messages that derive from ProtocolBase and convert to and from two forms: a binary
 * buffer and a comma-separated text line. Each constructor sets its ProtocolID. DefaultPack makes
 * a BinaryPacker, writes the ID first as an unsigned 32-bit value when asked, then calls
 * PackMembers, which writes the base members and then this class's fields. DefaultUnpack reads in
 * the same order through UnpackMembers and stores the reader's final position in UnpackedIndex.
 * DefaultToString wraps the base text in braces and appends each field, and DefaultParse consumes
 * that text from the front of a shared string. Within a class, PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse must keep the same field order.
 */
#pragma warning disable 1591 // do not complain about missing xmldoc
#pragma warning disable 0649 // do not complain about private variables being never assigned
using System;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // '桃子' 돌흔들기 (2주년 성장형 이벤트)
	public class M2C_UpdatePeachTree : ProtocolBase
	{

		
		/// <summary>
		/// ID is set here, before any packing, so DefaultPack can emit it as the leading unsigned
		/// 32-bit value when packID is true.
		/// </summary>
		public M2C_UpdatePeachTree()
	 	: base()
		{
			ID = ProtocolID.M2C_UpdatePeachTree;
		}
		
		/// <summary>
		/// A new packer is made on every call, so Data is replaced rather than appended to; with
		/// packID false the buffer starts directly with the base members.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		/// <summary>
		/// The class has no fields of its own, so with packID true the packed body is just the ID
		/// followed by whatever ProtocolBase writes.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		/// <summary>
		/// Must be called with the same unpackID choice the sender used for packID; otherwise the
		/// reader starts at the wrong offset and reads the ID as member data or the reverse.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			// UnpackedIndex keeps the reader's position after the last field, which marks where
			// this message ended inside UnpackData when more bytes follow.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		/// <summary>
		/// The text form starts with the base text in braces and a comma, for example "{}," when
		/// the base returns an empty string; derived classes append their fields after this prefix.
		/// </summary>
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		/// <summary>
		/// Consumes its own text from the front of p and leaves the rest for the caller; an empty p
		/// counts as success and leaves the message unchanged.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			// A base block is expected only when the text begins with '{'; otherwise parsing goes
			// straight on, which here is a successful return.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				// Skips to just past the first "}," still in p, which ends the base block; if
				// there is none, p stays where the base parse left it.
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}


    // 이벤트 선택
	public class C2M_PeachEvent : ProtocolBase
	{
		
		/// <summary>
		/// The layout matches the message above, with nothing beyond the base members; only the
		/// ProtocolID differs.
		/// </summary>
		public C2M_PeachEvent()
	 	: base()
		{
			ID = ProtocolID.C2M_PeachEvent;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			// The unpacker reads UnpackData from its start, so a buffer that holds several
			// messages must be sliced by the caller, using UnpackedIndex, before it is passed in.
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}

	/// <summary>
	/// Carries no fields beyond ProtocolBase, so its binary and text forms depend only on the ID
	/// and the base members.
	/// </summary>
	public class M2C_PeachEvent : ProtocolBase
	{
		
		
		public M2C_PeachEvent()
	 	: base()
		{
			ID = ProtocolID.M2C_PeachEvent;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}

	/// <summary>
	/// Another message with no fields of its own; its text form with an empty base is just "{},".
	/// </summary>
	public class C2M_PeachGetItem : ProtocolBase
	{
		
		
		public C2M_PeachGetItem()
	 	: base()
		{
			ID = ProtocolID.C2M_PeachGetItem;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}

	/// <summary>
	/// Same layout as its request counterpart above: only the ID tells the two apart on the wire.
	/// </summary>
	public class M2C_PeachGetItem : ProtocolBase
	{
		
		
		public M2C_PeachGetItem()
	 	: base()
		{
			ID = ProtocolID.M2C_PeachGetItem;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}

	// 포인트 거래소 추가
	public class SALE_POINT_LIST : ProtocolBase
	{
		/// <summary>
		/// Packed as a signed 64-bit value right after the base members and printed in lowercase
		/// hex, so 255 appears as "ff".
		/// </summary>
		public long laid;
		/// <summary>
		/// Not initialized, so it is null until assigned or unpacked; in DefaultToString a null
		/// concatenates as nothing, leaving only the trailing comma.
		/// </summary>
		public string pListNo;
		
		public SALE_POINT_LIST()
	 	: base()
		{
			ID = ProtocolID.SALE_POINT_LIST;
		}
		
		/// <summary>
		/// This overload chains to the parameterless constructor, so ID is set to
		/// SALE_POINT_LIST before the fields are assigned.
		/// </summary>
		public SALE_POINT_LIST(long t_login_id, string t_ListNo)
	 	: this()
		{
			laid = t_login_id;
			pListNo = t_ListNo;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// This order, laid then pListNo, is the wire order, and UnpackMembers reads the two
			// fields back in the same sequence.
			packer.Pack_int64(this.laid);
			packer.Pack_string(this.pListNo);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			laid = Unpacker.Get_int64();
			pListNo = Unpacker.Get_string();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			// Example: laid 4096 with an empty base text gives "{},1000," before the list number
			// is added.
			ret = ret + laid.ToString("x") +",";
			ret = ret + pListNo +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			// Fields are read back in the order DefaultToString wrote them; the first field that
			// fails returns false, and any later fields keep their previous values.
			if(!ParseLong(ref p, ref laid)) { return false; }
			if(!ParseString(ref p, ref pListNo)) { return false; }
			return true;
		}
	}

	// 보스 도우미
	public class C2M_BossFightForHelp : ProtocolBase
	{
		/// <summary>
		/// Created at construction so packing and printing work on a freshly built message;
		/// unpacking and parsing replace this reference with the instance they return.
		/// </summary>
		public DB_BOSSFIGHT_DATA BossData = new DB_BOSSFIGHT_DATA();
		
		public C2M_BossFightForHelp()
	 	: base()
		{
			ID = ProtocolID.C2M_BossFightForHelp;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The nested record is packed with the flag false and UnpackMembers reads it with the
			// same false; if only one of the two changes, the stream is read at the wrong offsets.
			packer.PackProtocolBase(BossData, false);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			BossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			// The nested record is wrapped in its own braces, so the text reads "{base},{record},"
			// and ParseProtocol receives the text starting at that block.
			ret = ret + "{" + BossData.ToString() + "}," ;
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			// out replaces BossData with the parsed instance; on failure the method returns false
			// at once.
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out BossData)) { return false; }
			return true;
		}
	}

	/// <summary>
	/// Holds a boss record and a one-byte result code, with the record written first.
	/// </summary>
	public class M2C_BossFightForHelp : ProtocolBase
	{
		/// <summary>
		/// RESULT has int as its underlying type while cResult is a byte, so values are cast when
		/// stored or compared; all four values fit in a byte.
		/// </summary>
		public enum RESULT
		{
			SUCCESS = 0,
			BOSSDIE = 1,
			ISSUPPORT = 2,					// 이미 지원했던 길드
			NOGUILD = 3,					// 길드 가식 안된 캐릭터
		}
		
		/// <summary>
		/// Declared before BossData, but in both the wire form and the text form BossData comes
		/// first and cResult last.
		/// </summary>
		public byte cResult;
		public DB_BOSSFIGHT_DATA BossData = new DB_BOSSFIGHT_DATA();
		
		public M2C_BossFightForHelp()
	 	: base()
		{
			ID = ProtocolID.M2C_BossFightForHelp;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(BossData, false);
			// cResult follows the nested record, so a reader must consume the whole boss record
			// before it reaches the result.
			packer.Pack_byte(this.cResult);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			BossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			cResult = Unpacker.Get_byte();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			ret = ret + "{" + BossData.ToString() + "}," ;
			// The result prints in hex; RESULT.NOGUILD, which is 3, makes the text end in "3,".
			ret = ret + cResult.ToString("x") +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out BossData)) { return false; }
			if(!ParseByte(ref p, ref cResult)) { return false; }
			return true;
		}
	}

	// 몬스터 보스
	public class C2M_BuyBossAP : ProtocolBase
	{
		/// <summary>
		/// RESULT_TYPE uses byte as its underlying type, so each value converts to a byte field
		/// without narrowing.
		/// </summary>
		public enum RESULT_TYPE : byte
		{
			SUCCESS = 0,
			DATA_ERROR = 1,
			ACTIVITY_CLOSE = 2,
			FULL_AP = 3,
			NO_POINT = 4,
		}
		
		
		/// <summary>
		/// With no fields of its own, the packed request is only the ID plus whatever ProtocolBase
		/// writes.
		/// </summary>
		public C2M_BuyBossAP()
	 	: base()
		{
			ID = ProtocolID.C2M_BuyBossAP;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}
	/// <summary>
	/// Combines an item array, a points record, a boss record and a one-byte result in one message.
	/// </summary>
	public class M2C_BuyBossAP : ProtocolBase
	{
		public byte bResult;
		/// <summary>
		/// Starts as an empty array rather than null; unpacking and parsing replace the whole array
		/// instead of filling it in place.
		/// </summary>
		public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
		public M2C_PointsData cPointsData = new M2C_PointsData();
		public DB_BOSSFIGHT_DATA cBossData = new DB_BOSSFIGHT_DATA();
		
		public M2C_BuyBossAP()
	 	: base()
		{
			ID = ProtocolID.M2C_BuyBossAP;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The wire order is items, points record, boss record, then bResult, even though
			// bResult is declared first; UnpackMembers, DefaultToString and DefaultParse follow
			// the same order.
			packer.PackArray(aAllItems);
			packer.PackProtocolBase(cPointsData, false);
			packer.PackProtocolBase(cBossData, false);
			packer.Pack_byte(this.bResult);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The array is read without a flag, matching PackArray, while both nested records use
			// GetProtocolBase with false, matching PackProtocolBase with false on the packing
			// side.
			aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			cPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			cBossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			bResult = Unpacker.Get_byte();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			// The array text from ArrayToString is followed by one comma, then each nested record
			// in braces, then bResult in hex.
			ret = ret + ArrayToString(aAllItems) +",";
			ret = ret + "{" + cPointsData.ToString() + "}," ;
			ret = ret + "{" + cBossData.ToString() + "}," ;
			ret = ret + bResult.ToString("x") +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			// If a later step fails, for example the points block, false is returned with
			// aAllItems already replaced and cBossData and bResult left as they were.
			if(!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems)) { return false; }
			if(!ParseProtocol<M2C_PointsData>(ref p, out cPointsData)) { return false; }
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out cBossData)) { return false; }
			if(!ParseByte(ref p, ref bResult)) { return false; }
			return true;
		}
	}

	// 보스 개선 2014-07-11
	public class A2M_RefeshBossFightRanking : ProtocolBase
	{
		public A2M_RefeshBossFightRanking()
	 	: base()
		{
			ID = ProtocolID.A2M_RefeshBossFightRanking;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		/// <summary>
		/// Nothing is written beyond the base members, so the body length depends only on
		/// ProtocolBase.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}
	/// <summary>
	/// Carries a signed 64-bit id and two booleans, packed in that order after the base members.
	/// </summary>
	public class M2A_GetBossFightdata : ProtocolBase
	{
		public long login_id;
		public bool bGetChampion;				// 챔피언 정보 받기 여부
		public bool bGetMyRank;					// 나의 순위 받기 여부
		
		public M2A_GetBossFightdata()
	 	: base()
		{
			ID = ProtocolID.M2A_GetBossFightdata;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The id goes first, then the two booleans in declaration order; UnpackMembers reads
			// the same three in the same order.
			packer.Pack_int64(this.login_id);
			packer.Pack_boolean(this.bGetChampion);
			packer.Pack_boolean(this.bGetMyRank);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			bGetChampion = Unpacker.Get_boolean();
			bGetMyRank = Unpacker.Get_boolean();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			ret = ret + login_id.ToString("x") +",";
			// Booleans print as "1," or "0,", so login_id 255 with bGetChampion true, bGetMyRank
			// false and an empty base gives "{},ff,1,0,".
			ret = ret + (bGetChampion ? "1," : "0,");
			ret = ret + (bGetMyRank ? "1," : "0,");
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			if(!ParseLong(ref p, ref login_id)) { return false; }
			// The flags are parsed in the order they were printed, champion flag first.
			if(!ParseBool(ref p, ref bGetChampion)) { return false; }
			if(!ParseBool(ref p, ref bGetMyRank)) { return false; }
			return true;
		}
	}
	/// <summary>
	/// Carries an id, two rank numbers, a champion record with its text, and an array of boss
	/// records.
	/// </summary>
	public class A2M_GetBossFightdata : ProtocolBase
	{
		public long login_id;
		public int iMyRank;						// 나의 랭킹
		public int iGuildRank;					// 길드 랭킹
		public RANKING_DATA cChampionData = new RANKING_DATA();
		/// <summary>
		/// Starts as string.Empty rather than null, so Pack_string and the text form receive a
		/// string even when nothing is assigned.
		/// </summary>
		public string cChampionTalk = string.Empty;
		/// <summary>
		/// Starts empty, and unpacking or parsing replaces it as a whole, so the length always
		/// comes from the incoming data.
		/// </summary>
		public DB_BOSSFIGHT_DATA[] FriendBossData = new DB_BOSSFIGHT_DATA[0];
		
		public A2M_GetBossFightdata()
	 	: base()
		{
			ID = ProtocolID.A2M_GetBossFightdata;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			// Two 32-bit ranks follow the 64-bit id; if either width changes, UnpackMembers and
			// the text helpers must change with it.
			packer.Pack_int32(this.iMyRank);
			packer.Pack_int32(this.iGuildRank);
			packer.PackProtocolBase(cChampionData, false);
			packer.Pack_string(this.cChampionTalk);
			packer.PackArray(FriendBossData);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			iMyRank = Unpacker.Get_int32();
			iGuildRank = Unpacker.Get_int32();
			cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);
			cChampionTalk = Unpacker.Get_string();
			FriendBossData = Unpacker.GetArray_ProtocolBase<DB_BOSSFIGHT_DATA>();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			ret = ret + login_id.ToString("x") +",";
			// Ranks print in hex, so a rank of 12 appears as "c" and a rank of 10 as "a".
			ret = ret + iMyRank.ToString("x") +",";
			ret = ret + iGuildRank.ToString("x") +",";
			ret = ret + "{" + cChampionData.ToString() + "}," ;
			ret = ret + cChampionTalk +",";
			ret = ret + ArrayToString(FriendBossData) +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			if(!ParseLong(ref p, ref login_id)) { return false; }
			if(!ParseInt(ref p, ref iMyRank)) { return false; }
			if(!ParseInt(ref p, ref iGuildRank)) { return false; }
			if(!ParseProtocol<RANKING_DATA>(ref p, out cChampionData)) { return false; }
			if(!ParseString(ref p, ref cChampionTalk)) { return false; }
			// The array is the last field, so whatever ParseArray leaves in p is where the caller
			// continues.
			if(!ParseArray<DB_BOSSFIGHT_DATA>(ref p, out FriendBossData)) { return false; }
			return true;
		}
	}

	// 보스 레포트
	public class C2M_GetBossReport : ProtocolBase
	{
		
		/// <summary>
		/// A request with no fields of its own; the ID alone identifies it.
		/// </summary>
		public C2M_GetBossReport()
	 	: base()
		{
			ID = ProtocolID.C2M_GetBossReport;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			return true;
		}
	}
	/// <summary>
	/// Pairs an array of report records with a one-byte result code.
	/// </summary>
	public class M2C_GetBossReport : ProtocolBase
	{
		/// <summary>
		/// RESULT is int-based while cResult is a byte; NOREPORT, which is 2, is stored as byte 2.
		/// </summary>
		public enum RESULT
		{
			SUCCESS = 0,
			ERROR = 1,
			NOREPORT = 2,
		}
		
		public byte cResult;
		public DB_BOSSREPORT_DATA[] BossReport = new DB_BOSSREPORT_DATA[0];
		
		public M2C_GetBossReport()
	 	: base()
		{
			ID = ProtocolID.M2C_GetBossReport;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The report array goes first and cResult last, so an empty list still takes whatever
			// PackArray writes for zero elements before the result byte.
			packer.PackArray(BossReport);
			packer.Pack_byte(this.cResult);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			BossReport = Unpacker.GetArray_ProtocolBase<DB_BOSSREPORT_DATA>();
			cResult = Unpacker.Get_byte();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			// With no reports and cResult 2, the tail is the empty-array text from ArrayToString,
			// a comma, then "2,".
			ret = ret + ArrayToString(BossReport) +",";
			ret = ret + cResult.ToString("x") +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			// The array is parsed before the result to match the printed order; a failure in
			// either returns false.
			if(!ParseArray<DB_BOSSREPORT_DATA>(ref p, out BossReport)) { return false; }
			if(!ParseByte(ref p, ref cResult)) { return false; }
			return true;
		}
	}

	// 보스 레포트
	public class M2A_GetBossReport : ProtocolBase
	{
		/// <summary>
		/// The only field: a signed 64-bit value packed after the base members and printed in hex.
		/// </summary>
		public long login_ID;
		
		public M2A_GetBossReport()
	 	: base()
		{
			ID = ProtocolID.M2A_GetBossReport;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
			PackMembers(ref packer);
			Data =  packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_ID);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_ID = Unpacker.Get_int64();
		}
		
	
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if(ret != string.Empty)
			{
				ret = "{" + ret + "}," ;
			}
			else
			{
				ret = "{}," ;
			}
			// Example: login_ID 26 with an empty base text gives "{},1a,".
			ret = ret + login_ID.ToString("x") +",";
			return ret; 
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
				{
					return false;
				}
				
				int closeIdx = p.IndexOf("},");
				if(closeIdx >= 0)
				{
					p = p.Substring(closeIdx + 2);
				}
			}
			
			// Returns false as soon as ParseLong reports failure; otherwise the single field has
			// been read and parsing succeeds.
			if(!ParseLong(ref p, ref login_ID)) { return false; }
			return true;
		}
	}

}
