/*
 * Defines network messages that each turn a fixed set of fields into a binary buffer and back, and
 * into a comma-separated text form and back. Every class follows the same scheme: the constructor
 * stamps its ProtocolID, DefaultPack makes a BinaryPacker, optionally writes that ID, hands the
 * packer to PackMembers and stores the result in Data, and DefaultUnpack mirrors this and records
 * how far it read. PackMembers and UnpackMembers call the base class first, so inherited fields
 * come before each class's own fields. The sequence of Pack and Get calls is the wire layout, and
 * it need not follow the order in which the fields are declared. DefaultToString and DefaultParse
 * give a text form: the base text in braces, then each field in wire order, ending with a comma.
 */
using UnityEngine;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;


/*
 * 以下为客户端与GameServer间的网络指令集
 * 
 */ 



namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
#region Game Server Game Protocol

    /// <summary>
    /// Carries an Int64 login_id, an Int32 iBonus, a defender name and a DB_HERO_DATA array; for
    /// this class the wire order and the text order both match the declaration order.
    /// </summary>
    public class A2M_PvEGetChest : ProtocolBase 
    {
        public Int64 login_id;
        public Int32 iBonus;
        /// <summary>
        /// Starts as an empty string and the array below starts with length zero, so a message
        /// whose fields were never set still has values for Pack_string and PackArray to write.
        /// </summary>
        public String defenderName = string.Empty;
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
        /// <summary>
        /// The ID set here is what DefaultPack writes when packID is true; DefaultUnpack with
        /// unpackID true overwrites it with whatever ID the buffer holds, so a mismatched buffer
        /// changes this message's ID rather than failing.
        /// </summary>
        public A2M_PvEGetChest():base(){ID = ProtocolID.A2M_PvEGetChest;}
        /// <summary>
        /// With packID true the buffer starts with the ID as an unsigned 32-bit value followed by
        /// the members; with false it holds only the members, and the reader must then pass
        /// unpackID false, or the first member bytes would be taken as an ID and every later field
        /// would shift.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // A new packer is made on each call, so Data is replaced by the latest result rather
            // than appended to.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// The sequence below is the wire contract with UnpackMembers: base members, then int64,
        /// int32, string, array. Changing the order or a type on one side only makes the reader
        /// take later bytes for the wrong fields.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int32(iBonus);
            packer.Pack_string(defenderName);
            packer.PackArray(cDefenderHeros);
        }
        /// <summary>
        /// Mirrors DefaultPack: a fresh unpacker over UnpackData, an optional ID read, then the
        /// members in packing order.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's position after the last member, so a caller can see how many
            // bytes of UnpackData this message used.
            UnpackedIndex = unpacker.Index;
        }
        /// <summary>
        /// Reads in exactly the order and types that PackMembers writes; the base members come
        /// first because the base wrote them first.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            iBonus = Unpacker.Get_int32();
            defenderName = Unpacker.Get_string();
            // The array is read back as DB_HERO_DATA elements through the generic getter and
            // replaces the field's earlier array.
            cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }
        
        /// <summary>
        /// Builds the text as base block, then login_id and iBonus in lowercase hex, the raw name,
        /// and the array text. With empty base text, login_id 4096, iBonus 255 and name "X", the
        /// start is "{},1000,ff,X,". A negative Int32 prints as two's complement, so -1 becomes
        /// "ffffffff".
        /// </summary>
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            // Empty base text still yields "{},", so the text always opens with a brace block,
            // which DefaultParse checks for.
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            me += (login_id).ToString("x")+",";
            me += (iBonus).ToString("x")+",";
            me += defenderName+",";
            me += ArrayToString(cDefenderHeros) +",";
            
            return me;
        }
        /// <summary>
        /// Takes fields off the front of p, in the same order DefaultToString wrote them. An empty
        /// p counts as success and leaves every field unchanged. On the first failed field it
        /// returns false, and fields parsed before that keep their new values.
        /// </summary>
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            // A leading brace means a base block: the brace is dropped, the base parses what
            // follows, and then p skips past the first "}," left. For example "},1000,ff," becomes
            // "1000,ff,". If no "}," remains, p is left where the base put it.
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Each helper takes p by ref so it can move past what it read; the
            // Long/Int/String/Array helpers match the field types.
            if(!ParseLong(ref p, ref this.login_id)) return false;
            if(!ParseInt(ref p, ref this.iBonus)) return false;
            if(!ParseString(ref p, ref this.defenderName)) return false;
            if(!ParseArray(ref p, out this.cDefenderHeros)) return false;
            return true;
        }
    }

    /// <summary>
    /// The response fields are declared with iBonus and iResult first, but on the wire and in the
    /// text they come last, after the nested PVE_DATA and both arrays.
    /// </summary>
    public class M2C_PvEGetChest : ProtocolBase 
    {
        public Int32 iBonus;
        public Int32 iResult;
        /// <summary>
        /// Starts as a constructed object, and both arrays below start empty, so packing an unset
        /// message has something to write for each.
        /// </summary>
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public UInt32[] aItemArray = new UInt32[0];
        public DB_ITEM_DATA[] cUpdateItem = new DB_ITEM_DATA[0];
        public M2C_PvEGetChest():base(){ID = ProtocolID.M2C_PvEGetChest;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested object goes first; UnpackMembers reads it first with
            // GetProtocolBase<PVE_DATA>, and the two must stay the first call on each side.
            packer.PackProtocolBase(cMyPvEData);
            // A UInt32 array, read back by GetArray_uint32. The element type here and the getter
            // used there must change together.
            packer.PackArray(aItemArray);
            packer.PackArray(cUpdateItem);
            // The two Int32 values close the layout in this order: iBonus then iResult.
            packer.Pack_int32(iBonus);
            packer.Pack_int32(iResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            // Assigns the object returned by the unpacker, replacing the instance that the field
            // was initialised with.
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>();
            aItemArray = Unpacker.GetArray_uint32();
            cUpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            iBonus = Unpacker.Get_int32();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // The nested object's own ToString is wrapped in braces, so its text forms one brace
            // block between commas in this message's text.
            me += "{" + cMyPvEData.ToString() + "},";
            me += ArrayToString(aItemArray) +",";
            me += ArrayToString(cUpdateItem) +",";
            me += (iBonus).ToString("x")+",";
            me += (iResult).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Because these helpers use out, the field is assigned by the helper even when it
            // returns false, so a failed parse may leave this field replaced.
            if(!ParseProtocol(ref p, out this.cMyPvEData)) return false;
            if(!ParseArray(ref p, out this.aItemArray)) return false;
            if(!ParseArray(ref p, out this.cUpdateItem)) return false;
            if(!ParseInt(ref p, ref this.iBonus)) return false;
            if(!ParseInt(ref p, ref this.iResult)) return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own: packed, it is only the optional ID plus base members; as text it
    /// is only the base block.
    /// </summary>
    public class C2M_PvERebirth : ProtocolBase 
    {
        public C2M_PvERebirth():base(){ID = ProtocolID.C2M_PvERebirth;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The override adds nothing, but still calls the base so that inherited members stay
            // on the wire.
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            // With empty base text the whole result is "{},".
            string me = parent;
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            // The only work is the base block; anything after the first "}," is left in p for the
            // caller.
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            return true;
        }
    }

    /// <summary>
    /// The response layout is PVE_DATA, then the DB_HERO_DATA array, then iResult, although iResult
    /// is declared first.
    /// </summary>
    public class M2C_PvERebirth : ProtocolBase 
    {
        public Int32 iResult;
        public PVE_DATA cMyPvEData = new PVE_DATA();
        /// <summary>
        /// Starts empty so that PackArray has an array to write when the field is never set.
        /// </summary>
        public DB_HERO_DATA[] cHeroDats = new DB_HERO_DATA[0];
        public M2C_PvERebirth():base(){ID = ProtocolID.M2C_PvERebirth;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested object first and iResult last; UnpackMembers below reads in that same
            // order.
            packer.PackProtocolBase(cMyPvEData);
            packer.PackArray(cHeroDats);
            packer.Pack_int32(iResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>();
            cHeroDats = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // The text follows wire order too: brace-wrapped PVE_DATA, array text, then iResult in
            // hex.
            me += "{" + cMyPvEData.ToString() + "},";
            me += ArrayToString(cHeroDats) +",";
            me += (iResult).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Parsed in the same order as written by DefaultToString, stopping at the first field
            // that fails.
            if(!ParseProtocol(ref p, out this.cMyPvEData)) return false;
            if(!ParseArray(ref p, out this.cHeroDats)) return false;
            if(!ParseInt(ref p, ref this.iResult)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries two Int32 values, iArticleID then iCount, in that order on the wire and in the text.
    /// </summary>
    public class C2M_BuyPvEArticle : ProtocolBase 
    {
        public Int32 iArticleID;
        public Int32 iCount;
        public C2M_BuyPvEArticle():base(){ID = ProtocolID.C2M_BuyPvEArticle;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The article ID goes before the count; swapping these calls without swapping the
            // getters in UnpackMembers would exchange the two values on the receiving side.
            packer.Pack_int32(iArticleID);
            packer.Pack_int32(iCount);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            iArticleID = Unpacker.Get_int32();
            iCount = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // With empty base text, iArticleID 12 and iCount 3 produce "{},c,3,".
            me += (iArticleID).ToString("x")+",";
            me += (iCount).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Both values are read as hex text, matching the ToString("x") output above.
            if(!ParseInt(ref p, ref this.iArticleID)) return false;
            if(!ParseInt(ref p, ref this.iCount)) return false;
            return true;
        }
    }

    /// <summary>
    /// The response carries a nested PVE_DATA followed by an Int32 iResult.
    /// </summary>
    public class M2C_BuyPvEArticle : ProtocolBase 
    {
        public Int32 iResult;
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public M2C_BuyPvEArticle():base(){ID = ProtocolID.M2C_BuyPvEArticle;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested object first and the result code last; UnpackMembers reads them back in
            // this order.
            packer.PackProtocolBase(cMyPvEData);
            packer.Pack_int32(iResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // The nested text sits in its own brace block ahead of the hex result.
            me += "{" + cMyPvEData.ToString() + "},";
            me += (iResult).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // The nested object is parsed first because DefaultToString writes it first.
            if(!ParseProtocol(ref p, out this.cMyPvEData)) return false;
            if(!ParseInt(ref p, ref this.iResult)) return false;
            return true;
        }
    }

    /////////////////pve备战队伍更换////////////////////
    // GameClient -> MasterServer
    public class C2M_PvEChangeDef : ProtocolBase 
    {
        /// <summary>
        /// The only field is one byte, packed with Pack_byte and read with Get_byte, so only values
        /// 0 to 255 fit; in text, 10 appears as "a,".
        /// </summary>
        public byte bType;
        public C2M_PvEChangeDef():base(){ID = ProtocolID.C2M_PvEChangeDef;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The single byte follows any base members.
            packer.Pack_byte(bType);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            bType = Unpacker.Get_byte();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            me += (bType).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // The byte is parsed from the same hex text that DefaultToString writes.
            if(!ParseByte(ref p, ref this.bType)) return false;
            return true;
        }
    }

    // MasterServer -> AccountServer
    public class M2A_PvEChangeDef : ProtocolBase 
    {
        /// <summary>
        /// On the wire the order is login_id, iRankBase, iWave, iPrice, sDefName, then bType, even
        /// though bType is declared before sDefName.
        /// </summary>
        public Int64 login_id;
        public Int32 iRankBase;
        public Int32 iWave;
        public Int32 iPrice;
        public byte bType;
        public String sDefName = string.Empty;
        public M2A_PvEChangeDef():base(){ID = ProtocolID.M2A_PvEChangeDef;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The three Int32 values follow the int64 in declared order; only the string and the
            // byte trade places relative to the declarations.
            packer.Pack_int64(login_id);
            packer.Pack_int32(iRankBase);
            packer.Pack_int32(iWave);
            packer.Pack_int32(iPrice);
            // The string is written before the byte, matching the Get_string then Get_byte order
            // in UnpackMembers; keep the pair in step.
            packer.Pack_string(sDefName);
            packer.Pack_byte(bType);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            iRankBase = Unpacker.Get_int32();
            iWave = Unpacker.Get_int32();
            iPrice = Unpacker.Get_int32();
            sDefName = Unpacker.Get_string();
            bType = Unpacker.Get_byte();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // With empty base text, login_id 4096, iRankBase 1, iWave 2, iPrice 100, name "X" and
            // bType 1, the result is "{},1000,1,2,64,X,1,".
            me += (login_id).ToString("x")+",";
            me += (iRankBase).ToString("x")+",";
            me += (iWave).ToString("x")+",";
            me += (iPrice).ToString("x")+",";
            me += sDefName+",";
            me += (bType).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Parsed in the same order that DefaultToString writes, so the string comes before the
            // byte here too.
            if(!ParseLong(ref p, ref this.login_id)) return false;
            if(!ParseInt(ref p, ref this.iRankBase)) return false;
            if(!ParseInt(ref p, ref this.iWave)) return false;
            if(!ParseInt(ref p, ref this.iPrice)) return false;
            if(!ParseString(ref p, ref this.sDefName)) return false;
            if(!ParseByte(ref p, ref this.bType)) return false;
            return true;
        }
    }

    // AccountServer -> MasterServer
    public class A2M_PvEChangeDef : ProtocolBase 
    {
        /// <summary>
        /// The wire order differs from the declarations: login_id, defenderName, cDefenderHeros,
        /// ptsData, iBonus, bType, iResult, iPrice, iPoint. Both UnpackMembers and the text form
        /// follow this wire order.
        /// </summary>
        public Int64 login_id;
        public Int32 iBonus;
        public byte bType;
        public Int32 iResult;
        public Int32 iPrice;
        public Int32 iPoint;
        public string defenderName = string.Empty;
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
        /// <summary>
        /// A nested M2C_PointsData, packed with PackProtocolBase and read back with
        /// GetProtocolBase&lt;M2C_PointsData&gt;; it starts as a constructed object so an unset
        /// message still has one to write.
        /// </summary>
        public M2C_PointsData ptsData = new M2C_PointsData();
        public A2M_PvEChangeDef():base(){ID = ProtocolID.A2M_PvEChangeDef;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The id, name and hero array come first, then the nested points object, then the
            // numeric fields; the byte bType sits between the Int32 values iBonus and iResult.
            packer.Pack_int64(login_id);
            packer.Pack_string(defenderName);
            packer.PackArray(cDefenderHeros);
            packer.PackProtocolBase(ptsData);
            packer.Pack_int32(iBonus);
            packer.Pack_byte(bType);
            packer.Pack_int32(iResult);
            packer.Pack_int32(iPrice);
            packer.Pack_int32(iPoint);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            // Each read matches the type and position of its Pack call above; reading bType as an
            // Int32, for example, would shift iResult, iPrice and iPoint.
            login_id = Unpacker.Get_int64();
            defenderName = Unpacker.Get_string();
            cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            ptsData = Unpacker.GetProtocolBase<M2C_PointsData>();
            iBonus = Unpacker.Get_int32();
            bType = Unpacker.Get_byte();
            iResult = Unpacker.Get_int32();
            iPrice = Unpacker.Get_int32();
            iPoint = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // Numbers are in hex and the name is raw; the nested points data is brace-wrapped like
            // the other nested objects.
            me += (login_id).ToString("x")+",";
            me += defenderName+",";
            me += ArrayToString(cDefenderHeros) +",";
            me += "{" + ptsData.ToString() + "},";
            me += (iBonus).ToString("x")+",";
            me += (bType).ToString("x")+",";
            me += (iResult).ToString("x")+",";
            me += (iPrice).ToString("x")+",";
            me += (iPoint).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Follows the text order exactly; a failure at any field stops parsing there, and
            // earlier fields keep their parsed values.
            if(!ParseLong(ref p, ref this.login_id)) return false;
            if(!ParseString(ref p, ref this.defenderName)) return false;
            if(!ParseArray(ref p, out this.cDefenderHeros)) return false;
            if(!ParseProtocol(ref p, out this.ptsData)) return false;
            if(!ParseInt(ref p, ref this.iBonus)) return false;
            if(!ParseByte(ref p, ref this.bType)) return false;
            if(!ParseInt(ref p, ref this.iResult)) return false;
            if(!ParseInt(ref p, ref this.iPrice)) return false;
            if(!ParseInt(ref p, ref this.iPoint)) return false;
            return true;
        }
    }

    // MasterServer -> GameClient
    public class M2C_PvEChangeDef : ProtocolBase 
    {
        /// <summary>
        /// The response carries two nested objects, PVE_DATA then M2C_AccResData, followed by
        /// iResult.
        /// </summary>
        public Int32 iResult;
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public M2C_PvEChangeDef():base(){ID = ProtocolID.M2C_PvEChangeDef;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Both nested objects go before the result code; UnpackMembers reads them back in the
            // same order and with the same types.
            packer.PackProtocolBase(cMyPvEData);
            packer.PackProtocolBase(aAccResData);
            packer.Pack_int32(iResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>();
            // Replaces the field with the object returned by the unpacker.
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            me += "{" + cMyPvEData.ToString() + "},";
            // Each nested object gets its own brace block, so the text reads
            // "{base},{pve},{acc},result,".
            me += "{" + aAccResData.ToString() + "},";
            me += (iResult).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // The two nested objects are parsed in the order written, then the hex result.
            if(!ParseProtocol(ref p, out this.cMyPvEData)) return false;
            if(!ParseProtocol(ref p, out this.aAccResData)) return false;
            if(!ParseInt(ref p, ref this.iResult)) return false;
            return true;
        }
    }    

    // 获取PvP、PvE数据
    // GameClient -> MasterServer
    public class C2M_GetPvPAndPvEData : ProtocolBase 
    {
        /// <summary>
        /// The request has no fields of its own, so the ID and any base members are all it sends.
        /// </summary>
        public C2M_GetPvPAndPvEData():base(){ID = ProtocolID.C2M_GetPvPAndPvEData;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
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
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            // Only the base block is produced, for example "{}," when the base text is empty.
            string me = parent;
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Succeeds once the base block is handled; the rest of p is left for the caller.
            return true;
        }
    }

    // MasterServer -> AccountServer
    public class M2A_GetPvPAndPvEData : ProtocolBase 
    {
        /// <summary>
        /// The only field, packed as int64 and shown in hex, so 4096 becomes "1000,".
        /// </summary>
        public Int64 login_id;
        public M2A_GetPvPAndPvEData():base(){ID = ProtocolID.M2A_GetPvPAndPvEData;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The id follows any base members and is the last thing written.
            packer.Pack_int64(login_id);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            me += (login_id).ToString("x")+",";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Parsed with the Long helper, which matches the Int64 field.
            if(!ParseLong(ref p, ref this.login_id)) return false;
            return true;
        }
    }

    // AccountServer -> MasterServer
    public class A2M_GetPvPAndPvEData : ProtocolBase 
    {
        /// <summary>
        /// The only field is a nested PVP_BATTLE_DATA; it starts as a constructed object so packing
        /// an unset message has something to write.
        /// </summary>
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
        public A2M_GetPvPAndPvEData():base(){ID = ProtocolID.A2M_GetPvPAndPvEData;}
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {packer.PackU32((uint)ID);}
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested object is the whole body after the base members.
            packer.PackProtocolBase(playerPvPData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {		
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);		
            if(unpackID)
            {ID = (ProtocolID)unpacker.GetU32();}
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {	
            base.UnpackMembers(ref Unpacker);
            // Replaces the field with the object returned by GetProtocolBase rather than filling
            // the existing one.
            playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
        }
        
        public override string DefaultToString()
        {
            string parent = base.DefaultToString();
            if (parent != string.Empty) { parent = "{" + parent + "},"; }
            else { parent = "{},"; }
            string me = parent;
            // The nested text is wrapped in braces after the base block.
            me += "{" + playerPvPData.ToString() + "},";
            
            return me;
        }
        public override bool  DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if(p[0]=='{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int indexEnd = p.IndexOf("},");
                if (indexEnd >= 0)	{		p = p.Substring(indexEnd + 2); }
            }
            // Because of out, the field is assigned by ParseProtocol whether or not the parse
            // succeeds.
            if(!ParseProtocol(ref p, out this.playerPvPData)) return false;
            return true;
        }
    }	


#endregion
}
