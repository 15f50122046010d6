/*
 * Builds a byte message by appending values, in call order, to a private buffer that grows as
 * needed; Count marks how many bytes are in use. Every Pack method ends in PackData, which grows
 * the buffer and copies the new bytes at Count. GetBuffer then hands out the first Count bytes.
 * Numbers use BitConverter and so the machine's byte order, while strings and arrays are preceded
 * by a 16-bit count. This layout differs from BinaryHelper's: single bytes take one byte here
 * rather than two, and strings carry a length prefix instead of a trailing zero.
 */
using System;
using System.Text;

namespace TELRELIN.Network
{
    public class BinaryPacker
    {
        /// <summary>
        /// This is the growth step: the buffer starts at this size, and every resize rounds the
        /// needed size up to a multiple of it.
        /// </summary>
        private const int BUFFER_SIZING = 16;
        /// <summary>
        /// Only the first Count bytes hold packed data; the rest is spare capacity for later calls.
        /// </summary>
        private byte[] BinaryData;

        public BinaryPacker()
        {
            BinaryData = new byte[BUFFER_SIZING];
            Count = 0;
        }

        /// <summary>
        /// The number of bytes packed so far, which is also the offset where the next PackData
        /// writes.
        /// </summary>
        public int Count
        { get; private set; }


        /// <summary>
        /// 梱包されたバイナリ配列を取得
        /// </summary>
        /// <returns>梱包されたバイナリ配列</returns>
        public byte[] GetBuffer()
        {
            // Returns a new array trimmed to Count, so later packing does not change the array the
            // caller already holds.
            byte[] result = new byte[Count];
            System.Buffer.BlockCopy(BinaryData, 0, result, 0, Count);
            return result;
        }

        /// <summary>
        /// 梱包されたバイナリ配列を取得ー線形配列用
        /// </summary>
        /// <returns>梱包されたバイナリ配列</returns>
        public void GetBuffer(ref byte[] result, int index)
        {
            // Copies the Count used bytes into result starting at index. result must already have
            // room for them, since it is neither resized nor reassigned here.
            System.Buffer.BlockCopy(BinaryData, 0, result, index, Count);
        }

        /// <summary>
        /// 任意のバイナリ配列を梱包する
        /// </summary>
        /// <param name="value">バイナリ配列</param>
        public void PackData(byte[] value)
        {
            // A null value throws here when Length is read.
            PackData(value, value.Length);
        }

        /// <summary>
        /// 任意のバイナリ配列を梱包する(梱包するバイトサイズを指定)
        /// </summary>
        /// <param name="value">バイナリ配列</param>
        /// <param name="length">梱包するバイトサイズ</param>
        public void PackData(byte[] value, int length)
        {
            // The buffer grows only when the new bytes would overrun it, rounding Count + length
            // up to a multiple of 16. With Count 10 and length 20, the size becomes (10 + 20 + 15)
            // / 16 * 16 = 32. The existing Count bytes are copied across before the swap, so
            // nothing already packed is lost.
            if (BinaryData.Length < Count + length)
            {
                // 領域が足りないので、bufferの調整
                int AllocSize = ((Count + length + (BUFFER_SIZING - 1)) / BUFFER_SIZING) * BUFFER_SIZING;
                byte[] resized = new byte[AllocSize];
                System.Buffer.BlockCopy(BinaryData, 0, resized, 0, Count);
                BinaryData = resized;
            }

            // length can be smaller than value.Length, in which case only the leading bytes of
            // value are taken; PackU8, PackS8 and PackBool depend on this.
            System.Buffer.BlockCopy(value, 0, BinaryData, Count, length);
            Count += length;
        }

        /// <summary>
        /// 真偽値を梱包する
        /// </summary>
        /// <param name="value">真偽値</param>
        public void PackBool(bool value)
        {
            // BitConverter gives one byte for a bool: 1 for true and 0 for false.
            PackData(BitConverter.GetBytes(value), 1);
        }

        /// <summary>
        /// 符号無し8bit整数を梱包する
        /// </summary>
        /// <param name="value">符号無し8bit整数</param>
        public void PackU8(byte value)
        {
            // The byte is widened to a two-byte short and only its first byte is packed, which is
            // the value itself on a little-endian machine.
            PackData(BitConverter.GetBytes((short)value), 1);
        }

        /// <summary>
        /// 符号無し16bit整数を梱包する
        /// </summary>
        /// <param name="value">符号無し16bit整数</param>
        public void PackU16(ushort value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 符号無し32bit整数を梱包する
        /// </summary>
        /// <param name="value">符号無し32bit整数</param>
        public void PackU32(uint value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 符号無し64bit整数を梱包する
        /// </summary>
        /// <param name="value">符号無し64bit整数</param>
        public void PackU64(ulong value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 符号つき8bit整数を梱包する
        /// </summary>
        /// <param name="value">符号つき8bit整数</param>
        public void PackS8(sbyte value)
        {
            // As in PackU8, only the first byte of the widened short is kept, so -1 packs as 0xFF.
            PackData(BitConverter.GetBytes((short)value), 1);
        }

        /// <summary>
        /// 符号つき16bit整数を梱包する
        /// </summary>
        /// <param name="value">符号つき16bit整数</param>
        public void PackS16(short value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 符号つき32bit整数を梱包する
        /// </summary>
        /// <param name="value">符号つき32bit整数</param>
        public void PackS32(int value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 符号つき64bit整数を梱包する
        /// </summary>
        /// <param name="value">符号つき64bit整数</param>
        public void PackS64(long value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 単精度浮動小数点を梱包する
        /// </summary>
        /// <param name="value">単精度浮動小数点</param>
        public void PackFloat(float value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 倍精度浮動小数点を梱包する
        /// </summary>
        /// <param name="value">倍精度浮動小数点</param>
        public void PackDouble(double value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 文字列を梱包する
        /// </summary>
        /// <param name="value">
        /// <c>null</c> の場合は <c>空の文字列</c> が設定される。
        /// 長さは最大 <c>ushort.MaxValue</c> まで。
        /// </param>
        public void PackString(string value)
        {
            // A null string packs as an empty one: a zero count with no bytes after it. The count
            // is the UTF-8 byte length, not the character count, so "é" writes 2 followed by its
            // two bytes.
            var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            // The cast keeps the count in two bytes, which is where the ushort.MaxValue limit on
            // the encoded length comes from.
            PackU16((ushort)bytes.Length);
            PackData(bytes);
        }

        /// <summary>
        /// ProtocolBase を梱包する
        /// </summary>
        /// <param name="protocol">
        /// コマンドテーブルに指定した型でないと、パースするときに型を解決できない。
        /// </param>
        /// <param name="packID">
        /// デバッグ用フラグ。基本的に true で正しい。
        /// </param>
        public void PackProtocolBase(ProtocolBase protocol, bool packID)
        {
            // Pack is called first so that protocol.Data holds the protocol's bytes before they
            // are appended.
            protocol.Pack(packID);
            PackData(protocol.Data);
        }

        /// <summary>
        /// ProtocolBase を梱包する
        /// </summary>
        /// <param name="protocol">
        /// コマンドテーブルに指定した型でないと、パースするときに型を解決できない。
        /// </param>
        public void PackProtocolBase(ProtocolBase protocol)
        {
            PackProtocolBase(protocol, true);
        }

        /// <summary>
        /// 符号無し8bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号無し8bit整数の配列</param>
        public void PackArray(byte[] values)
        {
            // A byte array goes in as its count followed by all of its raw bytes in one copy.
            PackU16((ushort)values.Length);
            PackData(values);
        }

        /// <summary>
        /// 符号無し16bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号無し16bit整数の配列</param>
        public void PackArray(ushort[] values)
        {
            // After the count, each element is appended in turn. The other numeric array overloads
            // follow the same pattern, using their element's width.
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 符号無し32bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号無し32bit整数の配列</param>
        public void PackArray(uint[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 符号無し64bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号無し64bit整数の配列</param>
        public void PackArray(ulong[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 符号つき8bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号つき8bit整数の配列</param>
        public void PackArray(sbyte[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                // Unlike PackS8, each sbyte here is written as the full two-byte short, so an
                // array of 3 takes 2 + 3 × 2 = 8 bytes.
                PackData(BitConverter.GetBytes((short)value));
            }
        }

        /// <summary>
        /// 符号つき16bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号つき16bit整数の配列</param>
        public void PackArray(short[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 符号つき32bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号つき32bit整数の配列</param>
        public void PackArray(int[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 符号つき64bit整数の配列を梱包する
        /// </summary>
        /// <param name="value">符号つき64bit整数の配列</param>
        public void PackArray(long[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 単精度浮動小数点の配列を梱包する
        /// </summary>
        /// <param name="value">単精度浮動小数点の配列</param>
        public void PackArray(float[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 倍精度浮動小数点の配列を梱包する
        /// </summary>
        /// <param name="value">倍精度浮動小数点の配列</param>
        public void PackArray(double[] values)
        {
            PackU16((ushort)values.Length);
            foreach (var value in values)
            {
                PackData(BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// 文字列の配列を梱包する
        /// </summary>
        /// <param name="value">文字列の配列</param>
        public void PackArray(string[] values)
        {
            // Each string carries its own byte-length prefix after the array count, and null
            // entries pack as empty strings.
            PackU16((ushort)values.Length);

            foreach (var value in values)
            {
                PackString(value);
            }
        }

        /// <summary>
        /// ProtocolBase の配列を梱包する
        /// </summary>
        /// <param name="protocol">ProtocolBase の配列</param>
        public void PackArray(ProtocolBase[] values)
        {
            PackU16((ushort)values.Length);

            foreach (var value in values)
            {
                // Elements are packed with packID false, whereas a single
                // PackProtocolBase(protocol) call passes true.
                PackProtocolBase(value, false);
            }
        }

        /// <summary>
        /// From here on, each method forwards to the Pack method for the type in its name. Pairs
        /// such as Pack_ushort and Pack_uint16 land in the same method.
        /// </summary>
        public void Pack_boolean(bool value)
        {
            PackBool(value);
        }

        public void Pack_byte(byte value)
        {
            PackU8(value);
        }

        public void Pack_ushort(ushort value)
        {
            PackU16(value);
        }

        public void Pack_uint16(ushort value)
        {
            PackU16(value);
        }

        public void Pack_uint(uint value)
        {
            PackU32(value);
        }

        public void Pack_uint32(uint value)
        {
            PackU32(value);
        }

        public void Pack_ulong(ulong value)
        {
            PackU64(value);
        }

        public void Pack_uint64(ulong value)
        {
            PackU64(value);
        }

        public void Pack_sbyte(sbyte value)
        {
            PackS8(value);
        }

        public void Pack_short(short value)
        {
            PackS16(value);
        }

        public void Pack_int16(short value)
        {
            PackS16(value);
        }

        public void Pack_int(int value)
        {
            PackS32(value);
        }

        public void Pack_int32(int value)
        {
            PackS32(value);
        }

        public void Pack_long(long value)
        {
            PackS64(value);
        }

        public void Pack_int64(long value)
        {
            PackS64(value);
        }

        public void Pack_float(float value)
        {
            PackFloat(value);
        }

        public void Pack_single(float value)
        {
            PackFloat(value);
        }

        public void Pack_double(double value)
        {
            PackDouble(value);
        }

        public void Pack_string(string value)
        {
            PackString(value);
        }
    }
}
