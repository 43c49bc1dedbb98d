/*
 * Represents one card in the ArmsIntoUI list of units taken into a game. Clicking it plays a copy
 * of the card flying back to a fixed position and removes the unit ID from ArmsIntoUI's list for
 * its race. ArmsIntoUI's cards and stats are then refreshed at once, and its data list once the
 * tween ends.
 */
using UnityEngine;
using Logic;

public class IntoGameCard : MonoBehaviour
{
    public UISprite spLock;
    UISprite m_SpIcon;
    public int iIndex;
    /// <summary>
    /// int.MaxValue marks an empty slot whose clicks are ignored.
    /// </summary>
    int iID;
    public bool isChoose;
    float yOffset = 0;
    float xOffset = 110;

    public void Init()
    {
        xOffset = 110;
        yOffset = 0;
        isChoose = false;
        m_SpIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");
        UIEventListener.Get(gameObject).onClick = CancelChooseCard;

    }
    public void SetID(int id)
    {
        iID = id;
    }
    void CancelChooseCard(GameObject go)
    {
        if(iID ==int.MaxValue)
        {
            return;
        }
        Vector3 startP = transform.localPosition;
        // The flying copy moves from the card's current local position to (-80, -256, 0) over 0.2
        // seconds inside the CardsIntoGame container.
        Vector3 endP = new Vector3(-80, -256, 0);

        GameObject obj = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/TweenCard", false);
        
        TweenPosition tp= obj.GetComponent<TweenPosition>();

        obj.transform.Find("Card").GetComponent<UISprite>().spriteName = m_SpIcon.spriteName;
        obj.transform.parent = UISystem.GetUI<ArmsIntoUI>().GoCardContent.transform.Find("CardsIntoGame").transform;
        obj.transform.localScale = Vector3.one;
        tp.from = startP;
        tp.to = endP;
        tp.duration = 0.2f;
        tp.PlayForward();
        // When the tween ends, CancelCardTwennFinish destroys the flying copy and refreshes
        // ArmsIntoUI's data list.
        EventDelegate.Add(obj.GetComponent<TweenPosition>().onFinished,CancelCardTwennFinish);
        // A unit type other than the three races removes nothing, but the refresh calls below
        // still run.
        switch (StaticData.KUnitTableInfo.Get(iID).iUnitType)
        {
            case (int)ENUM_GENERAL_RACE.HUMAN:
                UISystem.GetUI<ArmsIntoUI>().RemoveHuamnId(iID);
                break;
            case (int)ENUM_GENERAL_RACE.ANIMAL:
                UISystem.GetUI<ArmsIntoUI>().RemoveAnimalId(iID);
                break;
            case (int)ENUM_GENERAL_RACE.MONATER:
                UISystem.GetUI<ArmsIntoUI>().RemoveMonsterId(iID);
                break;
        }
        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
        UISystem.GetUI<ArmsIntoUI>().ReSetStatPan();
    }
    void CancelCardTwennFinish()
    {
        DestroyImmediate(UITweener.current.gameObject);
        UISystem.GetUI<ArmsIntoUI>().RefreshDataList();
    }
    void InitCardPostion()
    {
        // Cards sit 110 apart from x = -440, e.g. iIndex 3 gives x = -110.
        transform.localPosition = new Vector3(-440 + iIndex * xOffset, yOffset, 0);
    }
    public void SetIcon(string icName)
    {
        m_SpIcon.spriteName = icName;
        // An empty icon name disables the button, so an empty slot cannot be clicked.
        GetComponent<UIButton>().enabled = icName==string.Empty?false:true;
    }
    public void SetLock(bool bLock)
    {
        if(spLock!=null)
        {
            spLock.gameObject.SetActive(bLock);
        }
        else
        {
            // Without an assigned lock sprite, the lock state is only logged as an error.
            Log.Error("spLock 怎么会空呢");
        }
    }

}
