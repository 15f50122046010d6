/*
 * Carries one 64-bit mask of system switches, and the nested SYSTEM_SWITCH_FLAG enum names its
 * bits one by one. The mask is packed as an int64 after the optional ID and the base members, and
 * it is written in text as hex.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_SNSwitch : ProtocolToClient
	{
		/// <summary>
		/// Test a switch with (lSystemSwitch &amp; (long)SYSTEM_SWITCH_FLAG.X) != 0; for example,
		/// 33 (hex 21) has TAKE_VITEM_SYSTEM (1) and ACC_CHARGE_SYSTEM (32) set.
		/// </summary>
		public long lSystemSwitch;

		public A2M_SNSwitch()
		{
			this.ID = ProtocolID.A2M_SNSwitch;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lSystemSwitch);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lSystemSwitch = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text = "{},";
			}
			// Hex text without a prefix, so a mask of 33 prints as "21,".
			return text + this.lSystemSwitch.ToString("x") + ",";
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
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseLong(ref p, ref this.lSystemSwitch);
		}

		/// <summary>
		/// Each member is a single power-of-two bit, so several can be combined in one mask. The
		/// long base type is needed because the bits from 4294967296 (2^32) upward do not fit in 32
		/// bits.
		/// </summary>
		public enum SYSTEM_SWITCH_FLAG : long
		{
			TAKE_VITEM_SYSTEM = 1L,
			EQUIP_SYSTEM = 2L,
			CHARM_SHOP_SYSTEM = 4L,
			BUY_POINT_SYSTEM = 8L,
			FIVE_STAR_SYSTEM = 16L,
			ACC_CHARGE_SYSTEM = 32L,
			PLATINUM_VIP_SYSTEM = 128L,
			DETAIL_VOICE_SYSTEM = 256L,
			PVP_BATTLE_SYSTEM = 512L,
			SIGNIN_ACCCOUNT = 1024L,
			PVE_BATTLE_SYSTEM = 2048L,
			DAILY_AP_SYSTEM = 4096L,
			EVERY_KIND_MESSAGE_SYSTEM = 8192L,
			CUSTOMER_SERVICE_HOTLINE_SYSTEM = 16384L,
			INVITE_CODE_SYSTEM = 32768L,
			SHOPPING_CHARGE_SYSTEM = 65536L,
			CHANGE_VOICE_SYSTEM = 131072L,
			EXPLODE_SYSTEM = 262144L,
			PRINCESSMAKER_SYSTEM = 524288L,
			GUILDMISSION_SYSTEM = 1048576L,
			AWAKENING_RANKUP_SYSTEM = 4194304L,
			ACTIVITY_POINTS_SYSTEM = 8388608L,
			COMBINE_SYSTEM = 16777216L,
			POINT_COLLECTION_SYSTEM = 33554432L,
			BOSS_FIGHT_SYSTEM = 134217728L,
			VOTE_BUTTON = 268435456L,
			COMMUNITY_SHARE_BUTTON = 536870912L,
			GET_PREVIOUS_DAILYGIFT = 4294967296L,
			IMMEDIATE_BATTLE_SYSTEM = 8589934592L,
			CASINO_SYSTEM = 17179869184L,
			MSG_BOARD = 34359738368L,
			TAKAMAGAHARA_FALL = 68719476736L,
			PEACH_TREE_SYSTEM = 1073741824L,
			HITWALL_SYSTEM = 2147483648L,
			// Switches the windows read that no bit above stands for; each takes a free bit, so it stays
			// off until the server sets it. The item melting pot is opened under two names.
			ChaputerSet = 137438953472L,
			MELTING_POT = 274877906944L,
			/// <summary>
			/// Has the same value as MELTING_POT, so ToString on that value may give either name,
			/// and a switch statement cannot have case labels for both.
			/// </summary>
			FY_SYSTEM_FORGE = MELTING_POT,
			FLAG_GM_LIST = 549755813888L,
			SSF_CHINA_GOVERNMENT_ANNOUNCE = 1099511627776L
		}
	}
}
