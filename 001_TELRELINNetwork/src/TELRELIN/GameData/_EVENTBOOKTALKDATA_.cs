/*
 * Holds one event-book dialogue line. Each field is set from a getter call with a column key.
 * Lines chain through uNext, so a conversation is read by following next IDs from line to line.
 */
using UnityEngine;

namespace TELRELIN.GameData
{
    public class _EVENTBOOKTALKDATA_ : _GAMEDATA_<_EVENTBOOKTALKDATA_>
    {
        /** \brief 类型 */
        public enum Type : byte
        { 
            /// <summary>
            /// Numbering starts at 1, so DIRECT is 2. A raw cType of 0 matches no member.
            /// </summary>
            PLAYER = 1,
            DIRECT,
        }

        /** \brief 方位 */
        public enum Pos : byte
        {
            /// <summary>
            /// LEFT is 1 and RIGHT is 2. These are checked against the raw byte stored in cPos.
            /// </summary>
            LEFT = 1,
            RIGHT,
        }

        /**
         * @brief 类型
         */
        public byte cType = GetByte("type");
        /**
         * @brief 角色名字
         */
        public string pName = GetString("name");
        /**
         * @brief 对话英雄ID
         */
        public uint uHeroID = GetUInt("hero_id");
        /**
         * @brief 下一句对话句子ID，若无后续对话则配0
         */
        public uint uNext = GetUInt("next");
        /**
         * @brief 图形显示位置
         */
        public byte cPos = GetByte("pos");
        /**
         * @brief 英雄对话的语句内容
         */
        public string pTalk = GetString("talk");
        /**
         * @brief 1、 此句对话图形ID，用于替换story_res中图形文件，若无配0
2、 此句对话图形包体，若配0则不切换
         */
        public string pVpack = GetString("vpack");
        /**
         * @brief 语句配音资源
         */
        public string pVoice = GetString("voice");
    }
}
