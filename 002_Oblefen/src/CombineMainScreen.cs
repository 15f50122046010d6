/*
 * Sets up the combine shop's entry screen: it shows the animated picture of the hero given by
 * CombineWnd.m_MoonRabbitID and wires up the rule and category buttons. A category click stores
 * its number in num and switches CombineWnd to the item view, where CombineItemView reads num. If
 * the hero group or its _HERODATA_ is missing, Start returns early and no button handlers are
 * attached.
 */
using UnityEngine;
using TELRELIN.GameData;


public class CombineMainScreen : GeneralWnd<CombineMainScreen>
{
    /// <summary>
    ///  月兔神秘商店
    /// </summary>
    public UISprite m_PicMoonRabbit;             //月兔的立绘  
    public UISpriteAnimation m_AnimMoonRabbit;   //进入主界面of月兔的动画
    public GameObject m_HeromMoonRabbit;         //月兔的头像
    public GameObject m_RuleBtn;                 //规则按钮

    [HideInInspector]
    public int num;
    public GameObject[] m_ItemBtns = new GameObject[9];     //游戏物品的类型

    void Start()
    {
        _HEROGROUPDATA_ Rabbit = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID);
        _HERODATA_ rabbitX = Rabbit == null ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(Rabbit.uHeroXID);
        if (Rabbit == null || rabbitX == null)
            return;
        // The ID is stored in the object's name so that SetPicActive can parse it back with
        // Convert.ToUInt32.
        m_PicMoonRabbit.gameObject.name = GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID.ToString();

        string sdid = GData.PlayerParams.GetCharaSDPicID(Rabbit.uHeroXID);
        string sdpath = GData.PlayerParams.GetCharaPath(Rabbit.uHeroXID);
        // Loads the picture named sdid plus "w-00" from the hero's path, with SetPicActive passed
        // as the callback.
        m_PicMoonRabbit.LoadAndSetIconEx(sdid + "w-00", sdpath, "ResDATA/MERC_PIC/" + sdpath + "/", SetPicActive, m_PicMoonRabbit, true, true);
        m_AnimMoonRabbit.enabled = true;
        m_HeromMoonRabbit.SetActive(true);

        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;

        foreach(GameObject go in m_ItemBtns)
        {
            UIEventListener.Get(go).onClick += SelectCombineType;
        }
    }

    public void ShoItemView()
    {
        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.ITEMVIEW);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINEITEM_VIEW);
    }

    void OnRuleShow(GameObject Obj)
    {
        GeneralWnd<CombineWnd>.m_Self.OpenRuleWnd();
    }


    void SelectCombineType(GameObject obj)
    {
        num = System.Array.IndexOf(m_ItemBtns, obj) + 1;
        ShoItemView();
    }

    void SetPicActive(System.Object obj)
    {

        // The callback does nothing unless its argument is a UISprite.
        UISprite l_Sprite = obj as UISprite;
        if (l_Sprite == null)
            return;
        UISpriteAnimation tarAnimation = l_Sprite.gameObject.GetComponent<UISpriteAnimation>();

        _HEROGROUPDATA_ heroData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(l_Sprite.gameObject.name));

        // Frames are named from the group's uSDPicID plus "w-" and loop at 8 per second.
        tarAnimation.namePrefix = heroData.uSDPicID + "w-";
        tarAnimation.framesPerSecond = 8;
        tarAnimation.transform.localPosition = new Vector3(448, -294, 0);
        tarAnimation.loop = true;
        NGUITools.SetActive(tarAnimation.gameObject, true);
    }

}
