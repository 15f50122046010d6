/*
 * Stores one battle bubble's id, create value, BubbleType and bAct flag. The constructor copies
 * the first three from its arguments.
 */
using System;
using Random = UnityEngine.Random;

namespace TELRELIN.Battle
{
    public class CBubble
    {
        public enum BubbleType : byte
        {
            NONE,
            RED,
            GREEN,
            BLUE,
            HEAL,
            BOMB,
            RED2,
            GREEN2,
            BLUE2,
            HEAL2,
            BOMB2,
        }

        public int id;
        public int create;
        public BubbleType type;
        public bool bAct;

        public CBubble(int t_id, int t_create, BubbleType t_type)
        {
            id = t_id;
            create = t_create;
            type = t_type;
            // Every new bubble starts with bAct false, whatever its type.
            bAct = false;
        }
    }
}
