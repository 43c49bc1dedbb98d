/*
 * Shows or hides an info page and raises the unlock-feature event whenever the page is shown.
 */
using UnityEngine;

public class CardInfoPageUI : UIBase
{
    public virtual void ShowPage(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
        {
            BarrackEventMgr.ClickUnlockFeature();
        }
    }
}
