/*
 * Defines the message and record types exchanged with the game server. Each one derives from
 * ProtocolBase, stamps its own ProtocolID in the constructor, and implements two matching
 * encodings. The binary path goes DefaultPack, then PackMembers, then the Data buffer, and back
 * through DefaultUnpack, UnpackMembers and UnpackedIndex. The text path goes DefaultToString and
 * back through DefaultParse. In every class the four member-level methods visit the base part
 * first and then the class's own fields in one fixed order, so any field change must be made in
 * all four together. Several messages embed other ProtocolBase records or arrays of them, and
 * those records encode themselves the same way.
 */
using System;

namespace TELRELIN
{
	namespace Network
	{
		namespace Protocols
		{
			namespace GameClient
			{
				namespace GameServer
				{
					//C2M
                    public class C2M_BossFightSendFriendHelp : ProtocolBase
                    {
                        /// <summary>
                        /// Fixes the message ID at construction, so DefaultPack can write it
                        /// without the caller setting anything. The only payload is an array of
                        /// friend records.
                        /// </summary>
                        public C2M_BossFightSendFriendHelp()
                        {
                            this.ID = ProtocolID.C2M_BossFightSendFriendHelp;
                        }

                        /// <summary>
                        /// Builds the whole binary form into a new BinaryPacker and stores the
                        /// result in Data. The shared field encoding lives in PackMembers, so a
                        /// message nested inside another can be written without its own ID header
                        /// by calling PackMembers directly.
                        /// </summary>
                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            // The ID is written first only when asked. The reader must pass the
                            // same choice as unpackID to DefaultUnpack, or every later field is
                            // read from the wrong offset.
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            // PackMembers is virtual, so a subclass override is used here even
                            // though DefaultPack itself is not redefined.
                            this.PackMembers(ref packer);

                            // Data is replaced, not appended to, so calling DefaultPack twice
                            // leaves only the latest encoding.
                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The array goes after the base members, matching the read order in
                            // UnpackMembers; the encoding of its length and elements belongs to
                            // BinaryPacker.PackArray.
                            packer.PackArray(this.FriendData);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            // A new reader is built over the given bytes on every call, so nothing
                            // from an earlier unpack carries over into this one.
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            // When unpackID is true, the leading 32-bit value is cast straight to
                            // ProtocolID and overwrites the ID set by the constructor, so a buffer
                            // for a different message leaves that other ID in place.
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            // The virtual call lets the most derived UnpackMembers run, which
                            // first reads the base part and then this class's fields, mirroring
                            // PackMembers.
                            this.UnpackMembers(ref Unpacker);
                            // After the last field, the reader's position is kept in
                            // UnpackedIndex, so callers can see how far into UnpackData this
                            // message reached.
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // Replaces the default empty array with a new one read from the
                            // stream, so any array the caller held before is not filled in place.
                            this.FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
                        }

                        public override string DefaultToString()
                        {
                            // The text form starts with the base part in braces. An empty base
                            // string still gives "{}," so DefaultParse always finds a brace group
                            // at the front of its own output.
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // The array text is made by ProtocolBase.ArrayToString, and a comma
                            // follows it, like every other field separator in these strings.
                            result += ProtocolBase.ArrayToString(this.FriendData) + ",";

                            return result;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            // An empty string counts as success and leaves every field as it was,
                            // so parsing "" gives the constructor defaults.
                            if (p == string.Empty)
                                return true;

                            // The base section is optional on input. Without a leading '{' the
                            // fields are parsed from the very start of p.
                            if (p[0] == '{')
                            {
                                p = p.Substring(1);
                                if (!base.DefaultParse(ref p))
                                    return false;
                                // After the base parser has run, everything up to and including
                                // the first "}," is dropped. For "{},..." where the base leaves p
                                // as "},...", idx is 0 and p continues just past the comma.
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // Because FriendData is passed as out, the language requires the
                            // helper to assign it, so the old array is replaced even when the
                            // helper reports failure.
                            if (!ProtocolBase.ParseArray<CLIENT_FRIEND_DATA>(ref p, out this.FriendData))
                                return false;
                            return true;
                        }

                        /// <summary>
                        /// Starts as a zero-length array, not null, so packing or printing a
                        /// message whose array was never set still has something to pass to
                        /// PackArray and ArrayToString.
                        /// </summary>
                        public CLIENT_FRIEND_DATA[] FriendData = new CLIENT_FRIEND_DATA[0];
                    }					//M2A
                    /// <summary>
                    /// Has no fields of its own. Its binary and text forms hold only the optional
                    /// ID and whatever ProtocolBase writes, so the message type alone carries the
                    /// meaning.
                    /// </summary>
                    public class M2A_BossFightSendFriendHelp : ProtocolBase
                    {
                        public M2A_BossFightSendFriendHelp()
                        {
                            this.ID = ProtocolID.M2A_BossFightSendFriendHelp;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            // Only the base members are written, so with packID false the packed
                            // Data is just the base encoding.
                            base.PackMembers(ref packer);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            // Mirrors PackMembers: with no fields of its own, the reader stops
                            // right after the base part.
                            base.UnpackMembers(ref Unpacker);
                        }

                        public override string DefaultToString()
                        {
                            // With no fields added after it, the whole text of this message is the
                            // brace-wrapped base part, for example "{}," when the base gives an
                            // empty string.
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            return result;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            // Parsing ends once the base section is skipped, and any text after
                            // the first "}," is left unread in p.
                            if (p == string.Empty)
                                return true;

                            if (p[0] == '{')
                            {
                                p = p.Substring(1);
                                if (!base.DefaultParse(ref p))
                                    return false;
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            return true;
                        }

                    }					//A2M
                    /// <summary>
                    /// Another message with no payload of its own. All four encoding methods reduce
                    /// to the base part, as in the class above, but it keeps its own ProtocolID.
                    /// </summary>
                    public class A2M_BossFightSendFriendHelp : ProtocolBase
                    {
                        public A2M_BossFightSendFriendHelp()
                        {
                            this.ID = ProtocolID.A2M_BossFightSendFriendHelp;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            return true;
                        }

                    }					//M2C
                    public class M2C_BossFightSendFriendHelp : ProtocolBase
                    {// Type define

                        /// <summary>
                        /// RESULT has no explicit underlying type, so it is int-sized. cResult
                        /// stores it as a byte, and code comparing the two must cast. SUCCESS is 0
                        /// and ERROR is 1.
                        /// </summary>
                        public enum RESULT
                        {
                            SUCCESS,
                            ERROR,
                        }
                        /// <summary>
                        /// The reply carries a result byte and a boss record.
                        /// </summary>
                        public M2C_BossFightSendFriendHelp()
                        {
                            this.ID = ProtocolID.M2C_BossFightSendFriendHelp;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The result byte goes first and the embedded record second;
                            // UnpackMembers, DefaultToString and DefaultParse all follow this same
                            // order.
                            packer.Pack_byte(this.cResult);
                            // The false argument is passed to both PackProtocolBase and
                            // GetProtocolBase, so the nested record is written and read in the
                            // same form.
                            packer.PackProtocolBase(this.bossdata, false);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.cResult = Unpacker.Get_byte();
                            // The record read from the stream replaces the default instance set in
                            // the field initializer.
                            this.bossdata = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // Bytes print as lowercase hex without padding, so a cResult of 1
                            // (ERROR) prints as "1,".
                            result += this.cResult.ToString("x") + ",";
                            // The nested record's ToString text is wrapped in its own braces and
                            // followed by a comma, giving the group that ParseProtocol reads back
                            // in DefaultParse.
                            result += "{" + this.bossdata.ToString() + "},";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // Fields are parsed in the order DefaultToString wrote them. A failure
                            // on any one returns false at once, and later fields keep their
                            // previous values.
                            if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
                                return false;

                            // As an out argument, bossdata is always reassigned by ParseProtocol
                            // on a normal return, whether or not it succeeds.
                            if (!ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out this.bossdata))
                               return false;
                            return true;
                        }

                        /// <summary>
                        /// A reply that was never filled has cResult 0, which is RESULT.SUCCESS.
                        /// </summary>
                        public byte cResult;
                        /// <summary>
                        /// Starts as a fresh record, not null, so DefaultPack and DefaultToString
                        /// can be called on a reply that was never unpacked.
                        /// </summary>
                        public DB_BOSSFIGHT_DATA bossdata = new DB_BOSSFIGHT_DATA();
                    }
					//C2M
                    public class C2M_GetBossFightGuildRankReward : ProtocolBase
                    {
                        /// <summary>
                        /// An empty request: beyond the base part, only its ProtocolID is sent.
                        /// </summary>
                        public C2M_GetBossFightGuildRankReward()
                        {
                            this.ID = ProtocolID.C2M_GetBossFightGuildRankReward;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            return true;
                        }

                    }
					//M2C
                    public class M2C_GetBossFightGuildRankReward : ProtocolBase
                    {// Type define

                        /// <summary>
                        /// Unlike RESULT above, this enum is byte-backed, so bResult converts to
                        /// and from it with a plain cast. The implicit values run from SUCCESS = 0
                        /// up to NOGIFT = 4.
                        /// </summary>
                        public enum RESULT_TYPE : byte
                        {
                            SUCCESS,
                            NO_GET_TIME,
                            DATA_ERROR,
                            ISGET,
                            NOGIFT,
                        }
                        /// <summary>
                        /// The reply carries a result byte, a boss record, an item array and one
                        /// item ID.
                        /// </summary>
                        public M2C_GetBossFightGuildRankReward()
                        {
                            this.ID = ProtocolID.M2C_GetBossFightGuildRankReward;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Wire order is result, boss record, item array, then guilditemID.
                            // This differs from the order the fields are declared in, and only the
                            // order here and in the three matching methods counts.
                            packer.Pack_byte(this.bResult);
                            packer.PackProtocolBase(this.aBossData, false);
                            packer.PackArray(this.aAllItems);
                            packer.Pack_uint32(this.guilditemID);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.bResult = Unpacker.Get_byte();
                            this.aBossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
                            this.aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
                            // guilditemID is read last, after the variable-length item array, so
                            // it can only be found once the whole array has been read.
                            this.guilditemID = Unpacker.Get_uint32();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // Each value is printed in wire order. With bResult 3 and guilditemID
                            // 4096, the text reads "{...},3,{<boss>},<items>,1000," where 1000 is
                            // the hex for 4096.
                            result += this.bResult.ToString("x") + ",";
                            result += "{" + this.aBossData.ToString() + "},";
                            result += ProtocolBase.ArrayToString(this.aAllItems) + ",";
                            // A uint never has a sign, so its hex text is at most eight digits.
                            result += this.guilditemID.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // Each parse step consumes its own part of p, so the steps must stay
                            // in this order, matching DefaultToString.
                            if (!ProtocolBase.ParseByte(ref p, ref this.bResult))
                                return false;

                            if (!ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out this.aBossData))
                               return false;
                            // The item array is rebuilt through ParseArray and assigned via out,
                            // like the boss record just above.
                            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.aAllItems))
                                return false;

                            // guilditemID is parsed last, in the same place it takes in the binary
                            // form.
                            if (!ProtocolBase.ParseUInt(ref p, ref this.guilditemID))
                                return false;

                            return true;
                        }

                        /// <summary>
                        /// A zero bResult on a reply that was never filled reads as
                        /// RESULT_TYPE.SUCCESS.
                        /// </summary>
                        public byte bResult;
                        public uint guilditemID;
                        /// <summary>
                        /// aBossData and aAllItems start as an empty record and a zero-length
                        /// array, so an unfilled reply can still be packed or printed.
                        /// </summary>
                        public DB_BOSSFIGHT_DATA aBossData = new DB_BOSSFIGHT_DATA();
                        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
                    }					//C2M
                    /// <summary>
                    /// The request names a hero by its 64-bit UID and carries an int cost. The
                    /// result codes for this operation are declared here in RankUpType.
                    /// </summary>
                    public class C2M_BlessRankUp : ProtocolBase
                    {
                        /// <summary>
                        /// Byte-backed with explicit values 0 to 4, so a result byte maps to a
                        /// member by a direct cast, and 0 is Success.
                        /// </summary>
                        public enum RankUpType : byte
                        {
                            Success				= 0,					// 返回状态:升级成功
                            F_NOT_ENOUGH_MONEY	= 1,					// 返回状态:接引失败，原因是金钱不足
                            F_NOT_ENOUGH_ITEMS	= 2,					// 返回状态:接引失败，原因是道具不足
                            F_NO_HERO			= 3,					// 返回状态:接引失败，原因是无此卡牌
                            F_CANT_RANKUP		= 4,					// 返回状态:接引失败，原因是无法进阶
                        }
                        /// <summary>
                        /// A compile-time constant of 1000 held on the class. Nothing in this class
                        /// reads it, and nCostMoney is a separate field that the caller sets.
                        /// </summary>
                        public const int COST_MONEY = 1000;
                        public C2M_BlessRankUp()
                        {
                            this.ID = ProtocolID.C2M_BlessRankUp;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The long UID is written before the int cost. Both UnpackMembers and
                            // DefaultParse read them back in that order.
                            packer.Pack_int64(this.lRankUpHeroUID);
                            packer.Pack_int32(this.nCostMoney);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.lRankUpHeroUID = Unpacker.Get_int64();
                            this.nCostMoney = Unpacker.Get_int32();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // With UID 255 and cost 1000, the text form is "{},ff,3e8," when the
                            // base gives an empty string. A negative value prints as its
                            // two's-complement hex, so -1 as a long becomes sixteen f digits.
                            result += this.lRankUpHeroUID.ToString("x") + ",";
                            result += this.nCostMoney.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // The long is parsed with ParseLong and the int with ParseInt,
                            // matching the widths the fields are packed with.
                            if (!ProtocolBase.ParseLong(ref p, ref this.lRankUpHeroUID))
                                return false;

                            if (!ProtocolBase.ParseInt(ref p, ref this.nCostMoney))
                               return false;
                            return true;
                        }

                        /// <summary>
                        /// Both fields default to 0 until the caller sets them or one of the unpack
                        /// or parse methods fills them.
                        /// </summary>
                        public long lRankUpHeroUID;
                        public int nCostMoney;
                    }
					//M2C
                    public class M2C_BlessRankUp : ProtocolBase
                    {
                        /// <summary>
                        /// The reply bundles the updated hero record, a type byte, an account
                        /// resource record and an item record.
                        /// </summary>
                        public M2C_BlessRankUp()
                        {
                            this.ID = ProtocolID.M2C_BlessRankUp;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // A single byte sits between nested records: hero record, cType,
                            // resource record, then item record. Each nested record is packed with
                            // the same false flag that GetProtocolBase uses on the read side.
                            packer.PackProtocolBase(this.HeroDBdata, false);
                            packer.Pack_byte(this.cType);
                            packer.PackProtocolBase(this.accResData, false);
                            packer.PackProtocolBase(this.itemData, false);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // Each nested record is read as a new object that replaces the default
                            // from its field initializer. The order matches PackMembers exactly.
                            this.HeroDBdata = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
                            this.cType = Unpacker.Get_byte();
                            this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
                            this.itemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // Each nested record's text is wrapped in braces, and the lone cType
                            // byte appears between them in hex, so the parser can tell the groups
                            // apart by position.
                            result += "{" + this.HeroDBdata.ToString() + "},";
                            result += this.cType.ToString("x") + ",";
                            result += "{" + this.accResData.ToString() + "},";
                            result += "{" + this.itemData.ToString() + "},";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // The three nested records are parsed through out arguments, so each
                            // field is reassigned on a normal return even if that step fails. The
                            // ref byte goes through ParseByte.
                            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out this.HeroDBdata))
                               return false;
                            if (!ProtocolBase.ParseByte(ref p, ref this.cType))
                                return false;

                            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.accResData))
                               return false;
                            if (!ProtocolBase.ParseProtocol<DB_ITEM_DATA>(ref p, out this.itemData))
                               return false;
                            return true;
                        }

                        /// <summary>
                        /// No enum in this class names the values of cType. A reply that was never
                        /// filled leaves it at 0.
                        /// </summary>
                        public byte cType;
                        /// <summary>
                        /// The item starts as a fresh object, so packing or printing an unset reply
                        /// does not hit a null. UnpackMembers or DefaultParse replace it, and
                        /// PackMembers and DefaultToString use it directly.
                        /// </summary>
                        public DB_ITEM_DATA itemData = new DB_ITEM_DATA();
                        /// <summary>
                        /// Like itemData, both records start as fresh instances, so an unfilled
                        /// reply can be packed or printed.
                        /// </summary>
                        public DB_HERO_DATA HeroDBdata = new DB_HERO_DATA();
                        public M2C_AccResData accResData = new M2C_AccResData();
                    }

                    /// <summary>
                    /// The message carries a 64-bit login ID followed by two 32-bit IDs for the map
                    /// and the activity.
                    /// </summary>
                    public class M2A_GetActivityData : ProtocolBase
                    {
                        public M2A_GetActivityData()
                        {
                            this.ID = ProtocolID.M2A_GetActivityData;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The order is login_id, uMapID, uActivityID. The matching A2M reply
                            // below writes uActivityID before uMapID, so the two messages cannot
                            // share one reader.
                            packer.Pack_int64(this.login_id);
                            packer.Pack_uint32(this.uMapID);
                            packer.Pack_uint32(this.uActivityID);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.login_id = Unpacker.Get_int64();
                            this.uMapID = Unpacker.Get_uint32();
                            this.uActivityID = Unpacker.Get_uint32();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // A login_id of 4096 prints as "1000". Every field here is written as
                            // lowercase hex followed by a comma.
                            result += this.login_id.ToString("x") + ",";
                            result += this.uMapID.ToString("x") + ",";
                            result += this.uActivityID.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // Parsing runs login_id, uMapID, uActivityID, matching the binary
                            // order of this class.
                            if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
                                return false;

                            if (!ProtocolBase.ParseUInt(ref p, ref this.uMapID))
                                return false;

                            if (!ProtocolBase.ParseUInt(ref p, ref this.uActivityID))
                                return false;
                            return true;
                        }

                        /// <summary>
                        /// All three IDs default to 0 until they are set or filled in by unpacking.
                        /// </summary>
                        public long login_id;
                        public uint uMapID;
                        public uint uActivityID;
                    }
                    /// <summary>
                    /// Echoes the login and the two IDs and adds iMyRank, a signed 32-bit value.
                    /// The ID order differs from the request above.
                    /// </summary>
                    public class A2M_GetActivityData : ProtocolBase
                    {
                        public A2M_GetActivityData()
                        {
                            this.ID = ProtocolID.A2M_GetActivityData;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Here uActivityID precedes uMapID, and iMyRank comes last. A change
                            // to this order must be made in UnpackMembers, DefaultToString and
                            // DefaultParse as well.
                            packer.Pack_int64(this.login_id);
                            packer.Pack_uint32(this.uActivityID);
                            packer.Pack_uint32(this.uMapID);
                            packer.Pack_int32(this.iMyRank);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.login_id = Unpacker.Get_int64();
                            this.uActivityID = Unpacker.Get_uint32();
                            this.uMapID = Unpacker.Get_uint32();
                            this.iMyRank = Unpacker.Get_int32();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            result += this.login_id.ToString("x") + ",";
                            result += this.uActivityID.ToString("x") + ",";
                            result += this.uMapID.ToString("x") + ",";
                            // iMyRank is signed, so a rank of -1 prints as "ffffffff". With
                            // login_id 10, activity 2 and map 7, the full text is
                            // "{},a,2,7,ffffffff," when the base part is empty.
                            result += this.iMyRank.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // Parsing follows this class's own order, with the activity before the
                            // map, then ParseInt for the signed rank.
                            if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
                                return false;

                            if (!ProtocolBase.ParseUInt(ref p, ref this.uActivityID))
                                return false;

                            if (!ProtocolBase.ParseUInt(ref p, ref this.uMapID))
                                return false;

                            if (!ProtocolBase.ParseInt(ref p, ref this.iMyRank))
                                return false;
                            return true;
                        }

                        public long login_id;
                        public uint uActivityID;
                        public uint uMapID;
                        /// <summary>
                        /// iMyRank is the only signed 32-bit field in the message. A reply that was
                        /// never filled has 0 here.
                        /// </summary>
                        public int iMyRank;
                    }

                    /// <summary>
                    /// Holds one equipment buff: a buff kind, an equipment kind, a probability, a
                    /// scale, a duration and a group. The enums declared inside give names to the
                    /// three byte fields.
                    /// </summary>
                    public class DB_EQUIP_BUFF_DATA : ProtocolBase
                    {
                        // Type define

                        public enum BuffType : byte
                        {
                            /// <summary>
                            /// The numbering starts at 1, so a cBufftype of 0, the default for a
                            /// new record, matches no member.
                            /// </summary>
                            ATK_ADD				=	1,				// 增加攻击力
                            DEF_ADD				=	2,				// 增加防御力
                            HP_RECOVERY			=	3,				// HP回复
                            DIZZY				=	4,				// 眩晕
                            STONE				=	5,				// 石化
                            SILENT				=	6,				// 沉默
                            SLEEP				=	7,				// 昏睡
                            SP_RECOVERY			=	8,				// SP回复
                            TREASURE_ADD		=	9,				// 援助BUFF
                            ANTI_DEBUFF			=	10, 			// 解除不良BUFF
                            RESIST_DIZZY		=	11,				// 抵抗眩晕
                            RESIST_STONE		=	12,				// 抵抗石化
                            RESIST_SILENT		=	13,				// 抵抗沉默
                            RESIST_SLEEP		=	14,				// 抵抗昏睡
                            RESIST_DAMAGE		=	15,				// 抵抗伤害
                            HIT_ME				=	16,				// 引诱BUFF
                            CRIT_PROB_ADD		=	17,				// 暴击BUFF
                            RESIST_POISON		=	18,				// 抵抗中毒
                            DAMAGE_TURN_HP      =   19,             // 伤害变为HP回复
                            ESCAPE              =   20,
                            DAMAGE_OFFSET       =   21,             // 按比例减少伤害
                            NEGATIVE_RESIST     =   22,             // 受到的负面状态变为: 将要造成的伤害最多变为负面状态当前的HP
                            STATE_SYNC          =   23,             // 状态同步，使用技能后将技能的负面状态同步为目标的状态
                        }
                        /// <summary>
                        /// Also starts at 1, so the default cItemType of 0 is outside the enum. It
                        /// holds the same values as C2M_DrawEquipBuff.Type below.
                        /// </summary>
                        public enum ItemType : byte
                        {
                            WEAPON				=	1,				// 普通攻击武器
                            ARMOR				=	2,				// 防具

                        }
                        /// <summary>
                        /// S through D map to 1 through 5. The same numbers are used in
                        /// C2M_DrawEquipBuff.Group, so a byte cast to either enum gives the same
                        /// letter.
                        /// </summary>
                        public enum Group : byte
                        {
                            S					=	1,
                            A					=	2,
                            B					=	3,
                            C					=	4,
                            D					=	5,

                        }
                        /// <summary>
                        /// Used as a record as well as on its own, but it still carries a
                        /// ProtocolID like the message classes.
                        /// </summary>
                        public DB_EQUIP_BUFF_DATA()
                        {
                            this.ID = ProtocolID.DB_EQUIP_BUFF_DATA;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Wire order is buff kind, item kind, fProb, fScale, nDuring, then
                            // cGroup. Unpacking reads the same six values in the same order, so
                            // the two floats sit between byte fields, not at the end.
                            packer.Pack_byte(this.cBufftype);
                            packer.Pack_byte(this.cItemType);
                            packer.Pack_single(this.fProb);
                            packer.Pack_single(this.fScale);
                            packer.Pack_int32(this.nDuring);
                            packer.Pack_byte(this.cGroup);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.cBufftype = Unpacker.Get_byte();
                            this.cItemType = Unpacker.Get_byte();
                            // fProb and fScale come back through Get_single, so their width
                            // matches the Pack_single calls in PackMembers.
                            this.fProb = Unpacker.Get_single();
                            this.fScale = Unpacker.Get_single();
                            this.nDuring = Unpacker.Get_int32();
                            this.cGroup = Unpacker.Get_byte();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // Byte and int fields print in lowercase hex. With types 1 and 2,
                            // fProb 0.5, fScale 1.25, nDuring 30 and group 1, the text reads
                            // "{},1,2,0.5,1.25,1e,1," when the base part is empty.
                            result += this.cBufftype.ToString("x") + ",";
                            result += this.cItemType.ToString("x") + ",";
                            // Floats are written with the invariant culture's ToString, not hex,
                            // so the decimal point never collides with the "," that ParseFloat
                            // splits on.
                            result += this.fProb.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                            result += this.fScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                            // nDuring is an int printed in hex, so a negative duration prints as
                            // its two's-complement form, for example -1 as "ffffffff".
                            result += this.nDuring.ToString("x") + ",";
                            result += this.cGroup.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // The three bytes, two floats and one int are parsed in the same order
                            // DefaultToString wrote them. ParseFloat reads the decimal text, and
                            // ParseInt reads the hex duration.
                            if (!ProtocolBase.ParseByte(ref p, ref this.cBufftype))
                                return false;

                            if (!ProtocolBase.ParseByte(ref p, ref this.cItemType))
                                return false;

                            if (!ProtocolBase.ParseFloat(ref p, ref this.fProb))
                                return false;

                            if (!ProtocolBase.ParseFloat(ref p, ref this.fScale))
                                return false;

                            if (!ProtocolBase.ParseInt(ref p, ref this.nDuring))
                                return false;

                            // cGroup is last in both encodings, so it is parsed only after all
                            // five earlier fields have succeeded.
                            if (!ProtocolBase.ParseByte(ref p, ref this.cGroup))
                                return false;

                            return true;
                        }

                        /// <summary>
                        /// All six fields default to zero, and for each byte field 0 falls outside
                        /// the values its enum names.
                        /// </summary>
                        public byte cBufftype;
                        public byte cItemType;
                        public float fProb;
                        public float fScale;
                        public int nDuring;
                        public byte cGroup;
                    }
                    /// <summary>
                    /// The request chooses an equipment kind, a group, a draw method and a 64-bit
                    /// unique ID, each as a raw byte or a long.
                    /// </summary>
                    public class C2M_DrawEquipBuff : ProtocolBase
                    {// Type define

                        /// <summary>
                        /// Same numbers as DB_EQUIP_BUFF_DATA.Group, 1 for S through 5 for D, so
                        /// the byte in cGroup means the same letter under either enum.
                        /// </summary>
                        public enum Group : byte
                        {
                            S					=	1,
                            A					=	2,
                            B					=	3,
                            C					=	4,
                            D					=	5,

                        }
                        /// <summary>
                        /// Only two draw methods are named, 1 and 2. The default cWayToDraw of 0
                        /// matches neither.
                        /// </summary>
                        public enum WayToDraw : byte
                        {
                            RECYCLING_POINT		=	1,				// 回收点数

                            POINT				=	2,				// 点数

                        }
                        /// <summary>
                        /// The values match DB_EQUIP_BUFF_DATA.ItemType, with WEAPON as 1 and ARMOR
                        /// as 2. Because the enum is nested, the name Type refers to this enum
                        /// inside the class, not to System.Type.
                        /// </summary>
                        public enum Type : byte
                        {
                            WEAPON				=	1,				// 普通攻击武器
                            ARMOR				=	2,				// 防具

                        }
                        public C2M_DrawEquipBuff()
                        {
                            this.ID = ProtocolID.C2M_DrawEquipBuff;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((uint)this.ID);

                            this.PackMembers(ref packer);

                            this.Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Three single bytes come before the 64-bit ID. UnpackMembers and
                            // DefaultParse must keep cType, cGroup and cWayToDraw in this exact
                            // order, because all three are bytes of the same width and a swap
                            // would give no error.
                            packer.Pack_byte(this.cType);
                            packer.Pack_byte(this.cGroup);
                            packer.Pack_byte(this.cWayToDraw);
                            packer.Pack_int64(this.lUniqueID);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                this.ID = (ProtocolID)Unpacker.GetU32();
                            this.UnpackMembers(ref Unpacker);
                            this.UnpackedIndex = Unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            this.cType = Unpacker.Get_byte();
                            this.cGroup = Unpacker.Get_byte();
                            this.cWayToDraw = Unpacker.Get_byte();
                            this.lUniqueID = Unpacker.Get_int64();
                        }

                        public override string DefaultToString()
                        {
                            string result = base.DefaultToString();
                            if (result != string.Empty)
                                result = "{" + result + "}," ;
                            else 
                                result = "{},";

                            // With cType 1, cGroup 2, cWayToDraw 1 and lUniqueID 300, this prints
                            // "1,2,1,12c," after the brace-wrapped base part.
                            result += this.cType.ToString("x") + ",";
                            result += this.cGroup.ToString("x") + ",";
                            result += this.cWayToDraw.ToString("x") + ",";
                            result += this.lUniqueID.ToString("x") + ",";

                            return result;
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
                                int idx = p.IndexOf("},");
                                if (idx >= 0)
                                    p = p.Substring(idx + 2);
                            }

                            // The three bytes are parsed in turn, then the long with ParseLong.
                            // Any failed step returns false, and the fields after it keep their
                            // earlier values.
                            if (!ProtocolBase.ParseByte(ref p, ref this.cType))
                                return false;

                            if (!ProtocolBase.ParseByte(ref p, ref this.cGroup))
                                return false;

                            if (!ProtocolBase.ParseByte(ref p, ref this.cWayToDraw))
                                return false;

                            if (!ProtocolBase.ParseLong(ref p, ref this.lUniqueID))
                                return false;

                            return true;
                        }

                        /// <summary>
                        /// All four fields default to 0 on a new request, and for the three
                        /// enum-backed bytes 0 matches no named member.
                        /// </summary>
                        public byte cType;
                        public byte cGroup;
                        public byte cWayToDraw;
                        public long lUniqueID;
                    }
				}
			}
		}
	}
}
