/*
 * Defines the hit-wall messages, each derived from ProtocolBase, and each can turn its fields into
 * a binary buffer and back, or into comma-separated text and back. Every class sets its ProtocolID
 * in the constructor. DefaultPack can write that ID as a 32-bit prefix, then PackMembers writes
 * the base fields followed by the class's own fields; DefaultUnpack and UnpackMembers read the
 * same sequence back. In the text form, numbers are lowercase hex and the base section sits in a
 * leading "{...}," group. Fields carry no names or tags, so within each class pack, unpack,
 * ToString and parse must keep one field order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one schedule record after the base fields. The record is written inline with the
    /// false flag and read back with GetProtocolBase(false), so both sides must pass the same flag
    /// to stay aligned.
    /// </summary>
    public class A2M_RefreshHitWallSet : ProtocolBase
    {

        /// <summary>
        /// Starts as an empty schedule, so packing or ToString works before anything is assigned.
        /// UnpackMembers and DefaultParse put a new instance in its place instead of filling this
        /// one.
        /// </summary>
        public DB_HITWALL_SCHEDULE aHitWallSet = new DB_HITWALL_SCHEDULE();

        /// <summary>
        /// DefaultPack writes the ID set here when packID is true. DefaultUnpack with unpackID true
        /// replaces it with the value read from the buffer.
        /// </summary>
        public A2M_RefreshHitWallSet()
        {
            this.ID = ProtocolID.A2M_RefreshHitWallSet;
        }



        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The reader must pass the same choice as unpackID; otherwise the first four bytes are
            // taken as the ID or as base data by mistake.
            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            // Data holds only the bytes built in this call, and any earlier buffer is dropped.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        { 
            // Base fields are written first, and UnpackMembers also reads them first, so these two
            // steps cannot be swapped.
            base.PackMembers(ref packer);

            packer.PackProtocolBase(aHitWallSet, false);


        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            // UnpackedIndex records the unpacker's position after the last field. A caller can use
            // it to see how much of UnpackData this message read.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            aHitWallSet = Unpacker.GetProtocolBase<DB_HITWALL_SCHEDULE>(false);


        }

        /// <summary>
        /// Builds the base text as "{...}," or "{}," when the base gives nothing, then appends each
        /// own field with a trailing comma. A nested record gets its own braces: base "" and
        /// schedule text "s" give "{},{s},".
        /// </summary>
        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";

              
            msg += "{" + aHitWallSet.ToString() + "},";


            return msg;
        }

        /// <summary>
        /// Consumes p from the front and returns false as soon as a field fails. An empty string
        /// counts as success and leaves every field unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // A leading brace marks the base section. After the base parser takes its part,
            // everything up to and including the first "}," is cut off. If the base leaves
            // "},{s}," untouched, the cut is found at index 0 and p becomes "{s},".
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

           
            // Text without a leading brace goes straight to the field parsers, so the base section
            // is not read at all.
            if (!ParseProtocol<DB_HITWALL_SCHEDULE>(ref p, out aHitWallSet))
                return false;
              
            return true;
        }
    };


    /// <summary>
    /// Has no fields of its own. Its binary form is the optional ID plus the base fields, and its
    /// text form is only the base section.
    /// </summary>
    public class A2M_RefeshHitWallRanking : ProtocolBase
    {
        /// <summary>
        /// Only the ID tells this message apart from other empty-bodied ones.
        /// </summary>
        public A2M_RefeshHitWallRanking()
        {
            this.ID = ProtocolID.A2M_RefeshHitWallRanking;
        }




        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
 

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
 
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";

 

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

 
 

            // Whatever follows the base section stays in p for the caller.
            return true;
        }
    };



    /// <summary>
    /// Per-player record stored as a flat run of integers, two strings and two single bytes. It is
    /// embedded in M2C_GetHitWallData and M2C_BuyHitWallAP, so adding or reordering a field changes
    /// both of those layouts too.
    /// </summary>
    public class DB_HITWALL_DATA : ProtocolBase
    {
        public Int64 iAID;

        public Int64 lApTime;
        
        /// <summary>
        /// The strings start empty rather than null, so packing and ToString have a value before
        /// anything is assigned.
        /// </summary>
        public string pPlayerName = string.Empty;

        public string pSkillState = string.Empty;

        public Int32 iSkillPoint;

        public Int32 iTotalPoint;

        /// <summary>
        /// Both flags are single bytes in binary and in text, not booleans, so any value from 0 to
        /// 255 survives a round trip.
        /// </summary>
        public byte bEnterFlag;

        public byte bPlayOneFlag;

        public Int64 iHighestHarm;

        public Int64 iTotalHarm;

        /// <summary>
        /// The only unsigned field in the record. It uses the uint32 helpers in packing, unpacking
        /// and parsing.
        /// </summary>
        public UInt32 uGetRewardflag;

        public Int32 iGetRankflag;

        public DB_HITWALL_DATA()
        {
            this.ID = ProtocolID.DB_HITWALL_DATA;
        }



        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

  

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Wire order is two int64, two strings, two int32, two bytes, two int64, one uint32
            // and one int32. UnpackMembers, DefaultToString and DefaultParse follow the same
            // sequence.
            packer.Pack_int64(iAID);
            packer.Pack_int64(lApTime);
            packer.Pack_string(pPlayerName);
            packer.Pack_string(pSkillState);
            packer.Pack_int32(iSkillPoint);
            packer.Pack_int32(iTotalPoint);
 
            packer.Pack_byte(bEnterFlag);
            packer.Pack_byte(bPlayOneFlag);
            packer.Pack_int64(iHighestHarm);
            packer.Pack_int64(iTotalHarm);
            packer.Pack_uint32(uGetRewardflag);
            packer.Pack_int32(iGetRankflag);
 
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads back in exactly the order PackMembers wrote. A read of the wrong width here
            // would shift every later field.
            this.iAID = Unpacker.Get_int64();
            this.lApTime = Unpacker.Get_int64();
            this.pPlayerName = Unpacker.Get_string();
            this.pSkillState = Unpacker.Get_string();
            this.iSkillPoint = Unpacker.Get_int32();
            this.iTotalPoint = Unpacker.Get_int32();
 
            this.bEnterFlag = Unpacker.Get_byte();
            this.bPlayOneFlag = Unpacker.Get_byte();
            this.iHighestHarm = Unpacker.Get_int64();
            this.iTotalHarm = Unpacker.Get_int64();
            this.uGetRewardflag = Unpacker.Get_uint32();
            this.iGetRankflag = Unpacker.Get_int32();
 
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";
            // Numbers are written in lowercase hex with no prefix: an iAID of 255 becomes "ff,"
            // and an iSkillPoint of -1 becomes "ffffffff,". A text round trip therefore depends on
            // the Parse helpers reading this hex form.
            msg += this.iAID.ToString("x") + ",";
            msg += this.lApTime.ToString("x") + ",";
            // Names are inserted exactly as they are, with no quoting or escaping.
            msg += this.pPlayerName + ",";
            msg += this.pSkillState + ",";
            msg += this.iSkillPoint.ToString("x") + ",";
            msg += this.iTotalPoint.ToString("x") + ",";
 
            // Bytes are also hex, so a flag value of 10 appears as "a,".
            msg += this.bEnterFlag.ToString("x") + ",";
            msg += this.bPlayOneFlag.ToString("x") + ",";
            msg += this.iHighestHarm.ToString("x") + ",";
            msg += this.iTotalHarm.ToString("x") + ",";
            msg += this.uGetRewardflag.ToString("x") + ",";
            msg += this.iGetRankflag.ToString("x") + ",";
 

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

            // Each helper takes one value from the front of p. At the first failure the method
            // returns false, and fields already parsed keep their new values.
            if (!ParseLong(ref p, ref this.iAID))
                return false;
            if (!ParseLong(ref p, ref this.lApTime))
                return false;
            if (!ParseString(ref p, ref this.pPlayerName))
                return false;
            if (!ParseString(ref p, ref this.pSkillState))
                return false;
            if (!ParseInt(ref p, ref this.iSkillPoint))
                return false;
            if (!ParseInt(ref p, ref this.iTotalPoint))
                return false;
 
            if (!ParseByte(ref p, ref this.bEnterFlag))
                return false;
            if (!ParseByte(ref p, ref this.bPlayOneFlag))
                return false;
            if (!ParseLong(ref p, ref this.iHighestHarm))
                return false;
            if (!ParseLong(ref p, ref this.iTotalHarm))
                return false;
            if (!ParseUInt(ref p, ref this.uGetRewardflag))
                return false;
            if (!ParseInt(ref p, ref this.iGetRankflag))
                return false;
 

            return true;
        }
    };

    /// <summary>
    /// Request with no fields of its own. Its binary body is just the base fields after the
    /// optional ID.
    /// </summary>
    public class C2M_GetHitWallData : ProtocolBase
    {
        public C2M_GetHitWallData()
        {
            this.ID = ProtocolID.C2M_GetHitWallData;
        }




        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
 

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
 
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";

 

            return msg;
        }

        /// <summary>
        /// Accepts an empty string or a base section; nothing specific to this class is parsed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

 
 

            return true;
        }
    };

    /// <summary>
    /// Combines a player record, a schedule, a rank, a champion record, three scalars, a message
    /// string and a result byte into one reply.
    /// </summary>
    public class M2C_GetHitWallData : ProtocolBase
    {
        /// <summary>
        /// cResult is a plain byte, so these values (0 to 4) must be cast when it is set or
        /// compared.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = 0,
            ERROR = 1,
            NODATA = 2,
            CLEAR_TIME = 3,
            CLOSE = 4,
        };

        /// <summary>
        /// Nested objects start as new instances, so a default message can be packed. Unpacking and
        /// parsing replace them with new objects.
        /// </summary>
        public DB_HITWALL_DATA aHitWallData = new DB_HITWALL_DATA();

        public DB_HITWALL_SCHEDULE aHitWallScheduleData = new DB_HITWALL_SCHEDULE();

        public Int32 iMyRank;

        public RANKING_DATA cChampionData = new RANKING_DATA();

        public Int32 iActID;

        public string cChampionTalk = string.Empty;

        public Int32 iReward;

        public Int64 lEndTime;

        /// <summary>
        /// The result byte is packed last, after lEndTime. A reader therefore has to get through
        /// every nested record correctly before it can see the result code.
        /// </summary>
        public byte cResult;

        

        public M2C_GetHitWallData()
        {
            this.ID = ProtocolID.M2C_GetHitWallData;
        }



        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The three nested records use the false flag. The matching GetProtocolBase calls in
            // UnpackMembers also pass false, which keeps both sides reading the same bytes.
            packer.PackProtocolBase(aHitWallData, false);
            packer.PackProtocolBase(aHitWallScheduleData, false);
            packer.Pack_int32(iMyRank);
            packer.PackProtocolBase(cChampionData, false);
            packer.Pack_int32(iActID);
            // Wire order differs from declaration order: iReward is packed before cChampionTalk.
            // UnpackMembers, DefaultToString and DefaultParse follow this packed order, not the
            // declaration order.
            packer.Pack_int32(iReward);         
            packer.Pack_string(cChampionTalk);

            packer.Pack_int64(lEndTime);
            packer.Pack_byte(cResult);
           

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
             
            // Each nested read consumes its own record before the next scalar, so the unpacker's
            // position moves past the whole player record first.
            this.aHitWallData = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            this.aHitWallScheduleData = Unpacker.GetProtocolBase<DB_HITWALL_SCHEDULE>(false);
            this.iMyRank = Unpacker.Get_int32();
            this.cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);
            this.iActID = Unpacker.Get_int32();
            this.iReward = Unpacker.Get_int32();
            this.cChampionTalk = Unpacker.Get_string();
            this.lEndTime = Unpacker.Get_int64();
            this.cResult = Unpacker.Get_byte();
         
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";
            // Nested records appear as "{...}," and scalars follow as bare hex; for example, an
            // iMyRank of 16 gives "10,".
            msg += "{" + aHitWallData.ToString() + "},";
            msg += "{" + aHitWallScheduleData.ToString() + "},";
            msg += iMyRank.ToString("x") + ",";
            msg += "{" + cChampionData.ToString() + "},";
            msg += iActID.ToString("x") + ",";
            msg += iReward.ToString("x") + ",";
            msg += cChampionTalk + ",";
            msg += lEndTime.ToString("x") + ",";
            msg += cResult.ToString("x") + ",";

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }
 
            // The field is passed by out, so ParseProtocol must assign it on every return. The
            // instance held before the call is therefore replaced even when parsing fails.
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out this.aHitWallData))
                return false;
            if (!ParseProtocol<DB_HITWALL_SCHEDULE>(ref p, out this.aHitWallScheduleData))
                return false;
            if (!ParseInt(ref p, ref this.iMyRank))
                return false;
            if (!ParseProtocol<RANKING_DATA>(ref p, out this.cChampionData))
                return false;
            if (!ParseInt(ref p, ref this.iActID))
                return false;
            if (!ParseInt(ref p, ref this.iReward))
                return false;
            if (!ParseString(ref p, ref this.cChampionTalk))
                return false;
            if (!ParseLong(ref p, ref this.lEndTime))
                return false;
            // cResult is parsed last, matching its place at the end of the binary layout.
            if (!ParseByte(ref p, ref this.cResult))
                return false;
           
           



            return true;
        }
    };

    /// <summary>
    /// Small query that packs an int64 login_id followed by two yes/no switches written as
    /// booleans.
    /// </summary>
    public class M2A_GetHitWallData : ProtocolBase
    {
        public Int64 login_id;

        /// <summary>
        /// Both switches default to false, so a newly built message asks for neither part unless
        /// the caller sets them.
        /// </summary>
        public bool bGetChampion = false;

        public bool bGetMyRank = false;
 

        public M2A_GetHitWallData()
        {
            this.ID = ProtocolID.M2A_GetHitWallData;
        }


        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

  

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_boolean(bGetChampion);
            packer.Pack_boolean(bGetMyRank);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Booleans are read with Get_boolean, matching the Pack_boolean calls, so the binary
            // width of each switch stays the same on both sides.
            this.login_id = Unpacker.Get_int64();
            this.bGetChampion = Unpacker.Get_boolean();
            this.bGetMyRank = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";
            msg += this.login_id.ToString("x") + ",";
            // Booleans are written as "1" or "0" rather than True/False; ParseBool must accept
            // these digits for the text form to read back.
            msg += (this.bGetChampion ? "1" : "0") + ",";
            msg += (this.bGetMyRank ? "1" : "0") + ",";
 

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseBool(ref p, ref this.bGetChampion))
                return false;
            if (!ParseBool(ref p, ref this.bGetMyRank))
                return false;

            return true;
        }
    };

    /// <summary>
    /// Carries a login_id with a rank, a champion record and a champion message. iMyRank,
    /// cChampionData and cChampionTalk have the same names and types as fields in
    /// M2C_GetHitWallData, but the two layouts differ.
    /// </summary>
    public class A2M_GetHitWallData : ProtocolBase
    {
        public Int64 login_id;

        public Int32 iMyRank;

        /// <summary>
        /// Starts as a new record so packing works before assignment; UnpackMembers and
        /// DefaultParse replace it.
        /// </summary>
        public RANKING_DATA cChampionData = new RANKING_DATA();


        public string cChampionTalk = string.Empty;

        public A2M_GetHitWallData()
        {
            this.ID = ProtocolID.A2M_GetHitWallData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Order is int64, int32, nested record, string. DefaultToString uses the same order
            // and puts the nested record in braces.
            packer.Pack_int64(login_id);
            packer.Pack_int32(iMyRank);
            packer.PackProtocolBase(cChampionData, false);
            packer.Pack_string(cChampionTalk);

            
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.iMyRank = Unpacker.Get_int32();
            this.cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);
            this.cChampionTalk = Unpacker.Get_string();
              
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";
            msg += this.login_id.ToString("x") + ",";
            msg += this.iMyRank.ToString("x") + ",";
            msg += "{" + this.cChampionData.ToString() + "},";
            msg += this.cChampionTalk + ",";
            

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseInt(ref p, ref this.iMyRank))
                return false;
            // The champion record must be a complete bracketed group, or parsing stops here and
            // cChampionTalk stays unchanged.
            if (!ParseProtocol<RANKING_DATA>(ref p, out this.cChampionData))
                return false;
            if (!ParseString(ref p, ref this.cChampionTalk))
                return false;
 

            return true;
        }
    };


    /// <summary>
    /// Request with no fields of its own. It also declares the byte-backed RESULT_TYPE enum.
    /// </summary>
    public class C2M_BuyHitWallAP : ProtocolBase
    {
        public C2M_BuyHitWallAP()
        {
            this.ID = ProtocolID.C2M_BuyHitWallAP;
        }


        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }



        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";



            return msg;
        }

        /// <summary>
        /// Like the other empty-bodied requests, only the optional base section is consumed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }




            return true;
        }


        /// <summary>
        /// Backed by byte, so a value fits a byte field such as bResult after a cast. The members
        /// are numbered 0 to 4 in declaration order.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS,  //	成功
            DATA_ERROR,  //	数据错误
            ACTIVITY_CLOSE,  //	活动已关闭
            FULL_AP,  //AP没消耗完
            NO_POINT, //没有购买点数
        }
    };

    /// <summary>
    /// Carries an item list, a points record, the updated hit-wall record and a result byte.
    /// bResult is declared first but packed last.
    /// </summary>
    public class M2C_BuyHitWallAP : ProtocolBase
    {
        public byte bResult;

        /// <summary>
        /// Starts as an empty array, not null, so PackArray and ArrayToString have an array before
        /// any assignment. UnpackMembers replaces it with however many items the buffer holds.
        /// </summary>
        public DB_ITEM_DATA[] aAllItems = { };

        public M2C_PointsData cPointsData = new M2C_PointsData();

        /// <summary>
        /// Reuses the same DB_HITWALL_DATA layout as M2C_GetHitWallData, so any change to that
        /// record shifts this message as well.
        /// </summary>
        public DB_HITWALL_DATA cHitWallData = new DB_HITWALL_DATA();

        public M2C_BuyHitWallAP()
        {
            this.ID = ProtocolID.M2C_BuyHitWallAP;
        }



        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The array goes first and has a variable length, so the nested records and bResult
            // can only be found after it has been read in full.
            packer.PackArray(aAllItems);
            packer.PackProtocolBase(cPointsData, false);
            packer.PackProtocolBase(cHitWallData, false);
            packer.Pack_byte(bResult);
           

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Items are read as a ProtocolBase array of DB_ITEM_DATA; this must match the element
            // type written by PackArray.
            this.aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            this.cPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            this.cHitWallData = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            this.bResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";

            // ArrayToString produces the item list's text, and ParseArray in DefaultParse must
            // read that same form back.
            msg += ArrayToString(aAllItems) + ",";
            msg += "{" + cPointsData.ToString() + "},";
            msg += "{" + cHitWallData.ToString() + "},";
            msg += bResult.ToString("x") + ",";

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

            // ParseArray is given the element type explicitly. Like ParseProtocol, it assigns
            // through out, so aAllItems is replaced whatever the outcome.
            if (!ParseArray<DB_ITEM_DATA>(ref p, out this.aAllItems))
                return false;

            if (!ParseProtocol<M2C_PointsData>(ref p, out this.cPointsData))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out this.cHitWallData))
                return false;
            if (!ParseByte(ref p, ref this.bResult))
                return false;
           

            return true;
        }
    };

    /// <summary>
    /// Sends hero IDs as a single int64 array after the base fields.
    /// </summary>
    public class C2M_HitWallCreateBattle : ProtocolBase
    {
        /// <summary>
        /// Defaults to four zero IDs, but nothing here fixes the length: UnpackMembers and
        /// DefaultParse replace the array with however many entries arrive.
        /// </summary>
        public Int64[] lHeroIDs = new Int64[4];

        public C2M_HitWallCreateBattle()
        {
            this.ID = ProtocolID.C2M_HitWallCreateBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(lHeroIDs);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The incoming count sets the new array's length; the original four-slot array is
            // discarded.
            lHeroIDs = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";

            msg += ArrayToString(lHeroIDs) + ",";

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }

            // No type argument is given, so the call is resolved from the Int64[] type of
            // lHeroIDs.
            if (!ParseArray(ref p, out lHeroIDs))
                return false;

            return true;
        }
    };

    /// <summary>
    /// Returns the created battle record followed by a result code. The record is packed before
    /// cResult even though cResult is declared first.
    /// </summary>
    public class M2C_HitWallCreateBattle : ProtocolBase
    {
        /// <summary>
        /// cResult holds codes 0 to 6 as a byte, so converting to or from this enum needs a cast.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = 0,
            HEROERROR = 1, //英雄数据错误
            MAPERROR = 2,  //地图错误
            NOOPEN = 3,  //活动未开启
            NOAP = 4,    //AP不足
            BOSSDIE = 5,   //BOSS已死亡
            BOSSCLOSE = 6, //Boss 关闭
        };

        public byte cResult;

        /// <summary>
        /// PackMembers always writes this record, even when cResult reports a failure, so the
        /// default empty HITWALL_CREATE_BATTLE is sent unless the caller assigns another.
        /// </summary>
        public HITWALL_CREATE_BATTLE pBattle = new HITWALL_CREATE_BATTLE();

        public M2C_HitWallCreateBattle()
        {
            this.ID = ProtocolID.M2C_HitWallCreateBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

 

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.PackProtocolBase(pBattle, false);
            packer.Pack_byte(cResult);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Reading pBattle first mirrors PackMembers; cResult can only be read once the battle
            // record has been fully consumed.
            this.pBattle = Unpacker.GetProtocolBase<HITWALL_CREATE_BATTLE>(false);
            this.cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string msg = base.DefaultToString();
            if (msg != String.Empty)
                msg = "{" + msg + "},";
            else
                msg = "{},";


            msg += "{" + pBattle.ToString() + "},";
            msg += cResult.ToString("x") + ",";

            return msg;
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

                int cutIndex = p.IndexOf("},");
                if (cutIndex >= 0)
                    p = p.Substring(cutIndex + 2);
            }



            // The bracketed battle record is parsed first, then cResult as a hex byte, matching
            // the output order of DefaultToString.
            if (!ParseProtocol<HITWALL_CREATE_BATTLE>(ref p, out this.pBattle))
                return false;

            if (!ParseByte(ref p, ref this.cResult))
                return false;


            return true;
        }
    };
}
