/*
 * Carries one login_id and eighteen DrawCardLog arrays, and converts them between field values, a
 * binary buffer and a comma-separated text form. DefaultPack and DefaultUnpack wrap PackMembers
 * and UnpackMembers, writing or reading the ProtocolID first when asked. DefaultToString and
 * DefaultParse do the same job for text. All four conversions handle the base class part first,
 * then the fields in one fixed order: login_id, the three By* arrays, BySpecial1 to BySpecial10,
 * then spDrawCardLogs1 to 5. A change to the order or the field list has to be made in all four
 * methods.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetDrawCardLogNew :  ProtocolBase
	{
		/// <summary>
		/// Written first after the base members and printed in hexadecimal by DefaultToString, so a
		/// login_id of 255 appears as "ff,". The arrays below start empty rather than null, so a
		/// new instance has a value in every array before any unpack or parse.
		/// </summary>
		public long login_id;	
		
		//抽卡记录
		public DrawCardLog[] drawCardLogsByPoint = new DrawCardLog[0];
		//钻石记录
		public DrawCardLog[] drawCardLogsByMoney = new DrawCardLog[0];
		//行会点记录
		public DrawCardLog[] drawCardLogsByLink = new DrawCardLog[0];
		
		//竞技场点数信息
		public DrawCardLog[] drawCardLogsBySpecial1 = new DrawCardLog[0];
		//世界boss点数
		public DrawCardLog[] drawCardLogsBySpecial2 = new DrawCardLog[0];
		//乱斗场点数
		public DrawCardLog[] drawCardLogsBySpecial3 = new DrawCardLog[0];
		//特殊副本点数
		public DrawCardLog[] drawCardLogsBySpecial4 = new DrawCardLog[0];
		//太晶石商店点数
		public DrawCardLog[] drawCardLogsBySpecial5 = new DrawCardLog[0];
		//竞技场奖杯
		public DrawCardLog[] drawCardLogsBySpecial6 = new DrawCardLog[0];
		//特殊副本扫荡点数
		public DrawCardLog[] drawCardLogsBySpecial7 = new DrawCardLog[0];
		//上交物品点数
		public DrawCardLog[] drawCardLogsBySpecial8 = new DrawCardLog[0];
		//行会战点数
		public DrawCardLog[] drawCardLogsBySpecial9 = new DrawCardLog[0];
		//行会战奖杯
		public DrawCardLog[] drawCardLogsBySpecial10 = new DrawCardLog[0];
		//功勋点数
		public DrawCardLog[] spDrawCardLogs1 = new DrawCardLog[0];
		//幻境商店功勋点数
		public DrawCardLog[] spDrawCardLogs2 = new DrawCardLog[0];
		//幻境扫荡点数
		public DrawCardLog[] spDrawCardLogs3 = new DrawCardLog[0];
		//幻境挑战总点数
		public DrawCardLog[] spDrawCardLogs4 = new DrawCardLog[0];
		//幻境挑战获得功勋次数
		public DrawCardLog[] spDrawCardLogs5 = new DrawCardLog[0];



				
		/// <summary>
		/// Sets ID to this message's ProtocolID. DefaultPack writes this value when packID is true,
		/// and DefaultUnpack overwrites it when unpackID is true.
		/// </summary>
		public A2M_GetDrawCardLogNew()
		{
			this.ID = ProtocolID.A2M_GetDrawCardLogNew;
		}
		
		/// <summary>
		/// Builds Data from scratch with a new packer on each call, so the earlier contents of Data
		/// are replaced, not appended to.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// When packID is true the buffer starts with the ID as an unsigned 32-bit value. The
			// reader must then call DefaultUnpack with unpackID true, or every later field is read
			// from the wrong position.
			if (packID)
			{
				packer.PackU32((uint)(this.ID));	// 保存协议ID
			}	
			this.PackMembers(ref packer);
			// Data holds only what this call packed. Fields changed afterwards are not reflected
			// until DefaultPack runs again.
			this.Data = packer.GetBuffer();
		}
		
		/// <summary>
		/// Writes the base class members, then login_id, then each array, in the same order
		/// UnpackMembers reads them back. UnpackMembers reads by position only, so position alone
		/// decides which array is which.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members come first because UnpackMembers also reads them first.
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);	
			
			// The three By* arrays come before the numbered ones. The text form and the parser use
			// this same order.
			packer.PackArray(this.drawCardLogsByPoint);
			
			packer.PackArray(this.drawCardLogsByMoney);
			
			packer.PackArray(this.drawCardLogsByLink);
			
			packer.PackArray(this.drawCardLogsBySpecial1);
			
			packer.PackArray(this.drawCardLogsBySpecial2);
			
			packer.PackArray(this.drawCardLogsBySpecial3);
			
			packer.PackArray(this.drawCardLogsBySpecial4);
			
			packer.PackArray(this.drawCardLogsBySpecial5);
			
			packer.PackArray(this.drawCardLogsBySpecial6);
			
			packer.PackArray(this.drawCardLogsBySpecial7);
			
			packer.PackArray(this.drawCardLogsBySpecial8);
			
			packer.PackArray(this.drawCardLogsBySpecial9);
			
			packer.PackArray(this.drawCardLogsBySpecial10);
			
			// The sp arrays follow BySpecial10 on every path, binary and text alike.
			packer.PackArray(this.spDrawCardLogs1);
			
			packer.PackArray(this.spDrawCardLogs2);
			
			packer.PackArray(this.spDrawCardLogs3);
			
			packer.PackArray(this.spDrawCardLogs4);
			
			packer.PackArray(this.spDrawCardLogs5);
		}
		
		/// <summary>
		/// Reads a buffer produced by DefaultPack. unpackID must match the packID used there.
		/// Fields are replaced in place as they are read.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// The ID read from the buffer replaces the one set by the constructor.
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// UnpackedIndex records where reading stopped, which tells how far into a longer
			// buffer this message reached.
			this.UnpackedIndex = unpacker.Index;
		}
		
		/// <summary>
		/// Mirrors PackMembers. It reads the base members, login_id and the eighteen arrays in the
		/// same order, and each read replaces the current array with a newly read one.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();	
			
			this.drawCardLogsByPoint = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsByMoney = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsByLink = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial1 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial2 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial3 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial4 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial5 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial6 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial7 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial8 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial9 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.drawCardLogsBySpecial10 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.spDrawCardLogs1 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.spDrawCardLogs2 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.spDrawCardLogs3 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.spDrawCardLogs4 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.spDrawCardLogs5 = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
		}
		
		/// <summary>
		/// Produces the braced base part, then login_id in hexadecimal, then each array in the form
		/// ArrayToString gives. Every item is followed by a comma.
		/// </summary>
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
		// An empty base string still yields "{},", so the output always begins with a braced part
		// that DefaultParse can skip.
		if (str != string.Empty)
		{
			str = "{" + str + "}," ;
		}
		else
		{
			str = "{}," ;
		}
			str = str + this.login_id.ToString("x") + "," ;
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsByPoint) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsByMoney) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsByLink) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial1) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial2) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial3) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial4) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial5) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial6) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial7) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial8) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial9) + ",";
			str = str + ProtocolBase.ArrayToString(this.drawCardLogsBySpecial10) + ",";
			str = str + ProtocolBase.ArrayToString(this.spDrawCardLogs1) + ",";
			str = str + ProtocolBase.ArrayToString(this.spDrawCardLogs2) + ",";
			str = str + ProtocolBase.ArrayToString(this.spDrawCardLogs3) + ",";
			str = str + ProtocolBase.ArrayToString(this.spDrawCardLogs4) + ",";
			str = str + ProtocolBase.ArrayToString(this.spDrawCardLogs5) + ",";
				// The last array keeps its trailing comma, the same as every other item.
				return str;
		}
		
		/// <summary>
		/// Reads the text form back into the fields, in the order DefaultToString writes them. It
		/// returns false at the first item that fails to parse, and fields handled before that
		/// point keep their new values.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
		// An empty string counts as success and leaves every field unchanged.
		if (p == string.Empty)
		{
			return true;
		}
		// The braced base part is optional. Without a leading '{', parsing starts directly at
		// login_id.
		if (p[0] == '{')
		{
			p = p.Substring(1);
			// The base class reads its part first, then everything up to and including the first
			// "}," is dropped. For "{},ff,..." where the base reads nothing, the text becomes
			// "},ff,...", "}," is found at index 0, and parsing continues at "ff,...".
			if (!base.DefaultParse(ref p))
			{
				return false;
			}
			int semicolonPos = p.IndexOf("},");
			// If no "}," is found, p stays as the base parse left it.
			if (semicolonPos >= 0)
			{
				p = p.Substring(semicolonPos + 2);
			}
		}						
			// login_id comes first after the braced part, as in DefaultToString.
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			// Each array is passed as out, so the field is assigned by the call even when it
			// returns false.
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByPoint))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByMoney))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByLink))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial1))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial2))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial3))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial4))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial5))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial6))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial7))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial8))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial9))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial10))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.spDrawCardLogs1))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.spDrawCardLogs2))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.spDrawCardLogs3))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.spDrawCardLogs4))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.spDrawCardLogs5))
			{
				return false;
			}
	// Reaching this point means all nineteen items parsed. Text left after the last array is not
	// checked.
	return true;			
		}

	}
}
