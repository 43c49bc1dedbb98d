/*
 * One cell of the science selection grid, holding the FeatureData, Line and Column that its owner
 * assigns. Init finds the child widgets and hides the check background, gold sprite and lock.
 * SetItemInfo loads the cell's name, icon and cost from the unit feature table, keyed by the
 * player card at Column, or else from the unit science table. It then reapplies tint and
 * selection. UpdateItemInfo reapplies tint, selection mark and arrow or price on each refresh.
 * Data must be set and Init called before any of the other methods.
 */
using UnityEngine;
using Logic;
using Table;

public class ScienceItem:MonoBehaviour
{
    private Enum_UnitPos m_UnitPos = Enum_UnitPos.Enum_Middle;
    public Enum_UnitPos UnitPos
    {
        get { return m_UnitPos; }
        set { m_UnitPos = value; }    
    }

    private UISprite m_SpIcon;
	private GameObject m_Arrow;
	private GameObject m_CheckBg;
    private GameObject m_LockGo;
    private UILabel m_PointLabel;

    private UISprite m_spGold;
    private UILabel m_GoldLabel;

    FeatureData m_FeatureData;
    public FeatureData Data
    {
        get { return m_FeatureData; }
        set { m_FeatureData = value; }
    }
    UILabel m_SpIconName;
    int m_Line = 0;
    int m_Column = 0;
    int m_GoldNum = 0;
    private bool m_bChoose = false;
    public bool BChoose
    {
        get { return m_bChoose; }
    }

    /// <summary>
    /// SetActive is called only when the shown state differs from bSelected.
    /// </summary>
    public void SetChoose()
    {
        if (m_CheckBg.gameObject.activeInHierarchy != m_FeatureData.bSelected)
        {
            m_CheckBg.SetActive(m_FeatureData.bSelected);
        }
    }

    public void UpdateItemInfo()
    {
        SetNormalState();

        SetChoose();

        SetArrowState();
    }

    public void SetNormalState()
    {


        if (m_SpIcon != null)
        {

            // A cell is lit when it is selectable or already selected, and tinted black otherwise.
            if (m_FeatureData.bCanSelect == true || m_FeatureData.bSelected == true)
            {
                m_SpIcon.color = new Color(255, 255, 255);
            }
            else
            {
                m_SpIcon.color = new Color(0, 0, 0);
            }


        }
    }
    // set status of arrow
    public void SetArrowState()
    {
        // A selectable cell shows its price instead of the arrow. The label is white when the
        // player can afford it and red otherwise, so a cost of 50 against 40 money shows red.
        if (m_FeatureData.bCanSelect)
        {
            m_Arrow.SetActive(false);
            m_spGold.gameObject.SetActive(true);

            Color color = new Color(0, 0, 0);
            if (m_GoldNum <= Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney)
            {
                color = Color.white;
            }
            else
            {
                color = Color.red;
            }
            m_GoldLabel.color = color;
            m_GoldLabel.text = m_GoldNum.ToString();
        }
        else
        {
            m_Arrow.SetActive(true);
            m_spGold.gameObject.SetActive(false);
            m_GoldLabel.text = string.Empty;
        }
    }
	public int GoldNum
    {
        get { return m_GoldNum; }
    }
	public int Line
    {
        get { return m_Line; }
        set { m_Line = value; }
    }
	public int Column
    {
        get { return m_Column; }
        set { m_Column = value; }
    }
    public void Init () {
        m_PointLabel = UISystem.FindChild<UILabel>(this.gameObject, "Point");
        m_Arrow = UISystem.FindChild<Transform>(gameObject, "arrow").gameObject;
        m_SpIcon = UISystem.FindChild<UISprite>(this.gameObject, "Icon");
        m_SpIconName = UISystem.FindChild<UILabel>(this.gameObject, "SkillName");
        m_LockGo = UISystem.FindChild<Transform>(this.gameObject, "Suo").gameObject;
        m_CheckBg = UISystem.FindChild<Transform>(gameObject, "Sprite").gameObject;
        m_CheckBg.SetActive(false);

        m_spGold = UISystem.FindChild<UISprite>(gameObject, "spGold");
        m_spGold.gameObject.SetActive(false);
        m_GoldLabel = UISystem.FindChild<UILabel>(gameObject, "goldLabel");
        m_GoldLabel.text = string.Empty;


        m_LockGo.SetActive(false);
    }
    public void SetArrowUnVisible()
    {
        if (m_Arrow != null)
        {
            m_Arrow.SetActive(false);
        }
    }

    public void SetItemInfo()
    {
        // Column indexes the current player card list, so it must be a valid index there.
        int cardID = BeMain.KLogicMain.KCurPlayerCard[Column].iOrgUnitTypeID;
        Table.UnitFeature featureData = Logic.StaticData.KUnitFeatureTableInfo.Get(cardID, m_FeatureData.iIdx, 1);
        if (featureData != null)
        {
            // Unlearned features lose their collider and show the lock, so they can't be clicked.
            if (m_FeatureData.bLearned == true)
            {
                this.gameObject.collider.enabled = true;
                m_LockGo.SetActive(false);
            }
            else
            {
                this.gameObject.collider.enabled = false;
                m_LockGo.SetActive(true);
            }

            // The cost is stored here for SetArrowState and for the click check that the setting
            // screen makes against the player's money.
            m_GoldNum = featureData.iGold;

            if (m_SpIcon != null)
            {
                m_SpIcon.spriteName = featureData.sFeatureIcon;
            }
            m_SpIconName.text = featureData.acName;
            m_SpIcon.gameObject.SetActive(true);
            m_SpIconName.gameObject.SetActive(true);
        }
        else
        {
            // When no feature row exists, the cell falls back to the science table and looks it up
            // by uScienceID.
            Table.UnitScience data = Logic.StaticData.KUnitScience.Get(m_FeatureData.uScienceID);
            if (data != null)
            {
                m_GoldNum = data.iGold;
                this.gameObject.collider.enabled = true;
                if (m_SpIcon != null)
                {
                    m_SpIcon.spriteName = data.sIconName;
                }
                m_SpIconName.text = data.sFeatureName;
                m_LockGo.SetActive(false);
                m_SpIcon.gameObject.SetActive(true);
                m_SpIconName.gameObject.SetActive(true);
            }
            else
            {
                // With no row in either table, this hides the parent object rather than the cell
                // itself.
                gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
        // Tint and selection are reapplied so they match the data just loaded.
        SetNormalState();
        SetChoose();
    }
}
