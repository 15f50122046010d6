using System;
using System.Text;

namespace TELRELIN.Network
{
	public class PlayerStatusBase{
		//プレイヤーの状態.
		public string DisplayName;
		public UInt64	Exp;
		public UInt64	NextExp;
		public UInt16	Level;
		public Byte		Jobclass;
		public Byte		Gender;
		public UInt32	Gold;

		public UInt16 Str, Vit, Dex, Agi, Int, Mnd;
		public UInt16[] CharStatus;							//キャラ毎の補正値.
		public Byte[] CharaStatus_Resist;

		public int Hp;
		public int MaxHp;
		public int Mp;
		public int MaxMp;

		public UInt32[] Avatar_Base;

		public PlayerStatusBase()
		{
		}

		public void Pack(ref BinaryPacker packer)
		{
			packer.PackString(DisplayName);
			// Jobclass is written as 16 bits here and read back as 16 bits in Unpack, so the two
			// sides mirror each other.
			packer.PackU64(Exp);
			packer.PackU64(NextExp);
			packer.PackU16(Level);
			packer.PackU16(Jobclass);
			packer.PackS32(Hp);
			packer.PackS32(MaxHp);
			packer.PackS32(Mp);
			packer.PackS32(MaxMp);
		}

		/// <summary>
		/// Reads fields in the order Pack writes them.
		/// </summary>
		public void Unpack(ref BinaryUnpacker Unpacker)
		{
			DisplayName = Unpacker.GetString();
			Exp = Unpacker.GetU64();
			NextExp = Unpacker.GetU64();
			Level = Unpacker.GetU16();
			Jobclass = (Byte)Unpacker.GetU16();
			Hp = Unpacker.GetS32();
			MaxHp = Unpacker.GetS32();
			Mp = Unpacker.GetS32();
			MaxMp = Unpacker.GetS32();
		}
	}
}
