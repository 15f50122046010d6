/*
 * Defines two 2D vector types that also serve as packable messages. Vector2D holds two floats and
 * has two binary forms. DefaultPack and DefaultUnpack write the base members and then x and y as
 * single-precision floats. The overridden Pack and Unpack write only the optional ID and then x
 * and y as 16-bit fixed-point numbers at 1/16 resolution, with no base members, so data must be
 * read by the same pair of methods that wrote it. Vector2DInt holds two ints, packs them as 32-bit
 * values, prints them in hex, and adds a few integer helpers.
 */
using System;
using System.Globalization;

namespace TELRELIN.Network.Protocols.Structure
{
    /// <summary>
    /// 二维物件
    /// </summary>
    public class Vector2D : ProtocolBase
    {
        public float x;
        public float y;

        public Vector2D()
        {
            this.ID = ProtocolID.Vector2D;
        }
        
        public Vector2D(float a, float b) : this()
        {
            x = a;
            y = b;
        }

        /// <summary>
        /// Copies the two components into a new instance, so later changes to either vector do not
        /// affect the other.
        /// </summary>
        public Vector2D(Vector2D v) : this()
        {
            this.x = v.x;
            this.y = v.y;
        }

        /// <summary>
        /// Keeps x and z and drops y, projecting onto the x-z plane: (1, 5, 2) becomes (1, 2).
        /// </summary>
        public Vector2D(ProtocolVector3 v) : this()
        {
            x = v.x;
            y = v.z;
        }

        /// <summary>
        /// A shared instance with public fields, so a change to it is seen wherever ZERO is used.
        /// </summary>
        public static readonly Vector2D ZERO = new Vector2D(0.0f, 0.0f);

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The full-precision form writes 32-bit floats, unlike Pack below.
            packer.Pack_single(this.x);
            packer.Pack_single(this.y);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.x = Unpacker.Get_single();
            this.y = Unpacker.Get_single();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // Floats use the invariant culture's ToString. The text form needs a decimal point,
            // because "," separates fields.
            buffer = buffer + x.ToString(CultureInfo.InvariantCulture) + ",";
            buffer = buffer + y.ToString(CultureInfo.InvariantCulture) + ",";
            return buffer;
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

                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            // x is read before y, the order DefaultToString writes them.
            if (!ParseFloat(ref p, ref this.x)) return false;
            if (!ParseFloat(ref p, ref this.y)) return false;
            return true;
        }

        public override void Pack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            // Stores fixed point with 4 fractional bits. x = 3.53 gives 56.48, which casts to 56,
            // and Unpack reads 56 / 16 = 3.5. The cast truncates toward zero, so −3.53 comes back
            // as −3.5, and the step size is 0.0625. Only values whose scaled form fits a short,
            // about −2048 to 2047.94, can be represented.
            packer.Pack_int16((short)(x * 16));
            packer.Pack_int16((short)(y * 16));

            this.Data = packer.GetBuffer();
        }

        public override void Unpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            // Dividing by 16.0f rather than 16 keeps the division in float, where an integer
            // division would drop the fraction.
            x = Unpacker.Get_int16() / 16.0f;
            y = Unpacker.Get_int16() / 16.0f;

            // This form holds no base members, so the index lands after the optional ID and two
            // 16-bit values.
            this.UnpackedIndex = Unpacker.Index;
        }

        public ProtocolVector3 To3D()
        {
            // The new 3D vector gets y = 0 and takes this y as its z.
            return new ProtocolVector3(this);
        }

        /// <summary>
        /// 求距离的平方
        /// </summary>
        public float GetDistanceDouble(Vector2D p)
        {
            return (p.x - x) * (p.x - x) + (p.y - y) * (p.y - y);
        }

        public override string ToString()
        {
            // String concatenation formats the floats with the current culture, so unlike
            // DefaultToString this text may use a decimal comma, and it is not the form
            // DefaultParse reads.
            return "(" + x + ", " + y + ")";
        }

        public bool IsNaNOrInfinity()
        {
            // Lets callers catch results such as Normal on a zero vector, where 0/0 gives NaN.
            return float.IsInfinity(x) || float.IsNaN(x) || float.IsInfinity(y) || float.IsNaN(y);
        }

        /// <summary>
        /// 向量和的平方(取绝对值)
        /// </summary>
        public float DoubleLength
        {
            get
            {
                // Squared length: (3, 4) gives 25, so comparing against a squared limit avoids a
                // square root.
                return Math.Abs(x * x + y * y);
            }
        }

        /// <summary>
        /// 判定点坐标是否在给定的坐标范围内
        /// </summary>
        public bool IsIn(float x0, float y0, float x1, float y1)
        {
            // The bounds are inclusive on all four sides; if x0 > x1 or y0 > y1, no point passes.
            return x >= x0 && y >= y0 && x <= x1 && y <= y1;
        }

        /// <summary>
        /// 单位化向量
        /// </summary>
        public Vector2D Normal
        {
            get
            {
                return this / Magnitude;
            }
        }

        /// <summary>
        /// 顺时针90度
        /// </summary>
        public Vector2D CW
        {
            get
            {
                // (1, 0) becomes (0, 1), and applying it twice gives (−1, 0).
                return new Vector2D(-y, x);
            }
        }

        /// <summary>
        /// 逆时针90度
        /// </summary>
        public Vector2D CCW
        {
            get
            {
                // (1, 0) becomes (0, −1), and CW followed by CCW returns the original vector.
                return new Vector2D(y, -x);
            }
        }

        /// <summary>
        /// 计算向量的长度(开平方)
        /// </summary>
        public float Magnitude
        {
            get
            {
                // (3, 4) gives sqrt(25) = 5.
                return (float)Math.Sqrt(GetDistanceDouble(new Vector2D(0, 0)));
            }
        }

        /// <summary>
        /// 右乘向量的Y值
        /// </summary>
        public static float Cross_Y(Vector2D left, Vector2D right)
        {
            // (1,0) and (0,1) give 1, and in reverse order −1. The result is 0 when the vectors
            // are parallel or one of them is zero.
            return left.x * right.y - left.y * right.x;
        }

        /// <summary>
        /// 向量加法
        /// </summary>
        public static Vector2D operator +(Vector2D left, Vector2D right)
        {
            return new Vector2D(left.x + right.x, left.y + right.y);
        }

        /// <summary>
        /// 向量减法
        /// </summary>
        public static Vector2D operator -(Vector2D left, Vector2D right)
        {
            return new Vector2D(left.x - right.x, left.y - right.y);
        }

        /// <summary>
        /// 向量与数字相成
        /// </summary>
        public static Vector2D operator *(Vector2D left, long right)
        {
            // The long is converted to float first, so very large factors lose precision.
            return new Vector2D(left.x * right, left.y * right);
        }

        /// <summary>
        /// 向量与数字相成
        /// </summary>
        public static Vector2D operator *(Vector2D left, float right)
        {
            return new Vector2D(left.x * right, left.y * right);
        }

        /// <summary>
        /// 向量乘积
        /// </summary>
        public static float operator *(Vector2D left, Vector2D right)
        {
            // Dot product: (1,2)·(3,4) = 3+8 = 11.
            return left.x * right.x + left.y * right.y;
        }

        /// <summary>
        /// 向量与数字相除
        /// </summary>
        public static Vector2D operator /(Vector2D left, float right)
        {
            // Dividing by 0 gives infinity or NaN components, which IsNaNOrInfinity detects.
            return new Vector2D(left.x / right, left.y / right);
        }
        
    }

    /// <summary>
    /// 整数二维物件
    /// </summary>
    public class Vector2DInt : ProtocolBase
    {
        public int x;
        public int y;

        public Vector2DInt()
        {
            this.ID = ProtocolID.Vector2DInt;
        }

        public Vector2DInt(int a, int b) : this()
        {
            x = a;
            y = b;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Both components are written as full 32-bit ints after the base members, with no
            // scaling.
            packer.Pack_int32(this.x);
            packer.Pack_int32(this.y);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.x = Unpacker.Get_int32();
            this.y = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // Ints print in lowercase hex: 10 prints as "a", and −1 as "ffffffff".
            buffer = buffer + x.ToString("x") + ",";
            buffer = buffer + y.ToString("x") + ",";
            return buffer;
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

                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            // x is read before y, the order DefaultToString writes them.
            if (!ParseInt(ref p, ref this.x)) return false;
            if (!ParseInt(ref p, ref this.y)) return false;
            return true;
        }
        
        /// <summary>
        /// 求距离的平方
        /// </summary>
        public float GetDistanceDouble(Vector2DInt p)
        {
            // The squares and their sum are computed in int, and only the result becomes a float,
            // so the values must fit in an int. From (0,0) to (3,4) the result is 25.
            return (p.x - x) * (p.x - x) + (p.y - y) * (p.y - y);
        }

        /// <summary>
        /// 向量加法
        /// </summary>
        public static Vector2DInt operator +(Vector2DInt left, Vector2DInt right)
        {
            return new Vector2DInt(left.x + right.x, left.y + right.y);
        }

        /// <summary>
        /// 向量与数字相成
        /// </summary>
        public static Vector2DInt operator *(Vector2DInt left, int right)
        {
            // The multiplication is done in int, so each scaled component must stay within int
            // range.
            return new Vector2DInt(left.x * right, left.y * right);
        }
    }
}
