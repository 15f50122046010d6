/*
 * Defines ProtocolVector3, a vector of three floats that is both a packable message and a small
 * math type. PackMembers writes x, y and z as single-precision floats after the base members, and
 * the text form prints them with the invariant culture. The math operators return new instances
 * and leave their operands unchanged. Conversion to and from Vector2D keeps x and z and treats y
 * as the vertical axis that the 2D type drops.
 */
using System;
using TELRELIN.Network.Protocols.Structure;

namespace TELRELIN.Network.Protocols
{
    /// <summary>
    /// 三维物件
    /// </summary>
    public class ProtocolVector3 : ProtocolBase
    {
        public float x;
        public float y;
        public float z;

        public ProtocolVector3()
        {
            this.ID = ProtocolID.ProtocolVector3;
        }

        public ProtocolVector3(float x, float y, float z) : this()
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Places the 2D point on the x-z plane: Vector2D (3, 7) becomes (3, 0, 7), and To2D maps
        /// it back to (3, 7).
        /// </summary>
        public ProtocolVector3(Vector2D p) : this()
        {
            x = p.x;
            y = 0;
            z = p.y;
        }

        /// <summary>
        /// A single shared instance whose fields are public, so any change to it is seen by every
        /// user of ZERO.
        /// </summary>
        public static readonly ProtocolVector3 ZERO = new ProtocolVector3(0.0f, 0.0f, 0.0f);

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
            packer.Pack_single(this.x);
            packer.Pack_single(this.y);
            packer.Pack_single(this.z);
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
            this.z = Unpacker.Get_single();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // The invariant culture keeps "." as the decimal mark, so 1.5 prints as "1.5" in every
            // locale.
            buffer = buffer + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            buffer = buffer + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            buffer = buffer + z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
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

            // Components are read in x, y, z order, the same order DefaultToString writes them.
            if (!ParseFloat(ref p, ref this.x)) return false;
            if (!ParseFloat(ref p, ref this.y)) return false;
            if (!ParseFloat(ref p, ref this.z)) return false;
            return true;
        }
        
        public Vector2D To2D()
        {
            // Any y value is lost in the conversion.
            return new Vector2D(this);
        }

        /// <summary>
        /// 求距离的平方
        /// </summary>
        public float GetDistanceDouble(ProtocolVector3 p)
        {
            // Returns the squared distance without a square root: from (0,0,0) to (1,2,2) it is
            // 1+4+4 = 9.
            return (p.x - x) * (p.x - x) + (p.y - y) * (p.y - y) + (p.z - z) * (p.z - z); 
        }

        /// <summary>
        /// 右乘向量的Y值
        /// </summary>
        public static float Cross_Y(ProtocolVector3 left, ProtocolVector3 right)
        {
            // Uses only x and z. Left (1,0,0) and right (0,0,1) give 1·1 − 0·0 = 1, and swapping
            // them gives −1, so the sign flips with the order.
            return left.x * right.z - left.z * right.x;
        }

        /// <summary>
        /// 单位化向量
        /// </summary>
        public ProtocolVector3 Normal
        {
            get
            {
                // For a zero-length vector Magnitude is 0, and each component becomes 0/0, which
                // is NaN.
                return this / Magnitude;
            }
        }

        /// <summary>
        /// 计算向量的长度(开平方)
        /// </summary>
        public float Magnitude
        {
            get
            {
                // Squared distance to the origin, then a square root: (3,0,4) gives sqrt(25) = 5.
                return (float)Math.Sqrt(GetDistanceDouble(new ProtocolVector3(0, 0, 0)));
            }
        }



        /// <summary>
        /// 向量加法
        /// </summary>
        public static ProtocolVector3 operator +(ProtocolVector3 left, ProtocolVector3 right)
        {
            return new ProtocolVector3(left.x + right.x, left.y + right.y, left.z + right.z);
        }

        /// <summary>
        /// 向量减法
        /// </summary>
        public static ProtocolVector3 operator -(ProtocolVector3 left, ProtocolVector3 right)
        {
            return new ProtocolVector3(left.x - right.x, left.y - right.y, left.z - right.z);
        }

        /// <summary>
        /// 向量与数字相成
        /// </summary>
        public static ProtocolVector3 operator *(ProtocolVector3 left, long right)
        {
            // The long is converted to float before multiplying, so very large factors lose
            // precision.
            return new ProtocolVector3(left.x * right, left.y * right, left.z * right);
        }

        /// <summary>
        /// 向量与数字相成
        /// </summary>
        public static ProtocolVector3 operator *(ProtocolVector3 left, float right)
        {
            return new ProtocolVector3(left.x * right, left.y * right, left.z * right);
        }

        /// <summary>
        /// 向量乘积
        /// </summary>
        public static float operator *(ProtocolVector3 left, ProtocolVector3 right)
        {
            // Dot product: (1,2,3)·(4,5,6) = 4+10+18 = 32.
            return left.x * right.x + left.y * right.y + left.z * right.z;
        }

        /// <summary>
        /// 向量与数字相除
        /// </summary>
        public static ProtocolVector3 operator /(ProtocolVector3 left, float right)
        {
            // Float division by 0 yields infinity or NaN components instead of throwing.
            return new ProtocolVector3(left.x / right, left.y / right, left.z / right);
        }
      
    }
}
