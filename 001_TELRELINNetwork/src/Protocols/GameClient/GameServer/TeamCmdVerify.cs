/*
 * Defines ten message classes, all deriving from ProtocolBase: battle command verification, PvE
 * verification, battle rebirth, and in-app billing and purchase exchanges. Each constructor stamps
 * its ProtocolID. Each class then offers two mirrored pairs of routines. DefaultPack/PackMembers
 * and DefaultUnpack/UnpackMembers handle the binary form, and DefaultToString/DefaultParse handle
 * a comma-separated hex text form. All four routines in a class walk the same fields in the same
 * order, after the base class's own members. TeamCmdVerify doubles as the element type of the
 * command arrays sent in C2M_VerifyBattle and C2M_PvEVerifyBattle.
 */
using TELRELIN;
using UnityEngine;
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    //协议：2224 指令验证

    public class TeamCmdVerify:ProtocolBase
    {
	    /// <summary>
	    /// The five single-byte fields are packed, unpacked, printed and parsed in declaration
	    /// order. The four routines must stay aligned whenever a field is added or moved.
	    /// </summary>
	    public byte cBCmd;		//指令类型 enAttackFlags 指令表枚举
        public byte cActTeam;	//执行指令队伍
        /// <summary>
        /// Each position byte follows its team byte in every routine, so the wire pairs are
        /// (cActTeam, cActTeamPos) and (cTargetTeam, cTargetTeamPos). Being bytes, each value is
        /// limited to 0–255.
        /// </summary>
        public byte cActTeamPos;
        public byte cTargetTeam;	//目标队伍
        public byte cTargetTeamPos;
        /// <summary>
        /// The only field wider than a byte. It is always the last value written and read for a
        /// TeamCmdVerify, so a nested array element ends here.
        /// </summary>
        public int bubbleIndex;

        /// <summary>
        /// Setting ID here lets DefaultPack write the right identifier without the caller assigning
        /// it.
        /// </summary>
        public TeamCmdVerify()
        {
            ID = ProtocolID.TeamCmdVerify;
        }

        /// <summary>
        /// Builds a fresh packer, optionally prefixes the ID, appends the members and stores the
        /// result in Data. With packID false, the bytes begin directly with the base members. A
        /// reader must then call DefaultUnpack with unpackID false to stay aligned.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                // The enum is cast to an unsigned 32-bit value so it matches the GetU32 read in
                // DefaultUnpack.
                packer.PackU32((uint)ID);
            }
            // Data is only assigned after every member has been packed, so a failure part-way
            // leaves the previous Data untouched.
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members go first. UnpackMembers reads the base first as well, so both sides
            // agree on where this class's fields start.
            base.PackMembers(ref packer);

            packer.Pack_byte(cBCmd);
            packer.Pack_byte(cActTeam);
            packer.Pack_byte(cActTeamPos);
            packer.Pack_byte(cTargetTeam);
            packer.Pack_byte(cTargetTeamPos);
            // Written as a 32-bit integer rather than a byte, so it must be read back with
            // Get_int32, as UnpackMembers does.
            packer.Pack_int32(bubbleIndex);
        }

        /// <summary>
        /// The mirror of DefaultPack. unpackID must match the packID that produced the buffer, or
        /// every field shifts by the width of the ID.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                // Casting a uint to an enum never fails in C#. A buffer for a different message
                // still overwrites ID with whatever value it carries.
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records how far the unpacker advanced, so callers can see how many bytes this
            // message consumed from UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Reads run in exactly the order PackMembers wrote them; a mismatch silently assigns
            // bytes to the wrong fields.
            base.UnpackMembers(ref Unpacker);

            cBCmd = Unpacker.Get_byte();
            cActTeam = Unpacker.Get_byte();
            cActTeamPos = Unpacker.Get_byte();
            cTargetTeam = Unpacker.Get_byte();
            cTargetTeamPos = Unpacker.Get_byte();
            bubbleIndex = Unpacker.Get_int32();
        }

        /// <summary>
        /// Produces the text form that DefaultParse reads back. For example, cBCmd=10, cActTeam=1,
        /// cActTeamPos=2, cTargetTeam=0, cTargetTeamPos=3, bubbleIndex=255 with an empty base
        /// string gives "{},a,1,2,0,3,ff,".
        /// </summary>
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            // The base part is always wrapped in braces, even when empty. DefaultParse relies on
            // the leading '{' to find and skip it.
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // ToString("x") writes lowercase hex with no prefix and no padding, so 10 becomes "a".
            // Every value, including the last, is followed by a comma.
            str += cBCmd.ToString("x")+",";
            str += cActTeam.ToString("x")+",";
            str += cActTeamPos.ToString("x")+",";
            str += cTargetTeam.ToString("x")+",";
            str += cTargetTeamPos.ToString("x")+",";
            // A negative bubbleIndex prints as its two's-complement hex, so -1 becomes "ffffffff".
            str += bubbleIndex.ToString("x")+",";
            return str;
        }

        /// <summary>
        /// An empty string returns true and leaves every field as it was. Otherwise fields are
        /// consumed from the front of p, which is passed by ref so a caller can continue parsing
        /// after this message.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            // Without a leading '{' the base is not parsed at all, and the text is taken to start
            // directly with cBCmd.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                // After the base has parsed, the text up to and including the first "}," is
                // dropped. If no "}," is found, p is left where base.DefaultParse stopped.
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            // The chain stops at the first failure. Fields parsed before it keep their new values,
            // so a false result can leave the object partly updated.
            if(ParseByte(ref p, ref cBCmd) == false){
                return false;
            }
            if(ParseByte(ref p, ref cActTeam) == false){
                return false;
            }
            if(ParseByte(ref p, ref cActTeamPos) == false){
                return false;
            }
            if(ParseByte(ref p, ref cTargetTeam) == false){
                return false;
            }
            if(ParseByte(ref p, ref cTargetTeamPos) == false){
                return false;
            }
            // bubbleIndex goes through ParseInt rather than ParseByte, matching its int type and
            // the "x" format used in DefaultToString.
            if(ParseInt(ref p, ref bubbleIndex) == false){
                return false;
            }
            return true;
        }
    }

    //协议：2226 上行 战斗验证请求
    public class C2M_VerifyBattle:ProtocolBase
    {
        /// <summary>
        /// Written first in every routine of this class, ahead of the command array.
        /// </summary>
        public int nSeed;		//随机种子
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike the arrays in the response
        /// classes below.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;		//验证指令序列
        /// <summary>
        /// An array of unsigned 32-bit values, packed and parsed with the plain array helpers
        /// rather than the ProtocolBase ones.
        /// </summary>
        public UInt32[] VerifyWaveItems;

        /// <summary>
        /// Sent as a boolean in binary form and as "1" or "0" in text form.
        /// </summary>
        public bool bWin;			//胜负
        public UInt32 uMapID;		// 战斗地图ID
        public UInt32 uAddendumItem;

        public C2M_VerifyBattle()
        {
            ID = ProtocolID.C2M_VerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The wire order is nSeed, commands, wave items, bWin, uMapID, uAddendumItem. The same
            // order is used in UnpackMembers, DefaultToString and DefaultParse.
            packer.Pack_int32(nSeed);
            // Each TeamCmdVerify element is written through its own member packing. Its layout
            // therefore ends with bubbleIndex for every element.
            packer.PackArray(VerifyTeamCmds);
            packer.PackArray(VerifyWaveItems);
            packer.Pack_boolean(bWin);
            packer.Pack_uint32(uMapID);
            packer.Pack_uint32(uAddendumItem);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            nSeed = Unpacker.Get_int32();
            // The element type is given explicitly, so the unpacker builds TeamCmdVerify objects
            // and fills them through their UnpackMembers.
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            VerifyWaveItems = Unpacker.GetArray_uint32();
            bWin = Unpacker.Get_boolean();
            uMapID = Unpacker.Get_uint32();
            uAddendumItem = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // A negative seed prints in two's-complement hex, for example -2 as "fffffffe".
            str += nSeed.ToString("x")+",";
            str += ArrayToString(VerifyTeamCmds)+",";
            str += ArrayToString(VerifyWaveItems) + ",";
            // Booleans are written as "1" or "0" rather than True/False, and ParseBool reads the
            // same form back.
            str += (bWin?"1":"0")+",";
            str += uMapID.ToString("x")+",";
            str += uAddendumItem.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseInt(ref p,ref nSeed) == false){
                return false;
            }
            // Uses out, so VerifyTeamCmds is replaced by whatever array ParseArray produces, not
            // merged with the old one.
            if(ParseArray(ref p, out VerifyTeamCmds) == false){
                return false;
            }
            if (ParseArray(ref p, out VerifyWaveItems) == false)
            {
                return false;
            }
            if (ParseBool(ref p, ref bWin) == false)
            {
                return false;
            }
            if(ParseUInt(ref p, ref uMapID) == false){
                return false;
            }
            if(ParseUInt(ref p, ref uAddendumItem) == false){
                return false;
            }
            return true;
        }
    }

    //协议：2227 下行 验证战斗包
    public class M2C_VerifyBattle:ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so packing or printing a freshly built response has a valid
        /// array to walk.
        /// </summary>
        public DB_ITEM_DATA[] AddRewardItems = new DB_ITEM_DATA[0];

        /// <summary>
        /// These three nested records have no initializer and are null until set. DefaultToString
        /// calls ToString on each, so they must be assigned before it is used.
        /// </summary>
        public DB_MAP_DATA AddDBMapData;
        public M2C_AccResData AccResData;
        public M2C_PointsData PointsData;

        /// <summary>
        /// uMapID sits after the three nested records here but near the end of C2M_VerifyBattle.
        /// Each class keeps its own order.
        /// </summary>
        public UInt32 uMapID;
        public int nAddPoint;		//增加战斗积分
        public int nAddMoney;		//增加货币
        public int nAddLink;		//增加羁绊点数
        public bool bWin;			//输赢
        public int nAddPlayerExp;
        public int nAddMeltingPotExp;
        public UInt32 uExtraItem;	//额外掉落物品
        /// <summary>
        /// Created up front, unlike the three records above. UnpackMembers and DefaultParse still
        /// replace it with a new instance.
        /// </summary>
        public CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();//好友数据
        public DB_HERO_DATA[] AddHeros = new DB_HERO_DATA[0];	//新英雄数据
        public bool bFirstWin;
        public DB_ITEM_DATA[] FirstKillRewardItems = new DB_ITEM_DATA[0];
        public int iActivityPoint;

        public int nWeaponGet;		//战场武器
        public int	nSprinkerGet;	//战场洒水器
        public bool bLockProduct;	//强制计算产量

        public UInt32 uAddendumBossID;
        /// <summary>
        /// Starts empty like the other arrays and is written after uAddendumBossID in every
        /// routine.
        /// </summary>
        public CHeroVerify[] CHeroverifys = new CHeroVerify[0];
        public int nAddendumBossSeed;

        public M2C_VerifyBattle()
        {
            ID = ProtocolID.M2C_VerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The layout is 23 values long, and UnpackMembers, DefaultToString and DefaultParse
            // each repeat these 23 steps in this order. Inserting a field means adding it at the
            // same position in all four.
            packer.PackArray(AddRewardItems);
            // Nested records are written with the flag false, and UnpackMembers reads them with
            // the matching false.
            packer.PackProtocolBase(AddDBMapData, false);
            packer.PackProtocolBase(AccResData, false);
            packer.PackProtocolBase(PointsData, false);
            // The scalar run from uMapID to uExtraItem mixes unsigned and signed 32-bit values.
            // Each is read back with the matching signed or unsigned getter.
            packer.Pack_uint32(uMapID);
            packer.Pack_int32(nAddPoint);
            packer.Pack_int32(nAddMoney);
            packer.Pack_int32(nAddLink);
            packer.Pack_boolean(bWin);
            packer.Pack_int32(nAddPlayerExp);
            packer.Pack_int32(nAddMeltingPotExp);
            packer.Pack_uint32(uExtraItem);
            // FriendData is packed between uExtraItem and AddHeros. Its position must match the
            // GetProtocolBase call in UnpackMembers.
            packer.PackProtocolBase(FriendData, false);
            packer.PackArray(AddHeros);
            packer.Pack_boolean(bFirstWin);
            packer.PackArray(FirstKillRewardItems);
            packer.Pack_int32(iActivityPoint);
            packer.Pack_int32(nWeaponGet);
            packer.Pack_int32(nSprinkerGet);
            packer.Pack_boolean(bLockProduct);
            packer.Pack_uint32(uAddendumBossID);
            packer.PackArray(CHeroverifys);
            packer.Pack_int32(nAddendumBossSeed);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Every array field is reassigned from the stream, so the empty defaults only matter
            // for objects that were never unpacked.
            AddRewardItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            // The generic type decides which class is built for each nested record. Swapping two
            // of these lines would misread the bytes even if the types share a base.
            AddDBMapData = Unpacker.GetProtocolBase<DB_MAP_DATA>(false);
            AccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            PointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            uMapID = Unpacker.Get_uint32();
            nAddPoint = Unpacker.Get_int32();
            nAddMoney = Unpacker.Get_int32();
            nAddLink = Unpacker.Get_int32();
            bWin = Unpacker.Get_boolean();
            nAddPlayerExp = Unpacker.Get_int32();
            nAddMeltingPotExp = Unpacker.Get_int32();
            uExtraItem = Unpacker.Get_uint32();
            // Replaces the FriendData created by the field initializer with the instance the
            // unpacker returns.
            FriendData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
            AddHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            bFirstWin = Unpacker.Get_boolean();
            FirstKillRewardItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            iActivityPoint = Unpacker.Get_int32();
            nWeaponGet = Unpacker.Get_int32();
            nSprinkerGet = Unpacker.Get_int32();
            bLockProduct = Unpacker.Get_boolean();
            uAddendumBossID = Unpacker.Get_uint32();
            CHeroverifys = Unpacker.GetArray_ProtocolBase<CHeroVerify>();
            // The last value read. UnpackedIndex in DefaultUnpack points just past it.
            nAddendumBossSeed = Unpacker.Get_int32();

        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            str += ArrayToString(AddRewardItems)+",";
            // Nested records are wrapped in their own braces in text form. ParseProtocol is what
            // reads them back in DefaultParse.
            str += "{" + AddDBMapData.ToString()+"},";
            str += "{" + AccResData.ToString()+"},";
            str += "{" + PointsData.ToString()+"},";
            str += uMapID.ToString("x")+",";
            str += nAddPoint.ToString("x")+",";
            str += nAddMoney.ToString("x")+",";
            str += nAddLink.ToString("x")+",";
            str += (bWin?"1":"0")+",";
            str += nAddPlayerExp.ToString("x")+",";
            str += nAddMeltingPotExp.ToString("x")+",";
            str += uExtraItem.ToString("x")+",";
            // FriendData has an initializer, so this call has an object to work on unless an
            // unpack or parse has replaced it.
            str += "{" + FriendData.ToString() + "},";
            str += ArrayToString(AddHeros) + ",";
            str += (bFirstWin ? "1" : "0") + ",";
            str += ArrayToString(FirstKillRewardItems) + ",";
            str += iActivityPoint.ToString("x")+",";
            str += nWeaponGet.ToString("x")+",";
            str += nSprinkerGet.ToString("x")+",";
            str += (bLockProduct?"1":"0")+",";
            str += uAddendumBossID.ToString("x")+",";
            // Arrays use ArrayToString, not braces added here. Any grouping of the elements
            // therefore comes from that helper and from ParseArray.
            str += ArrayToString(CHeroverifys)+",";
            str += nAddendumBossSeed.ToString("x")+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            // Every array and nested record is assigned through out, so parsing always replaces
            // the instances rather than filling existing ones.
            if(ParseArray(ref p, out AddRewardItems) == false){
                return false;
            }
            // If this fails, AddRewardItems has already been replaced, and the method returns
            // false with that partial state.
            if(ParseProtocol(ref p, out AddDBMapData) == false){
                    return false;
            }
            if(ParseProtocol(ref p, out AccResData) == false){
                    return false;
            }
            if(ParseProtocol(ref p, out PointsData) == false){
                    return false;
            }
            if(ParseUInt(ref p, ref uMapID) == false){
                return false;
            }
            if(ParseInt(ref p, ref nAddPoint) == false){
                return false;
            }
            if(ParseInt(ref p, ref nAddMoney) == false){
                return false;
            }
            if(ParseInt(ref p, ref nAddLink) == false){
                return false;
            }
            if(ParseBool(ref p, ref bWin) == false){
                return false;
            }
            if(ParseInt(ref p,ref nAddPlayerExp) == false){
                return false;
            }
            if(ParseInt(ref p,ref nAddMeltingPotExp) == false){
                return false;
            }
            if(ParseUInt(ref p,ref uExtraItem) == false){
                return false;
            }
            // FriendData is replaced through out here, just as in UnpackMembers.
            if(ParseProtocol(ref p, out FriendData) == false){
                    return false;
            }
            if(ParseArray(ref p, out AddHeros) == false){
                return false;
            }
            if (ParseBool(ref p, ref bFirstWin) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out FirstKillRewardItems) == false)
            {
                return false;
            }
            if(ParseInt(ref p,ref iActivityPoint) == false){
                return false;
            }
            if(ParseInt(ref p,ref nWeaponGet) == false){
                return false;
            }
            if(ParseInt(ref p,ref nSprinkerGet) == false){
                return false;
            }
            if(ParseBool(ref p,ref bLockProduct) == false){
                return false;
            }
            if(ParseUInt(ref p, ref uAddendumBossID) == false){
                return false;
            }
            if(ParseArray(ref p,out CHeroverifys) == false){
                return false;
            }
            if(ParseInt(ref p,ref nAddendumBossSeed) == false){
                return false;
            }
            // True only after all 23 values have been read in order.
            return true;
        }
    }

    //协议：2228 上行 地图验证请求
    public class C2M_PvEVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// The PvE request carries only the command list and the result, with no seed, map or wave
        /// data.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;//验证指令序列
        public bool bWin;			//胜负

        /// <summary>
        /// Fixes ID to the PvE request, so the same TeamCmdVerify payload is told apart from
        /// C2M_VerifyBattle by its identifier.
        /// </summary>
        public C2M_PvEVerifyBattle()
        {
            ID = ProtocolID.C2M_PvEVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The array comes before bWin here, and UnpackMembers and DefaultParse follow the same
            // order.
            packer.PackArray(VerifyTeamCmds);
            packer.Pack_boolean(bWin);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Elements come back as TeamCmdVerify, so each one reads five bytes and an int in the
            // order its PackMembers wrote them.
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            bWin = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // Prints the array before the bool, so a parsed string must list the commands first.
            str += ArrayToString(VerifyTeamCmds)+",";
            str += (bWin?"1":"0")+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseArray(ref p, out VerifyTeamCmds) == false){
                return false;
            }
            if(ParseBool(ref p, ref bWin) == false){
                return false;
            }
            return true;
        }
    }

    //协议：2229 下行 验证战斗包
    public class M2C_PvEVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// The response puts bWin first and the hero array second, the reverse of the request's
        /// order.
        /// </summary>
        public bool bWin;			//输赢
        /// <summary>
        /// Starts empty and is replaced wholesale by UnpackMembers and DefaultParse.
        /// </summary>
        public DB_HERO_DATA[] cHeroDatas = new DB_HERO_DATA[0];

        public M2C_PvEVerifyBattle()
        {
            ID = ProtocolID.M2C_PvEVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The order bWin then cHeroDatas is repeated in UnpackMembers, DefaultToString and
            // DefaultParse.
            packer.Pack_boolean(bWin);
            packer.PackArray(cHeroDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            bWin = Unpacker.Get_boolean();
            cHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // Prints "1" or "0" for the result, then the hero array.
            str += (bWin?"1":"0")+",";
            str += ArrayToString(cHeroDatas)+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseBool(ref p, ref bWin) == false){
                return false;
            }
            if(ParseArray(ref p, out cHeroDatas) == false){
                return false;
            }
            return true;
        }
    }

    //协议：2238 上行 战场重生缓冲倒计时req
    public class C2M_BattleRebirth:ProtocolBase
    {
        /// <summary>
        /// A single 32-bit value. The response class below carries a field of the same name in the
        /// same first position.
        /// </summary>
        public int nThCmd;

        public C2M_BattleRebirth()
        {
            ID = ProtocolID.C2M_BattleRebirth;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The entire member payload after the base is this one integer.
            packer.Pack_int32(nThCmd);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Reads back the single integer written by PackMembers.
            nThCmd = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // Printed in hex, so 16 appears as "10".
            str += nThCmd.ToString("x")+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseInt(ref p, ref nThCmd) == false){
                return false;
            }
            return true;
        }
    }

    //协议：2239 下行 战场重生缓冲倒计时rsp
    public class M2C_BattleRebirth:ProtocolBase
    {
        /// <summary>
        /// Read before the item array in every routine of this class.
        /// </summary>
        public int nThCmd;
        /// <summary>
        /// Starts empty and is replaced by the array read from the stream or the text.
        /// </summary>
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

        public M2C_BattleRebirth()
        {
            ID = ProtocolID.M2C_BattleRebirth;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int32(nThCmd);
            // Written after nThCmd, so a reader expecting only the request's single integer would
            // stop before this array.
            packer.PackArray(UpdateItem);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            nThCmd = Unpacker.Get_int32();
            // The element type DB_ITEM_DATA must match the type packed by PackArray on the sending
            // side.
            UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            str += nThCmd.ToString("x")+",";
            str += ArrayToString(UpdateItem)+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseInt(ref p, ref nThCmd) == false){
                return false;
            }
            // nThCmd has already been updated if this array fails to parse.
            if(ParseArray(ref p, out UpdateItem) == false){
                return false;
            }
            return true;
        }
    }

    // 协议：2397 上行 InAppBilling请求
    public class C2M_InAppBilling : ProtocolBase
    {
        /// <summary>
        /// A 64-bit value, written with Pack_int64 and read with Get_int64. In text form it is
        /// handled by ParseLong.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Two string arrays that start empty. They are packed, printed and parsed as separate
        /// arrays, pJson first.
        /// </summary>
        public string[] pJson = new string[0];
        public string[] pSignature = new string[0];

        public C2M_InAppBilling()
        {
            ID = ProtocolID.C2M_InAppBilling;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The order is login_id, pJson, pSignature, and all four routines follow it.
            packer.Pack_int64(login_id);
            packer.PackArray(pJson);
            packer.PackArray(pSignature);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            // Each string array is read with GetArray_string rather than the ProtocolBase array
            // reader.
            pJson = Unpacker.GetArray_string();
            pSignature = Unpacker.GetArray_string();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // A negative login_id prints in 64-bit two's complement, for example -1 as
            // "ffffffffffffffff".
            str += login_id.ToString("x")+",";
            str += ArrayToString(pJson)+",";
            str += ArrayToString(pSignature)+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            // ParseLong pairs with the long field. Using ParseInt here would not match the 64-bit
            // value written by DefaultToString.
            if(ParseLong(ref p, ref login_id) == false){
                return false;
            }
            if(ParseArray(ref p, out pJson) == false){
                return false;
            }
            if(ParseArray(ref p, out pSignature) == false){
                return false;
            }
            return true;
        }
    }

    // 协议：2398 下行 InAppBilling响应包
    public class M2C_InAppBilling : ProtocolBase
    {
        /// <summary>
        /// pToken is the first member of this response, ahead of the nested points record.
        /// </summary>
        public string[] pToken = new string[0];
        /// <summary>
        /// Initialized so DefaultToString can call pointsData.ToString on a new object. Unpacking
        /// or parsing replaces it.
        /// </summary>
        public M2C_PointsData pointsData = new M2C_PointsData();
        public bool bSuccess;
        public int nAccPoints;
        public int nCurrentVIPPoints;

        public M2C_InAppBilling()
        {
            ID = ProtocolID.M2C_InAppBilling;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(pToken);
            // The nested record is written with the flag false, mirrored by GetProtocolBase(false)
            // in UnpackMembers.
            packer.PackProtocolBase(pointsData, false);
            packer.Pack_boolean(bSuccess);
            packer.Pack_int32(nAccPoints);
            packer.Pack_int32(nCurrentVIPPoints);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            pToken = Unpacker.GetArray_string();
            // Replaces the initializer's instance, so references held to the old pointsData do not
            // see the new values.
            pointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            bSuccess = Unpacker.Get_boolean();
            nAccPoints = Unpacker.Get_int32();
            nCurrentVIPPoints = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            str += ArrayToString(pToken)+",";
            // The nested record is wrapped in braces here and read back by ParseProtocol in
            // DefaultParse.
            str += "{" + pointsData.ToString()+"},";
            str += (bSuccess?"1":"0")+",";
            str += nAccPoints.ToString("x")+",";
            str += nCurrentVIPPoints.ToString("x")+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            if(ParseArray(ref p, out pToken) == false){
                return false;
            }
            // Replaces pointsData through out. If a later field fails, the new record stays
            // assigned.
            if(ParseProtocol(ref p, out pointsData) == false){
                    return false;
            }
            if(ParseBool(ref p, ref bSuccess) == false){
                return false;
            }
            if(ParseInt(ref p, ref nAccPoints) == false){
                return false;
            }
            // True only after all five values have been read in order.
            if(ParseInt(ref p, ref nCurrentVIPPoints) == false){
                return false;
            }
            return true;
        }
    }

    // 协议：2399 上行 InAppPurchase请求
    public class C2M_InAppPurchase : ProtocolBase
    {
        /// <summary>
        /// The purchase request carries login_id and a signature array, without the pJson array
        /// used by C2M_InAppBilling.
        /// </summary>
        public long login_id;
        public string[] pSignature = new string[0];

        public C2M_InAppPurchase()
        {
            ID = ProtocolID.C2M_InAppPurchase;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID){
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The order is login_id then pSignature, repeated in UnpackMembers, DefaultToString
            // and DefaultParse.
            packer.Pack_int64(login_id);
            packer.PackArray(pSignature);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID){
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            // Reads the signature strings with the same string-array reader used by
            // C2M_InAppBilling.
            pSignature = Unpacker.GetArray_string();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != ""){
                str = "{" + str + "},";
            }
            else{
                str = "{},";
            }
            // Printed in hex with a trailing comma, like every other value in these text forms.
            str += login_id.ToString("x")+",";
            str += ArrayToString(pSignature)+",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == "") return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false){
                    return false;
                }
                int right = p.IndexOf("},");
                if (right >= 0)
                        p = p.Substring(right + 2);
            }
            // The 64-bit login_id must parse before the signature array, matching the order
            // DefaultToString printed them.
            if(ParseLong(ref p, ref login_id) == false){
                return false;
            }
            if(ParseArray(ref p, out pSignature) == false){
                return false;
            }
            // Reached only when both fields parsed. Any text after the last comma is left in p for
            // the caller.
            return true;
        }
    }

}
