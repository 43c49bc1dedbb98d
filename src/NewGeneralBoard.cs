/*
 * Health-bar boards drawn over units. NewGeneralBoard keeps one UnityObjectPool for small boards
 * and one for big boards, keyed by (int)BoardType and cloned from hidden templates. CreateBoard
 * spawns a board from the pool that bBuilding selects, parents it under CloneGeneralRoot, picks a
 * blue sprite for Friend or a red one for Enemy, and wraps the result in a NewGeneralBoardInfo.
 * That info object then sets the fill amount, screen position, visibility and an optional notice
 * flash. Its Destory looks the UI up again to return the object to its pool. Update scales the
 * whole UI by camera distance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Logic;

public class NewGeneralBoardInfo
{
    protected UISprite m_NoticeBoard;
    Image m_Image;
    GameObject m_Board;
    int iCamp;

    int mCurrentMaxWidth;
    /// <summary>
    /// This is the last HP value UpdateNoticeBoard saw. It starts at 0, so a first call with 0 only
    /// resets the scale.
    /// </summary>
    int m_PreHp = 0;

    public void SetMaxWidth(int nWidth)
    {
        mCurrentMaxWidth = nWidth;
    }

    public int ICamp
    {
        get { return iCamp; }
        set { iCamp = value; }
    }

    public void UpdateNoticeBoard(int iHp)
    {
        // m_NoticeBoard exists only after InitNotice, so without it the call does nothing.
        if (m_NoticeBoard != null)
        {
            m_NoticeBoard.transform.localScale = Vector3.one;

            if (m_PreHp == iHp)
            {
                return;
            }
            else
            {
                m_PreHp = iHp;
            }

            // A flash starts only when the sprite is fully transparent. Any non-zero alpha means a
            // fade is still running; a change in that state updates m_PreHp but does not restart
            // the fade.
            if (m_NoticeBoard.color.a != 0)
            {
                return;
            }

            // Alpha jumps to 1 at once and then tweens to 0 over one second, so each accepted HP
            // change shows a one-second fading flash.
            Color temColor = m_NoticeBoard.color;
            temColor.a = 1.0f;

            m_NoticeBoard.GetComponent<UISprite>().color = temColor;
            temColor.a = 0.0f;
            TweenColor.Begin(m_NoticeBoard.gameObject, 1.0f, temColor);
        }
    }

    public void InitNotice(GameObject obj)
    {
        // The sprite is left active but fully transparent, which is the state UpdateNoticeBoard
        // needs before it will flash.
        m_NoticeBoard = obj.GetComponent<UISprite>();
        Color clr = m_NoticeBoard.color;
        clr.a = 0;
        m_NoticeBoard.gameObject.SetActive(true);
        m_NoticeBoard.color = clr;
    }

    public void Init(GameObject Obj)
    {
        m_Image = UISystem.FindChildInGameObject<Image>(Obj, "Fill");
        m_Board = Obj;
    }

    UnityObjectWrap m_Uow;
    NewGeneralBoard.BoardType m_eBoardType;
    public void Init(UnityObjectWrap  Obj, NewGeneralBoard.BoardType eBoardType)
    {
        // The wrap and board type are kept so that Destory can return this object to the matching
        // pool.
        m_Uow = Obj;
        m_Board = Obj.m_kGO;
        m_Image = UISystem.FindChildInGameObject<Image>(Obj.m_kGO, "Fill");
        // With no Fill image, SetHp and SetSpriteName skip their work because of their null
        // checks.
        if (m_Image == null) Log.Warning("NewGeneralBoard FindChildInGameObject Fill is null");
        // Pooled boards start full (fill 1), since a reused clone may still show the fill from its
        // last use.
        SetHp(1f);
        m_eBoardType = eBoardType;    
    }

    public void SetPos(Vector3 pos)
    {
        if (m_Board != null)
        {
            // pos is in screen pixels and is converted through the UI camera into world space.
            m_Board.transform.position = CameraManager.Instance.camUIcamera.ScreenToWorldPoint(pos);
        }
    }

    public void Destory()
    {
        if (m_Board != null)
        {
            // If the NewGeneralBoard UI no longer exists, the object is not returned to any pool.
            if (UISystem.IsUIExist<NewGeneralBoard>())
            {
                UISystem.GetUI<NewGeneralBoard>().DestroyBoard(m_eBoardType, m_Uow);
            }
        }
    }

    public void SetVisiable(bool bShow)
    {
        if (m_Board != null)
        {
            // SetActive is called only when the state actually changes.
            if (bShow != m_Board.activeInHierarchy)
            {
                m_Board.SetActive(bShow);
            }
        }
    }

    public void SetHp(float frate)
    {
        if (m_Image)
        {
            m_Image.fillAmount = frate;
        }
    }

    public void SetBloodSprite(BeUnitAttr kAttr)
    {
        if (!UISystem.IsUIExist<NewGeneralBoard>())
        {
            return;
        }

        // The result is Friend when the unit's camp equals the camp of the local PvP player, and
        // Enemy otherwise.
        UnitType eType = BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == kAttr.ICamp ? UnitType.Friend : UnitType.Enemy;

        Sprite sprite = null; 

        if (eType == UnitType.Friend)
        {
            // Only the small blue and red sprites are chosen here.
            sprite = UISystem.GetUI<NewGeneralBoard>().m_SpBlueSmall;
        }
        else if (eType == UnitType.Enemy)
        {
            sprite = UISystem.GetUI<NewGeneralBoard>().m_SpRedSmall;
        }

        SetSpriteName(sprite);

        ICamp = kAttr.ICamp;
    }

    public void SetSpriteName(Sprite sprite)
    {
        if (m_Image)
        {
            m_Image.sprite = sprite;
        }
    }
}

public class NewGeneralBoard : UIBase
{
    public const string m_RedSmallName = "xuetiao_redsmall";
    public const string m_RedBigName = "xuetiao_redbig";

    public const string m_BlueSmallName = "xuetiao_bluesmall";
    public const string m_BlueBigName = "xuetiao_bluebig";

    public const string m_YellowSmallName = "xuetiao_yellowsmall";
    public const string m_YellowBigName = "xuetiao_yellowbig";

    public Sprite m_SpRedSmall;
    public Sprite m_SpRedBig;

    public Sprite m_SpBlueSmall;
    public Sprite m_SpBlueBig;

    GameObject m_BigTemplate;
    GameObject m_SmallTemplate;
    GameObject m_CloneGeneralRoot;

    GameObject m_NoticeTemplate;
 
    GameObject m_Root;

    /// <summary>
    /// Only Small and Big get a pool. Notice has no entry, so DestroyBoard ignores a Notice board.
    /// </summary>
    Dictionary<int, UnityObjectPool> kBoardObjectPoolDic = new Dictionary<int, UnityObjectPool>();

    public enum BoardType
    {
        Small,
        Big,
        Notice,
    }

    public static string GetUIName_Impl()
    {
        return "NewGeneralBoard";
    }
    public override void FirstInit( params System.Object[] arg)
    {
       // FirstInit clears the destroy flag before building the children and pools.
       m_bDestroy = false;
       Init();
    }

    /// <summary>
    /// 初始化UI，主要是用GameObject获得各组件、对显示控件注册方法
    /// </summary>
    protected override void Init()
    {
        base.Init();
        m_SmallTemplate = FindChild("smallTemplate");
        m_BigTemplate = FindChild("bigTemplate");
        m_CloneGeneralRoot = FindChild("CloneGeneralRoot");

        m_Root = m_SmallTemplate.transform.parent.gameObject;
      
        // The templates stay hidden; the pools clone them, and CreateBoard activates each spawned
        // copy.
        m_SmallTemplate.SetActive(false);
        m_BigTemplate.SetActive(false);

       // Dictionary.Add throws for a key that already exists, so this must run only while
       // kBoardObjectPoolDic is empty.
       InitObjectPoolDic();
    }

    public override void Initialization()
    {
        base.Initialization();
        Init();
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 销毁板
    /// </summary>
    public void DestroyBoard(BoardType eBoardType, UnityObjectWrap m_Uow)
    {
        if (kBoardObjectPoolDic.ContainsKey((int)eBoardType))
        {
            // The board is hidden before it goes back to its pool, so it stays invisible until
            // CreateBoard activates it again.
            m_Uow.m_kGO.SetActive(false);
            kBoardObjectPoolDic[(int)eBoardType].Despawn(m_Uow, false);
        }
       
    }

    /// <summary>
    /// 销毁UI里的板子
    /// </summary>
    public void DestroyAllBoard()
    {
        // This walks backward so removing children does not shift the indexes still to visit.
        // Every child of the clone root is destroyed, pooled ones included.
        for (int i = m_CloneGeneralRoot.transform.childCount-1; i>=0;i--)
        {
            Destroy(m_CloneGeneralRoot.transform.GetChild(i).gameObject);
        }

        // Clearing the dictionary drops the pools together with their destroyed objects;
        // CreateBoard rebuilds the pools when it finds the dictionary empty.
        kBoardObjectPoolDic.Clear();
    }

    void InitObjectPoolDic()
    {
        kBoardObjectPoolDic.Add((int)BoardType.Small, new UnityObjectPool(20, m_SmallTemplate, false));
        kBoardObjectPoolDic.Add((int)BoardType.Big, new UnityObjectPool(20, m_BigTemplate, false));
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void Update()
    {
        //Hp 面板改变距离
        if (CameraManager.Instance == null)
                   return;

               if (CameraManager.Instance.goScCamera == null)
                   return;

               RTSCamera cCamera = CameraManager.Instance.goScCamera.GetComponent<RTSCamera>();
               if (cCamera)
               {
                   // For example, MinDistance 10 and distance 20 give a scale of 0.5. Boards
                   // shrink as the camera pulls back and reach scale 1 at the minimum distance.
                   float distance = cCamera.MinDistance / cCamera.distance;
                   this.transform.localScale = new Vector3(distance, distance, distance);
               }
      
    }


    // 0 small 1 big 2 notice
    public NewGeneralBoardInfo CreateBoard(Logic.UnitType type, bool bBuilding, bool bBaseBuild, int iCamp)
    {
        //影藏节点
        if (!IsVisible())
        {
            Show();
        }
     

        // The count is zero after DestroyAllBoard, so the pools are rebuilt before spawning.
        if (kBoardObjectPoolDic.Count == 0)
        {
            InitObjectPoolDic();
        }

        // Types other than Friend and Enemy get no sprite, which leaves it null.
        Sprite temspName = null;
        UnityObjectWrap go = null;

        BoardType eType = BoardType.Small;
        // bBuilding selects the Big pool and the big sprites; otherwise the Small pool and small
        // sprites are used.
        if (bBuilding)//工厂 或者 基地是大板子
        {
            eType = BoardType.Big;
            go = kBoardObjectPoolDic[(int)BoardType.Big].Spawn(false);
            // Scale is reset and the board is parented with worldPositionStays false, so the clone
            // keeps its local layout under CloneGeneralRoot.
            go.m_kGO.transform.localScale = Vector3.one;
            go.m_kGO.transform.SetParent(m_CloneGeneralRoot.transform, false);

            if (type == Logic.UnitType.Friend)
            {
                temspName = m_SpBlueBig;
            }
            else if (type == Logic.UnitType.Enemy)
            {
                temspName = m_SpRedBig;
            }
        }
        else
        {
            eType = BoardType.Small;
            go = kBoardObjectPoolDic[(int)BoardType.Small].Spawn(false);

            go.m_kGO.transform.localScale = Vector3.one;
            go.m_kGO.transform.SetParent(m_CloneGeneralRoot.transform, false);

            if (type == Logic.UnitType.Friend)
            {
                temspName = m_SpBlueSmall;
            }
            else if (type == Logic.UnitType.Enemy)
            {
                temspName = m_SpRedSmall;
            }

         
        }

        NewGeneralBoardInfo result = new NewGeneralBoardInfo();
        result.Init(go, eType);
        // CreateBoard passes a fixed 62 as the max width.
        result.SetMaxWidth(62);

        result.SetSpriteName(temspName);
        result.ICamp = iCamp;
        // The board is activated last, after its sprite, fill and camp are set.
        go.m_kGO.gameObject.SetActive(true);

        return result;
    }
}
