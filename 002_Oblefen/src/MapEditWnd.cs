/*
 * Runs an editing tool for placing stage points on a chapter map. Start shows the chosen map,
 * creates a grid of point markers and binds every button. Loading an area id adds that area's map
 * records, and their total count caps how many points can be picked. Picked points are numbered in
 * click order and can be copied to the clipboard as coordinates; the map's scale and offset can be
 * copied separately. Two button areas switch between picking points and adjusting the map image,
 * and both use m_SelectPoints.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;

public class MapEditWnd : MonoBehaviour {

    public Transform m_PointParent;
    public UIInput m_XML;
    public UIInput m_MapScale;
    public GameObject m_LoadXMLBtn;
    public GameObject m_ResetBtn;
    public GameObject m_CopySelect;
    public GameObject m_CopyPicPosBtn;
    public GameObject m_Obj;
    public GameObject m_MapCollider;
    public GameObject m_BigMapSetBtn;
    public GameObject m_ChangeMapPicSetBtn;
    public GameObject m_ChangePointPicSetBtn;
    public GameObject m_MapPicBtnArea;
    public GameObject m_PointBtnArea;
    public GameObject m_MapPicReSetBtn;
    public GameObject m_Chapter1Obj;
    public GameObject m_Chapter1_FallObj;
    public GameObject m_Chapter2_FallObj;
    public GameObject m_Chapter2Obj;
    public GameObject m_ChangeMapBtn;

    public UIGrid m_Grid;
    public UIPanel m_Panel;

    /// <summary>
    /// Serves only as a clipboard bridge: text is set, selected and copied.
    /// </summary>
    TextEditor m_TextEditor;

    /// <summary>
    /// Last point clicked, even when that click was refused; it is set to null after a deselect.
    /// </summary>
    PointObj m_NowSelectPoint;

    List<PointObj> m_PointObjs = new List<PointObj>();
    /// <summary>
    /// Picked points in click order; a point's list position plus 1 is the number shown on it.
    /// </summary>
    List<PointObj> m_SelectPoints = new List<PointObj>();

    /// <summary>
    /// Map records from every area loaded so far, without duplicates. Their count is the limit on
    /// picked points.
    /// </summary>
    List<_MAPDATA_> MapDatas = new List<_MAPDATA_>();

    Vector3 StartPos = new Vector3(0, -50, 0);

    public MapType m_Type = MapType.Chapter2_Fall;


    void Start() {
        SetOpenMap();
        m_TextEditor= new TextEditor();
        LoadPoint();
        UIEventListener.Get(m_LoadXMLBtn).onClick += LoadXMLData;
        UIEventListener.Get(m_CopySelect).onClick = (GameObject obj) => { CopySelect(); };
        UIEventListener.Get(m_ResetBtn).onClick += ResetAllData;
        UIEventListener.Get(m_BigMapSetBtn).onClick += SetBigMapScale;
        UIEventListener.Get(m_CopyPicPosBtn).onClick = (GameObject obj) => { CopyScaleAndPos(); };
        UIEventListener.Get(m_ChangeMapPicSetBtn).onClick += OpenMapPicArea;
        UIEventListener.Get(m_ChangePointPicSetBtn).onClick += OpenMapPointArea;
        UIEventListener.Get(m_MapPicReSetBtn).onClick += ResetMapPic;
        UIEventListener.Get(m_ChangeMapBtn).onClick += ClickChangeMapBtn;
    }

    void ResetMapPic(GameObject obj) {
        m_Chapter1Obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        m_Chapter1_FallObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        m_Chapter2_FallObj.transform.localScale= new Vector3(0.5f, 0.5f, 1f);
        m_Chapter2Obj.transform.localScale= new Vector3(0.5f, 0.5f, 1f);
        // Restores a 720 by 1280 clip window and moves the map back to StartPos, undoing any
        // earlier scaling or moving.
        m_Panel.clipRange = new Vector4(0, 0, 720, 1280);
        m_Obj.transform.localPosition = StartPos;
        m_MapScale.text = string.Empty;
        SetOpenMap();
    }

    public void SetOpenMap() {
        m_Chapter1Obj.SetActive(false);
        m_Chapter1_FallObj.SetActive(false);
        m_Chapter2_FallObj.SetActive(false);
        m_Chapter2Obj.SetActive(false);
        switch (m_Type) {
            case MapType.Chapter1:
                m_Chapter1Obj.SetActive(true); break;
            case MapType.Chapter1_Fall:
                m_Chapter1_FallObj.SetActive(true); break;
            case MapType.Chapter2:
                m_Chapter2Obj.SetActive(true); break;
            case MapType.Chapter2_Fall:
                m_Chapter2_FallObj.SetActive(true); break;
        }
    }

    /// <summary>
    /// Cycles Chapter1, Chapter1_Fall, Chapter2, Chapter2_Fall and back to Chapter1, which is not
    /// the enum's declared order. The reset then shows the new map at default scale.
    /// </summary>
    void ClickChangeMapBtn(GameObject obj) {
        switch (m_Type) {
            case MapType.Chapter1:
                m_Type = MapType.Chapter1_Fall;break;
            case MapType.Chapter1_Fall:
                m_Type = MapType.Chapter2; break;
            case MapType.Chapter2:
                m_Type = MapType.Chapter2_Fall; break;
            case MapType.Chapter2_Fall:
                m_Type = MapType.Chapter1; break;
        }
        ResetMapPic(null);
    }

    /// <summary>
    /// In map mode the map collider is on and only the picked points stay visible. OpenMapPointArea
    /// shows every point again.
    /// </summary>
    void OpenMapPicArea(GameObject obj) {
        m_PointBtnArea.SetActive(false);
        m_MapPicBtnArea.SetActive(true);
        m_MapCollider.SetActive(true);
        foreach (PointObj p in m_PointObjs) {
            p.gameObject.SetActive(false);
        }
        foreach(PointObj p in m_SelectPoints) {
            p.gameObject.SetActive(true);
        }
    }

    void OpenMapPointArea(GameObject obj) {
        m_PointBtnArea.SetActive(true);
        m_MapPicBtnArea.SetActive(false);
        m_MapCollider.SetActive(false);
        foreach (PointObj p in m_PointObjs) {
            p.gameObject.SetActive(true);
        }
    }

    void LoadPoint() {
        // Creates 195 markers under the grid, and Reposition then lays them out in grid cells.
        for (int i = 0; i < 195; i++) {
            var obj = PointObj.Create(m_PointParent,ClickPoint);
            if (obj == null) continue;
            m_PointObjs.Add(obj);
        }
        m_Grid.Reposition();
    }

    /// <summary>
    /// Clicking a new point picks it, provided map data is loaded and fewer points are picked than
    /// there are maps. Clicking a picked point, or the current point again, unpicks it. For
    /// example, with A, B and C picked as 1, 2 and 3, clicking B removes it and renumbers A as 1
    /// and C as 2.
    /// </summary>
    void ClickPoint(PointObj Point) {
        if (Point == null) return;
        if (m_NowSelectPoint != Point) {
            m_NowSelectPoint = Point;
            if (!m_SelectPoints.Exists(x => x == Point)) {
                // A refused click returns before renumbering, but m_NowSelectPoint has already
                // moved to the refused point.
                if (MapDatas.Count == 0) {
                    Debug.Log("Enter Area And Load MapData");
                    return;
                }
                if (m_SelectPoints.Count >= MapDatas.Count) {
                    Debug.Log("Map More than Limit count");
                    return;
                }
                m_SelectPoints.Add(Point);
                Point.SetClickData(false);
            }
            else if (m_SelectPoints.Remove(Point)) {
                Point.SetClickData(true);
                Point.m_Index.text = string.Empty;
                m_NowSelectPoint = null;
            }
        }
        else if (m_SelectPoints.Remove(Point)) {
            Point.SetClickData(true);
            Point.m_Index.text = string.Empty;
            m_NowSelectPoint = null;
        }
        SetSelectPointInfo();
    }

    private void SetSelectPointInfo() {
        foreach (PointObj p in m_SelectPoints) {
            p.ReSetIndex(m_SelectPoints.IndexOf(p) + 1);
        }
    }

    /// <summary>
    /// Parses an area id, checks that the area record exists and has maps, then appends its map
    /// records. Loading an area with 12 maps and then one with 8 raises the limit to 20. Existing
    /// picks are cleared afterwards.
    /// </summary>
    void LoadXMLData(GameObject obj) {
        uint AssId = 0;
        if (!uint.TryParse(m_XML.text,out AssId)) {
            return;
        }
        var A_data = _GAMEDATA_<uint,_AREADATA_>.GetData(AssId);
        if (A_data == null) {
            Debug.Log("XID Error");
            return;
        }
        uint[] allMap = _MAPDATA_.GetAreaMaps(AssId);
        if(allMap.Length == 0) {
            Debug.Log("XID Error");
            return;
        }
        foreach (uint mapid in allMap) {
            var Map_data = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapid);
            if(Map_data !=null && !MapDatas.Contains(Map_data)) {
                MapDatas.Add(Map_data);
            }
        }
        Debug.Log(MapDatas.Count);
        ClearPoints();
    }

    /// <summary>
    /// A scale that does not parse leaves the map unchanged; otherwise only the map for the current
    /// type is scaled.
    /// </summary>
    void SetBigMapScale(GameObject obj) {
        float Scale = 0;
        if (!float.TryParse(m_MapScale.text, out Scale)) {
            return;
        }
        switch (m_Type) {
            case MapType.Chapter1:
                m_Chapter1Obj.transform.localScale = new Vector3(Scale, Scale, 1); break;
            case MapType.Chapter1_Fall:
                m_Chapter1_FallObj.transform.localScale = new Vector3(Scale, Scale, 1); break;
            case MapType.Chapter2:
                m_Chapter2Obj.transform.localScale = new Vector3(Scale, Scale, 1); break;
            case MapType.Chapter2_Fall:
                m_Chapter2_FallObj.transform.localScale = new Vector3(Scale, Scale, 1); break;
        }
    }

    void ClearPoints() {
        foreach (PointObj p in m_SelectPoints) {
            p.SetClickData(true);
            p.m_Index.text = string.Empty;
        }
        m_NowSelectPoint = null;
        m_SelectPoints.Clear();
    }

    void ResetAllData(GameObject obj) {
        ClearPoints();
        m_XML.text = string.Empty;
        // With the input emptied, the parse fails and returns at once, so MapDatas keeps its
        // records and the pick limit is unchanged.
        LoadXMLData(null);
    }

    void CopySelect() {
        Debug.Log(m_SelectPoints.Count);
        var List = new List<string>();
        foreach (PointObj p in m_SelectPoints) {
            List.Add((p.transform.localPosition.x + m_Grid.transform.localPosition.x)+","+(p.transform.localPosition.y + m_Grid.transform.localPosition.y));
        }
        m_TextEditor.text = string.Join("@",List.ToArray());
        m_TextEditor.SelectAll();
        m_TextEditor.Copy();
        Debug.Log(m_TextEditor.text);
    }

    void CopyScaleAndPos() {
        float Scale = 0;
        if (!float.TryParse(m_MapScale.text, out Scale)) {
            return;
        }
        // The format is scale@x,y with the map offset cast to int, so scale 0.75 at (-120.6, 33.2)
        // gives 0.75@-120,33.
        m_TextEditor.text = Scale + "@" + (int)m_Obj.transform.localPosition.x +"," +(int)m_Obj.transform.localPosition.y;
        m_TextEditor.SelectAll();
        m_TextEditor.Copy();
        Debug.Log(m_TextEditor.text);
    }


    public enum MapType {
        Chapter1,
        Chapter1_Fall,
        Chapter2_Fall,
        Chapter2
    }
}
