/*
 * Defines network messages as classes that turn their public fields into a binary buffer and back,
 * and into a comma-separated text form and back. In every direction each class calls its base
 * first, so base members lead the byte stream and, wrapped in braces, the text; the class's own
 * fields then follow in a fixed order. DefaultPack and DefaultUnpack share the wire layout through
 * PackMembers and UnpackMembers, with an optional leading 32-bit protocol ID. DefaultToString and
 * DefaultParse share the text layout. PlayerTech nests a TechBonus inside its own body, so any
 * change to TechBonus also changes PlayerTech's layout.
 */
using System;
using System.Globalization;

namespace TELRELIN.Network
{
	namespace Protocols
	{
		namespace GameClient
		{
			namespace GameServer
			{
				#region ProtocolID = A2M_UPDATESPSHOP
				/// <summary>
				/// 数据包： A2M_UpdateSpShop
				/// </summary>
				public class A2M_UpdateSpShop : ProtocolBase
				{
					/// <summary>
					/// Setting ID here lets DefaultPack write the right protocol number. The class
					/// has no fields of its own, so its packed form is just the optional ID
					/// followed by whatever the base writes.
					/// </summary>
					public A2M_UpdateSpShop()
					{
						ID = ProtocolID.A2M_UpdateSpShop;
					}

					/// <summary>
					/// With packID true, the buffer starts with the ID as an unsigned 32-bit value.
					/// With false, it starts directly with the base members. Each call builds a
					/// fresh packer and replaces Data, so an earlier buffer is not reused.
					/// </summary>
					public override void DefaultPack(bool packID)
					{
						BinaryPacker packer = new BinaryPacker();

						if (packID)
							packer.PackU32((uint)ID);

						// PackMembers is virtual, so a further subclass override runs here.
						// DefaultPack only adds the ID and collects the buffer.
						PackMembers(ref packer);

						Data = packer.GetBuffer();
					}

					public override void PackMembers(ref BinaryPacker packer)
					{
						// Base members are written before this class's own fields. UnpackMembers
						// must read them in that same order.
						base.PackMembers(ref packer);

					}

					/// <summary>
					/// unpackID must match the packID used when the bytes were built. Otherwise the
					/// first four bytes are either skipped as an ID or read as members, and every
					/// later field is shifted.
					/// </summary>
					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						// Stores the reader position after the last field read. A caller can use
						// it to tell how far into UnpackData this message reached.
						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

					}

					/// <summary>
					/// The base text is wrapped as "{...}," and an empty base gives "{},". This
					/// keeps the text opening with '{', which DefaultParse uses to find and skip
					/// the base section.
					/// </summary>
					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						return str;
					}

					/// <summary>
					/// Empty input returns true and leaves every field as it was. If p does not
					/// start with '{', no base section is read and parsing starts at p[0].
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
							// This skips past the first "}," to reach this class's own fields.
							// Trace: "{},ff,10," loses its brace and becomes "},ff,10,". If the
							// base parse leaves that unchanged, end is 0 and p becomes "ff,10,".
							// When no "}," is found, p is left as it is.
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						return true;
					}
				}
				#endregion

				#region ProtocolID = A2M_UPDATEANNOUNCES
				/// <summary>
				/// 数据包： A2M_UpdateAnnounces
				/// </summary>
				public class A2M_UpdateAnnounces : ProtocolBase
				{

					/// <summary>
					/// This class differs from A2M_UpdateSpShop only in its ID. Both carry nothing
					/// but base members.
					/// </summary>
					public A2M_UpdateAnnounces()
					{
						ID = ProtocolID.A2M_UpdateAnnounces;
					}

					public override void DefaultPack(bool packID)
					{
						BinaryPacker packer = new BinaryPacker();

						if (packID)
							packer.PackU32((uint)ID);

						PackMembers(ref packer);

						Data = packer.GetBuffer();
					}

					/// <summary>
					/// There are no own fields, so the body is exactly what the base packs.
					/// </summary>
					public override void PackMembers(ref BinaryPacker packer)
					{
						base.PackMembers(ref packer);

					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

					}

					/// <summary>
					/// The result is "{base}," or "{},". Nothing follows, because the class has no
					/// fields.
					/// </summary>
					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						return true;
					}
				}
				#endregion

				#region ProtocolID = DB_TECH_DATA
				/// <summary>
				/// 数据包： DB_TECH_DATA
				/// </summary>
				public class DB_TECH_DATA : ProtocolBase
				{
					/// <summary>
					/// Sent as a signed 64-bit value, ahead of uTechID.
					/// </summary>
					public long lAccID;
					public uint uTechID; // 科技ID

					public DB_TECH_DATA()
					{
						ID = ProtocolID.DB_TECH_DATA;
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

						// The wire order is lAccID then uTechID. UnpackMembers, DefaultToString
						// and DefaultParse all rely on that same order.
						packer.Pack_int64(lAccID);
						packer.Pack_uint32(uTechID);

					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

						// Reads the fields in exactly the order PackMembers wrote them. Swapping
						// the two reads would misread both, since the sizes differ.
						lAccID = Unpacker.Get_int64();
						uTechID = Unpacker.Get_uint32();

					}

					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						// Numbers are written in lowercase hex without a prefix. With an empty
						// base, lAccID 255 and uTechID 16 give "{},ff,10,". A negative long such
						// as -1 appears as its two's-complement form, "ffffffffffffffff".
						str = str + lAccID.ToString("x") + ",";
						str = str + uTechID.ToString("x") + ",";
						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						// The fields are parsed in the order DefaultToString wrote them. A false
						// return stops parsing at once, and fields parsed before the failure are
						// not restored.
						if (!ParseLong(ref p, ref lAccID))
							return false;
						if (!ParseUInt(ref p, ref uTechID))
							return false;

						return true;
					}

					/// <summary>
					/// Each get allocates a new zero-length array rather than sharing one instance.
					/// </summary>
					public static DB_TECH_DATA[] EmptyArray
					{
						get
						{
							DB_TECH_DATA[] array = new DB_TECH_DATA[0];
							return array;
						}
					}
				}
				#endregion

				#region ProtocolID = DB_TECH_GUILD_DATA
				/// <summary>
				/// 数据包： DB_TECH_GUILD_DATA
				/// </summary>
				public class DB_TECH_GUILD_DATA : ProtocolBase
				{
					public long lGID; // 公会ID
					public uint uTechID; // 科技ID
					/// <summary>
					/// Sent as a signed 32-bit value after uTechID.
					/// </summary>
					public int nInvestItemCount;

					public DB_TECH_GUILD_DATA()
					{
						ID = ProtocolID.DB_TECH_GUILD_DATA;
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

						// The layout is lGID, uTechID, nInvestItemCount. A new field must be added
						// at the same position in all four methods.
						packer.Pack_int64(lGID);
						packer.Pack_uint32(uTechID);
						packer.Pack_int32(nInvestItemCount);
					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

						lGID = Unpacker.Get_int64();
						uTechID = Unpacker.Get_uint32();
						// This must stay the third read to match the third write in PackMembers.
						nInvestItemCount = Unpacker.Get_int32();
					}

					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						str = str + lGID.ToString("x") + ",";
						str = str + uTechID.ToString("x") + ",";
						// A negative count prints as 32-bit two's-complement hex: -1 gives
						// "ffffffff".
						str = str + nInvestItemCount.ToString("x") + ",";

						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						// The parse order lGID, uTechID, nInvestItemCount mirrors the text that
						// DefaultToString builds.
						if (!ParseLong(ref p, ref lGID))
							return false;
						if (!ParseUInt(ref p, ref uTechID))
							return false;
						if (!ParseInt(ref p, ref nInvestItemCount))
							return false;

						return true;
					}
				}
				#endregion

				#region ProtocolID = M2C_SELFDATA
				/// <summary>
				/// 数据包： M2C_SelfData
				/// </summary>
				public class M2C_SelfData : APData
				{
					/// <summary>
					/// This class derives from APData rather than ProtocolBase, so APData's members
					/// lead every form of this message.
					/// </summary>
					public long login_id;
					/// <summary>
					/// Starts at 1, so a message packed without setting the level sends 1 rather
					/// than 0. UnpackMembers and DefaultParse overwrite it.
					/// </summary>
					public int nLevel = 1;
					public int nPoints;
					public int nFreePoints;
					public int nPointsSpend;
					public int nFreePointsSpend;
					public int nTotalPoints;
					public int nTotalFreePoints;
					public int nMoney;
					public int nLink;
					public int nAchievement;
					public long lExp;
					/// <summary>
					/// The string fields start as empty rather than null, so a freshly built
					/// message packs and escapes valid strings.
					/// </summary>
					public string pName = string.Empty;
					public byte cSex;
					public long lFlag;
					public string pMessage = string.Empty;
					public int nMeltingPotExp;
					public byte cDailyGiftCount;
					public long lDailyGiftTime;
					public int nLinkBox;
					public long lServerTimeTicks;
					public long lBirthdayTicks;
					public string pAccount = string.Empty;
					public byte cWeeklyGiftCount;
					public int nAccPoints;
					public int nShoppingPoints;
					public int nLastVIPPoints;
					public int nCurrentVIPPoints;
					public int nCharms;
					public int nReviewTimes;
					public int iInteractive;
					public int nRecyclingPoint;
					public int nCasinoCoin;

					public M2C_SelfData()
					{
						ID = ProtocolID.M2C_SelfData;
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
						// The APData members are written first, then the fields below in this
						// exact sequence.
						base.PackMembers(ref packer);

						packer.Pack_int64(login_id);
						packer.Pack_int32(nPoints);
						packer.Pack_int32(nFreePoints);
						packer.Pack_int32(nPointsSpend);
						packer.Pack_int32(nFreePointsSpend);
						packer.Pack_int32(nTotalPoints);
						packer.Pack_int32(nTotalFreePoints);
						packer.Pack_int32(nMoney);
						packer.Pack_int32(nLink);
						packer.Pack_int32(nAchievement);
						// nLevel is declared second but packed after nAchievement. The wire order
						// follows these calls, not the declaration order. Moving it here means
						// changing UnpackMembers, DefaultToString and DefaultParse the same way.
						packer.Pack_int32(nLevel);
						packer.Pack_int64(lExp);
						// Strings sit between fixed-size values, so the reader must consume each
						// one fully before the following byte and int64.
						packer.Pack_string(pName);
						packer.Pack_byte(cSex);
						packer.Pack_int64(lFlag);
						packer.Pack_string(pMessage);
						packer.Pack_int32(nMeltingPotExp);
						packer.Pack_byte(cDailyGiftCount);
						packer.Pack_int64(lDailyGiftTime);
						packer.Pack_int32(nLinkBox);
						packer.Pack_int64(lServerTimeTicks);
						packer.Pack_int64(lBirthdayTicks);
						packer.Pack_string(pAccount);
						packer.Pack_byte(cWeeklyGiftCount);
						packer.Pack_int32(nAccPoints);
						packer.Pack_int32(nShoppingPoints);
						packer.Pack_int32(nLastVIPPoints);
						packer.Pack_int32(nCurrentVIPPoints);
						packer.Pack_int32(nCharms);
						packer.Pack_int32(nReviewTimes);
						packer.Pack_int32(iInteractive);
						packer.Pack_int32(nRecyclingPoint);
						packer.Pack_int32(nCasinoCoin);
					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

						// The reads mirror PackMembers one for one, including the byte-sized
						// fields. A mismatch in type or order shifts every field after it.
						login_id = Unpacker.Get_int64();
						nPoints = Unpacker.Get_int32();
						nFreePoints = Unpacker.Get_int32();
						nPointsSpend = Unpacker.Get_int32();
						nFreePointsSpend = Unpacker.Get_int32();
						nTotalPoints = Unpacker.Get_int32();
						nTotalFreePoints = Unpacker.Get_int32();
						nMoney = Unpacker.Get_int32();
						nLink = Unpacker.Get_int32();
						nAchievement = Unpacker.Get_int32();
						// Read in the same late position where PackMembers wrote nLevel.
						nLevel = Unpacker.Get_int32();
						lExp = Unpacker.Get_int64();
						// The three strings are read at the same points where PackMembers wrote
						// them: after lExp, after lFlag, and after lBirthdayTicks.
						pName = Unpacker.Get_string();
						cSex = Unpacker.Get_byte();
						lFlag = Unpacker.Get_int64();
						pMessage = Unpacker.Get_string();
						nMeltingPotExp = Unpacker.Get_int32();
						cDailyGiftCount = Unpacker.Get_byte();
						lDailyGiftTime = Unpacker.Get_int64();
						nLinkBox = Unpacker.Get_int32();
						lServerTimeTicks = Unpacker.Get_int64();
						lBirthdayTicks = Unpacker.Get_int64();
						pAccount = Unpacker.Get_string();
						cWeeklyGiftCount = Unpacker.Get_byte();
						nAccPoints = Unpacker.Get_int32();
						nShoppingPoints = Unpacker.Get_int32();
						nLastVIPPoints = Unpacker.Get_int32();
						nCurrentVIPPoints = Unpacker.Get_int32();
						nCharms = Unpacker.Get_int32();
						nReviewTimes = Unpacker.Get_int32();
						iInteractive = Unpacker.Get_int32();
						nRecyclingPoint = Unpacker.Get_int32();
						nCasinoCoin = Unpacker.Get_int32();
					}

					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						// The text fields follow the wire order, with nLevel after nAchievement,
						// and DefaultParse depends on that sequence.
						str = str + login_id.ToString("x") + ",";
						str = str + nPoints.ToString("x") + ",";
						str = str + nFreePoints.ToString("x") + ",";
						str = str + nPointsSpend.ToString("x") + ",";
						str = str + nFreePointsSpend.ToString("x") + ",";
						str = str + nTotalPoints.ToString("x") + ",";
						str = str + nTotalFreePoints.ToString("x") + ",";
						str = str + nMoney.ToString("x") + ",";
						str = str + nLink.ToString("x") + ",";
						str = str + nAchievement.ToString("x") + ",";
						str = str + nLevel.ToString("x") + ",";
						str = str + lExp.ToString("x") + ",";
						// Strings are appended escaped (EscapeString), as ParseString reads up to the
						// next comma; DefaultParse turns them back.
						str = str + EscapeString(pName) + ",";
						// A byte prints as one or two hex digits: 255 gives "ff" and 5 gives "5".
						str = str + cSex.ToString("x") + ",";
						str = str + lFlag.ToString("x") + ",";
						str = str + EscapeString(pMessage) + ",";
						str = str + nMeltingPotExp.ToString("x") + ",";
						str = str + cDailyGiftCount.ToString("x") + ",";
						str = str + lDailyGiftTime.ToString("x") + ",";
						str = str + nLinkBox.ToString("x") + ",";
						// These two int64 values are written as hex like the other longs, not as
						// formatted times.
						str = str + lServerTimeTicks.ToString("x") + ",";
						str = str + lBirthdayTicks.ToString("x") + ",";
						str = str + EscapeString(pAccount) + ",";
						str = str + cWeeklyGiftCount.ToString("x") + ",";
						str = str + nAccPoints.ToString("x") + ",";
						str = str + nShoppingPoints.ToString("x") + ",";
						str = str + nLastVIPPoints.ToString("x") + ",";
						str = str + nCurrentVIPPoints.ToString("x") + ",";
						str = str + nCharms.ToString("x") + ",";
						str = str + nReviewTimes.ToString("x") + ",";
						str = str + iInteractive.ToString("x") + ",";
						str = str + nRecyclingPoint.ToString("x") + ",";
						str = str + nCasinoCoin.ToString("x") + ",";

						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						// Each call consumes one comma-terminated field, in the order
						// DefaultToString produced them. The first failure returns false and
						// leaves the later fields unchanged.
						if (!ParseLong(ref p, ref login_id))
							return false;
						if (!ParseInt(ref p, ref nPoints))
							return false;
						if (!ParseInt(ref p, ref nFreePoints))
							return false;
						if (!ParseInt(ref p, ref nPointsSpend))
							return false;
						if (!ParseInt(ref p, ref nFreePointsSpend))
							return false;
						if (!ParseInt(ref p, ref nTotalPoints))
							return false;
						if (!ParseInt(ref p, ref nTotalFreePoints))
							return false;
						if (!ParseInt(ref p, ref nMoney))
							return false;
						if (!ParseInt(ref p, ref nLink))
							return false;
						if (!ParseInt(ref p, ref nAchievement))
							return false;
						// Parsed here to match where DefaultToString put nLevel.
						if (!ParseInt(ref p, ref nLevel))
							return false;
						if (!ParseLong(ref p, ref lExp))
							return false;
						// Matches the EscapeString call used for pName, so a name containing a
						// comma is not split into two fields.
						if (!ParseEscapedString(ref p, ref pName))
							return false;
						if (!ParseByte(ref p, ref cSex))
							return false;
						if (!ParseLong(ref p, ref lFlag))
							return false;
						if (!ParseEscapedString(ref p, ref pMessage))
							return false;
						if (!ParseInt(ref p, ref nMeltingPotExp))
							return false;
						if (!ParseByte(ref p, ref cDailyGiftCount))
							return false;
						if (!ParseLong(ref p, ref lDailyGiftTime))
							return false;
						if (!ParseInt(ref p, ref nLinkBox))
							return false;
						if (!ParseLong(ref p, ref lServerTimeTicks))
							return false;
						if (!ParseLong(ref p, ref lBirthdayTicks))
							return false;
						if (!ParseEscapedString(ref p, ref pAccount))
							return false;
						// This byte field is parsed with ParseByte to match its byte type and its
						// position in the text.
						if (!ParseByte(ref p, ref cWeeklyGiftCount))
							return false;
						if (!ParseInt(ref p, ref nAccPoints))
							return false;
						if (!ParseInt(ref p, ref nShoppingPoints))
							return false;
						if (!ParseInt(ref p, ref nLastVIPPoints))
							return false;
						if (!ParseInt(ref p, ref nCurrentVIPPoints))
							return false;
						if (!ParseInt(ref p, ref nCharms))
							return false;
						if (!ParseInt(ref p, ref nReviewTimes))
							return false;
						if (!ParseInt(ref p, ref iInteractive))
							return false;
						if (!ParseInt(ref p, ref nRecyclingPoint))
							return false;
						if (!ParseInt(ref p, ref nCasinoCoin))
							return false;

						return true;
					}
				}
				#endregion

				#region ProtocolID = TechBonus
				/// <summary>
				/// 数据包： TechBonus
				/// </summary>
				public class TechBonus : ProtocolBase
				{
					/// <summary>
					/// These are all 32-bit floats and are packed, unpacked and printed in the
					/// order they are declared.
					/// </summary>
					public float fHeroHpScale;
					public float fHeroAtkScale;
					public float fHeroDefScale;
					public float fApMaxAdd;
					public float fXPRewardScale;
					public float fMeltingPotMaxAdd;
					public float fAdventureSlotAdd;
					public float fFriendLimitAdd;
					public float fMeltingPotChangeExpAdd;
					public float fMainStoryBattleDropItemProbAdd;

					public float fHeroSlotAdd;
					public float fPackSlotAdd;
					public float fCostLimitAdd;
					public float fMoneyTreeShakeMoney;
					public float fGuildMemberLimit;

					public TechBonus()
					{
						ID = ProtocolID.TechBonus;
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

						// The body is the base members followed by these floats in declaration
						// order. Any added bonus must go at the same position in all four methods.
						packer.Pack_single(fHeroHpScale);
						packer.Pack_single(fHeroAtkScale);
						packer.Pack_single(fHeroDefScale);
						packer.Pack_single(fApMaxAdd);
						packer.Pack_single(fXPRewardScale);
						packer.Pack_single(fMeltingPotMaxAdd);
						packer.Pack_single(fAdventureSlotAdd);
						packer.Pack_single(fFriendLimitAdd);
						packer.Pack_single(fMeltingPotChangeExpAdd);
						packer.Pack_single(fMainStoryBattleDropItemProbAdd);

						packer.Pack_single(fHeroSlotAdd);
						packer.Pack_single(fPackSlotAdd);
						packer.Pack_single(fCostLimitAdd);
						packer.Pack_single(fMoneyTreeShakeMoney);
						packer.Pack_single(fGuildMemberLimit);
					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

						// Reads the floats in the order PackMembers wrote them. This also fixes
						// the layout of PlayerTech, which nests this message.
						fHeroHpScale = Unpacker.Get_single();
						fHeroAtkScale = Unpacker.Get_single();
						fHeroDefScale = Unpacker.Get_single();
						fApMaxAdd = Unpacker.Get_single();
						fXPRewardScale = Unpacker.Get_single();
						fMeltingPotMaxAdd = Unpacker.Get_single();
						fAdventureSlotAdd = Unpacker.Get_single();
						fFriendLimitAdd = Unpacker.Get_single();
						fMeltingPotChangeExpAdd = Unpacker.Get_single();
						fMainStoryBattleDropItemProbAdd = Unpacker.Get_single();

						fHeroSlotAdd = Unpacker.Get_single();
						fPackSlotAdd = Unpacker.Get_single();
						fCostLimitAdd = Unpacker.Get_single();
						fMoneyTreeShakeMoney = Unpacker.Get_single();
						fGuildMemberLimit = Unpacker.Get_single();
					}

					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						// Floats use the invariant-culture ToString rather than hex, so their text
						// form never depends on the current culture. ParseFloat has to read it
						// the same way.
						str = str + fHeroHpScale.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fHeroAtkScale.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fHeroDefScale.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fApMaxAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fXPRewardScale.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fMeltingPotMaxAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fAdventureSlotAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fFriendLimitAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fMeltingPotChangeExpAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fMainStoryBattleDropItemProbAdd.ToString(CultureInfo.InvariantCulture) + ",";

						// These five are written in the same position as in PackMembers, after the
						// first ten.
						str = str + fHeroSlotAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fPackSlotAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fCostLimitAdd.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fMoneyTreeShakeMoney.ToString(CultureInfo.InvariantCulture) + ",";
						str = str + fGuildMemberLimit.ToString(CultureInfo.InvariantCulture) + ",";

						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						// The invariant text uses '.' as the decimal mark, so 1.5 is read back as
						// "1.5". Written with a comma, it would split into two fields at the
						// separator.
						if (!ParseFloat(ref p, ref fHeroHpScale))
							return false;
						if (!ParseFloat(ref p, ref fHeroAtkScale))
							return false;
						if (!ParseFloat(ref p, ref fHeroDefScale))
							return false;
						if (!ParseFloat(ref p, ref fApMaxAdd))
							return false;
						if (!ParseFloat(ref p, ref fXPRewardScale))
							return false;
						if (!ParseFloat(ref p, ref fMeltingPotMaxAdd))
							return false;
						if (!ParseFloat(ref p, ref fAdventureSlotAdd))
							return false;
						if (!ParseFloat(ref p, ref fFriendLimitAdd))
							return false;
						if (!ParseFloat(ref p, ref fMeltingPotChangeExpAdd))
							return false;
						if (!ParseFloat(ref p, ref fMainStoryBattleDropItemProbAdd))
							return false;

						if (!ParseFloat(ref p, ref fHeroSlotAdd))
							return false;
						if (!ParseFloat(ref p, ref fPackSlotAdd))
							return false;
						if (!ParseFloat(ref p, ref fCostLimitAdd))
							return false;
						if (!ParseFloat(ref p, ref fMoneyTreeShakeMoney))
							return false;
						// This is the last field. On success, p is left positioned after it, so a
						// caller parsing a nested TechBonus can carry on from there.
						if (!ParseFloat(ref p, ref fGuildMemberLimit))
							return false;

						return true;
					}
				}
				#endregion

				#region ProtocolID = PlayerTech
				/// <summary>
				/// 数据包： PlayerTech
				/// </summary>
				public class PlayerTech : ProtocolBase
				{
					/// <summary>
					/// Both members start non-null, a default TechBonus and an empty array, so
					/// packing or printing a new PlayerTech has values to write.
					/// </summary>
					public TechBonus techBonus = new TechBonus();
					public uint[] techs = new uint[0];

					public PlayerTech()
					{
						ID = ProtocolID.PlayerTech;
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

						// The bonus is packed inline within this message's body. The same false
						// flag is passed to GetProtocolBase, so both sides agree on the nested
						// layout.
						packer.PackProtocolBase(techBonus, false);
						// The array follows the bonus, and UnpackMembers must read it with the
						// uint32 array reader to match uint[].
						packer.PackArray(techs);
					}

					public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
					{
						BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

						if (unpackID)
							ID = (ProtocolID)Unpacker.GetU32();

						UnpackMembers(ref Unpacker);

						UnpackedIndex = Unpacker.Index;
					}

					public override void UnpackMembers(ref BinaryUnpacker Unpacker)
					{
						base.UnpackMembers(ref Unpacker);

						// Replaces techBonus with a newly read instance rather than filling in the
						// existing object.
						techBonus = Unpacker.GetProtocolBase<TechBonus>(false);
						techs = Unpacker.GetArray_uint32();
					}

					public override string DefaultToString()
					{
						string str = base.DefaultToString();
						if (str != string.Empty)
							str = "{" + str + "},";
						else
							str = "{},";

						// The nested bonus text is wrapped in its own braces, using
						// TechBonus.ToString. ParseProtocol reads this section back.
						str = str + "{" + techBonus.ToString() + "},";
						str = str + ArrayToString(techs) + ",";

						return str;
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
							int end = p.IndexOf("},");
							if (end >= 0)
								p = p.Substring(end + 2);
						}

						// The order is the bonus first, then the array, as written above. A
						// failure in ParseProtocol returns before techs is touched.
						if (!ParseProtocol(ref p, out techBonus))
							return false;
						if (!ParseArray(ref p, out techs))
							return false;

						return true;
					}
				}
				#endregion

			}
		}
	}
}
