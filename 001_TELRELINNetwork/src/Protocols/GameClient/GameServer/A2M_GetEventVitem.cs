/*
 * Carries an account's event reward totals, two event lists, reward item and hero ID lists, a
 * result byte and a device ID. PackMembers writes the base members and then these fields in a
 * fixed order that differs from their declaration order. UnpackMembers reads them in exactly that
 * order, and DefaultToString and DefaultParse use the same order in text form. Any field added or
 * moved must change all four methods together, or every later field is read from the wrong place.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetEventVitem : ProtocolToClient
	{
		public int nTotalFreePoints = 0; //账号所有成功领取基本点数
		public int nTotalMoney      = 0; //账号所有成功领取金钱
		public int nTotalLink       = 0; //账号所有成功领取友情点
		public int nTotalAP         = 0; //账号所有成功领取体力点
		/// <summary>
		/// A new instance holds empty arrays, not null ones, until a caller, UnpackMembers or
		/// DefaultParse replaces them.
		/// </summary>
		public BKEventClient[] bkEventData = new BKEventClient[0];       //账号活动列表
		public BKEventClient[] allBKEventData = new BKEventClient[0];    //账号全部活动列表
		public long lTotalExp       = 0; //账号所有成功领取的经验值
		public uint[] toatlVItemIDs = new uint[0];
		public uint[] totalHero = new uint[0];
		
		public byte cResult         = 0;
		public string uDeviceID = string.Empty;	//Device ID

		public A2M_GetEventVitem()
		{
			ID = ProtocolID.A2M_GetEventVitem;
		}

		/// <summary>
		/// Writes the ID first only when packID is true, then the members, and stores the finished
		/// buffer in Data; DefaultUnpack must be called with the matching flag.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The two event arrays lead the wire layout, ahead of the totals that are declared
			// before them.
			packer.PackArray(bkEventData);
			packer.PackArray(allBKEventData);
			packer.Pack_int32(nTotalFreePoints);
			packer.Pack_int32(nTotalMoney);
			packer.Pack_int32(nTotalLink);
			packer.Pack_int32(nTotalAP);
			// The experience total is the only 64-bit number here; reading it with a 32-bit call
			// would shift every field after it.
			packer.Pack_int64(lTotalExp);
			packer.PackArray(toatlVItemIDs);
			packer.PackArray(totalHero);
			packer.Pack_byte(cResult);
			packer.Pack_string(uDeviceID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			// UnpackedIndex records the unpacker's position after the last field, uDeviceID.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bkEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();
			allBKEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();

			nTotalFreePoints = Unpacker.Get_int32();
			nTotalMoney      = Unpacker.Get_int32();
			nTotalLink       = Unpacker.Get_int32();
			nTotalAP	     = Unpacker.Get_int32();
			lTotalExp        = Unpacker.Get_int64();
			toatlVItemIDs = Unpacker.GetArray_uint32();
			totalHero = Unpacker.GetArray_uint32();
			cResult	         = Unpacker.Get_byte();
			uDeviceID        = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			retval += (ProtocolBase.ArrayToString(bkEventData)) + ",";
			retval += (ProtocolBase.ArrayToString(allBKEventData)) + ",";
			// Numbers are written in lowercase hex with no prefix, so an nTotalMoney of 255 prints
			// as "ff" and -1 as "ffffffff".
			retval += (nTotalFreePoints.ToString("x")) + ",";
			retval += (nTotalMoney.ToString("x")) + ",";
			retval += (nTotalLink.ToString("x")) + ",";
			retval += (nTotalAP.ToString("x")) + ",";
			retval += (lTotalExp.ToString("x")) + ",";
			retval += (ProtocolBase.ArrayToString(toatlVItemIDs)) + ",";
			retval += (ProtocolBase.ArrayToString(totalHero)) + ",";
			retval += (cResult.ToString("x")) + ",";
			retval += (uDeviceID) + ",";
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}

			// Fields are read back in the same order DefaultToString wrote them. The first failing
			// parser stops the method with false, and the fields before it have already been
			// overwritten.
			if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out bkEventData))
			{
				return false;
			}

			if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out allBKEventData))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nTotalFreePoints))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nTotalMoney))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nTotalLink))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nTotalAP))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseLong(ref p, ref lTotalExp))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray(ref p, out toatlVItemIDs))
			{
				return false;
			}

			if (!ProtocolBase.ParseArray(ref p, out totalHero))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref uDeviceID))
			{
				return false;
			}
			return true;
		}
	}
}
