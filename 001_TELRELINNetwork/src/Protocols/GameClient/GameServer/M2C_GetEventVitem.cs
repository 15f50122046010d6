/*
 * Reports what was granted from an event: the heroes and items received, the account's event
 * lists, resource and points records, a result byte and the device ID. PackMembers writes these in
 * declaration order after the base members, and UnpackMembers reads them back the same way.
 * DefaultToString and DefaultParse use that same order in text.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetEventVitem : ProtocolToClient
	{
		/// <summary>
		/// The first three arrays start empty; allBKEventData, accResData and pointsData have no
		/// initializer and are null on a new instance.
		/// </summary>
		public DB_HERO_DATA[] getHero = new DB_HERO_DATA[0];		//领取到的英雄
		public DB_ITEM_DATA[] allItems = new DB_ITEM_DATA[0];		//领取到或者选择到的道具
		public BKEventClient[] bkEventData = new BKEventClient[0];       //账号活动列表
		public BKEventClient[] allBKEventData;    //账号全部活动列表
		public M2C_AccResData accResData;		//账户资源
		public M2C_PointsData pointsData;		//账户可用点数
		public byte cResult  = 0;			//成功失败
		public string uDeviceID = string.Empty;	//Device ID

		public M2C_GetEventVitem()
		{
			ID = ProtocolID.M2C_GetEventVitem;
		}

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

			// Wire order is four arrays, two nested records, the result byte, then the device
			// string; UnpackMembers depends on this exact sequence.
			packer.PackArray(getHero);
			packer.PackArray(allItems);
			packer.PackArray(bkEventData);
			packer.PackArray(allBKEventData);
			packer.PackProtocolBase(accResData);
			packer.PackProtocolBase(pointsData);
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
			// UnpackedIndex is the unpacker's position after uDeviceID, the last field.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			getHero = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			allItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			bkEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();
			allBKEventData = Unpacker.GetArray_ProtocolBase<BKEventClient>();
			accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
			pointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
			cResult = Unpacker.Get_byte();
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
			retval += (ProtocolBase.ArrayToString(getHero)) + ",";
			retval += (ProtocolBase.ArrayToString(allItems)) + ",";
			retval += (ProtocolBase.ArrayToString(bkEventData)) + ",";
			retval += (ProtocolBase.ArrayToString(allBKEventData)) + ",";
			// Nested records are wrapped as "{...}," blocks, while arrays use ArrayToString's own
			// form; each field ends with a comma.
			retval += "{" + accResData.ToString() + "},";
			retval += "{" + pointsData.ToString() + "},";
			// cResult prints in hex, so a byte of 10 appears as "a".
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

			// Each parser takes p by ref and the next one starts where it stopped. On the first
			// false the method returns, with earlier fields already set and the fields after the
			// failing one untouched.
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out getHero))
			{
				return false;
			}

			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out allItems))
			{
				return false;
			}

			if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out bkEventData))
			{
				return false;
			}

			if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out allBKEventData))
			{
				return false;
			}

			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out accResData))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out pointsData))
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
