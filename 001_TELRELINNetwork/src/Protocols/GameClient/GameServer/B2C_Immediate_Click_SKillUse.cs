/*
 * Turns a one-byte result and an array of TeamCmdVerify entries into a binary buffer and a
 * comma-separated text form, and reads them back from either. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers, which handle the base fields first and then cResult and teamCmds
 * in that fixed order. DefaultToString and DefaultParse follow the same order for text, so a
 * change to one method of each pair must be made in the other too.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 从gameserver 返回客户端发送的点击技能指令的包。
	/// </remarks>
	public class B2C_Immediate_Click_SKillUse : ProtocolBase
	{
		public byte cResult;
		/// <summary>
		/// Starts as an empty array, not null, so a newly built message already has an array to
		/// pack and print.
		/// </summary>
		public TeamCmdVerify[] teamCmds = new TeamCmdVerify[]{};

		public B2C_Immediate_Click_SKillUse()
		{
			ID = ProtocolID.B2C_Immediate_Click_SKillUse;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			// PackMembers starts with the base fields, so the optional ID goes ahead of everything
			// the base class writes.
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cResult);//SElement<byte> cResult
			packer.PackArray(teamCmds);//SCompoundElement<TeamCmdVerify[]> teamCmds
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			// Stores the reader's position after the last member, which marks where this message
			// ended in UnpackData.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cResult = Unpacker.Get_byte();//SElement<byte> cResult
			teamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();//SCompoundElement<TeamCmdVerify[]> teamCmds
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			// Printed in lowercase hex, so a result of 10 shows as "a,".
			str += cResult.ToString("x") + ",";//SElement<byte> cResult
			str += ProtocolBase.ArrayToString(teamCmds) + ",";//SCompoundElement<TeamCmdVerify[]> teamCmds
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
				int nEnd = p.IndexOf("},");
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			if (!ProtocolBase.ParseByte(ref p, ref cResult))//SElement<byte> cResult
				return false;
			if (!ProtocolBase.ParseArray<TeamCmdVerify>(ref p, out teamCmds))//SCompoundElement<TeamCmdVerify[]> teamCmds
				return false;
			return true;
		}

		#region  UserDefine
        /// <summary>
        /// The members are numbered by position, so SUCCESS is 0 and ERROR is 1. Inserting or
        /// reordering members shifts those numbers.
        /// </summary>
        public enum RESULT
        {
            SUCCESS,
            ERROR,
        }
		#endregion

	}

}
