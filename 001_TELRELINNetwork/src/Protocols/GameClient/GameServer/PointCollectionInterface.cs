/*
 * Defines request (C2M) and reply (M2C) messages named for the point-collection operations
 * BuyPointCollectionAP, GetPointCollectionAccItem, PointCollectionCreateBattle and
 * PointCollectionVerifyBattle. It also defines a field-less M2A message and an A2M message that
 * carries a PointCollectionSet. Every class follows one pattern. The constructor fixes the
 * ProtocolID, and DefaultPack optionally prefixes that ID and delegates to PackMembers.
 * DefaultUnpack mirrors this through UnpackMembers and records the end index. DefaultToString and
 * DefaultParse give a comma-separated text form. In every path the base members come first, then
 * the class's own fields in one fixed sequence, which in several replies differs from declaration
 * order.
 */
using System;
using UnityEngine;
using Ionic.Zlib;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region 付款购买AP
    /// <summary>
    /// Has no fields of its own. Packed, it is only the optional ID plus the base members, and its
    /// text is only the braced base part.
    /// </summary>
    public class C2M_BuyPointCollectionAP : ProtocolBase 
    {
       /// <summary>
       /// Byte-backed codes counted from SUCCESS = 0 in declaration order: DATA_ERROR = 1,
       /// ACTIVITY_CLOSE = 2, FULL_AP = 3 and NO_POINT = 4. The enum in
       /// C2M_GetPointCollectionAccItem numbers ACTIVITY_CLOSE and DATA_ERROR the other way round,
       /// so the same number means different codes depending on which enum reads it.
       /// </summary>
       public enum RESULT_TYPE : byte
       {
          SUCCESS = 0,
          DATA_ERROR, // 参数错误
          ACTIVITY_CLOSE,
          FULL_AP,
          NO_POINT,
       }


       public C2M_BuyPointCollectionAP()
           : base()
        {
            ID = ProtocolID.C2M_BuyPointCollectionAP;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            // The packed bytes are kept in Data. A later call to DefaultPack replaces them with a
            // fresh buffer rather than appending.
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
        
	    }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

		    return p;
	    }

	    public override bool DefaultParse(ref string p)
	    {
            // With no fields to read, this consumes only the braced base part. Anything after the
            // first "}," stays in p for the caller.
            if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
                        		        
		    return true;
	    }
    }
    #endregion

    #region 付款购买AP回应
    /// <summary>
    /// The wire order is the item array, the points data, the collection data, and bResult last,
    /// even though bResult is declared first. UnpackMembers, DefaultToString and DefaultParse all
    /// follow this same order.
    /// </summary>
    public class M2C_BuyPointCollectionAP : ProtocolBase 
    {
       public byte bResult;
       /// <summary>
       /// Starts as an empty array and fresh nested records rather than null references, so a new
       /// reply has something to pack and print before it is filled.
       /// </summary>
       public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
       public M2C_PointsData cPointsData = new M2C_PointsData();
       public DB_POINT_COLLECTION_DATA cPointCollectionData = new DB_POINT_COLLECTION_DATA();
       public M2C_BuyPointCollectionAP()
           : base()
        {
            ID = ProtocolID.M2C_BuyPointCollectionAP;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            packer.PackArray(aAllItems);
            // UnpackMembers reads each nested record with GetProtocolBase and the same false flag,
            // which keeps the two sides symmetric.
            packer.PackProtocolBase(cPointsData, false);
            packer.PackProtocolBase(cPointCollectionData, false);
            packer.Pack_byte(bResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each assignment replaces the field with the instance the unpacker returns, so
            // references taken before unpacking still point to the old objects.
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            cPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            cPointCollectionData = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_DATA>(false);
            bResult = Unpacker.Get_byte();
                        	
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            p += ProtocolBase.ArrayToString(aAllItems) + ",";
            // Nested records print inside their own braces, and arrays print through
            // ArrayToString. DefaultParse reads them back with ParseProtocol and ParseArray at the
            // same positions.
            p += "{" + cPointsData.ToString() +"}" + ",";
            p += "{" + cPointCollectionData.ToString() +"}" + ",";
            p += bResult.ToString("x") + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
                        
            // ParseArray and ParseProtocol take out parameters. C# requires an out parameter to be
            // assigned before a normal return, so these fields are overwritten even when the call
            // returns false. The scalar helpers take ref and update in place.
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;
            if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out cPointsData))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_POINT_COLLECTION_DATA>(ref p, out cPointCollectionData))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref bResult))
                return false;
		        
		    return true;
	    }
    }
    #endregion

    #region 集点取得物品

    /// <summary>
    /// Sends one int32, want_id, after the base members.
    /// </summary>
    public class C2M_GetPointCollectionAccItem : ProtocolBase
    {
        /// <summary>
        /// Counted from SUCCESS = 0: ACTIVITY_CLOSE = 1, DATA_ERROR = 2, NOPOINT = 3 and ISGET = 4.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS = 0,
            ACTIVITY_CLOSE,
            DATA_ERROR,
            NOPOINT,
            ISGET,
        }
        public int want_id;


        public C2M_GetPointCollectionAccItem()
            : base()
        {
            ID = ProtocolID.C2M_GetPointCollectionAccItem;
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
            // The text form writes this same value in hex. For example, want_id 10 appears as "a"
            // and -1 as "ffffffff".
            packer.Pack_int32(want_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            want_id = Unpacker.Get_int32();
        }


        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "}" + ",";
            else
                p = "{}" + ",";
            p += want_id.ToString("x") + ",";
            return p;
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

                int closeBraceIndex = p.IndexOf("},");
                if (closeBraceIndex >= 0)
                    p = p.Substring(closeBraceIndex + 2);
            }// in '}' out empty 
            // After the optional base part, the only field left is want_id. Any text after its
            // separator is left in p.
            if (!ProtocolBase.ParseInt(ref p, ref want_id))
                return false;

            return true;
        }
    }
    #endregion

    #region 集点取得物品回应

    /// <summary>
    /// Puts bResult first, then the collection data, the item array and itemID. This differs from
    /// M2C_BuyPointCollectionAP, which puts bResult last, so code handling both replies cannot
    /// assume one layout.
    /// </summary>
    public class M2C_GetPointCollectionAccItem : ProtocolBase
    {
        public byte bResult;
        public uint itemID;
        public DB_POINT_COLLECTION_DATA cPointCollectionData = new DB_POINT_COLLECTION_DATA();
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
        public M2C_GetPointCollectionAccItem()
            : base()
        {
            ID = ProtocolID.M2C_GetPointCollectionAccItem;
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
            packer.Pack_byte(bResult);
            packer.PackProtocolBase(cPointCollectionData, false);
            packer.PackArray(aAllItems);
            // itemID is last on the wire even though it is declared second.
            packer.Pack_uint32(itemID);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Read order must match PackMembers above, not the field declarations. Reading itemID
            // second would take bytes that belong to bResult's neighbours.
            bResult = Unpacker.Get_byte();
            cPointCollectionData = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_DATA>(false);
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            itemID = Unpacker.Get_uint32();

        }


        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "}" + ",";
            else
                p = "{}" + ",";

            p += bResult.ToString("x") + ",";
            // Same order as PackMembers: result byte, braced collection data, item array, then
            // itemID in hex.
            p += "{" + cPointCollectionData.ToString() + "}" + ",";
            p += ProtocolBase.ArrayToString(aAllItems) + ",";
            p += itemID.ToString("x") + ",";
            return p;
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

                int closeBraceIndex = p.IndexOf("},");
                if (closeBraceIndex >= 0)
                    p = p.Substring(closeBraceIndex + 2);
            }// in '}' out empty 
            if (!ProtocolBase.ParseByte(ref p, ref bResult))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_POINT_COLLECTION_DATA>(ref p, out cPointCollectionData))
                return false;
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref itemID))
                return false;

            return true;
        }
    }

    #endregion
    
    #region 集点创建战斗请求
    /// <summary>
    /// Sends the selection as a single int32 after the base members.
    /// </summary>
    public class C2M_PointCollectionCreateBattle : ProtocolBase 
    {
       /// <summary>
       /// Counted from SUCCESS = 0: ACTIVITY_CLOSE = 1, DATA_ERROR = 2 and NO_AP = 3. The numbers
       /// for ACTIVITY_CLOSE and DATA_ERROR match C2M_GetPointCollectionAccItem but not
       /// C2M_BuyPointCollectionAP.
       /// </summary>
       public enum RESULT_TYPE : byte
       {
          SUCCESS = 0,
          ACTIVITY_CLOSE,
          DATA_ERROR, // 参数错误
          NO_AP,
       }
       public int selete_id;// 玩家选择id
       public C2M_PointCollectionCreateBattle()
           : base()
        {
            ID = ProtocolID.C2M_PointCollectionCreateBattle;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            packer.Pack_int32(selete_id);
        
	    }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            selete_id = Unpacker.Get_int32();
        
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            p += selete_id.ToString("x") + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            // A missing or malformed value makes the parse return false. An empty string never
            // reaches here, because the check above returns true first.
            if (!ProtocolBase.ParseInt(ref p, ref selete_id))
                return false;
		        
		    return true;
	    }
    }
    #endregion

    #region 集点创建战斗请求回应
    /// <summary>
    /// The wire order is bResult, selete_id, the tech ID array, four DB_HERO_DATA records,
    /// cDefHero, and nSeed last.
    /// </summary>
    public class M2C_PointCollectionCreateBattle : ProtocolBase 
    {
       public byte bResult;
       public int selete_id;
       /// <summary>
       /// Declared third, but packed, unpacked, printed and parsed last, after cDefHero.
       /// </summary>
       public int nSeed;
       /// <summary>
       /// A plain uint array rather than records. It is written with PackArray, read with
       /// GetArray_uint32, and parsed with the non-generic ParseArray overload selected by the
       /// uint[] out argument.
       /// </summary>
       public uint[] uPlayerTechDataIDs = new uint[0];
       /// <summary>
       /// Four records of the same type, always handled in the order BD, BU, FD, FU. Because they
       /// share a type, swapping two lines on only one side would not fail; it would put each
       /// hero's data into another slot.
       /// </summary>
       public DB_HERO_DATA cPlayerHeroBD = new DB_HERO_DATA();
       public DB_HERO_DATA cPlayerHeroBU = new DB_HERO_DATA();
       public DB_HERO_DATA cPlayerHeroFD = new DB_HERO_DATA();
       public DB_HERO_DATA cPlayerHeroFU = new DB_HERO_DATA();
       public DB_POINT_COLLECTION_HERO cDefHero = new DB_POINT_COLLECTION_HERO();
       public M2C_PointCollectionCreateBattle()
           : base()
        {
            ID = ProtocolID.M2C_PointCollectionCreateBattle;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            packer.Pack_byte(bResult);
            packer.Pack_int32(selete_id);
            // The typed array comes before the nested records. Changing its element type requires
            // changing GetArray_uint32 and the ParseArray call to match.
            packer.PackArray(uPlayerTechDataIDs);
            packer.PackProtocolBase(cPlayerHeroBD, false);
            packer.PackProtocolBase(cPlayerHeroBU, false);
            packer.PackProtocolBase(cPlayerHeroFD, false);
            packer.PackProtocolBase(cPlayerHeroFU, false);
            packer.PackProtocolBase(cDefHero, false);
            packer.Pack_int32(nSeed);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bResult = Unpacker.Get_byte();
            selete_id = Unpacker.Get_int32();
            uPlayerTechDataIDs = Unpacker.GetArray_uint32();
            // Each GetProtocolBase call reads one full nested DB_HERO_DATA before the next starts,
            // so the four reads must stay in the same order as the four packs.
            cPlayerHeroBD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroBU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroFD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroFU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cDefHero = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_HERO>(false);
            nSeed = Unpacker.Get_int32();
                        	
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            p += bResult.ToString("x") + ",";
            p += selete_id.ToString("x") + ",";
            p += ProtocolBase.ArrayToString(uPlayerTechDataIDs) + ",";
            p += "{" + cPlayerHeroBD.ToString() +"}" + ",";
            p += "{" + cPlayerHeroBU.ToString() +"}" + ",";
            p += "{" + cPlayerHeroFD.ToString() +"}" + ",";
            p += "{" + cPlayerHeroFU.ToString() +"}" + ",";
            p += "{" + cDefHero.ToString() +"}" + ",";
            // nSeed is printed after every nested record, matching its last position in the binary
            // layout.
            p += nSeed.ToString("x") + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            if (!ProtocolBase.ParseByte(ref p, ref bResult))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref selete_id))
                return false;
            // The non-generic overload is used here because the elements are numbers, not protocol
            // records.
            if (!ProtocolBase.ParseArray(ref p, out uPlayerTechDataIDs))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroBD))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroBU))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroFD))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroFU))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_POINT_COLLECTION_HERO>(ref p, out cDefHero))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref nSeed))
                return false;
		    return true;
	    }
    }
    #endregion

    #region 集点验证战斗摘要请求（战斗结束）
    /// <summary>
    /// Carries an array of TeamCmdVerify records followed by a single win flag.
    /// </summary>
    public class C2M_PointCollectionVerifyBattle : ProtocolBase 
    {
       public TeamCmdVerify[] VerifyTeamCmds;
       public bool bWin;
       public C2M_PointCollectionVerifyBattle()
           : base()
        {
            ID = ProtocolID.C2M_PointCollectionVerifyBattle;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            packer.PackArray(VerifyTeamCmds);
            // The flag follows the array. In text, DefaultToString writes it as "1" or "0".
            packer.Pack_boolean(bWin);
        
	    }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the command array before the flag, mirroring PackMembers.
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            bWin = Unpacker.Get_boolean();
        
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            p += ProtocolBase.ArrayToString(VerifyTeamCmds) + ",";
            // true becomes "1," and false becomes "0,"; ParseBool reads it back at the same
            // position.
            p += bWin ? "1" + "," : "0" + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            if (!ProtocolBase.ParseArray<TeamCmdVerify>(ref p, out VerifyTeamCmds))
                return false;
            if (!ProtocolBase.ParseBool(ref p, ref bWin))
                return false;
		        
		    return true;
	    }
    }
    #endregion

    #region 集点验证战斗摘要请求 （战斗结束）回应
    /// <summary>
    /// Here the wire order follows declaration order: bResult, iReward, bWin, then the collection
    /// data.
    /// </summary>
    public class M2C_PointCollectionVerifyBattle : ProtocolBase 
    {
       public byte bResult;
       public int iReward;
       public bool bWin;
       public DB_POINT_COLLECTION_DATA cPointCollectionData = new DB_POINT_COLLECTION_DATA();
       public M2C_PointCollectionVerifyBattle()
           : base()
        {
            ID = ProtocolID.M2C_PointCollectionVerifyBattle;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            packer.Pack_byte(bResult);
            packer.Pack_int32(iReward);
            packer.Pack_boolean(bWin);
            packer.PackProtocolBase(cPointCollectionData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bResult = Unpacker.Get_byte();
            iReward = Unpacker.Get_int32();
            bWin = Unpacker.Get_boolean();
            // The collection data is read last, so any bytes after it belong to whatever follows
            // this message in the buffer.
            cPointCollectionData = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_DATA>(false);
                        	
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            p += bResult.ToString("x") + ",";
            p += iReward.ToString("x") + ",";
            // Each field ends with its own comma, including the flag and the braced record.
            p += bWin ? "1" + "," : "0" + ",";
            p += "{" + cPointCollectionData.ToString() +"}" + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            if (!ProtocolBase.ParseByte(ref p, ref bResult))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iReward))
                return false;
            if (!ProtocolBase.ParseBool(ref p, ref bWin))
                return false;
            // The only nested record is read last, matching its place in DefaultToString.
            if (!ProtocolBase.ParseProtocol<DB_POINT_COLLECTION_DATA>(ref p, out cPointCollectionData))
                return false;
		        
		    return true;
	    }
    }
    #endregion
        // AI服务请求刷新集点关卡集
    public class M2A_RefreshPointCollectionSet : ProtocolBase 
    {
       /// <summary>
       /// Has no fields beyond the base members. In binary the message is identified only by its
       /// ID, and in text by its braced base part.
       /// </summary>
       public M2A_RefreshPointCollectionSet()
           : base()
        {
            ID = ProtocolID.M2A_RefreshPointCollectionSet;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
        
	    }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
                        		        
		    return true;
	    }
    }
    // AI服务回覆刷新集点关卡集
    public class A2M_RefreshPointCollectionSet : ProtocolBase 
    {
       /// <summary>
       /// Its single payload field starts as a fresh PointCollectionSet, so a new message can be
       /// packed or printed before it is filled.
       /// </summary>
       public PointCollectionSet cPointCollectionSet = new PointCollectionSet();
       public A2M_RefreshPointCollectionSet()
           : base()
        {
            ID = ProtocolID.A2M_RefreshPointCollectionSet;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
            // The whole payload is one nested record written with the false flag. UnpackMembers
            // reads it back with the same flag.
            packer.PackProtocolBase(cPointCollectionSet, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the field with the instance the unpacker returns.
            cPointCollectionSet = Unpacker.GetProtocolBase<PointCollectionSet>(false);
                        	
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            // Wrapped in its own braces, so the text ends with "{...},".
            p += "{" + cPointCollectionSet.ToString() +"}" + ",";

		    return p;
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
				
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            // Because of the out parameter, cPointCollectionSet is reassigned here even when
            // parsing fails.
            if (!ProtocolBase.ParseProtocol<PointCollectionSet>(ref p, out cPointCollectionSet))
                return false;
		        
		    return true;
	    }
    }

}
