/*
 * Shows a hero icon with an HP label and fill. Binding a BeUnit lets Update poll its HP each
 * frame. Binding only a max HP leaves the caller to push values through UpdateHp(float). In both
 * cases the bar hides itself whenever GameUI is inactive.
 */
using UnityEngine;

public class TreasureBloodBar : UIBase
{
    public UISprite HeroIcon;
    public UILabel HPLabel;
    public UISprite HpSprite;

    private float MaxHp;
    private float Hp;
    private int HeroID;
    private Logic.BeUnit m_kBeUnit;

    public static string GetUIName_Impl()
    {
        return "Blood/TreasureBlood";
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetHeroID(int ID, float HeroMaxHP)
    {
        HeroID = ID;
        SetIcon();
        MaxHp = HeroMaxHP;
        Show();
    }

    public void SetHeroID(int ID, Logic.BeUnit kBeUnit)
    {
        if (kBeUnit == null)
        {
            Log.Debug("boss关卡传进来的单位有问题!!");
            return;
        }
        HeroID = ID;
        SetIcon();
        m_kBeUnit = kBeUnit;
        // Max HP is the unit's HP at bind time, and later values are shown against it; 500 of 2000
        // shows "500/2000" with fill 0.25.
        MaxHp = m_kBeUnit.KAttr.IUnitHp;
        Show();
    }

    private void SetIcon()
    {
        HeroIcon.spriteName = Logic.StaticData.KUnitTableInfo.Get(HeroID).sIcon;
    }

    public void UpdateHp(float NowHP)
    {
        HPLabel.text = NowHP + "/" + MaxHp;
        HpSprite.fillAmount = NowHP / MaxHp;
    }

    void Update()
    {
        UpdateHp();
    }

    public void UpdateHp()
    {
        // This check comes before the unit check, so a bar with no unit also hides when GameUI is
        // inactive.
        if (!UISystem.GetUI<GameUI>().gameObject.activeSelf)
        {
            Hide();
            return;
        }
        if (m_kBeUnit == null)
        {
            return;
        }
        // A dead unit shows zero whatever HP value it still holds.
        if (m_kBeUnit.IsDead())
        {
            HPLabel.text = 0 + "/" + MaxHp;
            HpSprite.fillAmount = 0f;
            return;
        }
        HPLabel.text = m_kBeUnit.KAttr.IUnitHp + "/" + MaxHp;
        HpSprite.fillAmount = m_kBeUnit.KAttr.IUnitHp / MaxHp;
    }
}
