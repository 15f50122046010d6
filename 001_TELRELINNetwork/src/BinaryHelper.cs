/*
 * Writes primitive values and strings into a byte array the caller supplies, at a running offset,
 * and reads them back. BitConverter does the conversion, so multi-byte values use the machine's
 * byte order. Each Pack call copies the value's bytes to dst at index, moves index past them and
 * returns how many bytes it wrote. Each Unpack call reads at index and moves it by that type's
 * width, so values must be unpacked in the order they were packed. Nothing grows dst: BlockCopy
 * and BitConverter throw when the bytes do not fit.
 */
using System;
using System.Text;

namespace TELRELIN.Network
{
    public class BinaryHelper
    {

        public BinaryHelper()
        {
        }

        /// <summary>
        /// The sbyte is widened to short, so it always takes two bytes; -1 becomes 0xFF 0xFF.
        /// UnpackSint8 reads only the first byte and then skips two, which recovers the value on a
        /// little-endian machine, where the first byte is the low one.
        /// </summary>
        public static int Pack(sbyte int8data, byte[] dst, ref int index )
        {
            byte[] tmp = System.BitConverter.GetBytes((short)int8data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        /// <summary>
        /// This is also widened to two bytes, with the high byte zero, which matches the two-byte
        /// step in UnpackUint8.
        /// </summary>
        public static int Pack(byte uint8data, byte[] dst ,ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes((short)uint8data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(short int16data, byte[] dst , ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(int16data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(UInt16 uint16data, byte[] dst, ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(uint16data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(int int32data, byte[] dst, ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(int32data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(UInt32 uint32data, byte[] dst, ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(uint32data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(UInt64 uint64data, byte[] dst , ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(uint64data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(Int64 sint64data, byte[] dst , ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(sint64data);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(float floatdata, byte[] dst, ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(floatdata);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        public static int Pack(double doubledata, byte[] dst , ref int index)
        {
            byte[] tmp = System.BitConverter.GetBytes(doubledata);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length;
            return tmp.Length;
        }

        /// <summary>
        /// Writes the UTF-8 bytes followed by one zero byte, then returns and advances by the byte
        /// count plus one. For example, "héllo" is 6 bytes plus the terminator, so 7. A null string
        /// throws in GetBytes. A '\0' inside the string ends it at that point when UnpackString
        /// reads it back.
        /// </summary>
        public static int Pack(string stringdata, byte[] dst, ref int index)
        {
            byte[] tmp = Encoding.UTF8.GetBytes(stringdata);
            System.Buffer.BlockCopy(tmp, 0, dst, index, tmp.Length);
            index += tmp.Length + 1;
            // index has already moved past the terminator slot, so index - 1 is where the zero
            // byte goes.
            dst[index - 1] = 0;
            return tmp.Length + 1;
        }

        public static sbyte UnpackSint8(byte[] dst, ref int index)
        {
            sbyte result = (sbyte)dst[index];
            index += 2;
            return result;
        }

        public static byte UnpackUint8(byte[] dst, ref int index)
        {
            byte result = dst[index];
            index += 2;
            return result;
        }

        public static Int16 UnpackSint16(byte[] dst, ref int index)
        {
            Int16 result = System.BitConverter.ToInt16(dst, index);
            index += 2;
            return result;
        }

        public static UInt16 UnpackUint16(byte[] dst, ref int index)
        {
            UInt16 result = System.BitConverter.ToUInt16(dst, index);
            index += 2;
            return result;
        }

        public static Int32 UnpackSint32(byte[] dst, ref int index)
        {
            Int32 result = System.BitConverter.ToInt32(dst, index);
            index += 4;
            return result;
        }

        public static UInt32 UnpackUint32(byte[] dst, ref int index)
        {
            UInt32 result = System.BitConverter.ToUInt32(dst, index);
            index += 4;
            return result;
        }

        public static Int64 UnpackSint64(byte[] dst, ref int index)
        {
            Int64 result = System.BitConverter.ToInt64(dst, index);
            index += 8;
            return result;
        }

        public static UInt64 UnpackUint64(byte[] dst, ref int index)
        {
            UInt64 result = System.BitConverter.ToUInt64(dst, index);
            index += 8;
            return result;
        }

        public static float UnpackFloat(byte[] dst, ref int index)
        {
            float result = System.BitConverter.ToSingle(dst, index);
            index += 4;
            return result;
        }

        public static double UnpackDouble(byte[] dst, ref int index)
        {
            double result = System.BitConverter.ToDouble(dst, index);
            index += 8;
            return result;
        }

        /// <summary>
        /// Decodes everything from index to the end of dst and keeps the text before the first
        /// '\0'. It then moves index past that text and its terminator: bytes 61 62 00 63 at index
        /// 0 return "ab" and leave index at 3. With no zero byte, it returns the rest of the buffer
        /// and still adds one for the terminator.
        /// </summary>
        public static string UnpackString(byte[] dst, ref int index)
        {

            int length = dst.Length - index;
            // Only an index past the end takes this branch, which returns empty without moving
            // index. An index equal to dst.Length returns empty but still moves index by one.
            if (length < 0)
                return string.Empty;
            byte[] stringData = new byte[length];

            System.Buffer.BlockCopy(dst, index, stringData, 0, length);

            string tmp = System.Text.Encoding.UTF8.GetString(stringData);
            string[] tmps = tmp.Split('\0');

            // The step is found by re-encoding the returned text, not by locating the zero byte's
            // offset.
            index += System.Text.Encoding.UTF8.GetByteCount(tmps[0]) + 1;
            return tmps[0];
        }
    }
}
