/*
 * Carries a login id, a token string and a platform byte, packed after the base members in that
 * order and read back in the same order. The text form prints the two numbers as hex and the token
 * unchanged.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2A_SetNotifyToken
	public class M2A_SetNotifyToken : ProtocolBase
	{
		public long					lLoginID;
		/// <summary>
		/// Starts as an empty string rather than null, so a new instance packs and prints without
		/// setting it.
		/// </summary>
		public string				sToken 							= string.Empty;
		public byte					bPlatform;

		public M2A_SetNotifyToken()
		{
			ID = ProtocolID.M2A_SetNotifyToken;
		}

		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File 	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lLoginID);
			// The string is packed between the two numeric fields, and Get_string reads it in that
			// position on unpack.
			packer.Pack_string(sToken);
			packer.Pack_byte(bPlatform);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			UnpackedIndex		= File.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lLoginID			= Unpacker.Get_int64();
			sToken				= Unpacker.Get_string();
			bPlatform			= Unpacker.Get_byte();
		}


		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= lLoginID.ToString("x") + ",";
			// The token is added unchanged rather than as hex, so ParseString must consume it
			// between the login id and the platform byte.
			text			+= sToken + ",";
			text			+= bPlatform.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p			= p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				var index	= p.IndexOf("},");
				if(index >= 0)
					p		= p.Substring(index + 2);
			}

			if(!ParseLong(ref p, ref lLoginID))
				return false;
			// ParseString runs after ParseLong and before ParseByte, in the same order
			// DefaultToString writes the fields.
			if(!ParseString(ref p, ref sToken))
				return false;
			if(!ParseByte(ref p, ref bPlatform))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2A_SetNotifyToken
}
