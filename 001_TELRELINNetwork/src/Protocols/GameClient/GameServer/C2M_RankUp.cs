/*
 * Sends the 64-bit UID of one hero, as a single field after the base fields, in binary or text
 * form. The nested RankUpType enum lists byte-sized outcome codes with Success at 0. COST_MONEY is
 * a static constant value that never travels with the message.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RankUp : ProtocolBase
    {
		/// <summary>
		/// The underlying type is byte, so each value casts to one byte without loss.
		/// </summary>
		public enum RankUpType : byte
		{
			/// 成功
			Success = 0,
			/// 金币不足
			F_NOT_ENOUGH_MONEY = 1,
			/// 材料不足
			F_NOT_ENOUGH_ITEMS = 2,
			/// 当前玩家没有这个英雄
			F_NO_HERO = 3,
			/// 该英雄不能进行升阶操作
			F_CANT_RANKUP = 4,

		}
		/// <summary>
		/// This field is static, so it is not packed, unpacked or parsed. Assigning it changes the
		/// value seen by every instance in the process.
		/// </summary>
		public static int COST_MONEY = 5000;
		public long lRankUpHeroUID;
	
        public C2M_RankUp()
        {
            this.ID = ProtocolID.C2M_RankUp;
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
			// This is the only field written after the base fields, so the payload past them is
			// exactly 8 bytes.
			packer.Pack_int64(lRankUpHeroUID);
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
			lRankUpHeroUID = Unpacker.Get_int64();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			// Prints as lowercase hex. A UID of 4096 gives "1000,", and a negative UID prints in
			// two's complement form.
			str += lRankUpHeroUID.ToString("x") + ",";
			
            return str;
        }

		public override bool DefaultParse(ref string p)
		{
			// An empty string returns true, and lRankUpHeroUID keeps its previous value.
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
			if (!ProtocolBase.ParseLong(ref p, ref lRankUpHeroUID))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
