/*
 * Shows the cost, icon, name and description for one skill-tree upgrade. Init places this object
 * and caches four child widgets of the given parent, and the setters then fill them. Each setter
 * does nothing until Init has found its widget, and GetCostNum reads the cost back by parsing the
 * label text.
 */
using UnityEngine;
using ClientUI;
/// <summary>
/// 说明：展示技能树升级的详细信息
/// </summary>
public class CardUpgradeInfo : MonoBehaviour
{
    UISprite m_UpIcon;
    UILabel m_CostLabel;
    UILabel m_SkillName;
    UILabel m_Descript;

    /// <summary>
    /// 初始化，初始化图标
    /// </summary>
    /// <param name="go">包含以下控件的父控件，eg:CardUpInfo</param>
    public void Init(GameObject go)
    {
        // Each of the four child names must exist under go, because a missing one makes Find
        // return null and the GetComponent call on it throw.
        SetPos();
        //查找需要的节点
        m_CostLabel = go.transform.Find("CardUpdateLabel").GetComponent<UILabel>();
        m_UpIcon = go.transform.Find("Icon").GetComponent<UISprite>();
        m_SkillName = go.transform.Find("SkillName").GetComponent<UILabel>();
        m_Descript = go.transform.Find("Des").GetComponent<UILabel>();

        //设置字体大小
        m_CostLabel.fontSize = 100;
        m_CostLabel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        m_SkillName.fontSize = 60;
        // The 0–255 colour channels are divided by 255 into the 0–1 range that Color expects.
        m_SkillName.color = new Color(248 / 255f, 241 / 255f, 163 / 255f);
        m_Descript.fontSize = 45;
    }

    void SetPos()
    {
        // The sprite is first resized to its texture size, and then this object and its Sprite
        // child are moved to fixed positions.
        this.GetComponent<UISprite>().MakePixelPerfect();
        this.transform.localPosition = new Vector3(680, -23, 0);
        this.transform.Find("Sprite").transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 获取升级消耗
    /// </summary>
    /// <returns>升级需要的金钱数</returns>
    public int GetCostNum()
    {
        // Before Init this returns -1; cost text that is not a plain integer makes int.Parse
        // throw.
        if (m_CostLabel != null)
        {
            return int.Parse(m_CostLabel.text);
        }
        return -1;
    }
    /// <summary>
    /// 设置升级消耗
    /// </summary>
    /// <param name="text">升级需要的金钱数</param>
    public void SetCostNum(string text)
    {
        if (m_CostLabel != null)
        {
            m_CostLabel.text = text;
        }
    }
    /// <summary>
    /// 设置技能图标名
    /// </summary>
    /// <param name="name"></param>
    public void SetIconName(string name)
    {
        if (m_UpIcon != null)
        {
            m_UpIcon.spriteName = name;
        }
    }
    /// <summary>
    /// 设置技能名字
    /// </summary>
    /// <param name="SkillName"></param>
    public void SetSkillName(string SkillName)
    {
        if (m_SkillName != null)
        {
            m_SkillName.text = SkillName;
        }
    }
    /// <summary>
    /// 设置技能简介
    /// </summary>
    /// <param name="Descript"></param>
    public void SetDescript(string Descript)
    {
        if (m_Descript != null)
        {
            m_Descript.text = Descript;
        }
    }
    public void SetButtonState(UIButtonColor.State state, bool bEnable)
    {
        // The button is looked up on every call, and nothing happens if there is none.
        UIButton m_Button = this.gameObject.GetComponent<UIButton>();
        if (m_Button != null)
        {
            m_Button.SetState(state, true);
            m_Button.enabled = bEnable;
        }
    }
}
