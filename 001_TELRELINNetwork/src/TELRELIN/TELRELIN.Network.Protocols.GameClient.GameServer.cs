/*
 * Defines the message types exchanged between the game client, the game server and an A-side peer.
 * Each class derives from ProtocolBase, sets its ProtocolID in its constructor and converts its
 * fields two ways: to a binary buffer through BinaryPacker and BinaryUnpacker, and to a
 * comma-separated text form through DefaultToString and DefaultParse. Each class writes and reads
 * its fields in the same fixed order, base-class fields first. That order is the wire layout, and
 * it can differ from the order the fields are declared in. Nested protocol objects and arrays are
 * packed inline within the parent's buffer or text.
 */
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
          /// <summary>
          /// Server reply to an equipment-buff draw. It carries the new buff, the updated hero,
          /// point and resource snapshots, the changed items, and a confirm flag plus a one-byte
          /// result code.
          /// </summary>
          public class M2C_DrawEquipBuff : ProtocolBase
          {
            /// <summary>
            /// Result's underlying type is byte, the same width as the result field, which is
            /// packed with Pack_byte. Its numbering is separate from M2C_ChangeEquipBuff.Result,
            /// where the same names carry other values.
            /// </summary>
            public enum Result : byte
            {
              Success = 0,
              DATA_ERROR = 1,
              F_HERO_NOT_FOUND = 2,
              F_EQUIP_NOT_FOUND = 3,
              F_ITEM_NOT_FOUND = 4,
              F_NOT_ENOUGH_RECYCLING_POINT = 5,
              F_NOT_ENOUGH_POINT = 6,

            };

            /// <summary>
            /// confirm and result are declared first but travel last. PackMembers, UnpackMembers,
            /// DefaultToString and DefaultParse all put them after UpdateItem, so any new field
            /// must be added in the same position in all four.
            /// </summary>
            public bool confirm;
            public byte result;
            /// <summary>
            /// The nested objects are created up front, so a freshly constructed message can be
            /// packed or turned into text without null checks. Unpacking and parsing replace these
            /// instances rather than filling them in.
            /// </summary>
            public M2C_PointsData pointData = new M2C_PointsData();
            public M2C_AccResData accResData = new M2C_AccResData();
            public DB_EQUIP_BUFF_DATA newEquipBuff = new DB_EQUIP_BUFF_DATA();
            public DB_HERO_DATA heroDBData = new DB_HERO_DATA();
            /// <summary>
            /// Starts as an empty array rather than null, so PackArray and ArrayToString always
            /// receive an array when nothing has been assigned.
            /// </summary>
            public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

            /// <summary>
            /// Setting ID here lets DefaultPack write the right identifier when packID is true,
            /// without the caller setting it.
            /// </summary>
            public M2C_DrawEquipBuff()
            {
              ID = ProtocolID.M2C_DrawEquipBuff;
            }

            /// <summary>
            /// Builds Data from scratch on every call, using a new packer. Any earlier Data is
            /// overwritten, not appended to.
            /// </summary>
            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              // The 32-bit ID prefix is optional. A buffer packed with packID false must be
              // unpacked with unpackID false, or the first four fields will be read out of step.
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, pointData, accResData, newEquipBuff, heroDBData,
            /// UpdateItem, confirm, result. UnpackMembers reads in exactly this order, and nothing
            /// else in the buffer marks where one field ends.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              // The base fields come first on both sides, so every derived layout starts with
              // whatever ProtocolBase writes.
              base.PackMembers(ref packer);
              // The nested objects are packed with the same false flag that UnpackMembers passes
              // to GetProtocolBase. The flag must match on both sides for the nested layouts to
              // agree.
              packer.PackProtocolBase(pointData, false);
              packer.PackProtocolBase(accResData, false);
              packer.PackProtocolBase(newEquipBuff, false);
              packer.PackProtocolBase(heroDBData, false);
              // PackArray here pairs with GetArray_ProtocolBase<DB_ITEM_DATA> in UnpackMembers.
              // Changing the element type needs a matching change on both sides.
              packer.PackArray(UpdateItem);
              packer.Pack_boolean(confirm);
              packer.Pack_byte(result);
            }

            /// <summary>
            /// Reads from the start of UnpackData, optionally consuming the ID, then fills the
            /// fields in PackMembers order.
            /// </summary>
            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              // When unpackID is true the ID is overwritten from the buffer, so a buffer for
              // another message type would change this object's ID.
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              // Keeps the reader's position after the last field, so the number of bytes this
              // message took from UnpackData is known after the call.
              UnpackedIndex = unpacker.Index;
            }

            /// <summary>
            /// Must mirror PackMembers field for field. Reading confirm before UpdateItem, for
            /// example, would misread every later byte.
            /// </summary>
            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              // GetProtocolBase returns a new instance that replaces the one created by the field
              // initializer.
              pointData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
              accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
              newEquipBuff = Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);
              heroDBData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
              UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
              confirm = Unpacker.Get_boolean();
              result = Unpacker.Get_byte();

            }

            /// <summary>
            /// Produces the text form that DefaultParse reads back. For example, with an empty base
            /// string, confirm true and result 10, the text is "{}," followed by the four braced
            /// nested strings and the array text, and ends with "1,a,".
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              // The base text is always wrapped in braces, even when empty, so DefaultParse can
              // recognise it by a leading '{'.
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += "{" + pointData.ToString() + "},";
              text += "{" + accResData.ToString() + "},";
              text += "{" + newEquipBuff.ToString() + "},";
              text += "{" + heroDBData.ToString() + "},";
              // The array text gets no extra braces here, unlike the nested objects. Its
              // delimiters come from ArrayToString itself.
              text += ArrayToString(UpdateItem) + ",";
              // The bool is written as 1 or 0 instead of True or False, to match ParseBool on the
              // reading side.
              text += (confirm) ? "1," : "0,";
              // Bytes and integers are written in lowercase hex without a prefix. A result of 5 is
              // written "5", and 10 is written "a".
              text += result.ToString("x") + ",";
              return text;
            }

            /// <summary>
            /// Consumes p from the front, field by field, in DefaultToString order. It returns
            /// false as soon as any field fails to parse, which leaves the earlier fields already
            /// assigned.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              // An empty string counts as success and leaves every field at its current value.
              if (p == string.Empty) return true;
              // The base part is only parsed when p starts with '{'. Text without it goes straight
              // to pointData, and the base fields keep their values.
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // After the base parse, p is cut just past the first "}," found. For "{},..." the
                // base sees "},...", and the cut leaves the text that starts with pointData. If no
                // "}," is present, p stays as the base left it.
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }
              // ParseProtocol assigns through out, so each nested field is replaced by the parsed
              // object, not updated in place.
              if (!ParseProtocol<M2C_PointsData>(ref p, out this.pointData)) return false;
              if (!ParseProtocol<M2C_AccResData>(ref p, out this.accResData)) return false;
              if (!ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out this.newEquipBuff)) return false;
              if (!ParseProtocol<DB_HERO_DATA>(ref p, out this.heroDBData)) return false;
              if (!ParseArray<DB_ITEM_DATA>(ref p, out this.UpdateItem)) return false;
              if (!ParseBool(ref p, ref this.confirm)) return false;
              if (!ParseByte(ref p, ref this.result)) return false;
              return true;
            }

          };

          /// <summary>
          /// Client request to change an equipment buff. Its only payload is a one-byte kind
          /// selector.
          /// </summary>
          public class C2M_ChangeEquipBuff : ProtocolBase
          {
            /// <summary>
            /// WEAPON is 1 and ARMOR, given no value, follows as 2. Zero has no name in this enum.
            /// </summary>
            public enum Type : byte
            {
              WEAPON = 1,
              ARMOR,
            };

            /// <summary>
            /// Stored as a raw byte, so values outside Type can be packed and unpacked unchanged.
            /// The cast to Type happens elsewhere, if at all.
            /// </summary>
            public byte cType;

            public C2M_ChangeEquipBuff()
            {
              ID = ProtocolID.C2M_ChangeEquipBuff;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// The payload after the base fields is the single cType byte.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.Pack_byte(cType);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              cType = Unpacker.Get_byte();

            }

            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              // With an empty base and cType set to ARMOR, the text is "{},2,".
              text += cType.ToString("x") + ",";
              return text;
            }

            /// <summary>
            /// Same brace handling as the other messages, then one hex byte. Empty input leaves
            /// cType unchanged.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }
              if (!ParseByte(ref p, ref this.cType)) return false;
              return true;
            }

          };

          /// <summary>
          /// Server reply to a buff change. It has the same kinds of fields as M2C_DrawEquipBuff
          /// but without points, resources or item updates.
          /// </summary>
          public class M2C_ChangeEquipBuff : ProtocolBase
          {
            /// <summary>
            /// Here F_NOT_ENOUGH_RECYCLING_POINT is 4 and F_NOT_ENOUGH_POINT is 5, one lower than
            /// in M2C_DrawEquipBuff.Result, because this enum has no F_ITEM_NOT_FOUND. The same
            /// byte value means different things in the two replies.
            /// </summary>
            public enum Result : byte
            {
              Success = 0,
              DATA_ERROR = 1,
              F_HERO_NOT_FOUND = 2,
              F_EQUIP_NOT_FOUND = 3,
              F_NOT_ENOUGH_RECYCLING_POINT = 4,
              F_NOT_ENOUGH_POINT = 5,

            };

            public bool confirm;
            public byte result;
            public DB_EQUIP_BUFF_DATA newEquipBuff = new DB_EQUIP_BUFF_DATA();
            public DB_HERO_DATA heroDBData = new DB_HERO_DATA();

            public M2C_ChangeEquipBuff()
            {
              ID = ProtocolID.M2C_ChangeEquipBuff;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, newEquipBuff, heroDBData, confirm, result. The flags come
            /// last, as in M2C_DrawEquipBuff.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);

              packer.PackProtocolBase(newEquipBuff, false);


              packer.PackProtocolBase(heroDBData, false);


              packer.Pack_boolean(confirm);
              packer.Pack_byte(result);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            /// <summary>
            /// Reads newEquipBuff, heroDBData, confirm, result, the same order PackMembers writes.
            /// </summary>
            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);

              newEquipBuff = Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);


              heroDBData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);


              confirm = Unpacker.Get_boolean();
              result = Unpacker.Get_byte();

            }

            /// <summary>
            /// For an empty base, confirm false and result 3, the text ends "0,3," after the two
            /// braced nested strings.
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += "{" + newEquipBuff.ToString() + "},";
              text += "{" + heroDBData.ToString() + "},";
              text += (confirm) ? "1," : "0,";
              text += result.ToString("x") + ",";
              return text;
            }

            /// <summary>
            /// Parses the two nested objects, then confirm and result, in the order DefaultToString
            /// writes them.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }
              if (!ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out this.newEquipBuff)) return false;
              if (!ParseProtocol<DB_HERO_DATA>(ref p, out this.heroDBData)) return false;
              if (!ParseBool(ref p, ref this.confirm)) return false;
              if (!ParseByte(ref p, ref this.result)) return false;
              return true;
            }

          };

          /// <summary>
          /// Server reply to a melting-pot request. It carries a resource snapshot, the updated
          /// items, the recycle points added, and a one-byte result.
          /// </summary>
          public class M2C_ItemMeltingPot : ProtocolBase
          {
            /// <summary>
            /// LENGTH_IS_ZERO and LENGTH_NOT_MATCH are codes this reply can carry. No length check
            /// is made in this class.
            /// </summary>
            public enum Result : byte
            {
              Success = 0,
              MONEY_NOT_ENOUGH = 1,
              LENGTH_IS_ZERO = 2,
              LENGTH_NOT_MATCH = 3,
              NUM_NOT_ENOUGH = 4,
              DATA_ERROR = 5,

            };

            /// <summary>
            /// Packed as a signed 32-bit value, so a negative amount survives the binary round
            /// trip.
            /// </summary>
            public int nAddRecycPoints;
            public byte result;
            public M2C_AccResData accResData = new M2C_AccResData();
            public DB_ITEM_DATA[] itemDBDatas = new DB_ITEM_DATA[0];

            public M2C_ItemMeltingPot()
            {
              ID = ProtocolID.M2C_ItemMeltingPot;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, accResData, itemDBDatas, nAddRecycPoints, result.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.PackProtocolBase(accResData, false);
              packer.PackArray(itemDBDatas);
              packer.Pack_int32(nAddRecycPoints);
              packer.Pack_byte(result);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            /// <summary>
            /// Reads accResData, itemDBDatas, nAddRecycPoints, result, the same order PackMembers
            /// writes.
            /// </summary>
            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
              itemDBDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
              nAddRecycPoints = Unpacker.Get_int32();
              result = Unpacker.Get_byte();

            }

            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += "{" + accResData.ToString() + "},";

              text += ArrayToString(itemDBDatas) + ",";
              // Signed hex formatting writes negatives in two's complement. A value of 255 becomes
              // "ff", and -1 becomes "ffffffff", which ParseInt has to accept for the text round
              // trip to hold.
              text += nAddRecycPoints.ToString("x") + ",";
              text += result.ToString("x") + ",";
              return text;
            }

            /// <summary>
            /// Parses accResData, the item array, the hex int and the hex byte, in DefaultToString
            /// order.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              if (!ParseProtocol<M2C_AccResData>(ref p, out this.accResData)) return false;
              if (!ParseArray<DB_ITEM_DATA>(ref p, out this.itemDBDatas)) return false;
              if (!ParseInt(ref p, ref this.nAddRecycPoints)) return false;
              if (!ParseByte(ref p, ref this.result)) return false;
              return true;
            }

          };

          /// <summary>
          /// Client melting-pot request. It holds two arrays meant to be read side by side, unique
          /// item IDs and counts.
          /// </summary>
          public class C2M_ItemMeltingPot : ProtocolBase
          {
            /// <summary>
            /// Nothing in this class keeps lItemUqIDs and nNums the same length. Each is packed,
            /// unpacked and parsed on its own.
            /// </summary>
            public long[] lItemUqIDs = new long[0];
            public int[] nNums = new int[0];

            public C2M_ItemMeltingPot()
            {
              ID = ProtocolID.C2M_ItemMeltingPot;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, the long array, then the int array.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.PackArray(lItemUqIDs);
              packer.PackArray(nNums);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            /// <summary>
            /// GetArray_int64 and GetArray_int32 must match the element types that PackArray wrote,
            /// long then int.
            /// </summary>
            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              lItemUqIDs = Unpacker.GetArray_int64();
              nNums = Unpacker.GetArray_int32();

            }

            /// <summary>
            /// With an empty base, the text is "{}," followed by each array's text and a comma.
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";

              text += ArrayToString(lItemUqIDs) + ",";
              text += ArrayToString(nNums) + ",";
              return text;
            }

            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              // The generic ParseArray type is inferred from the out field, long[] and then int[],
              // in the same order DefaultToString writes them.
              if (!ParseArray(ref p, out this.lItemUqIDs)) return false;
              if (!ParseArray(ref p, out this.nNums)) return false;
              return true;
            }

          };

          /// <summary>
          /// Client request for a share gift. It carries no fields beyond those of ProtocolBase, so
          /// the ID alone identifies the request.
          /// </summary>
          public class C2M_GetLineShareGift : ProtocolBase
          {
            public C2M_GetLineShareGift()
            {
              ID = ProtocolID.C2M_GetLineShareGift;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Only the base fields are written. With packID false and an empty base, the buffer
            /// holds nothing of this class's own.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);

            }

            /// <summary>
            /// With an empty base, the whole text is "{},".
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";

              return text;
            }

            /// <summary>
            /// Only the base part is parsed. Any text after the first "}," is left in p.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              return true;
            }

          };

          /// <summary>
          /// Server reply to the share-gift request: a result byte followed by the share records.
          /// </summary>
          public class M2C_GetLineShareGift : ProtocolBase
          {
            /// <summary>
            /// RESULT uses int as its underlying type, while cResult is a byte, so its values have
            /// to be cast in and out of the field.
            /// </summary>
            public enum RESULT
            {
              SUCCESS = 0,
              ERROR = 1,
              NODATA = 2,
              ISGET = 3,
            };

            /// <summary>
            /// Packed before the array here, unlike the replies above, where the result byte comes
            /// last.
            /// </summary>
            public byte cResult;
            public DB_FBShare_DATA[] fbShareData = new DB_FBShare_DATA[0];

            public M2C_GetLineShareGift()
            {
              ID = ProtocolID.M2C_GetLineShareGift;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, cResult, fbShareData. UnpackMembers reads the same order.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.Pack_byte(cResult);
              packer.PackArray(fbShareData);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              cResult = Unpacker.Get_byte();
              fbShareData = Unpacker.GetArray_ProtocolBase<DB_FBShare_DATA>();

            }

            /// <summary>
            /// With an empty base, cResult 3 and no records, the text is "{},3," followed by the
            /// empty-array text and a comma.
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += cResult.ToString("x") + ",";
              text += ArrayToString(fbShareData) + ",";
              return text;
            }

            /// <summary>
            /// Parses the result byte first, then the DB_FBShare_DATA array, matching
            /// DefaultToString.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              if (!ParseByte(ref p, ref this.cResult)) return false;
              if (!ParseArray<DB_FBShare_DATA>(ref p, out this.fbShareData)) return false;
              return true;
            }

          };

          /// <summary>
          /// Second share-gift request. Its payload is identical to C2M_GetLineShareGift, and only
          /// the ProtocolID set below tells them apart.
          /// </summary>
          public class C2M_GetTwitterShareGift : ProtocolBase
          {
            public C2M_GetTwitterShareGift()
            {
              ID = ProtocolID.C2M_GetTwitterShareGift;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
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
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);

            }

            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";

              return text;
            }

            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              return true;
            }

          };

          /// <summary>
          /// Reply with the same layout, enum and record type as M2C_GetLineShareGift. Only the
          /// ProtocolID differs.
          /// </summary>
          public class M2C_GetTwitterShareGift : ProtocolBase
          {
            public enum RESULT
            {
              SUCCESS = 0,
              ERROR = 1,
              NODATA = 2,
              ISGET = 3,
            };

            public byte cResult;
            /// <summary>
            /// Uses the same DB_FBShare_DATA element type as the other share reply, so both replies
            /// unpack to the same record shape.
            /// </summary>
            public DB_FBShare_DATA[] fbShareData = new DB_FBShare_DATA[0];

            public M2C_GetTwitterShareGift()
            {
              ID = ProtocolID.M2C_GetTwitterShareGift;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Wire order is base fields, cResult, fbShareData, matching UnpackMembers.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.Pack_byte(cResult);
              packer.PackArray(fbShareData);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              cResult = Unpacker.Get_byte();
              fbShareData = Unpacker.GetArray_ProtocolBase<DB_FBShare_DATA>();

            }

            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += cResult.ToString("x") + ",";
              text += ArrayToString(fbShareData) + ",";
              return text;
            }

            /// <summary>
            /// Same handling as the other share reply: the result byte, then the array.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              if (!ParseByte(ref p, ref this.cResult)) return false;
              if (!ParseArray<DB_FBShare_DATA>(ref p, out this.fbShareData)) return false;
              return true;
            }

          };

          /// <summary>
          /// A-side message with no payload of its own. Receiving the ID is the whole signal.
          /// </summary>
          public class A2M_ReloadDataByBKDeleteHero : ProtocolBase
          {
            public A2M_ReloadDataByBKDeleteHero()
            {
              ID = ProtocolID.A2M_ReloadDataByBKDeleteHero;
            }

            /// <summary>
            /// Packs only the optional ID and the base fields.
            /// </summary>
            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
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
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);

            }

            /// <summary>
            /// With an empty base, this yields "{},".
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";

              return text;
            }

            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              return true;
            }

          };

          /// <summary>
          /// Server notice carrying a single result byte.
          /// </summary>
          public class M2C_SendDisConnecting : ProtocolBase
          {
            /// <summary>
            /// SUCCESS, value 0, is the only named code, so any other value in cResult has no name
            /// here.
            /// </summary>
            public enum RESULT
            {
              SUCCESS = 0,
            };

            public byte cResult;

            public M2C_SendDisConnecting()
            {
              ID = ProtocolID.M2C_SendDisConnecting;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// The payload after the base fields is the single cResult byte.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.Pack_byte(cResult);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              cResult = Unpacker.Get_byte();

            }

            /// <summary>
            /// With an empty base and cResult 0, the text is "{},0,".
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += cResult.ToString("x") + ",";
              return text;
            }

            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              if (!ParseByte(ref p, ref this.cResult)) return false;
              return true;
            }

          };

          /// <summary>
          /// Record of nine plain numeric fields: four ints, five longs and two bytes, with no
          /// nested objects or arrays.
          /// </summary>
          public class DB_HITWALL_SCHEDULE : ProtocolBase
          {
            public int iID;
            public int iPicID;
            public long lStartTime;
            public long lCleartime;
            public long lEndTime;
            public byte bIsClear;
            public byte bIsBackup;
            public int iLimitPoint;
            public long lPointRefreshTime;

            public DB_HITWALL_SCHEDULE()
            {
              ID = ProtocolID.DB_HITWALL_SCHEDULE;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
              PackMembers(ref packer);
              Data = packer.GetBuffer();
            }

            /// <summary>
            /// Order is iID, iPicID, the three longs, the two bytes, iLimitPoint,
            /// lPointRefreshTime. Each Pack call's width must match the Get call at the same
            /// position in UnpackMembers.
            /// </summary>
            public override void PackMembers(ref BinaryPacker packer)
            {
              base.PackMembers(ref packer);
              packer.Pack_int32(iID);
              packer.Pack_int32(iPicID);
              packer.Pack_int64(lStartTime);
              packer.Pack_int64(lCleartime);
              packer.Pack_int64(lEndTime);
              packer.Pack_byte(bIsClear);
              packer.Pack_byte(bIsBackup);
              packer.Pack_int32(iLimitPoint);
              packer.Pack_int64(lPointRefreshTime);
            }

            public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
            {
              BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            /// <summary>
            /// Each Get call's width matches PackMembers position for position: Get_int64 for the
            /// longs and Get_byte for the two flags. Reading a long as an int would shift every
            /// later field.
            /// </summary>
            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);
              iID = Unpacker.Get_int32();
              iPicID = Unpacker.Get_int32();
              lStartTime = Unpacker.Get_int64();
              lCleartime = Unpacker.Get_int64();
              lEndTime = Unpacker.Get_int64();
              bIsClear = Unpacker.Get_byte();
              bIsBackup = Unpacker.Get_byte();
              iLimitPoint = Unpacker.Get_int32();
              lPointRefreshTime = Unpacker.Get_int64();

            }

            /// <summary>
            /// Every field is written in hex. For example, iID 10 and iPicID 255 give "a,ff," right
            /// after the base part.
            /// </summary>
            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";
              text += iID.ToString("x") + ",";
              text += iPicID.ToString("x") + ",";
              text += lStartTime.ToString("x") + ",";
              text += lCleartime.ToString("x") + ",";
              text += lEndTime.ToString("x") + ",";
              text += bIsClear.ToString("x") + ",";
              text += bIsBackup.ToString("x") + ",";
              text += iLimitPoint.ToString("x") + ",";
              text += lPointRefreshTime.ToString("x") + ",";
              return text;
            }

            /// <summary>
            /// Parses each field with the parser for its type, ParseInt, ParseLong or ParseByte, in
            /// DefaultToString order. The first failure stops parsing, and the later fields keep
            /// their old values.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }
              if (!ParseInt(ref p, ref this.iID)) return false;
              if (!ParseInt(ref p, ref this.iPicID)) return false;
              if (!ParseLong(ref p, ref this.lStartTime)) return false;
              if (!ParseLong(ref p, ref this.lCleartime)) return false;
              if (!ParseLong(ref p, ref this.lEndTime)) return false;
              if (!ParseByte(ref p, ref this.bIsClear)) return false;
              if (!ParseByte(ref p, ref this.bIsBackup)) return false;
              if (!ParseInt(ref p, ref this.iLimitPoint)) return false;
              if (!ParseLong(ref p, ref this.lPointRefreshTime)) return false;
              return true;
            }

          };

          /// <summary>
          /// Message with no payload beyond the base fields, identified only by its ID.
          /// </summary>
          public class M2A_RefreshHitWallSet : ProtocolBase
          {
            public M2A_RefreshHitWallSet()
            {
              ID = ProtocolID.M2A_RefreshHitWallSet;
            }

            public override void DefaultPack(bool packID)
            {
              BinaryPacker packer = new BinaryPacker();
              if (packID) packer.PackU32((uint)ID);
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
              if (unpackID) ID = (ProtocolID)unpacker.GetU32();
              UnpackMembers(ref unpacker);
              UnpackedIndex = unpacker.Index;
            }

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
              base.UnpackMembers(ref Unpacker);

            }

            public override string DefaultToString()
            {
              string text = base.DefaultToString();
              if (text != string.Empty) text = "{" + text + "},"; else text = "{},";

              return text;
            }

            /// <summary>
            /// Only the optional braced base part is consumed, and the call always succeeds unless
            /// the base parse fails.
            /// </summary>
            public override bool DefaultParse(ref string p)
            {
              if (p == string.Empty) return true;
              if (p[0] == '{')
              {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2);
              }

              return true;
            }

          };
        }
      }
    }
  }
}
