/*
 * Reads values in sequence from a byte array through one cursor, index, which every read moves
 * past the bytes it used. Fixed-size numbers are decoded with BitConverter, so they follow the
 * byte order of the machine running the code. Strings and arrays start with a 16-bit count that is
 * read first. A nested ProtocolBase message is decoded by passing the remaining bytes to that
 * message's own Unpack, then moving the cursor by the count it reports. Fields must be read in the
 * same order they were packed, because nothing in the data marks where one field ends.
 */
using System;
using System.Text;

namespace TELRELIN.Network
{
    public class BinaryUnpacker
    {
        #region Methods

        /// <summary>
        /// Current read position. Setting it lets a caller skip ahead or rewind; nothing checks the
        /// new value until the next read.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Total size of the attached buffer, not the bytes still unread. The bytes left are Length
        /// minus Index.
        /// </summary>
        public int Length
        {
            get { return BinaryData.Length; }
        }

        /// <summary>
        /// Swaps in a new buffer and rewinds to offset 0, so one instance can be reused for another
        /// message.
        /// </summary>
        public void Attach(byte[] data)
        {
            this.BinaryData = data;
            this.index = 0;
        }

        public BinaryUnpacker(byte[] data)
        {
            this.Attach(data);
        }
        /// <summary>
        /// Any nonzero byte counts as true, so 0x01 and 0xFF both read as true.
        /// </summary>
        public bool GetBool()
        {
            return BinaryData[index++] != 0 ? true : false;
        }


        public byte GetU8()
        {
            return BinaryData[index++];
        }

        /// <summary>
        /// The fixed-size readers do not call CheckAvailable. A read past the end throws from
        /// BitConverter or the array indexer, and the index moves forward only after a read
        /// succeeds.
        /// </summary>
        public ushort GetU16()
        {
            ushort ui;
            ui = BitConverter.ToUInt16(BinaryData, index);
            index += 2;
            return ui;
        }

        public uint GetU32()
        {
            uint ui;
            ui = BitConverter.ToUInt32(BinaryData, index);
            index += 4;
            return ui;
        }

        public ulong GetU64()
        {
            ulong ui;
            ui = BitConverter.ToUInt64(BinaryData, index);
            index += 8;

            return ui;
        }
        public sbyte GetS8()
        {
            return (sbyte)(BinaryData[index++]);
        }

        public short GetS16()
        {
            short i;
            i = BitConverter.ToInt16(BinaryData, index);
            index += 2;
            return i;
        }

        public int GetS32()
        {
            int i;
            i = BitConverter.ToInt32(BinaryData, index);
            index += 4;
            return i;
        }

        public long GetS64()
        {
            long i;
            i = BitConverter.ToInt64(BinaryData, index);
            index += 8;
            return i;
        }

        public float GetFloat()
        {
            float f;
            f = BitConverter.ToSingle(BinaryData, index);
            index += 4;
            return f;
        }

        public double GetDouble()
        {
            double f;
            f = BitConverter.ToDouble(BinaryData, index);
            index += 8;
            return f;
        }

        /// <summary>
        /// The two-byte prefix counts UTF-8 bytes, not characters. For example, prefix 3 followed
        /// by 'a', 'b', 'c' gives "abc" and moves the index forward by 5.
        /// </summary>
        public string GetString()
        {
            ushort len = GetU16();
            return Encoding.UTF8.GetString(GetData(len));
        }

        /// <summary>
        /// Copies every byte from the cursor to the end into a new array, because Unpack starts
        /// reading at offset 0. The cursor then moves only by the object's UnpackedIndex, so any
        /// fields after the nested message are left for the next call. When unpackID is false, the
        /// nested message is read without a leading 4-byte ID.
        /// </summary>
        public T GetProtocolBase<T>(bool unpackID) where T : ProtocolBase, new()
        {
            int length = Length - index;
            byte[] tmp = new byte[length];
            Array.Copy(BinaryData, index, tmp, 0, length);

            T obj = new T();
            obj.Unpack(tmp, unpackID);
            index += obj.UnpackedIndex;
            return obj;
        }

        /// <summary>
        /// Expects the nested message to start with its 4-byte ID.
        /// </summary>
        public T GetProtocolBase<T>() where T : ProtocolBase, new()
        {
            return GetProtocolBase<T>(true);
        }

        /// <summary>
        /// The range check runs before anything is copied. A length that is too long throws
        /// IndexOutOfRangeException and leaves the index unchanged.
        /// </summary>
        public byte[] GetData(int length)
        {
            CheckAvailable(length);
            byte[] ret;
            ret = new byte[length];
            System.Buffer.BlockCopy(BinaryData, index, ret, 0, length);
            index += length;

            return ret;
        }

        /// <summary>
        /// The check is done in long arithmetic, so a large count times an element size cannot wrap
        /// around. A negative count is rejected as well.
        /// </summary>
        private void CheckAvailable(long byteCount)
        {
            if (byteCount < 0 || byteCount > (long)BinaryData.Length - index)
                throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Each array reader takes a 16-bit count and checks that count times the element size is
        /// still unread before it allocates. A bad count therefore fails early. For example, a
        /// count of 10 for uint needs 40 bytes left.
        /// </summary>
        public bool[] GetArray_bool()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len);
            bool[] ret;

            ret = new bool[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_boolean();

            return ret;
        }

        public byte[] GetArray_byte()
        {
            UInt16 len = GetU16();
            return GetData(len);
        }

        public UInt16[] GetArray_ushort()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 2);
            UInt16[] ret;

            ret = new UInt16[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_ushort();

            return ret;
        }

        public uint[] GetArray_uint()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 4);
            uint[] ret;

            ret = new uint[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_uint();

            return ret;
        }

        public ulong[] GetArray_ulong()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 8);
            ulong[] ret;

            ret = new ulong[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_ulong();

            return ret;
        }

        public sbyte[] GetArray_sbyte()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len);
            sbyte[] ret;

            ret = new sbyte[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_sbyte();

            return ret;
        }

        public int[] GetArray_int()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 4);
            int[] ret;

            ret = new int[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_int();

            return ret;
        }

        public long[] GetArray_long()
        {
            // The count is held as a long here, so the multiplication below is already done in
            // long arithmetic.
            long len = GetU16();
            CheckAvailable(len * 8);
            long[] ret;

            ret = new long[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_long();

            return ret;
        }

        public float[] GetArray_single()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 4);
            float[] ret;

            ret = new float[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_float();

            return ret;
        }

        public double[] GetArray_double()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 8);
            double[] ret;

            ret = new double[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_double();

            return ret;
        }

        /// <summary>
        /// Only 2 bytes per element are checked up front, because that is the least any string
        /// needs for its own length prefix. The string bodies are checked by GetData as each one is
        /// read.
        /// </summary>
        public string[] GetArray_string()
        {
            UInt16 len = GetU16();
            CheckAvailable((long)len * 2);
            string[] ret;

            ret = new string[len];
            for (uint i = 0; i < len; i++)
                ret[i] = this.Get_string();

            return ret;
        }

        /// <summary>
        /// Elements are read without an ID prefix. Element sizes vary, so nothing can be checked in
        /// advance; a count that is too large fails inside the read of an element.
        /// </summary>
        public T[] GetArray_ProtocolBase<T>() where T : ProtocolBase, new()
        {
            UInt16 len = GetU16();
            T[] ret = new T[len];

            for (uint i = 0; i < len; i++)
                ret[i] = GetProtocolBase<T>(false);

            return ret;
        }

        /// <summary>
        /// The Get_ aliases carry wire-type names such as Get_int64 that the protocol classes call.
        /// Each one forwards to the matching Get method.
        /// </summary>
        public bool Get_boolean()
        {
            return GetBool();
        }
        public byte Get_byte()
        {
            return GetU8();
        }
        public byte Get_uint8()
        {
            return GetU8();
        }
        public ushort Get_ushort()
        {
            return GetU16();
        }
        public ushort Get_uint16()
        {
            return GetU16();
        }
        public uint Get_uint()
        {
            return GetU32();
        }
        public uint Get_uint32()
        {
            return GetU32();
        }
        public ulong Get_ulong()
        {
            return GetU64();
        }
        public sbyte Get_sbyte()
        {
            return GetS8();
        }
        public short Get_short()
        {
            return GetS16();
        }
        public short Get_short16()
        {
            return GetS16();
        }
        public int Get_int()
        {
            return GetS32();
        }
        public int Get_int32()
        {
            return GetS32();
        }
        public long Get_long()
        {
            return GetS64();
        }
        public long Get_int64()
        {
            return GetS64();
        }
        public float Get_float()
        {
            return GetFloat();
        }
        public float Get_single()
        {
            return GetFloat();
        }
        public double Get_double()
        {
            return GetDouble();
        }

        public string Get_string()
        {
            return GetString();
        }

        public sbyte Get_int8()
        {
            return GetS8();
        }

        public short Get_int16()
        {
            return GetS16();
        }

        public ulong Get_uint64()
        {
            return GetU64();
        }
        #endregion
        private int index;
        private byte[] BinaryData;

        /// <summary>
        /// More aliases. The internal ones can be called only from inside this assembly.
        /// </summary>
        public int[] GetArray_int32()
        {
            return GetArray_int();
        }

        internal long[] GetArray_int64()
        {
            return this.GetArray_long();
        }

        internal uint[] GetArray_uint32()
        {
            return this.GetArray_uint();
        }

        internal ulong[] GetArray_uint64()
        {
            return this.GetArray_ulong();
        }

        internal ushort[] GetArray_uint16()
        {
            return this.GetArray_ushort();
        }
    }
}
