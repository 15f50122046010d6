/*
 * Shows an area's recommendation window: SetData fills the recommended-group label and spawns one
 * gift object per hero group listed in the area's event book, and a click closes the window.
 */
using UnityEngine;
using TELRELIN.GameData;

public class RecommendWnd : GeneralWnd<RecommendWnd>
{
   public GameObject m_ConfirmBtn;
   public UILabel m_RecommendGroupText;

   public GameObject m_ShowHeros;
   public UIGrid m_HeroObjs;

   private void Start()
   {
      UIEventListener.Get(m_ConfirmBtn).onClick += this.OnClickConfirmBtn;
      // Clicking anywhere on the window closes it, not just the button.
      UIEventListener.Get(this.gameObject).onClick += this.OnClickConfirmBtn;
   }

   public void SetData(_AREADATA_ areaData)
   {
      if(null == areaData)return;

      // Only groups 1 to 5 map to strings 3507 to 3511 (group 2 gives 3508); other values leave
      // the label unchanged.
      if(0 < areaData.cRecommendGroup && 6 > areaData.cRecommendGroup)
         this.m_RecommendGroupText.text = _STRINGDATA_.GetString((uint)(3507 + areaData.cRecommendGroup - 1));

      if (0 < areaData.uRecommendHeros)
      {
         _EVENTBOOKDATA_ bookData = _GAMEDATA_<uint, _EVENTBOOKDATA_>.GetData(areaData.uRecommendHeros);
         if (null != bookData && 0 < bookData.uIDs.Count)
         {
            this.m_HeroObjs.gameObject.SetActive(true);
            foreach (var itr in bookData.uIDs)
            {
               _HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(itr);
               // Hero group IDs with no data are skipped.
               if(null != data)
               {
                  GiftObj.Create(this.m_HeroObjs.transform, Vector3.zero, false, data.uHeroXID);
               }
            }
            // Lays out the grid once, after all children are created.
            this.m_HeroObjs.Reposition();
         }
      }
   }

   private void OnClickConfirmBtn(GameObject obj)
   {
      DestroyWnd();
   }
}
