/*
 * Defines three ProtocolBase messages for a continue-code exchange, and all three use the same
 * contract. DefaultPack starts a fresh BinaryPacker and, if asked, writes the ProtocolID as an
 * unsigned 32-bit value. PackMembers then appends the base fields followed by the class's own
 * fields, and the buffer is stored in Data. DefaultUnpack reads the same sequence back and saves
 * the final read position in UnpackedIndex. DefaultToString and DefaultParse give a
 * comma-separated text form, with the base portion in braces ahead of the class's own fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    using System;
    using TELRELIN.Network.Protocols;

    /// <summary>
    /// Carries an account, a continue ID, a password string and a one-byte result. The strings
    /// start empty rather than null, so a new instance has no null text to pack or print.
    /// </summary>
    public class A2C_InputContinueCode : ProtocolBase
    {
        public string Account = string.Empty;
        public long lContinueID;
        public string pPassword = string.Empty;
        public byte cResult = 0;

        /// <summary>
        /// The constructor stamps the ProtocolID that DefaultPack writes when packID is true.
        /// </summary>
        public A2C_InputContinueCode()
        {
            ID = ProtocolID.A2C_InputContinueCode;
        }


        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();

            // With packID false the buffer begins directly with the member bytes, so the reader
            // must call DefaultUnpack with unpackID false to stay aligned.
            if (packID)
            {
                pPacker.PackU32((uint)ID);
            }

            PackMembers(ref pPacker);

            Data = pPacker.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base fields come first, and the order here (continue ID, account, password, result)
            // must match UnpackMembers exactly, because values are read back by position.
            base.PackMembers(ref packer);

            packer.Pack_int64(lContinueID);
            packer.Pack_string(Account);
            packer.Pack_string(pPassword);
            packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)pUnpacker.GetU32();
            }

            UnpackMembers(ref pUnpacker);

            // UnpackedIndex holds the read position after the last field, which shows how many
            // bytes this message consumed.
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lContinueID = Unpacker.Get_int64();
            Account = Unpacker.Get_string();
            pPassword = Unpacker.Get_string();
            cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            // Base text is wrapped as "{...}," and an empty base still gives "{},". Numbers print
            // in hex, so lContinueID 255, account "a", password "b" and cResult 0 give
            // "{},ff,a,b,0,".
            if (ret != string.Empty)
                ret = "{" + ret + "}," ;
            else
                ret = "{},";
                
            ret += lContinueID.ToString("x") + ",";
            ret += Account + ",";
            ret += pPassword + ",";
            ret += cResult.ToString("x") + ",";

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            // A leading brace marks the base section. The brace is stripped, the base parses its
            // part, then text up to and including the first "}," is dropped. Without a "}," the
            // string stays where the base parse left it.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int ss = p.IndexOf("},");
                if (ss >= 0)
                    p = p.Substring(ss + 2);
            }
            // Each Parse call consumes one field, and the chain stops at the first failure, so
            // fields parsed before it keep their new values.
            if (!ParseLong(ref p, ref lContinueID)) return false;
            if (!ParseString(ref p, ref Account)) return false;
            if (!ParseString(ref p, ref pPassword)) return false;
            if (!ParseByte(ref p, ref cResult)) return false;

            return true;
        }

    }


		/// <summary>
		/// Request carrying only a continue ID and an account, packed and printed in that order.
		/// </summary>
		public class C2A_CheckContinueCode : ProtocolBase
		{
			public string Account = string.Empty;
			public long lContinueID;

			public C2A_CheckContinueCode()
			{
				ID = ProtocolID.C2A_CheckContinueCode;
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

				packer.Pack_int64(lContinueID);
				packer.Pack_string(Account);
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

				lContinueID = Unpacker.Get_int64();
				Account = Unpacker.Get_string();
			}

			public override string DefaultToString()
			{
				string ret = base.DefaultToString();
				if (ret != string.Empty)
					ret = "{" + ret + "}," ;
				else
					ret = "{},";
					
				ret += lContinueID.ToString("x") + ",";
				ret += Account + ",";

				return ret;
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
					int ss = p.IndexOf("},");
					if (ss >= 0)
						p = p.Substring(ss + 2);
				}
				if (!ParseLong(ref p, ref lContinueID)) return false;
				if (!ParseString(ref p, ref Account)) return false;


				return true;
			}

		}


		/// <summary>
		/// Has no fields beyond ProtocolBase, so its packed form is just the optional ID followed
		/// by the base members.
		/// </summary>
		public class A2C_CheckContinueCode : ProtocolBase
		{
			public A2C_CheckContinueCode()
			{
				ID = ProtocolID.A2C_CheckContinueCode;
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

			}

			public override string DefaultToString()
			{
				string ret = base.DefaultToString();
				if (ret != string.Empty)
					ret = "{" + ret + "}," ;
				else
					ret = "{},";
					

				// With no own fields the text is only the braced base part, for example "{}," when
				// the base prints nothing.
				return ret;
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
					int ss = p.IndexOf("},");
					if (ss >= 0)
						p = p.Substring(ss + 2);
				}

				return true;
			}

		}
}
