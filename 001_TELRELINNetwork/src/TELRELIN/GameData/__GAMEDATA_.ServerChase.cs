/*
 * DrawProb is one weighted entry in a draw list, copied for one draw-kind index from either a
 * draw-card row or a draw-odds row.
 */
namespace TELRELIN.GameData
{
    public class DrawProb
    {
        public uint uHeroID = 0;
        public int nProb = 0;
        public bool bArmy2 = false;
        public int nSort = 0;

        public DrawProb(byte i, _DRAWCARDDATA_ aDraw)
        {
            uHeroID = aDraw.uHeroID;
            nProb = aDraw.nRowProbs[i];
            bArmy2 = aDraw.bArmy2;
            nSort = aDraw.nSort;
        }

        /// <summary>
        /// type picks the source array: 0 one-draw, 1 ten-draw, 2 tenth-draw, 3 pickup. Any other
        /// type leaves nProb at 0, and bArmy2 is always false here.
        /// </summary>
        public DrawProb(byte i, _DRAWODDSDATA_ aDrawodds, byte type)
        {
            uHeroID = aDrawodds.uHeroID;
            switch (type)
            {
                case 0:
                    nProb = aDrawodds.nOneDrawProbs[i];
                    break;
                case 1:
                    nProb = aDrawodds.nTenDrawProbs[i];
                    break;
                case 2:
                    nProb = aDrawodds.nTenthDrawProbs[i];
                    break;
                case 3:
                    nProb = aDrawodds.nPickups[i];
                    break;
            }
            bArmy2 = false;
            nSort = aDrawodds.nSort;
        }
    }
}
