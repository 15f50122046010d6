/*
 * Defines four account-lock messages in two shapes. C2M_AccountLock and M2A_AccountLock carry a
 * login ID, a lock type byte and a lock ID string. A2M_AccountLock and M2C_AccountLock carry a
 * result byte, a lock type byte and a new account string. Each packs an optional 32-bit
 * ProtocolID, then the base members, then its own fields in a fixed order that UnpackMembers reads
 * back, and each offers a braced, comma-separated text form. A2M_AccountLock derives from
 * ProtocolToClient instead of ProtocolBase, so its base members come from that class.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    using System;
    using TELRELIN.Network.Protocols;
    using TELRELIN;

    //账号锁定
    public class C2M_AccountLock : ProtocolBase
    {
        /// <summary>
        /// Result codes for the lock operation: SUCCESS is 0 and the failure cases are 1 to 3, as
        /// their comments name them.
        /// </summary>
        public enum TYPE : int
        {
            SUCCESS = 0,
            F_FAILED = 1,     //账号锁定操作失败
            F_REPEAT_1 = 2,   //已设置过新的账号
            F_REPEAT_2 = 3,   //已设置过密码
        }

        public long lLoginID;   //设定为UniqueID
        public byte cLockType;
        /// <summary>
        /// pLockID has no initializer, so it stays null until assigned or unpacked. String
        /// concatenation in DefaultToString then adds nothing for it before the comma.
        /// </summary>
        public string pLockID;

        public C2M_AccountLock()
        {
            ID = ProtocolID.C2M_AccountLock;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Order is login ID, lock type, lock ID. M2A_AccountLock uses the same field layout
            // under a different ID.
            packer.Pack_int64(lLoginID);
            packer.Pack_byte(cLockType);
            packer.Pack_string(pLockID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }
            // Own fields are read right after the optional ID, in the order PackMembers wrote
            // them.
            UnpackMembers(ref pUnpacker);

            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lLoginID = Unpacker.Get_int64();
            cLockType = Unpacker.Get_byte();
            pLockID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";

            // With an empty base, lLoginID 26, cLockType 1 and pLockID "k" give "{},1a,1,k,".
            ret += lLoginID.ToString("x") + ",";
            ret += cLockType.ToString("x") + ",";
            ret += pLockID + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ss = p.IndexOf("},");
                if (ss >= 0) p = p.Substring(ss + 2);
            }
            // Fields are parsed in the order DefaultToString wrote them. A failing step returns
            // false with the earlier fields already assigned.
            if (!ParseLong(ref p, ref lLoginID)) return false;
            if (!ParseByte(ref p, ref cLockType)) return false;
            if (!ParseString(ref p, ref pLockID)) return false;

            return true;
        }
    }  
    
    /// <summary>
    /// Same fields, order and text form as C2M_AccountLock, but stamped with its own ProtocolID.
    /// </summary>
    public class M2A_AccountLock : ProtocolBase
    {
        public long lLoginID;   //设定为UniqueID
        public byte cLockType;
        public string pLockID;

        public M2A_AccountLock()
        {
            ID = ProtocolID.M2A_AccountLock;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lLoginID);
            packer.Pack_byte(cLockType);
            packer.Pack_string(pLockID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }
            UnpackMembers(ref pUnpacker);

            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lLoginID = Unpacker.Get_int64();
            cLockType = Unpacker.Get_byte();
            pLockID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";

            ret += lLoginID.ToString("x") + ",";
            ret += cLockType.ToString("x") + ",";
            ret += pLockID + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ss = p.IndexOf("},");
                if (ss >= 0) p = p.Substring(ss + 2);
            }
            if (!ParseLong(ref p, ref lLoginID)) return false;
            if (!ParseByte(ref p, ref cLockType)) return false;
            if (!ParseString(ref p, ref pLockID)) return false;

            return true;
        }
    }  
  
	/// <summary>
	/// Reply shape: result byte, lock type byte, then the new account string. Because it derives
	/// from ProtocolToClient, base.PackMembers and base.UnpackMembers handle whatever that class
	/// places ahead of these fields.
	/// </summary>
	public class A2M_AccountLock : ProtocolToClient
	{
		public byte cResult;
		public byte cLockType;
		public string pNewAccount;

		public A2M_AccountLock()
		{
			ID = ProtocolID.A2M_AccountLock;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker pPacker = new BinaryPacker();

			if (packID)
			{
				pPacker.PackU32((uint)ID);
			}

			PackMembers(ref pPacker);

			Data = pPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// Here the result byte leads, while in the request classes the 64-bit ID comes first.
			// UnpackMembers mirrors this order.
			packer.Pack_byte(cResult);
			packer.Pack_byte(cLockType);
			packer.Pack_string(pNewAccount);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)pUnpacker.GetU32();
			}
			UnpackMembers(ref pUnpacker);

			UnpackedIndex = pUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			cResult = Unpacker.Get_byte();
			cLockType = Unpacker.Get_byte();
			pNewAccount = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty)
				ret = "{" + ret + "},";
			else
				ret = "{},";

			// Both bytes print in hex, so a result of 10 appears as "a,".
			ret += cResult.ToString("x") + ",";
			ret += cLockType.ToString("x") + ",";
			ret += pNewAccount + ",";

			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p)) return false;
				int ss = p.IndexOf("},");
				if (ss >= 0) p = p.Substring(ss + 2);
			}
			if (!ParseByte(ref p, ref cResult)) return false;
			if (!ParseByte(ref p, ref cLockType)) return false;
			if (!ParseString(ref p, ref pNewAccount)) return false;

			return true;
		}
	}  
         
	/// <summary>
	/// Same fields and order as A2M_AccountLock but derived from ProtocolBase. Its packed bytes can
	/// therefore differ from A2M_AccountLock by whatever ProtocolToClient adds to the base members.
	/// </summary>
	public class M2C_AccountLock : ProtocolBase
	{
		public byte cResult;
		public byte cLockType;
		public string pNewAccount;

		public M2C_AccountLock()
		{
			ID = ProtocolID.M2C_AccountLock;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker pPacker = new BinaryPacker();

			if (packID)
			{
				pPacker.PackU32((uint)ID);
			}

			PackMembers(ref pPacker);

			Data = pPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			packer.Pack_byte(cResult);
			packer.Pack_byte(cLockType);
			packer.Pack_string(pNewAccount);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)pUnpacker.GetU32();
			}
			UnpackMembers(ref pUnpacker);

			UnpackedIndex = pUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			cResult = Unpacker.Get_byte();
			cLockType = Unpacker.Get_byte();
			pNewAccount = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty)
				ret = "{" + ret + "},";
			else
				ret = "{},";

			ret += cResult.ToString("x") + ",";
			ret += cLockType.ToString("x") + ",";
			ret += pNewAccount + ",";

			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p)) return false;
				int ss = p.IndexOf("},");
				if (ss >= 0) p = p.Substring(ss + 2);
			}
			// Parsing follows the packed order: result, lock type, then the account string.
			if (!ParseByte(ref p, ref cResult)) return false;
			if (!ParseByte(ref p, ref cLockType)) return false;
			if (!ParseString(ref p, ref pNewAccount)) return false;

			return true;
		}
	}  
}
