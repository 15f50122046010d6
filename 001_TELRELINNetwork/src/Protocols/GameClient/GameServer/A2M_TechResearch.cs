/*
 * Carries an endpoint identifier, two point costs and three nested records (M2C_AccResData,
 * M2C_PointsData and DB_TECH_DATA) as one message. PackMembers writes them after the base class's
 * members in declaration order, and UnpackMembers reads them back in that same order. Inserting or
 * moving a field therefore means changing both methods, plus DefaultToString and DefaultParse. The
 * text form writes the three numbers in lowercase hex and puts each nested record inside its own
 * braces.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_TechResearch : ProtocolToClient
    {
        /// <summary>
        /// Written with Pack_uint64 and read with Get_uint64, so both ends treat it as unsigned.
        /// </summary>
        public ulong EndPointID;

        public int nCostPoints;

        public int nCostFreePoints;

        /// <summary>
        /// The three nested records have no initializer and stay null until assigned or unpacked.
        /// </summary>
        public M2C_AccResData aAccResData;

        public M2C_PointsData aPointsData;

        public DB_TECH_DATA TechDBData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public A2M_TechResearch()
        {
            ID = ProtocolID.A2M_TechResearch;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// 序列化协议类的数据成员
        /// </summary>
        /// <param name="packer">序列化容器</param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The sequence is EndPointID, nCostPoints, nCostFreePoints, then the three records.
            // The Get calls in UnpackMembers rely on this exact order.
            packer.Pack_uint64(EndPointID);
            packer.Pack_int32(nCostPoints);
            packer.Pack_int32(nCostFreePoints);
            packer.PackProtocolBase(aAccResData, false);
            packer.PackProtocolBase(aPointsData, false);
            packer.PackProtocolBase(TechDBData, false);
        }

        /// <summary>
        /// 反序列化协议类
        /// </summary>
        /// <param name="UnpackData">需要反序列化的数据包</param>
         public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);

            // After UnpackMembers, UnpackedIndex holds the reader's position, which lies past the
            // last nested record.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            EndPointID = Unpacker.Get_uint64();
            nCostPoints = Unpacker.Get_int32();
            nCostFreePoints = Unpacker.Get_int32();
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            TechDBData = Unpacker.GetProtocolBase<DB_TECH_DATA>(false);
        }

        /// <summary>
        /// 获取协议的字串格式
        /// </summary>
        /// <returns>协议的字串</returns>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "},";
            }
            else
            {
                s = "{},";
            }

            s = s + EndPointID.ToString("x") + ",";
            // Hex formatting of a signed int uses its two's-complement bits, so 255 prints as "ff"
            // while -1 prints as "ffffffff".
            s = s + nCostPoints.ToString("x") + ",";
            s = s + nCostFreePoints.ToString("x") + ",";
            // Each nested record is wrapped as "{...},". With an empty base text, the output
            // begins "{}," followed by the hex numbers and the three brace blocks.
            s = s + "{" + aAccResData.ToString() + "},";
            s = s + "{" + aPointsData.ToString() + "},";
            s = s + "{" + TechDBData.ToString() + "},";
            return s;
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
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Parsing consumes fields from the front of p in the order DefaultToString wrote them.
            // The first failure returns false, and fields not yet reached keep their previous
            // values.
            if (!ProtocolBase.ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            if (!ProtocolBase.ParseInt(ref p, ref nCostPoints))
            {
                return false;
            }
            if (!ProtocolBase.ParseInt(ref p, ref nCostFreePoints))
            {
                return false;
            }
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
            {
                return false;
            }
            if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out aPointsData))
            {
                return false;
            }
            if (!ProtocolBase.ParseProtocol<DB_TECH_DATA>(ref p, out TechDBData))
            {
                return false;
            }
            return true;
        }
    }
}
