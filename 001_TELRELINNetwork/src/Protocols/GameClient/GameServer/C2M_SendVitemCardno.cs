/*
 * Sends a single card-number string after the base fields, in binary or comma-separated text form.
 * The nested RESULT enum has an underlying type of int and numbers its failures first. SUCCESS is
 * 5, not 0, so a zero code means F_EXPIRED. Any check for success has to compare against SUCCESS
 * and not against zero.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SendVitemCardno : ProtocolBase
    {
		///  C2M_SendVitemCarno兑换码协议错误返回信息
		 public enum RESULT : int
		 {
			 ///兑换码已过期（冒领码）
			 F_EXPIRED = 0,		
			 ///兑换码已领取，已超过最大领取次数（一码一次）
			 F_CANNOT_REUSE = 1,
			///兑换码已领取，只可以领取一次
			 F_ONLY_ONCE = 2,	
			///错误的兑换码	
			F_ERROR_CODE = 3,	
			 ///已使用过兑换码
			 F_REUSE_BY_PLAYER = 4,		
			 ///成功
			 SUCCESS = 5,		
			 ///服务器cardno对应数据错误
			 F_ITEMDATA_ERROR = 6,
		 };
		/// <summary>
		/// There is no initializer, so pCardno is null until it is assigned, unpacked or parsed.
		/// </summary>
		public string pCardno;
	
        public C2M_SendVitemCardno()
        {
            this.ID = ProtocolID.C2M_SendVitemCardno;
        }
		
        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref  BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The string is the only member written after the base fields.
			packer.Pack_string(pCardno);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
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
			// pCardno is replaced by the unpacked string. The read has to stay in step with
			// Pack_string in PackMembers.
			pCardno = Unpacker.Get_string();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			// The card number is appended as is. A null value concatenates as empty and yields
			// just ",".
			str += pCardno + ",";
			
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
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			// ParseString fills pCardno from p. A false result makes the whole parse return false.
			if (!ProtocolBase.ParseString(ref p, ref pCardno))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
