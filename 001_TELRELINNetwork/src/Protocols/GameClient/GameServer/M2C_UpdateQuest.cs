/*
 * Defines one message with an update-kind byte plus arrays of quest and event records, and three
 * request-reply pairs or single requests: a list of 32-bit IDs with a reply carrying records, a
 * result code, two nested messages, a string, items and events; one 32-bit ID with a reply
 * carrying a nested record, items and a result code; and two requests made only of arrays. Every
 * class packs the base fields first and its own fields after, reads them back in the same order,
 * and uses that order in a comma-separated text form where nested messages sit in braces. Replies
 * with a result byte expose it as an enum through GetAndSetResult.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateQuest : ProtocolBase
    {
        //Server Member
        public byte update_type;
        /// <summary>
        /// Both arrays start empty rather than null; UnpackMembers and DefaultParse replace them
        /// with the arrays they read.
        /// </summary>
        public DB_QUEST_DATA[] UpdateQuestData = new DB_QUEST_DATA[0];
        public BKEventClient[] BKEventData = new BKEventClient[0];

        public M2C_UpdateQuest()
		{
            ID = ProtocolID.M2C_UpdateQuest;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // The order is update byte, quest records, event records; UnpackMembers,
            // DefaultToString and DefaultParse follow the same order.
            packer.Pack_byte(update_type);
            packer.PackArray(UpdateQuestData);
            packer.PackArray(BKEventData);
        }

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            update_type = Unpacker.Get_byte();
            UpdateQuestData = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
            BKEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += update_type.ToString("x") + ",";
            // Each array is written through ArrayToString, which DefaultParse reads back with
            // ParseArray of the same element type.
            p += ProtocolBase.ArrayToString(UpdateQuestData) + ",";
            p += ProtocolBase.ArrayToString(BKEventData) + ",";
            return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            if (!ProtocolBase.ParseByte(ref p, ref update_type))
			{
				return false;
			}
            // The element type is given explicitly, so the record parser for DB_QUEST_DATA is used
            // and not one for event records.
            if (!ProtocolBase.ParseArray<DB_QUEST_DATA>(ref p, out UpdateQuestData))
            {
                return false;
            }
            if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out BKEventData))
            {
                return false;
            }
			return true; 
		}
    }

    public class C2M_FinishQuest : ProtocolBase
    {
        //Client Members
        public uint[] uQuestIDs;

        public C2M_FinishQuest()
        {
            ID = ProtocolID.C2M_FinishQuest;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // The uint[] overload of PackArray is chosen by the field's type; UnpackMembers must
            // read it with the uint32 array reader.
            packer.PackArray(uQuestIDs);
		}

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            uQuestIDs = Unpacker.GetArray_uint32(); 
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			// With an empty base, the text is "{}," followed by the array text and a comma.
			p += ProtocolBase.ArrayToString(uQuestIDs) + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // No type argument is written; C# infers the element type from the out argument
            // uQuestIDs.
            if (!ProtocolBase.ParseArray(ref p, out uQuestIDs))
			{
				return false;
			}
			return true; 
		}
    }

    public class M2C_FinishQuest : ProtocolBase
    {
        //Server Member
        public DB_QUEST_DATA[] UpdateQuestData = new DB_QUEST_DATA[0];
        /// <summary>
        /// Values 0 to 6 match the byte cResult; GetAndSetResult converts between the two.
        /// </summary>
        public enum RESULT : byte
        {
            OK = 0,
            DATA_ERROR = 1,
            HAS_FINISH = 2,
            UNACCOMPLISH = 3,
            UPDATE = 4,
            UPDATE_DATA_ONLY = 5,
            ITEM_LIMIT = 6
        }
        public byte cResult;
        public M2C_AccResData accResData;
        public String pRewardString = String.Empty;
        public M2C_PointsData aPointsData;
        /// <summary>
        /// Starts empty rather than null, like the other arrays in this class.
        /// </summary>
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];
        public BKEventClient[] BKEventData = new BKEventClient[0];

        public M2C_FinishQuest()
        {
            ID = ProtocolID.M2C_FinishQuest;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // The quest records come before cResult on the wire, although the field declarations
            // list the enum and cResult in between; every pack, unpack, text and parse method uses
            // this same order.
            packer.PackArray(UpdateQuestData);
            packer.Pack_byte(cResult);
            // Nested messages are packed with the flag false, and UnpackMembers reads them with
            // false too; the flag must match on both sides.
            packer.PackProtocolBase(accResData, false);
            packer.Pack_string(pRewardString);
            packer.PackProtocolBase(aPointsData, false);
            packer.PackArray(UpdateItem);
            packer.PackArray(BKEventData);
        }

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            UpdateQuestData = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
            cResult = Unpacker.Get_byte();
            // Nested messages are read with the generic reader and replace the previous instance.
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            pRewardString = Unpacker.Get_string();
            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            BKEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();
        }
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += ProtocolBase.ArrayToString(UpdateQuestData) + ",";
			p += cResult.ToString("x") + ",";
			// A nested message's text is wrapped in braces, the same framing used for the base
			// fields.
			p += "{" + accResData.ToString() + "}" + ",";
			p += pRewardString + ",";
			p += "{" + aPointsData.ToString() + "}" + ",";
			p += ProtocolBase.ArrayToString(UpdateItem) + ",";
			p += ProtocolBase.ArrayToString(BKEventData) + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            if (!ProtocolBase.ParseArray<DB_QUEST_DATA>(ref p, out UpdateQuestData))
            {
                return false;
            }
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
			{
				return false;
			}
            // Like ParseArray, ParseProtocol assigns the field through out, so accResData is
            // reassigned even when it returns false.
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out accResData))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref pRewardString))
			{
				return false;
			}
            if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out aPointsData))
			{
				return false;
			}
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
            {
                return false;
            }
            if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out BKEventData))
            {
                return false;
            }
			return true; 
		}

		/// <summary>
		/// A plain cast in both directions: a cResult of 6 reads as ITEM_LIMIT, and setting UPDATE
		/// stores 4. A C# enum cast does not check its range, so a cResult of 9 gives an unnamed
		/// RESULT value.
		/// </summary>
		public RESULT GetAndSetResult { get { return (RESULT)cResult; } set { cResult = (byte)value; } }
    }

    public class C2M_FinishEventBook : ProtocolBase
    {
        //Client Members
        public uint uEventBookID;

        public C2M_FinishEventBook()
        {
            ID = ProtocolID.C2M_FinishEventBook;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            packer.Pack_uint32(uEventBookID);
		}

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            uEventBookID = Unpacker.Get_uint32(); 
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += uEventBookID.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // An empty input returns true before this point, so uEventBookID keeps its old value
            // in that case.
            if (!ProtocolBase.ParseUInt(ref p, ref uEventBookID))
			{
				return false;
			}
			return true; 
		}
    }

    public class M2C_FinishEventBook : ProtocolBase
    {
        //Server Member
        public DB_EVENTBOOK_DATA UpdateEventBookData;
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];
        /// <summary>
        /// The first four codes match the quest-finishing result above, but this enum stops at
        /// UNACCOMPLISH.
        /// </summary>
        public enum RESULT : byte
        {
            OK = 0,
            DATA_ERROR = 1,
            HAS_FINISH = 2,
            UNACCOMPLISH = 3
        }
        public byte cResult;

        public M2C_FinishEventBook()
        {
            ID = ProtocolID.M2C_FinishEventBook;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // Here the result byte comes last, after the nested record and the items, while the
            // quest-finishing reply places it right after its quest array.
            packer.PackProtocolBase(UpdateEventBookData, false);
            packer.PackArray(UpdateItem);
            packer.Pack_byte(cResult);
        }

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            // Uses the same false flag as PackMembers for the nested record.
            UpdateEventBookData = Unpacker.GetProtocolBase<DB_EVENTBOOK_DATA>(false);
            UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            cResult = Unpacker.Get_byte();
        }
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += "{" + UpdateEventBookData.ToString() + "}" + ",";
			p += ProtocolBase.ArrayToString(UpdateItem) + ",";
			p += cResult.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // The order is nested record, items, result, the same order DefaultToString writes.
            if (!ProtocolBase.ParseProtocol<DB_EVENTBOOK_DATA>(ref p, out UpdateEventBookData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
			{
				return false;
			}
			return true; 
		}

        /// <summary>
        /// Casts cResult both ways; a cResult of 2 reads as HAS_FINISH, and values above 3 give
        /// unnamed RESULT values.
        /// </summary>
        public RESULT GetAndSetResult { get { return (RESULT)cResult; } set { cResult = (byte)value; } }
    }

    public class C2M_StartAdvanture : ProtocolBase
    {
        //Client Members
        public int[] nGroupIDs;
        public long[] lHeroUniqIDs;
        public byte[] cIndexs;

        public C2M_StartAdvanture()
        {
            ID = ProtocolID.C2M_StartAdvanture;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // The int[], long[] and byte[] overloads of PackArray are chosen by the field types;
            // the readers in UnpackMembers must use the same element widths in the same order.
            packer.PackArray(nGroupIDs);
            packer.PackArray(lHeroUniqIDs);
            packer.PackArray(cIndexs);
        }

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            // Reading with the wrong width, for example 32-bit for the long array, would consume
            // the wrong number of bytes and misread everything after it.
            nGroupIDs = Unpacker.GetArray_int32();
            lHeroUniqIDs = Unpacker.GetArray_int64();
            cIndexs = Unpacker.GetArray_byte();
        }
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			// Each array goes through ArrayToString followed by a comma, matching the three
			// ParseArray calls.
			p += ProtocolBase.ArrayToString(nGroupIDs) + ",";
			p += ProtocolBase.ArrayToString(lHeroUniqIDs) + ",";
			p += ProtocolBase.ArrayToString(cIndexs) + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // No type argument is written; C# infers each element type from the out argument, so
            // the same call reads int, long and byte arrays.
            if (!ProtocolBase.ParseArray(ref p, out nGroupIDs))
			{
				return false;
			}
            if (!ProtocolBase.ParseArray(ref p, out lHeroUniqIDs))
			{
				return false;
			}
            if (!ProtocolBase.ParseArray(ref p, out cIndexs))
			{
				return false;
			}
			return true; 
		}
    }

    public class C2M_FinishAdvanture : ProtocolBase
    {
        //Client Members
        public byte[] cIndexs;

        public C2M_FinishAdvanture()
        {
            ID = ProtocolID.C2M_FinishAdvanture;
        }
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            // The array is the only field after the base fields, so UnpackMembers reads just this
            // one byte array.
            packer.PackArray(cIndexs);
        }

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            cIndexs = Unpacker.GetArray_byte(); 
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += ProtocolBase.ArrayToString(cIndexs) + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // Parsing stops at the first failure, and cIndexs is reassigned through out either
            // way.
            if (!ProtocolBase.ParseArray(ref p, out cIndexs))
			{
				return false;
			}
			return true; 
		}
    }
}
