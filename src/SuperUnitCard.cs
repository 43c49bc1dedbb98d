/*
 * A card for one superunit in a grid. ShowCard stores the ID and draws one of three states:
 * unlocked, unlockable because enough unlock items are held, or locked with item progress.
 * UpdateUnLockUnit switches a card to the unlocked look. A click sends an unlock request when
 * enough items are held. Otherwise, for an unlocked card or one short of items, the click opens
 * the detail through SuperUnitUI.UnLockUnit. Init must run first to clear the labels and wire the
 * click.
 */
using UnityEngine;
using Logic;
using Protocol;
using Table;

public class SuperUnitCard : MonoBehaviour
{
    public UILabel m_NameLable;
    public UILabel m_LevelLabel;

    public GameObject m_LockGo;
    public UILabel m_SuiPianLabel;
    public UISlider m_SuiPianSlider;
    public GameObject m_CallBtn;

    public UISprite m_spIcon;

    public UISprite m_spBg;
    public GameObject m_RedTip;

    private int m_ID;

    /// <summary>
    /// This field is static, so all cards share it. It is set to the card that sent an unlock
    /// request and cleared when a click lacks items.
    /// </summary>
    private static SuperUnitCard PressCard = null;
    public void Init()
    {
        m_NameLable.text = string.Empty;
        m_LevelLabel.text =  string.Empty;
        m_RedTip.gameObject.SetActive(false);
        // Only the background sprite receives clicks.
        UIEventListener.Get(m_spBg.gameObject).onClick = OnClickCard;
    }

    private void OnClickCard(GameObject go)
    {
        bool isunlock = SuperUnitDataMgr.Instance.IsUnLockByID(m_ID);
        if (isunlock == true)
        {
            //查看超级兵信息
            UISystem.GetUI<SuperUnitUI>().UnLockUnit(m_ID);
        }
        else
        {
            Unit table = StaticData.KUnitTableInfo.Get(m_ID);
            if (table == null)
            {
               return;
            };
            int itemcounts = 0;
            int itemnums = 0;
            uint itemid = table.uUnlockItemID;
            itemcounts = (int)table.uUnlockItemNum;
            itemnums = Client.ItemDataManager.GetItemNumFromIID(itemid);
            // Items suffice once the held count reaches the required count. For example, needing
            // 30 and holding 30 sends the request.
            if (itemcounts <= itemnums)
            {
                PressCard = this;
                Singleton<SuperUnitNetWork>.Instance.UnLockSuperUnit((uint)m_ID);
            }
            else
            {
                PressCard = null;
                UISystem.GetUI<SuperUnitUI>().UnLockUnit(m_ID);
            }
        }
    }

    public void UpdateUnLockUnit()
    {
        // Only the unlocked case is handled. A card that is still locked is left as it was, and
        // the red tip and level label are not touched.
        bool isunlock = SuperUnitDataMgr.Instance.IsUnLockByID(m_ID);
        if (isunlock == true)
        {
            m_CallBtn.gameObject.SetActive(false);
            m_LockGo.SetActive(false);
            m_spIcon.color = Color.white;
            m_SuiPianSlider.gameObject.SetActive(false);
        }
	}
    public void ShowCard(int id, bool bShow)
    {
        m_ID = id;
        if (bShow == true)
        {
            
            // A missing row returns with m_ID already updated, leaving the card's earlier texts
            // and visibility.
            Unit table = StaticData.KUnitTableInfo.Get(m_ID);
            if (table == null)
            {
                return;
            }
            m_NameLable.text = table.sName;
            m_spIcon.spriteName = table.sIcon;

            bool isunlock = SuperUnitDataMgr.Instance.IsUnLockByID(m_ID);
            if (isunlock == true)
            {
                m_CallBtn.gameObject.SetActive(false);
                m_LockGo.SetActive(false);
                m_spIcon.color = Color.white;
                m_SuiPianSlider.gameObject.SetActive(false);
                // The red tip follows SuperUnitDataMgr.IsCanLevelUp.
                m_RedTip.SetActive(SuperUnitDataMgr.Instance.IsCanLevelUp(m_ID));
          
            }
            else
            {

                int itemcounts = 0;
                int itemnums = 0;
                uint itemid = table.uUnlockItemID;
                itemcounts = (int)table.uUnlockItemNum;
                itemnums = Client.ItemDataManager.GetItemNumFromIID(itemid);
                // This uses the same threshold as OnClickCard. When items suffice, the call button
                // replaces the lock and the progress bar.
                if (itemcounts <= itemnums)
                {
                    m_CallBtn.gameObject.SetActive(true);
                    m_LockGo.SetActive(false);
                    m_spIcon.color = Color.white;
                    m_SuiPianSlider.gameObject.SetActive(false);

                }
                else
                {
                    m_CallBtn.gameObject.SetActive(false);
                    m_LockGo.SetActive(true);
                    // Locked icons are dimmed to a grey of about 39%.
                    m_spIcon.color = new Color(0.39f,0.39f, 0.39f);
                    // The float cast keeps the fraction: 12 held of 30 needed gives 0.4 and the
                    // label "12/30".
                    m_SuiPianSlider.value = (float)itemnums/itemcounts;
                    m_SuiPianLabel.text = itemnums + "/" + itemcounts;
                    m_SuiPianSlider.gameObject.SetActive(true);
                }
            }
            // The level label is set in every shown state, including locked.
            m_LevelLabel.text = SuperUnitDataMgr.Instance.GetLevelByID(m_ID).ToString();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
