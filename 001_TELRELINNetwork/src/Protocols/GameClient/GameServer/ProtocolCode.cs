/*
 * Defines message classes that turn themselves into a binary buffer and back, and into a
 * brace-delimited text form and back. Each class fixes its ProtocolID in the constructor.
 * DefaultPack can write that ID first as an unsigned 32-bit value, then calls PackMembers, which
 * writes the base class's members before any of its own, and stores the bytes in Data.
 * DefaultUnpack reads in that same order and stores how far the unpacker got in UnpackedIndex.
 * DefaultToString and DefaultParse work alike for text: the base part goes inside "{...}," and the
 * class's own fields follow as comma-terminated values, and only DB_SHOP_ITEM_DATA adds fields of
 * its own.
 */
using System;
using Ionic.Zlib;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Has no fields of its own, so both its binary and its text form hold only the optional ID and
	/// whatever ProtocolBase writes.
	/// </summary>
	public class RequestCast: ProtocolBase
	{
      public RequestCast()
		{
			// DefaultPack writes this ID when packID is true; DefaultUnpack with unpackID set
			// replaces it with the value read from the buffer.
			ID = ProtocolID.RequestCast;
		}
		public override void DefaultPack(bool packID)
		{
			// A new packer on each call, so packing twice replaces Data instead of adding to it.
			BinaryPacker packer = new BinaryPacker();
			// The ID comes before all members, so the reader must pass the same flag to
			// DefaultUnpack, or every later member is read from the wrong offset.
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			// Data receives the finished buffer; nothing is sent from this method.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only the base members are written here. A new field would be packed after this call
			// and read at the same point in UnpackMembers.
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				// Whatever ID the buffer holds replaces the one set in the constructor; this
				// method does not compare the two.
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// UnpackedIndex keeps the unpacker's position after the last member, so the object
			// records where its data ended within UnpackData.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Must read exactly what PackMembers wrote, in the same order.
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			// The base text is wrapped as "{...},", and an empty base still gives "{},", so the
			// text always has the shape DefaultParse looks for.
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every member unchanged.
			if(p == string.Empty)
			{
				return true;
			}
			// If the text does not start with '{', the base part is skipped and p is left as it
			// was, and the method still returns true.
			if(p[0] == '{')
			{
			    // Drops the opening brace before the base parser reads.
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				// Moves p to just past the first "}," after what the base consumed. For example,
				// "{},ff," becomes "},ff," once the brace is dropped; if the base leaves that
				// alone, index 0 turns it into "ff,". If no "}," is found, p stays where the base
				// stopped.
				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Same shape as RequestCast with its own ID and no fields of its own.
	/// </summary>
	public class RequestExchangeClose: ProtocolBase
	{
      public RequestExchangeClose()
		{
			// The only line that differs from the other field-less classes; it decides which ID
			// DefaultPack writes.
			ID = ProtocolID.RequestExchangeClose;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			// Writes only the base members, because PackMembers below adds nothing.
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				// Replaces the ID from the constructor with the one read from the buffer.
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			// Produces "{...}," around the base text, or "{}," when the base text is empty.
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			// Input without a leading brace passes through unchanged and still counts as success.
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Same shape as RequestCast with its own ID and no fields of its own.
	/// </summary>
	public class RequestShopClose: ProtocolBase
	{
      public RequestShopClose()
		{
			ID = ProtocolID.RequestShopClose;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// Written only when packID is true; the unpacking side must use the same choice.
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Records the unpacker's position after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				// An empty base still gives "{},", so the text keeps its brace shape.
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Skips the closing "}," that DefaultToString adds after the base text.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class CMD_RequestFriendGroupWndData: ProtocolBase
	{
      public CMD_RequestFriendGroupWndData()
		{
			ID = ProtocolID.CMD_RequestFriendGroupWndData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			// Data holds the ID (if requested) followed by the base members.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the position the unpacker reached after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class M2C_CloseBattleEx: ProtocolBase
	{
      public M2C_CloseBattleEx()
		{
			ID = ProtocolID.M2C_CloseBattleEx;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// The ID goes first so it can be read before anything else.
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Mirrors PackMembers; both only delegate to the base.
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part, if one is present.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class C2M_OnCDTimeToZero: ProtocolBase
	{
      public C2M_OnCDTimeToZero()
		{
			ID = ProtocolID.C2M_OnCDTimeToZero;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			// Nothing but the optional ID and the base members reaches Data.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the unpacker's final position after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class M2C_NoQuestData: ProtocolBase
	{
      public M2C_NoQuestData()
		{
			ID = ProtocolID.M2C_NoQuestData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				// Replaces the ID from the constructor with the one read from the buffer.
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class C2M_LoadEventBookData: ProtocolBase
	{
      public C2M_LoadEventBookData()
		{
			ID = ProtocolID.C2M_LoadEventBookData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the unpacker's final position after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class M2C_StopIdleWork: ProtocolBase
	{
      public M2C_StopIdleWork()
		{
			ID = ProtocolID.M2C_StopIdleWork;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				// Replaces the ID from the constructor with the one read from the buffer.
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class M2C_AccGuildData: ProtocolBase
	{
      public M2C_AccGuildData()
		{
			ID = ProtocolID.M2C_AccGuildData;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the unpacker's final position after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Derives from ProtocolToClient, not ProtocolBase, so its bytes and text are whatever
	/// ProtocolToClient writes; this class adds nothing on top.
	/// </summary>
	public class A2M_ChangeMessageToFriend: ProtocolToClient
	{
      public A2M_ChangeMessageToFriend()
		{
			ID = ProtocolID.A2M_ChangeMessageToFriend;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Delegates to ProtocolToClient's PackMembers, so every member that class defines is
			// written here.
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			// The braces enclose ProtocolToClient's text form.
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				// ProtocolToClient's parser reads the text inside the braces.
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}

    /// <summary>
    /// Derives from LOGCMD_MALL; all of its content comes from that base class.
    /// </summary>
    public class LOG_BUYITEM : LOGCMD_MALL
    {
       public LOG_BUYITEM()
            : base()
        {
            // Runs after the explicit base() call, so this ID replaces any ID the base constructor
            // set.
            ID = ProtocolID.LOG_BUYITEM;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Delegates to LOGCMD_MALL, so every member that class defines is written here.
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Reads back the LOGCMD_MALL members in the order they were packed.
            base.UnpackMembers(ref Unpacker);
        }


        public override string DefaultToString()
        {
            string tempStr = base.DefaultToString();
            if (tempStr != string.Empty)
            {
                tempStr = "{" + tempStr + "},";
            }
            else
            {
                tempStr = "{},";
            }
            return tempStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                // LOGCMD_MALL's parser reads the text inside the braces.
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }

                int tempInd = p.IndexOf("},");
                if (tempInd >= 0)
                {
                    p = p.Substring(tempInd + 2);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The only class here with fields of its own: thirteen values, packed after the base members
    /// in the order they are declared.
    /// </summary>
    public class DB_SHOP_ITEM_DATA : ProtocolBase
    {
        /// <summary>
        /// Byte-backed codes. The message fields below are plain bytes, so pack, unpack and parse
        /// never check them against these enums and any byte value passes through.
        /// </summary>
        public enum TYPE : byte
        {
            POINTS = 1,
            CHARMS = 2,
            PVPPOINTS = 3,
            RANDOMSHOP = 4,
            MONEYS = 5,
            PVEPOINTS = 6,
            SPECIAL = 7,
            RECYCLINGPOINTS = 8,
            CASINOCOINS = 9
        }

        /// <summary>
        /// Uses the same numbers 1 to 9 as TYPE, but value 7 has a different name.
        /// </summary>
        public enum Currency : byte
        {
            POINTS = 1,
            CHARMS = 2,
            PVPPOINTS = 3,
            RANDOMSHOP = 4,
            MONEYS = 5,
            PVEPOINTS = 6,
            BLESSINGPOINT = 7,
            RECYCLINGPOINT = 8,
            CASINOCOINS = 9
        }

        /// <summary>
        /// Values run from 1 to 8.
        /// </summary>
        public enum EffectType : byte
        {
            GIVE_ITEM = 1,
            HERO_BOX = 2,
            ITEM_BOX = 3,
            SPECIAL = 4,
            HERO_SLOT_ADD = 5,
            ITEM_SLOT_ADD = 6,
            RECYCLING_LIMIT_ADD = 7,
            DRAW_EQUIP_BUFF = 8,
        }

        /// <summary>
        /// Two codes, 1 and 2.
        /// </summary>
        public enum LimitType : byte
        {
            ID_DIARY = 1,
            ID_FOREVER = 2
        }

        public uint uShopProductID;
        /// <summary>
        /// A null string here is written by DefaultToString as nothing before its comma, the same
        /// as an empty one, because string concatenation treats null as empty.
        /// </summary>
        public string pShopProductName;
        public uint uShopProductLimit;
        /// <summary>
        /// A raw byte; no path in this class checks it against LimitType.
        /// </summary>
        public byte cShopProductLimitType;
        public byte cShopProductType;
        public uint uShopItemID;
        /// <summary>
        /// A signed 64-bit value; DefaultToString writes it in hex, so -1 appears as
        /// "ffffffffffffffff".
        /// </summary>
        public long lShopProductAddedTime;
        public long lShopProductRemovedTime;
        public byte cShopProductCurrency;
        public uint uShopProductPrice;
        public uint uShopProductOriginalPrice;
        public string pShopProductContent;
        public uint uShopProductClearMap;

        public DB_SHOP_ITEM_DATA()
        {
            ID = ProtocolID.DB_SHOP_ITEM_DATA;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order here is the wire layout and must match UnpackMembers field for field;
            // moving one line, for example uShopItemID above cShopProductType, shifts every later
            // read.
            packer.Pack_uint32(uShopProductID);
            packer.Pack_string(pShopProductName);
            packer.Pack_uint32(uShopProductLimit);
            packer.Pack_byte(cShopProductLimitType);
            packer.Pack_byte(cShopProductType);
            packer.Pack_uint32(uShopItemID);
            packer.Pack_int64(lShopProductAddedTime);
            packer.Pack_int64(lShopProductRemovedTime);
            packer.Pack_byte(cShopProductCurrency);
            packer.Pack_uint32(uShopProductPrice);
            packer.Pack_uint32(uShopProductOriginalPrice);
            packer.Pack_string(pShopProductContent);
            packer.Pack_uint32(uShopProductClearMap);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the thirteen fields back in exactly the order PackMembers wrote them.
            uShopProductID = Unpacker.Get_uint32();
            pShopProductName = Unpacker.Get_string();
            uShopProductLimit = Unpacker.Get_uint32();
            cShopProductLimitType = Unpacker.Get_byte();
            cShopProductType = Unpacker.Get_byte();
            uShopItemID = Unpacker.Get_uint32();
            lShopProductAddedTime = Unpacker.Get_int64();
            lShopProductRemovedTime = Unpacker.Get_int64();
            cShopProductCurrency = Unpacker.Get_byte();
            uShopProductPrice = Unpacker.Get_uint32();
            uShopProductOriginalPrice = Unpacker.Get_uint32();
            pShopProductContent = Unpacker.Get_string();
            uShopProductClearMap = Unpacker.Get_uint32();
        }


        public override string DefaultToString()
        {
            string tempStr = base.DefaultToString();
            if (tempStr != string.Empty)
            {
                tempStr = "{" + tempStr + "},";
            }
            else
            {
                tempStr = "{},";
            }
            // Numbers are written in lowercase hex with no prefix, each followed by a comma; for
            // example a uShopProductID of 255 gives "ff," and 0 gives "0,".
            tempStr += ((uint)uShopProductID).ToString("x") + ",";
            // Strings are written as they are, with no quoting, and followed by a comma.
            tempStr += ((string)pShopProductName) + ",";
            tempStr += ((uint)uShopProductLimit).ToString("x") + ",";
            tempStr += ((byte)cShopProductLimitType).ToString("x") + ",";
            tempStr += ((byte)cShopProductType).ToString("x") + ",";
            tempStr += ((uint)uShopItemID).ToString("x") + ",";
            // Both times go through long ToString("x"), so negative values appear as their
            // sixteen-digit two's-complement hex.
            tempStr += ((long)lShopProductAddedTime).ToString("x") + ",";
            tempStr += ((long)lShopProductRemovedTime).ToString("x") + ",";
            tempStr += ((byte)cShopProductCurrency).ToString("x") + ",";
            tempStr += ((uint)uShopProductPrice).ToString("x") + ",";
            tempStr += ((uint)uShopProductOriginalPrice).ToString("x") + ",";
            tempStr += ((string)pShopProductContent) + ",";
            tempStr += ((uint)uShopProductClearMap).ToString("x") + ",";
            return tempStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // If the text does not start with '{', the base part is skipped and the fields below
            // are read from the start of p.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }

                int tempInd = p.IndexOf("},");
                if (tempInd >= 0)
                {
                    p = p.Substring(tempInd + 2);
                }
            }
            // Fields are parsed in the same order DefaultToString writes them. The first helper
            // that fails stops parsing with false; fields already parsed keep their new values and
            // the later ones keep their old values.
            if (!ParseUInt(ref p, ref uShopProductID))
            {
                return false;
            }
            if (!ParseString(ref p, ref pShopProductName))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref uShopProductLimit))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cShopProductLimitType))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cShopProductType))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref uShopItemID))
            {
                return false;
            }
            // Both timestamps use ParseLong, matching the long hex that DefaultToString writes for
            // them.
            if (!ParseLong(ref p, ref lShopProductAddedTime))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lShopProductRemovedTime))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cShopProductCurrency))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref uShopProductPrice))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref uShopProductOriginalPrice))
            {
                return false;
            }
            // The second string field is read with ParseString, just as pShopProductName was.
            if (!ParseString(ref p, ref pShopProductContent))
            {
                return false;
            }
            if (!ParseUInt(ref p, ref uShopProductClearMap))
            {
                return false;
            }
            // Returns true only after all thirteen fields have been read.
            return true;
        }
    }

	/// <summary>
	/// A field-less message; its body is only what ProtocolBase packs.
	/// </summary>
	public class M2A_RefreshShop: ProtocolBase
	{
      public M2A_RefreshShop()
		{
			ID = ProtocolID.M2A_RefreshShop;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// Written only when packID is true; the unpacking side must use the same choice.
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void  DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the unpacker's final position after the base members.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}


		public override string DefaultToString()
		{
			string tempStr = base.DefaultToString();
			if(tempStr != string.Empty)
			{
				tempStr = "{" + tempStr + "},";
			}
			else
			{
				// An empty base still gives "{},", so the text keeps its brace shape.
				tempStr = "{},";
			}
			return tempStr;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
			    p = p.Substring(1);
				if(!base.DefaultParse(ref p))
				{
					return false;
				}

				int tempInd = p.IndexOf("},");
				if(tempInd >= 0)
				{
					// Moves past the "}," that closes the base part.
					p = p.Substring(tempInd + 2);
				}
			}
			return true;
		}
	}
}
