/*
 * Gem shop window. Init hides the card template, wires the close button and the background mask to
 * destroy the window, and clones one card per offer in ShopDataMgr. Cards are built only in
 * FirstInit, so offers added later are not shown.
 */
using UnityEngine;
using Client;

public class ShopUI : UIBase
{

    # region 类变量

    /// <summary>
    /// 关闭按钮
    /// </summary>
    UIButton m_BtnClose = null;

    /// <summary>
    /// 模态遮罩
    /// </summary>
    GameObject m_MaskingBG = null;

    /// <summary>
    /// 宝石购买选项拖拽Root
    /// </summary>
    GameObject m_GemDragRoot = null;
    /// <summary>
    /// 宝石拖拽排序组件
    /// </summary>
    UIGrid m_GemDragGrid = null;
    GameObject m_GemCardTemp = null;

    #endregion
    # region 重写父类方式(UI名称 |初始化|显示|隐藏|全屏)
    public static string GetUIName_Impl()
    {
        return "TownUI/ShopUI";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }
    #endregion

    public void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<ShopUI>();
    }

    protected override void Init()
    {
        m_GemCardTemp = FindChild("GemCardTemp");
        m_GemCardTemp.SetActive(false);

        m_BtnClose = FindChild<UIButton>("Btn_Close");
        UIEventListener.Get(m_BtnClose.gameObject).onClick = CloseUI;
        m_BtnClose.ButtonSound = "UISound/SmallButton";

        m_MaskingBG = FindChild("MaskingBG");
        UIEventListener.Get(m_MaskingBG).onClick = CloseUI;

        m_GemDragRoot = FindChild("GemGrid");
        m_GemDragGrid = FindChild<UIGrid>("GemGrid");

        InitTopUpGemInfo();
    }

    public void TopUpGemSuccessCallBack(int TopUpGemCount)
    {

    }

    /// <summary>
    /// The blur is applied before the base class shows the window.
    /// </summary>
    public override void Show()
    {
        ShowBlur();
        base.Show();
    }

    /// <summary>
    /// Each clone goes under the grid root, named TopUp plus its index. Only clones with a
    /// TopUpGemCardInfo component are filled and added to the grid; the others stay under the root
    /// unfilled.
    /// </summary>
    private void InitTopUpGemInfo()
    {
        for (int i = 0; i < ShopDataMgr.Instance.LtTopUpGemInfo.Count; i++)
        {
            GameObject goCard = Instantiate(m_GemCardTemp) as GameObject;
            goCard.SetActive(true);
            goCard.name = "TopUp" + i;
            goCard.transform.parent = m_GemDragRoot.transform;
            goCard.transform.localScale = Vector3.one;
            TopUpGemCardInfo cardInfo = goCard.GetComponent<TopUpGemCardInfo>();
            if (cardInfo != null)
            {
                cardInfo.Initialization(ShopDataMgr.Instance.LtTopUpGemInfo[i]);
                m_GemDragGrid.AddChild(goCard.transform);
            }
        }
    }
}
