/*
 * A message with no fields of its own: it carries only its ID and whatever the base type packs.
 * Every override just delegates to the base or frames the base output. The nested TYPE enum, with
 * an int underlying type and SUCCESS at 0, lists reply codes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_TechReset : ProtocolBase
    {
		/// 返回给玩家的提示消息
		public enum TYPE : int
		{
			///成功
			SUCCESS = 0,
			///不出重置条件
			F_DENY_RESET = 1,
			///协议解析包错误
			F_DATA_ERROR = 2,
			///try piont fail
			F_POINT_NOT_ENOUGH = 3,
			///技能重置请求的冒险有问题
			F_ADVANTURE_OUT_OF_LIMIT = 4,
			///技能重置请求的好友技能点有问题
			F_FRIEND_OUT_OF_LIMIT = 5,
			///技能重置请求的指定重置的...
			F_HERO_OUT_OF_LIMIT = 6,
			///道具超出,重置道
			F_ITEM_OUT_OF_LIMIT = 7,
			
        };
        /// <summary>
        /// The constructor only sets ID. That value is what DefaultPack writes when packID is true.
        /// </summary>
        public C2M_TechReset()
        {
            this.ID = ProtocolID.C2M_TechReset;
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
			// Nothing is written beyond the base fields. A packed buffer is the optional 32-bit ID
			// plus the base output.
			base.PackMembers(ref packer);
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
			// Nothing to read past the base fields, so UnpackedIndex ends where the base stopped.
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			
			// The text form is only the wrapped base part, for example "{}," when the base returns
			// an empty string.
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
			// Succeeds once the base part is consumed. Characters left after the first "}," are
			// ignored.
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
