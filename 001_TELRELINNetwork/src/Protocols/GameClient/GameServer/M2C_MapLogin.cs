/*
 * Server reply to a map login. It carries announcements, daily and weekly first-login flags, an
 * unread mail count, the days since the last login, the player's own data, two gift lists, a
 * system switch value and the server version. The binary order in PackMembers and UnpackMembers
 * differs from the order the fields are declared in; for example, version is packed last.
 * DefaultToString and DefaultParse follow that same packing order, and the other side must match
 * it. Nested messages and array elements are carried without their own IDs.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_MapLogin : ProtocolBase
	{
// BEGIN_DECL
		public DB_Announces_DATA[] pAnnounce = new DB_Announces_DATA[0];	// 접속시 보여줄 공지사항 (공지사항이 없으면 NULL)
		public String version = String.Empty;	// 서버 Version
		public bool is_daily_first;	// 로그인 후 처음 접속했는지
		public int MailCount;	// 읽지 않은 메일 수
		public int UnloginDay;	// 접속 안한 기간( 없으면 -1 )
		public bool is_succeeded;	// 성공여부 - False 이면 뒤의 필드는 무시해도 좋다
        /// <summary>
        /// Carried as one unsigned byte, placed between is_succeeded and SelfData.
        /// </summary>
        public byte cSubSet;
		public M2C_SelfData SelfData;	// 자신의 정보
		public bool is_weekly_first;	// 로그인 후 처음 접속했는지
		public AccChargeGift[] accChargeGifts = new AccChargeGift[0];	// 누적 충전 선물
		public ShoppingCharge[] accShoppingChargeGifts = new ShoppingCharge[0];	// 결제 선물
		/// <summary>
		/// Packed as a signed 64-bit value just before version.
		/// </summary>
		public Int64 lSystemSwitch;
// END_DECL

		#region Constructors
		public M2C_MapLogin() {
			this.ID = ProtocolID.M2C_MapLogin;
		}
		#endregion

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID) packer.PackU32((uint)this.ID);
			
			this.PackMembers(ref packer);
			
			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(pAnnounce); 
			packer.Pack_boolean(is_daily_first); 
			packer.Pack_int32(MailCount); 
			packer.Pack_int32(UnloginDay); 
			// UnpackMembers reads every later field whatever this flag holds, so the sender must
			// still write them all even when it is false.
			packer.Pack_boolean(is_succeeded); 
			packer.Pack_byte(cSubSet);  
			packer.PackProtocolBase(SelfData, false); 
			packer.Pack_boolean(is_weekly_first); 
			packer.PackArray(accChargeGifts); 
			packer.PackArray(accShoppingChargeGifts); 
			packer.Pack_int64(lSystemSwitch); 
			packer.Pack_string(version); 
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) this.ID = (ProtocolID)Unpacker.GetU32();
			
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The array is count-prefixed. A count of 0 gives an empty array, not null.
			pAnnounce = Unpacker.GetArray_ProtocolBase<DB_Announces_DATA>(); 
			is_daily_first = Unpacker.Get_boolean(); 
			MailCount = Unpacker.Get_int32(); 
			UnloginDay = Unpacker.Get_int32(); 
			is_succeeded = Unpacker.Get_boolean(); 
			cSubSet = Unpacker.Get_byte() ; 
			// SelfData takes only the bytes it reports as used, so is_weekly_first is read right
			// after it.
			SelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false); 
			is_weekly_first = Unpacker.Get_boolean(); 
			accChargeGifts = Unpacker.GetArray_ProtocolBase<AccChargeGift>(); 
			accShoppingChargeGifts = Unpacker.GetArray_ProtocolBase<ShoppingCharge>(); 
			lSystemSwitch = Unpacker.Get_int64(); 
			// The version string is the last item in the binary layout, even though it is declared
			// second.
			version = Unpacker.Get_string(); 		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != String.Empty)
				str = "{" + str + "},";
			else
				str = "{},";

			str += ProtocolBase.ArrayToString(pAnnounce) +",";
			// Booleans become "1" or "0", each followed by a comma.
			str += is_daily_first?"1,":"0,";
			str += MailCount.ToString("x")+",";
			// The int fields are written in hex, so an UnloginDay of -1 appears as "ffffffff".
			str += UnloginDay.ToString("x")+",";
			str += is_succeeded?"1,":"0,";
			str += cSubSet.ToString("x")+",";
			str += "{"+SelfData.ToString()+"},";
			str += is_weekly_first?"1,":"0,";
			str += ProtocolBase.ArrayToString(accChargeGifts) +",";
			str += ProtocolBase.ArrayToString(accShoppingChargeGifts) +",";
			str += lSystemSwitch.ToString("x")+",";
			str += version+",";
			return str;
		}

		/// <summary>
		/// Parsing stops at the first field that fails. Fields parsed before it keep their new
		/// values.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if(p == String.Empty) return true;
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) return false;
				int st = p.IndexOf(@"},");
				if(st >=0) p = p.Substring(st+2);
			}

			if(!ProtocolBase.ParseArray<DB_Announces_DATA>(ref p, out pAnnounce)) return false; 
			if(!ProtocolBase.ParseBool(ref p, ref is_daily_first)) return false; 
			if(!ProtocolBase.ParseInt(ref p, ref MailCount)) return false; 
			if(!ProtocolBase.ParseInt(ref p, ref UnloginDay)) return false; 
			if(!ProtocolBase.ParseBool(ref p, ref is_succeeded)) return false; 
			if(!ProtocolBase.ParseByte(ref p, ref cSubSet)) return false; 
			if(!ProtocolBase.ParseProtocol<M2C_SelfData>(ref p, out SelfData)) return false; 
			if(!ProtocolBase.ParseBool(ref p, ref is_weekly_first)) return false; 
			if(!ProtocolBase.ParseArray<AccChargeGift>(ref p, out accChargeGifts)) return false; 
			if(!ProtocolBase.ParseArray<ShoppingCharge>(ref p, out accShoppingChargeGifts)) return false; 
			if(!ProtocolBase.ParseLong(ref p, ref lSystemSwitch)) return false; 
			if(!ProtocolBase.ParseString(ref p, ref version)) return false; 
			return true; 
		}
 	}
}
