/*
 * Confirmation dialog for spending diamonds, either to unlock a hero or to level up a barrack unit
 * card. Initialization caches the widgets and wires cancel to destroy the dialog. Init then stores
 * the target ID and binds the confirm button to the matching action, so Init must follow
 * Initialization.
 */
using UnityEngine;
using Logic;
using Protocol;

public class UseDiamondConfirmationUI : UIBase 
{
    public enum ConFirmationType
    {
        BUYHERO = 0,
        BUYBARRACKCARD,
    }

    private uint uBuyID;
    UILabel UseDiamondLabelNumber;
    UISprite GetThingsIcon;
    UIButton BtnCancel;
    UIButton BtnSureUseDiamond;

    public static string GetUIName_Impl()
    {
        return "UseDiamondConfirmationUI";
    }

    public override void FirstInit(params System.Object[] arg)
    {
        Initialization();
    }

    public override void Initialization()
    {
        UseDiamondLabelNumber = FindChild<UILabel>("LbNeedDiamondCount");
        GetThingsIcon = FindChild<UISprite>("GainThingsIcon");
        BtnCancel = FindChild<UIButton>("BtnCancel");
        BtnCancel.ButtonSound = "UISound/BigButton";
        BtnSureUseDiamond = FindChild<UIButton>("BtnSure");
        BtnSureUseDiamond.ButtonSound = "UISound/BigButton";
        UIEventListener.Get(BtnCancel.gameObject).onClick = CancelConFirmation;
    }

    public void Init(ConFirmationType Type,uint BuyID)
    {
        uBuyID = BuyID;
        if (Type == ConFirmationType.BUYBARRACKCARD)
        {
            // Assigned with =, which replaces any earlier confirm handler, so calling Init again
            // with another type switches the action.
            UIEventListener.Get(BtnSureUseDiamond.gameObject).onClick = UpgradeBarrackCardNow;
            GetThingsIcon.spriteName = StaticData.KUnitTableInfo.Get((int)BuyID).sIcon;
        }
        else if (Type == ConFirmationType.BUYHERO)
        {
                // Only the hero path fills the cost label; the barrack path sets only the icon.
                UseDiamondLabelNumber.text = StaticData.KHeroTableInfo.Get((int)uBuyID).iUnlockDiamond.ToString();
                UIEventListener.Get(BtnSureUseDiamond.gameObject).onClick = SureBuyHero;
        }
    }

    /// <summary>
    /// Shows notice 22, asks the server to unlock the hero, and closes the dialog.
    /// </summary>
    void SureBuyHero( GameObject temp )
    {
        SysNoticeMgr.DoNotice(22, null, false);
        NetSend.Instance.SendSeCL_UnlockHero(uBuyID);
        UISystem.DestroyUI<UseDiamondConfirmationUI>();
    }

    public void CancelConFirmation(GameObject go)
    {
        UISystem.DestroyUI<UseDiamondConfirmationUI>();
    }

    public void UpgradeBarrackCardNow(GameObject go)
    {
        SeCL_LevelUpUnit msg = new SeCL_LevelUpUnit();
        msg.uUnitID = uBuyID;
        msg.uType = 2;
        NetWork.Instance.SendProtocol(msg);
    }
}
