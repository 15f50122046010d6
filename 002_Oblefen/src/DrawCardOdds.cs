/*
 * Builds one row of a draw-odds list from a prefab. The first Create shows a rank icon or an item
 * rank label beside a percentage. The second shows a hero rank icon beside remaining-pool counts.
 * Both place the row under the parent, name it from the rank, destroy the unused label and
 * activate it.
 */
using UnityEngine;

public class DrawCardOdds : MonoBehaviour
{
	public UISprite m_Rank;				//武将等级图片
	public UILabel m_Odds;				//概率
    public UILabel m_ItemRank;          //物品等级

    public static DrawCardOdds Create(Transform parentTrans, Vector3 localPos, int nRank, double dOdds, bool bForItem = false )
    {
        DrawCardOdds drawCardOdds = GData.dataLoadManager.LoadObject("DrawCardOdds", "ResGUI/HeroWnd/").GetComponent<DrawCardOdds>();
        drawCardOdds.transform.parent = parentTrans;
        drawCardOdds.transform.localPosition = localPos;
        // The name wraps -1 - nRank to uint: nRank 1 gives -2, which is 4294967294, and nRank 2
        // gives 4294967293, so a higher rank yields a smaller number.
        drawCardOdds.name = ((uint)(-1 - nRank)).ToString();

        if (bForItem)
        {
            //物品
            drawCardOdds.m_ItemRank.text = nRank.ToString();
            drawCardOdds.m_Rank.LoadAndSetIconExbyAtlas("stars_big_s1", "uiHeroBall", true);			
			drawCardOdds.m_ItemRank.gameObject.transform.localPosition = new Vector3(-68, -12, drawCardOdds.m_ItemRank.transform.localPosition.z);
            drawCardOdds.m_ItemRank.gameObject.transform.localScale = new Vector3(32, 32, 1);
            drawCardOdds.m_Rank.gameObject.transform.localPosition = new Vector3(-6, drawCardOdds.m_Rank.gameObject.transform.localPosition.y, drawCardOdds.m_Rank.gameObject.transform.localPosition.z);
            drawCardOdds.m_Rank.gameObject.transform.localScale = new Vector3(80, 76, 1);
        }   
        else
        {
            //武将
            drawCardOdds.m_Rank.spriteName = TELRELIN.GameData._HERODATA_.GetPicName((byte)nRank, GData.GetCountryString());
            // Hero rows have no item rank label, so its GameObject is destroyed immediately.
            Object.DestroyImmediate(drawCardOdds.m_ItemRank.gameObject);
        }

        drawCardOdds.m_Odds.text = dOdds.ToString() + "%";
        NGUITools.SetActive(drawCardOdds.gameObject, true);
        return drawCardOdds;
    }

	//带概率的奖池信息
	public static DrawCardOdds Create(Transform parentTrans, Vector3 localPos, int nRank, int lastTimes,int pickUpLastTimes)
	{
		DrawCardOdds drawCardOdds = GData.dataLoadManager.LoadObject("DrawCardOdds", "ResGUI/HeroWnd/").GetComponent<DrawCardOdds>();
		drawCardOdds.transform.parent = parentTrans;
		drawCardOdds.transform.localPosition = localPos;
		drawCardOdds.name = ((uint)(-1 - nRank)).ToString();
		drawCardOdds.m_Rank.spriteName = TELRELIN.GameData._HERODATA_.GetPicName((byte)nRank, GData.GetCountryString());
		Object.DestroyImmediate(drawCardOdds.m_ItemRank.gameObject);
		// With pick-up count 2 and remaining count 5, the text is the color-tagged 2 followed by
		// +5. With remaining 0 only the tagged pick-up count shows. When the pick-up count is 0 or
		// below, only lastTimes appears.
		if(pickUpLastTimes>0 && lastTimes != 0)
		{
			drawCardOdds.m_Odds.text = "[00FF00]"+pickUpLastTimes +"[-]"+ "+" + lastTimes;
		}
		else if(lastTimes == 0 && pickUpLastTimes>0)
		{
			drawCardOdds.m_Odds.text = "[00FF00]"+pickUpLastTimes;
		}
		else
		{
			drawCardOdds.m_Odds.text = lastTimes.ToString() ;
		}

		NGUITools.SetActive(drawCardOdds.gameObject, true);
		return drawCardOdds;
	}

}
