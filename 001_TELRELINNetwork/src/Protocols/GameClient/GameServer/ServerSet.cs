/*
 * Holds one server setting: a type code, a double value, a start and an end time, and an area
 * code. These are packed, unpacked, written as text and parsed in that order. IsOpen tests a given
 * tick count against the start/end window. uType is kept as a raw uint, so codes that the Type
 * enum does not name are still carried through unchanged.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class ServerSet : ProtocolBase
	{
		public uint uType;
		public double dValue;
		/// <summary>
		/// Start bound. IsOpen treats 0 as no lower limit.
		/// </summary>
		public long lST;
		/// <summary>
		/// End bound, not included in the window. IsOpen treats 0 as no upper limit.
		/// </summary>
		public long lED;
		public uint uArea;

		#region Enums
		/// <summary>
		/// Named values for uType. Nothing here limits uType to these values.
		/// </summary>
		public enum Type : uint
		{
			STAGE_MONEY = 1u,
			STAGE_MELTINGPOTEXP = 2u,
			STAGE_ITEM = 3u,
			STAGE_AP = 4u,
			ALL_MAIN_STAGE_AP = 5u,
			ALL_EVENT_STAGE_AP = 6u,
			// Set types MenuBtn01 names that no type above stands for; free numbers, so they match
			// only once the server sends them.
			INVASION = 7u,
			CONCERT = 8u,
			DAMAGE = 9u,
		}
		#endregion

		public ServerSet() {
			this.ID = ProtocolID.ServerSet;
		}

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
			packer.Pack_uint32(uType); 
			packer.Pack_double(dValue); 
			packer.Pack_int64(lST); 
			packer.Pack_int64(lED); 
			packer.Pack_uint32(uArea); 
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
			uType = Unpacker.Get_uint32(); 
			dValue = Unpacker.Get_double(); 
			lST = Unpacker.Get_int64(); 
			lED = Unpacker.Get_int64(); 
			uArea = Unpacker.Get_uint32(); 		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != String.Empty)
				str = "{" + str + "},";
			else
				str = "{},";

			str += uType.ToString("x")+",";
			// Uses the invariant culture, so the decimal separator does not depend on the
			// machine's regional settings.
			str += dValue.ToString(System.Globalization.CultureInfo.InvariantCulture)+",";
			str += lST.ToString("x")+",";
			str += lED.ToString("x")+",";
			str += uArea.ToString("x")+",";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == String.Empty) return true;
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) return false;
				int st = p.IndexOf(@"},");
				if(st >=0) p = p.Substring(st+2);
			}

			if(!ProtocolBase.ParseUInt(ref p, ref uType)) return false; 
			if(!ProtocolBase.ParseDouble(ref p, ref dValue)) return false; 
			if(!ProtocolBase.ParseLong(ref p, ref lST)) return false; 
			if(!ProtocolBase.ParseLong(ref p, ref lED)) return false; 
			if(!ProtocolBase.ParseUInt(ref p, ref uArea)) return false; 
			return true; 
		}
		/// <summary>
		/// A tick equal to lST is inside the window, and a tick equal to lED is outside it. With
		/// lST 100 and lED 200, ticks 100 gives true and 200 gives false. When both bounds are 0,
		/// the result is always true.
		/// </summary>
		public bool IsOpen(Int64 ticks) {
			return (lST == 0 || lST <= ticks) && (lED == 0 ||ticks < lED);
		}
	}
}
