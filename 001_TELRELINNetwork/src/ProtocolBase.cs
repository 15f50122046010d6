/*
 * Gives message classes a shared base for binary and text serialization: the public Pack, Unpack,
 * ToString and Parse entry points forward to virtual Default methods that are empty here, so a
 * derived class supplies the real field handling by overriding them. The text form is flat: every
 * scalar is followed by a comma, arrays sit in square brackets and nested messages in braces.
 * Integers are written in hexadecimal and floating-point values in invariant culture. The
 * ArrayToString helpers write that form and the Parse helpers read it back. Each parser consumes
 * its field from the front of a shared string passed by reference, so fields must be read in the
 * same order they were written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.Network
{
	public class ProtocolBase
	{
		/// <summary>
		/// Holds the buffer last passed to the single-argument Unpack; it is the caller's array
		/// itself, not a copy, so later changes to that array show here.
		/// </summary>
		public byte[] Data;

		// Constructor
		public ProtocolBase() {}

		public ProtocolID ID { get; set; }
		public int UnpackedIndex { get; set; }

		// プロトコルIDをバイナリから取り出すだけの処理
		public static ProtocolID UnpackProtocolID(byte[] UnpackData)
		{
			// Calls GetU32 once on a fresh BinaryUnpacker over the buffer and casts the result to
			// ProtocolID; the method is static, so no instance state is read or set.
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			return (ProtocolID)unpacker.GetU32();
		}

		// パック
		public void Pack()
		{
			// Always passes true for packID; what that flag changes is decided by whichever
			// override of DefaultPack runs.
			this.Pack(true);
		}
		/// <summary>
		/// Overriding this replaces the whole packing path, while overriding only DefaultPack keeps
		/// this dispatch in place.
		/// </summary>
		public virtual void Pack(bool packID)
		{
			this.DefaultPack(packID);
		}
		public virtual void DefaultPack(bool packID)
		{
		}
		/// <summary>
		/// PackMembers and UnpackMembers take their packer by ref and are not called anywhere in
		/// this class; overrides decide when they run.
		/// </summary>
		public virtual void PackMembers(ref BinaryPacker packer)
		{
		}

		// アンパック
		public void Unpack(byte[] UnpackData)
		{
			// Data is stored before the virtual unpack runs, so an override can already read it.
			this.Data = UnpackData;
			this.Unpack(UnpackData, true);
		}
		public virtual void Unpack(byte[] UnpackData, bool unpackID)
		{
			this.DefaultUnpack(UnpackData, unpackID);
		}
		public virtual void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
		}
		public virtual void UnpackMembers(ref BinaryUnpacker unpacker)
		{
		}
		/// <summary>
		/// This offset overload does nothing here and is not reached from the other Unpack methods.
		/// </summary>
		public virtual void Unpack(byte[] UnpackData, UInt32 offset)
		{ }

		// 文字列化
		override public string ToString()
		{
			return DefaultToString();
		}
		public virtual string DefaultToString()
		{
			// A class that overrides neither ToString nor DefaultToString therefore prints as an
			// empty string.
			return string.Empty;
		}

		// 文字列からのパース
		public virtual bool Parse(string p)
		{
			// Because p is a value parameter, DefaultParse consumes only this local copy, and the
			// caller's string is left as it was passed.
			return DefaultParse(ref p);
		}
		public virtual bool DefaultParse(ref string p)
		{
			// The base reads no fields and reports success, so a nested message of a type without
			// an override parses as empty.
			return true;
		}

		protected static string ArrayToString(Byte[] values)
		{
			string ss = "[";
			foreach (Byte value in values)
			{
				// Each element is followed by a comma, including the last, to match the parsers'
				// rule that every field ends with one: {1, 255} gives "[1,ff,]" and an empty array
				// gives "[]".
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(UInt16[] values)
		{
			string ss = "[";
			foreach (UInt16 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(UInt32[] values)
		{
			string ss = "[";
			foreach (UInt32 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(UInt64[] values)
		{
			string ss = "[";
			foreach (UInt64 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(SByte[] values)
		{
			string ss = "[";
			foreach (SByte value in values)
			{
				// Signed values are written as the two's-complement hex of their own width, so
				// (sbyte)-1 becomes "ff"; ParseSByte reads that as 255 and its cast turns it back
				// into -1.
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(Int16[] values)
		{
			string ss = "[";
			foreach (Int16 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(Int32[] values)
		{
			string ss = "[";
			foreach (Int32 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(Int64[] values)
		{
			string ss = "[";
			foreach (Int64 value in values)
			{
				ss += value.ToString("x") + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(Single[] values)
		{
			string ss = "[";
			foreach (Single value in values)
			{
				// Invariant culture keeps the decimal separator a '.'; a culture that uses ','
				// would split one number into two fields when it is parsed.
				ss += value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(Double[] values)
		{
			string ss = "[";
			foreach (Double value in values)
			{
				ss += value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(string[] values)
		{
			string ss = "[";
			foreach (string value in values)
			{
				// Strings are written without escaping, so ParseArray for string[] gets an element
				// back whole only when it holds no comma.
				ss += value + ",";
			}
			return ss + "]";
		}

		protected static string ArrayToString(ProtocolBase[] values)
		{
			string ss = "[";
			foreach (ProtocolBase value in values)
			{
				// Each nested message is wrapped in braces and followed by a comma, giving the
				// "}," that ParseProtocol searches for to step past it.
				ss += "{" + value.ToString() + "},";
			}
			return ss + "]";
		}

		protected static bool ParseBool(ref string p, ref bool value)
		{
			// An empty string or a leading '}' means the enclosing message has no more fields. The
			// method then succeeds without consuming anything and leaves value as it was, so
			// missing trailing fields keep their current values.
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			// indexComma < 1 rejects both a missing comma and an empty field such as ",".
			if (indexComma < 1) { return false; } // 失敗
			long x;
			// The field is read as hex and any nonzero value gives true: "1,x" and "ff,x" both
			// yield true and leave p as "x".
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (x != 0);
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseString(ref string p, ref string value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = 0;
			{
				indexComma = p.IndexOf(',');
				if (indexComma < 0) { return false; } // 失敗
			}
			// Unlike the numeric parsers, an empty field is accepted because only a missing comma
			// fails: "ab,cd" gives value "ab" and p "cd", while ",cd" gives value "" and p "cd".
			value = p.Substring(0, indexComma);
			p = p.Substring(indexComma + 1);
			return true;
		}

		// Free text with "%" and "," written as "%25" and "%2C", so that ParseString, which reads up to
		// the next comma, gets it whole; ParseEscapedString turns them back.
		protected static string EscapeString(string value)
		{
			return value.Replace("%", "%25").Replace(",", "%2C");
		}

		protected static bool ParseEscapedString(ref string p, ref string value)
		{
			if (!ParseString(ref p, ref value))
			{ return false; } // 失敗
			// "%2C" is restored before "%25" so that a literal "%2C" survives the round trip. It
			// was written as "%252C", which contains no "%2C", and the second replace turns it
			// back into "%2C"; the other order would produce ",".
			value = value.Replace("%2C", ",").Replace("%25", "%");
			return true;
		}

		protected static bool ParseFloat(ref string p, ref float value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			// Invariant culture matches ArrayToString, so "1.5,x" yields 1.5; when TryParse fails
			// it has already set value to 0 through the out argument.
			if (!System.Single.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
			{ return false; } // 失敗
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseDouble(ref string p, ref double value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			// Works the same way at double precision, including value being zeroed when TryParse
			// fails.
			if (!System.Double.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
			{ return false; } // 失敗
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseByte(ref string p, ref byte value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			// HexNumber allows no sign, so the text is read as an Int64 and the cast keeps its low
			// 8 bits in the default unchecked context: "1ff," gives 0xff.
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (byte)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseSByte(ref string p, ref sbyte value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (sbyte)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseUShort(ref string p, ref ushort value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (ushort)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseShort(ref string p, ref short value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (short)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseUInt(ref string p, ref uint value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = (uint)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseInt(ref string p, ref int value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			long x;
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			// ArrayToString writes -1 as "ffffffff", which parses to 4294967295 as an Int64, and
			// the int cast turns it back into -1.
			value = (int)x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseULong(ref string p, ref ulong value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			System.UInt64 x;
			// Parses straight into UInt64, so no narrowing cast is needed.
			if (!System.UInt64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out x))
			{ return false; } // 失敗
			value = x;
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseLong(ref string p, ref Int64 value)
		{
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			int indexComma = p.IndexOf(',');
			if (indexComma < 1) { return false; } // 失敗
			// Parses straight into value. HexNumber reads 16 digits as the full 64-bit pattern, so
			// "ffffffffffffffff" gives -1, matching how Int64 values are written; on failure value
			// is zeroed.
			if (!System.Int64.TryParse(p.Substring(0, indexComma), System.Globalization.NumberStyles.HexNumber, null, out value))
			{ return false; } // 失敗
			p = p.Substring(indexComma + 1);
			return true;
		}

		protected static bool ParseProtocol<T>(ref string p, out T value)
			where T : ProtocolBase, new()
		{
			value = new T();
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '{') { return false; } // 失敗
			p = p.Substring(1);
			if (!value.DefaultParse(ref p))
			{ return false; } // 失敗
			int indexEock = p.IndexOf("},");
			if (indexEock >= 0)
			{
				// Steps past the first "}," found after the nested fields. If there is none, p
				// stays where DefaultParse left it and the method still succeeds.
				p = p.Substring(indexEock + 2);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out bool[] values)
		{
			// values is assigned first, so every early return, success or failure, hands back an
			// empty array.
			values = new bool[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			// A field that starts with neither '[' nor '}' is not an array and fails.
			if (p[0] != '[') { return false; } // 失敗
			List<bool> arr = new List<bool>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				bool val = false;
				// A '}' before the ']' must fail here: ParseBool would succeed on it without
				// consuming anything, and the loop would never end.
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseBool(ref p, ref val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			// The closing bracket and the comma after it are each consumed only if present.
			// "[1,0,],x" gives {true, false} and leaves p as "x", and input that ends without ']'
			// still succeeds with the elements already read.
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out string[] values)
		{
			values = new string[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<string> arr = new List<string>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				string val = string.Empty;
				if (p[0] == '}') { return false; } // 失敗
				// Empty elements are allowed, so "[a,,b,]" gives three strings with an empty one
				// in the middle.
				if (!ParseString(ref p, ref val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out float[] values)
		{
			values = new float[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<float> arr = new List<float>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				float val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseFloat(ref p, ref val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out double[] values)
		{
			values = new double[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<double> arr = new List<double>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				double val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseDouble(ref p, ref val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out byte[] values)
		{
			values = new byte[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<byte> arr = new List<byte>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				// Integer elements of every width up to 64 bits go through ParseLong and are then
				// narrowed, so "[1ff,]" gives the single byte 0xff in the default unchecked
				// context.
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				arr.Add((byte)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out sbyte[] values)
		{
			values = new sbyte[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<sbyte> arr = new List<sbyte>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				// A negative element arrives in the hex of its own width, such as "ff" for -1, and
				// the sbyte cast restores the sign.
				arr.Add((sbyte)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out ushort[] values)
		{
			values = new ushort[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<ushort> arr = new List<ushort>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				arr.Add((ushort)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out short[] values)
		{
			values = new short[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<short> arr = new List<short>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				arr.Add((short)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out uint[] values)
		{
			values = new uint[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<uint> arr = new List<uint>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				arr.Add((uint)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out int[] values)
		{
			values = new int[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<int> arr = new List<int>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				// "ffffffff" is read as 4294967295 and the int cast turns it back into -1, the
				// value ArrayToString wrote.
				arr.Add((int)val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out ulong[] values)
		{
			values = new ulong[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; }// ok
			if (p[0] != '[')
			{ return false; } // 失敗
			List<ulong> arr = new List<ulong>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				ulong val = 0;
				if (p[0] == '}') { return false; } // 失敗
				// Unsigned 64-bit elements use ParseULong instead of ParseLong, so no cast
				// follows.
				if (!ParseULong(ref p, ref val))
				{ return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray(ref string p, out Int64[] values)
		{
			values = new Int64[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<Int64> arr = new List<Int64>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				Int64 val = 0;
				if (p[0] == '}') { return false; } // 失敗
				if (!ParseLong(ref p, ref val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				p = p.Substring(1);
			}
			return true;
		}

		protected static bool ParseArray<T>(ref string p, out T[] values)
			where T : ProtocolBase, new()
		{
			values = new T[0];
			if (p == string.Empty || p[0] == '}')
			{ return true; } // ok
			if (p[0] != '[') { return false; } // 失敗
			List<T> arr = new List<T>();
			p = p.Substring(1);
			while (p != string.Empty && p[0] != ']')
			{
				T val;
				// A bare '}' would make ParseProtocol return a fresh object without consuming
				// anything, so it fails here to keep the loop from spinning.
				if (p[0] == '}') { return false; } // 失敗
				// Each element is a braced message. ParseProtocol consumes it up to and including
				// its "},", so the loop resumes at the next '{' or at the closing ']'.
				if (!ParseProtocol<T>(ref p, out val)) { return false; } // 失敗
				arr.Add(val);
			}
			values = arr.ToArray();
			if (p != string.Empty && p[0] == ']')
			{
				p = p.Substring(1);
			}
			if (p != string.Empty && p[0] == ',')
			{
				// Any comma after ']' is consumed, so the caller's next field starts at p[0].
				p = p.Substring(1);
			}
			return true;
		}
	}
}
