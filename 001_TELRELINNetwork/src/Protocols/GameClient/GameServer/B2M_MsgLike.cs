/*
 * Defines two classes. B2M_MsgLike carries an account id, a 64-bit type, a message id and an array
 * of DB_MSG_DATA entries; B2M_MsgLikeError carries only the account id. Both follow one pattern:
 * DefaultPack optionally writes the 32-bit protocol ID, calls PackMembers and stores the buffer in
 * Data, and DefaultUnpack reverses this and records the end position in UnpackedIndex.
 * DefaultToString writes the base text in braces and then the values in hexadecimal, each followed
 * by a comma. DefaultParse consumes that text in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// B<->M协议类
    /// 前缀描述：B2M
    /// 模块思路：取得留言板点赞排行榜
    /// 
    /// 类名：B2M_MsgLike
    /// 功能：返回留言板点赞排行榜
    /// 引用类：
    ///     DB_MSG_DATA             留言板
    /// </summary>
    public class B2M_MsgLike : ProtocolBase
    {
        public long     aid;	//user account id
        /// <summary>
        /// Packed with Pack_int64, so it takes eight bytes on the wire even though it is called a
        /// type.
        /// </summary>
        public long     type;
        public int      msgID;

        /// <summary>
        /// Starts as an empty array so that a fresh message packs an empty list rather than null.
        /// </summary>
        public DB_MSG_DATA[] msgDatas = new DB_MSG_DATA[0];
        


        public B2M_MsgLike() : base()
        {
            // ID
            ID = ProtocolID.B2M_MsgLike;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
            {
                // 协议ID
                p.PackU32((uint)ID);
            }

            // 成员结构体序列化
            PackMembers(ref p);

            // 赋值数据
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_int64( aid );
            packer.Pack_int64( type );
            // The three fixed-width fields come before the variable-length array. UnpackMembers,
            // DefaultToString and DefaultParse all use this same order, so a new field has to go
            // into the same position in all four methods.
            packer.Pack_int32( msgID );
           

            // 装包变长数组(结构体子类型序列化)
            packer.PackArray(msgDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // 拆包
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
 
            // 反解ID
            if (unpackID)
            {
                // When unpackID is true the first four bytes become ID as they are, with no check
                // that they match this class.
                ID = (ProtocolID)u.GetU32();
            }
   
            // 成员结构体反序列化,传递UnpackedIndex
            UnpackMembers(ref u);

            // 记录反序列化偏移
            UnpackedIndex = u.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // 执行拆包操作

            aid = Unpacker.Get_int64(); 
            type = Unpacker.Get_int64();
            msgID = Unpacker.Get_int32();

            // 拆包数组
            msgDatas = Unpacker.GetArray_ProtocolBase<DB_MSG_DATA>();
  
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != string.Empty)
            {
                str = '{' + str + "},";
            }
            else
            {
                str = "{}" + ",";
            }

            str += aid.ToString("x") + ",";
            str += type.ToString("x") + ",";
            // For example, aid 4096, type 1 and msgID 10 become "1000,1,a," before the array text.
            str += msgID.ToString("x") + ",";
         
            str += ArrayToString(msgDatas) + ",";

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                // If the base parse fails, this returns false, and p has already lost its leading
                // brace.
                if(base.DefaultParse(ref p) == false)
                    return false;

                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            if(ParseLong(ref p, ref aid) == false)
                return false;
            // p is passed by reference so that each call can move past the value it reads. If one
            // call fails, the fields after it keep their old values.
            if(ParseLong(ref p, ref type) == false)
                return false;
            if(ParseInt(ref p, ref msgID) == false)
                return false;

            //解析数组
            if(ParseArray(ref p, out msgDatas) == false)
                return false;
        

            // Text left in p after the array does not cause a failure.
            return true;
        }

    }
     /// <summary>
    /// B<->M协议类
    /// 前缀描述：B2M
    /// 模块思路：取得留言板点赞不合法返回
    /// 
    /// 类名：B2M_MsgLikeError
    /// 功能：取得留言板点赞不合法返回
    /// 引用类：无
    /// </summary>
    public class B2M_MsgLikeError : ProtocolBase
    {
        /// <summary>
        /// The only field of the error reply, so its body after the base members is a single 64-bit
        /// value.
        /// </summary>
        public long aid;	//user account id
        
        public B2M_MsgLikeError() : base()
        {
            // ID
            ID = ProtocolID.B2M_MsgLikeError;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
            {
                // 协议ID
                p.PackU32((uint)ID);
            }

            // 成员结构体序列化
            PackMembers(ref p);

            // 赋值数据
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members come first and aid last, matching UnpackMembers.
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_int64( aid );

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // 拆包
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
 
            // 反解ID
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }
   
            // 成员结构体反序列化,传递UnpackedIndex
            UnpackMembers(ref u);

            // 记录反序列化偏移
            UnpackedIndex = u.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // 执行拆包操作

            aid = Unpacker.Get_int64(); 
  
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != string.Empty)
            {
                str = '{' + str + "},";
            }
            else
            {
                str = "{}" + ",";
            }

            // aid 4096 gives "1000,", and with an empty base the full text is "{},1000,".
            str += aid.ToString("x") + ",";
         

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false)
                    return false;

                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            // aid is the only value parsed; anything after it is not examined before the method
            // returns true.
            if(ParseLong(ref p, ref aid) == false)
                return false;
        

            return true;
        }

    }
}
