/*
 * Builds a clickable map marker. Create loads the prefab, parents and activates it, and Init
 * stores the callback, sets the scale to half and routes clicks on ClickObj to the callback with
 * this marker.
 */
using UnityEngine;

public class PointObj : MonoBehaviour {

    public GameObject ClickObj;
    public UISprite m_PointPic;
    public UILabel m_Index;

    System.Action<PointObj> m_ClickFunc;

    public static PointObj Create(Transform t_Parent,System.Action<PointObj> ClickFunc) {
        PointObj pre = GData.dataLoadManager.LoadObject("PointObj", "ResGUI/MapEditWnd/").GetComponent<PointObj>();
        pre.transform.parent = t_Parent;
        pre.gameObject.SetActive(true);
        pre.Init(ClickFunc);
        return pre;
    }

    void Init(System.Action<PointObj> ClickFunc) {
        m_ClickFunc = ClickFunc;
        transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        UIEventListener.Get(ClickObj.gameObject).onClick += ClickPoint;
    }

    void ClickPoint(GameObject Obj) {
        if(m_ClickFunc !=null) {
            m_ClickFunc(this);
        }
    }

    /// <summary>
    /// Passing true loads StagePoint_N, which MapEditWnd uses for unpicked points; false loads
    /// StagePoint_D for picked ones. Both come from the ui03 atlas.
    /// </summary>
    public void SetClickData(bool IsCancel) {
        m_PointPic.LoadAndSetIconExbyAtlas(IsCancel?"StagePoint_N":"StagePoint_D","ui03");
    }

    public void ReSetIndex(int iIndex) {
        m_Index.text = iIndex.ToString();
    }


}
