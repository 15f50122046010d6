/*
 * Holds one gift box record and converts it between three forms. DefaultPack and PackMembers build
 * a binary buffer, and DefaultUnpack and UnpackMembers read it back. DefaultToString writes a
 * comma-separated text form, and DefaultParse reads that text. All four paths handle the base
 * members first and then the same twelve fields in one fixed order, so the packing and unpacking
 * sides, and the printing and parsing sides, must change together. CreateNewGift builds a filled
 * record and stamps its creation time from the clock.
 */
using System;
using UnityEngine;
using Ionic.Zlib;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
        //彩蛋类型
    public class DB_GIFTBOX_DATA : ProtocolBase 
    {
       public long lID;
       public long lAID;
       /// <summary>
       /// CreateNewGift sets this from DateTime.Now.Ticks, which counts 100-nanosecond ticks of
       /// local time, not UTC.
       /// </summary>
       public long lCTime;
       public uint uPicID;
       public string pContent = string.Empty;
       public int iFreepoints;
       public int iMoney;
       public int iLink;
       public int iCharm;
       public uint uHeroID;
       /// <summary>
       /// Defaults to 1, not 0, so a record built with the parameterless constructor and never
       /// filled still packs and prints level 1.
       /// </summary>
       public int iHeroLv = 1;
       /// <summary>
       /// The list holds its own commas. DefaultToString passes it through EscapeString, because
       /// unescaped commas would be read as extra field separators on parse.
       /// </summary>
       public string uItemIDs = string.Empty;// IDs 1,2,2,1

        public DB_GIFTBOX_DATA()
           : base()
        {
            // Every message type sets its ProtocolID here. DefaultPack writes this ID as a leading
            // uint32 only when packID is true.
            ID = ProtocolID.DB_GIFTBOX_DATA;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            // With packID false the buffer starts directly at the base members. The reader must
            // then call DefaultUnpack with unpackID false to stay aligned.
            if(packID)
                packer.PackU32((uint)ID);
		    
            PackMembers(ref packer);
        
            Data = packer.GetBuffer();
        }

	    public override void PackMembers(ref BinaryPacker packer)
	    {
            // The binary form has no names or separators. UnpackMembers must read this exact
            // sequence with the same widths (int64 ×3, uint32, string, int32 ×4, uint32, int32,
            // string).
            base.PackMembers(ref packer);
            
            packer.Pack_int64(lID);	    
            packer.Pack_int64(lAID);
            packer.Pack_int64(lCTime);
            packer.Pack_uint32(uPicID);   
            packer.Pack_string(pContent);   
            packer.Pack_int32(iFreepoints);// Attributes
            packer.Pack_int32(iMoney);// Material
            packer.Pack_int32(iLink);// ProsociaBehavior, Link
            packer.Pack_int32(iCharm);// Consume, Charm
            packer.Pack_uint32(uHeroID);// Treasure, CharID
            packer.Pack_int32(iHeroLv);// Treasure, CharLv
            packer.Pack_string(uItemIDs);// Experience, TrofID
        
	    }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
        
            if(unpackID)
                ID = (ProtocolID)unpacker.GetU32();
        
            UnpackMembers(ref unpacker);
		    // Stores the unpacker's position after the last member was read, which is where this
		    // record's bytes end in UnpackData.
		    UnpackedIndex = unpacker.Index;
	    }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lID = Unpacker.Get_int64();	     
            lAID = Unpacker.Get_int64();
            lCTime = Unpacker.Get_int64();
            uPicID = Unpacker.Get_uint32();      
            pContent = Unpacker.Get_string();      
            iFreepoints = Unpacker.Get_int32();// Attributes 
            iMoney = Unpacker.Get_int32();// Material 
            iLink = Unpacker.Get_int32();// ProsociaBehavior, Link 
            iCharm = Unpacker.Get_int32();// Consume, Charm 
            uHeroID = Unpacker.Get_uint32();// Treasure, CharID 
            iHeroLv = Unpacker.Get_int32();// Treasure, CharLv 
            uItemIDs = Unpacker.Get_string();// Experience, TrofID 
                        	
        }


        public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
            // The base text is always wrapped in braces, even when it is empty, so output starts
            // with "{}," or "{...},". DefaultParse uses that leading brace to find the base part.
            if (p != string.Empty)
			    p = "{" + p + "}"+","; 
            else 
                p = "{}" + ",";

            // Numbers are written as lowercase hex with no prefix. For example, 255 gives "ff",
            // and a negative long prints as two's complement, so -1 gives sixteen f characters.
            p += lID.ToString("x") + ",";
            p += lAID.ToString("x") + ",";
            p += lCTime.ToString("x") + ",";
            p += uPicID.ToString("x") + ",";
            // Free text is written without hexadecimal encoding, unlike the numeric fields around
            // it, with its "%" and "," escaped (EscapeString).
            p += ProtocolBase.EscapeString(pContent) + ",";
            p += iFreepoints.ToString("x") + ",";// Attributes
            p += iMoney.ToString("x") + ",";// Material
            p += iLink.ToString("x") + ",";// ProsociaBehavior, Link
            p += iCharm.ToString("x") + ",";// Consume, Charm
            p += uHeroID.ToString("x") + ",";// Treasure, CharID
            p += iHeroLv.ToString("x") + ",";// Treasure, CharLv
            p += ProtocolBase.EscapeString(uItemIDs) + ",";// Experience, TrofID

		    return p;
	    }

	    public override bool DefaultParse(ref string p)
	    {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				
				// Jumps past the first "}," left after the base parse. For "{},5,..." the brace is
				// stripped to "},5,..."; if the base parse leaves that untouched, the index is 0
				// and parsing continues at "5,...".
				int closeBraceIndex = p.IndexOf("},");
				if (closeBraceIndex >= 0)
					p = p.Substring(closeBraceIndex + 2);
			}// in '}' out empty 
            // Fields are consumed in writing order. The first failure returns false, and the
            // fields after it keep their previous values.
            if (!ProtocolBase.ParseLong(ref p, ref lID))
                return false;        
            if (!ProtocolBase.ParseLong(ref p, ref lAID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lCTime))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uPicID))
                return false;        
            // pContent and uItemIDs are the only string fields here. They are parsed with
            // ParseEscapedString in the same positions they were written.
            if (!ProtocolBase.ParseEscapedString(ref p, ref pContent))
                return false;        
            if (!ProtocolBase.ParseInt(ref p, ref iFreepoints))// Attributes
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iMoney))// Material
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iLink))// ProsociaBehavior, Link
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iCharm))// Consume, Charm
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uHeroID))// Treasure, CharID
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iHeroLv))// Treasure, CharLv
                return false;
            if (!ProtocolBase.ParseEscapedString(ref p, ref uItemIDs))// Experience, TrofID
                return false;
		        
		    return true;
	    }
        public static DB_GIFTBOX_DATA CreateNewGift(long id, long aid, uint picID, string comtent, int freepoints, int money, int link, int charm, uint heroID, int heroLv, string itemID)
        {
            DB_GIFTBOX_DATA gift = new DB_GIFTBOX_DATA();
            gift.lID = id;
            gift.lAID = aid;
            // The creation time is not a parameter; it is read from the clock at call time. No
            // argument is checked, so a null comtent or itemID is stored as given.
            gift.lCTime = DateTime.Now.Ticks;
            gift.uPicID = picID;
            gift.pContent = comtent;
            gift.iFreepoints = freepoints;
            gift.iMoney = money;
            gift.iLink = link;
            gift.iCharm = charm;
            gift.uHeroID = heroID;
            gift.iHeroLv = heroLv;
            gift.uItemIDs = itemID;
            return gift;
        }
    }
}
