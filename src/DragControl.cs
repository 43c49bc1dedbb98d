/*
 * Builds pages of card slots and lets the user swipe between two panels, keeping every card
 * component in one flat list that callers address by index. Init, or one of the InitCard variants
 * after ReSetDragArea, fills m_DragList in creation order, and the setters and getters forward to
 * UICardBase members by that index. Only Init assigns goCurrent, goNext and fWidth. Input runs
 * press, drag, release: a press stores the finger start, each drag moves the current panel and
 * places the other one a page width away, and a release tweens both panels to commit a page change
 * or snap back. After a release the page callback fires, active cards are toggled, and once the
 * tweens finish the tween components are removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Paged card grid: builds card pages, forwards per-card setters by index and pages with the same
/// two-panel swipe as ArmsDrag.
/// </summary>
public class DragControl : MonoBehaviour
{
    /// <summary>
    /// DragList and m_DragList are the same list, so setters using either property see identical
    /// indices.
    /// </summary>
    public List<UICardBase> DragList
    {
        get { return m_DragList; }
    }
    public Transform target;

    public int m_MaxPreShow = 6;
    public int m_iRow = 3;                  // 一行的数量
    /// <summary>
    /// OnDrag compares iCurrPage with these bounds, and each committed swipe changes it by exactly
    /// one. The InitCard variants never update iMaxPage, so callers must keep it in step with the
    /// page count they built.
    /// </summary>
    public int iCurrPage = 1;
    public int iMaxPage = 2;
    public int iMinPage = 1;
    /// <summary>
    /// Only elements 0 and 1 are read, as the two swap panels, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] DragCont;
    /// <summary>
    /// Holds the page objects the InitCard variants create; ReSetDragArea destroys and clears them.
    /// </summary>
    public List<GameObject> DragCont0 = new List<GameObject>();
    public UIGrid cardGrid;
    public GameObject goPageDex;
    public GameObject cardRoot;
    public GameObject CardTemp;
    public GameObject CardSpr;
    /// <summary>
    /// Cleared on a release that starts tweens and set again on the next press; OnDrag does nothing
    /// while it is false.
    /// </summary>
    private bool bDragEnable = true;
    List<UICardBase> m_DragList = new List<UICardBase>();

    List<UISprite> ltPageBottom = new List<UISprite>();


    float fStartX;
    float fStartY;
    /// <summary>
    /// Only Init assigns this from the collider; it stays 0 if only the InitCard variants have run.
    /// </summary>
    float fWidth;
    Vector3 offset;
    Bounds bounds;
    GameObject goCurrent;
    GameObject goNext;
    UILabel m_PageLabel;

    public void SetCardID(int index, int id)
    {
        // Every setter only checks the upper bound; a negative index still reaches the list
        // indexer.
        if (index < m_DragList.Count)
        {
            m_DragList[index].CurrentID = id;
        }
        else
        {
            Log.Error("SetCardID 索引怎么会越线的呢" + index);
        }
    }

    /// <summary>
    /// Every card whose id matches is marked dead, so duplicate ids all change. Each matching card
    /// must carry a CardArms component.
    /// </summary>
    public void SetDeadUnitCardById(int id)
    {
        for (int i = 0; i < m_DragList.Count; i++)
        {
            if (m_DragList[i].CurrentID == id)
            {
                m_DragList[i].GetComponent<CardArms>().SetCardDead();
            }
        }
    }


    /// <summary>
    /// The argument order here is id first, then index, the reverse of SetCardID.
    /// </summary>
    public void SetCardInfoByID(int id, int index)
    {
        if (index < DragList.Count)
        {
            DragList[index].SetCardInfoByID(id);
        }
        else
        {
            Log.Error("SetCardInfoByID 索引怎么会越线的呢" + index);
        }
    }


    /// <summary>
    /// An index that is too high is ignored here without logging, unlike SetCardID.
    /// </summary>
    public void SetCardVisibleByIndex(int index, bool bShow)
    {
        if (index < DragList.Count)
        {
            DragList[index].SetVisible(bShow);
        }
    }

    /// <summary>
    /// 设置卡牌选中框状态有效性
    /// </summary>
    public void SetSelectVisible(bool bShow, int index)
    {
        if (index < DragList.Count)
        {
            DragList[index].SetSelectBgVisible(bShow);
        }
    }


    public int GetCardID(int index)
    {
        if (index < m_DragList.Count)
        {
            return m_DragList[index].CurrentID;
        }
        else
        {
            Log.Error("GetCardID 索引怎么会越线的呢" + index);
            // -1 is returned when the index is too high.
            return -1;
        }

    }
    public void SetIcon(int index, string name)
    {
        if (index < m_DragList.Count)
        {
            m_DragList[index].SetIcon(name);
        }
        else
        {
            Log.Error("SetIcon 索引怎么会越线的呢" + index);
        }
    }

    public void SetSign(int index, string name)
    {
        if (index < m_DragList.Count)
        {
            m_DragList[index].SetCardSign(name);
        }
        else
        {
            Log.Error("SetIcon 索引怎么会越线的呢" + index);
        }
    }

    public void SetSuiPian(int index)
    {
        if (index < m_DragList.Count)
        {
            m_DragList[index].UpdateSuiPianInfo();
        }
        else
        {
            Log.Error("SetSuiPian 索引怎么会越线的呢" + index);
        }
    }

    public void ShowLVLabel(int index)
    {
        if (index < m_DragList.Count)
        {
            m_DragList[index].ShowLVLabel();
        }
        else
        {
            Log.Error("ShowLVLabel 索引怎么会越线的呢" + index);
        }
    }

    public void ShowHint(int index)
    {
        if (index < m_DragList.Count)
        {
            m_DragList[index].ShowHint();
        }
        else
        {
            Log.Error("ShowHint 索引怎么会越线的呢" + index);
        }
    }

    /// <summary>
    /// Looks up existing children named name + 0 up to nNum - 1, e.g. "card" with nNum 3 finds
    /// card0, card1, card2. It appends to m_DragList without clearing it, so calling it twice adds
    /// the cards twice.
    /// </summary>
    public void Init<T>(int nNum, string name) where T : UICardBase
    {
        for (int i = 0; i < nNum; i++)
        {
            GameObject card = UISystem.FindChildInGameObject(gameObject, name + i);
            if (card == null)
            {
                Log.Error("在BarracksUI中没有找到" + name + i);
            }
            // If the lookup failed the error is logged but card is still dereferenced.
            T cardTemp = card.GetComponent<T>();
            cardTemp.Init();
            // Both listeners are bound on each card, so any card can start a swipe of its panel.
            UIEventListener.Get(card).onDrag = onItemDrag;
            UIEventListener.Get(card).onPress = OnItemPress;
            // The width is re-read for each card; the result only depends on this object's
            // collider.
            fWidth = this.GetComponent<BoxCollider>().size.x;
            m_DragList.Add(cardTemp);
        }

        // The panels are reset to DragCont[0] as current even after earlier swipes, while
        // iCurrPage is left unchanged.
        goCurrent = DragCont[0];
        goNext = DragCont[1];
    }
    public void ReSetDragArea()
    {

        // Old pages are destroyed immediately so the same names can be created again in this
        // frame.
        cardGrid.RemoveAllChild(cardRoot.transform);
        // Destroying a page also destroys the cards parented under it, so clearing m_DragList
        // afterwards leaves no live references behind.
        for (int i = 0; i < DragCont0.Count; i++)
        {
            GameObject.DestroyImmediate(DragCont0[i].gameObject);

        }
        DragCont0.Clear();
        m_DragList.Clear();

    }

    /// <summary>
    /// Only temp.Count is read. maxPerPage must be positive or the page count divides by zero, and
    /// iRow must be positive for the column and row maths.
    /// </summary>
    public void InitCard<T>(int maxPerPage, int iRow, List<int> temp) where T : UICardBase
    {
        ReSetDragArea();
        // Page count is the ceiling of count over maxPerPage, with at least one page. Example: 13
        // cards at 6 per page gives (12)/6+1 = 3 pages; 0 cards still gives 1.
        for (int j = 0; j < (temp.Count - 1) / maxPerPage + 1; j++)
        {
            // Each page is cloned from CardSpr, named spr plus its page number, parented under the
            // grid and registered with it through AddChild.
            GameObject goSpr = GameObject.Instantiate(CardSpr) as GameObject;
            goSpr.name = "spr" + j;
            goSpr.transform.parent = cardGrid.transform;
            goSpr.transform.localScale = Vector3.one;
            goSpr.transform.localPosition = Vector3.zero;
            DragCont0.Add(goSpr);
            cardGrid.AddChild(goSpr.transform);
            // Every page is filled to maxPerPage slots, so the list can hold more cards than temp,
            // and callers hide extras by index.
            for (int i = 0; i < maxPerPage; i++)
            {
                GameObject cardTemp = GameObject.Instantiate(CardTemp) as GameObject;
                if (cardTemp != null)
                {
                    cardTemp.transform.parent = DragCont0[j].transform;
                    // Column is i mod iRow and row is i / iRow. Example: iRow 3, i = 4 gives
                    // column 1, row 1, so (-92, -180).
                    cardTemp.transform.localPosition = new Vector3(-292 + (i - i / iRow * iRow) * 200, 50 + (i / iRow) * -230, 0);
                    cardTemp.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    // Names count across pages so card7 is the second card on page two when six
                    // fit per page.
                    cardTemp.name = "card" + (j * maxPerPage + i);
                    T cardT = cardTemp.GetComponent<T>();
                    // A clone without a T component stays on its page but is not added to
                    // m_DragList, so later list indices would no longer match the card names.
                    if (cardT != null)
                    {
                        cardT.Init();
                        m_DragList.Add(cardT);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 初始化英雄界面，因为要求精准到像素点，所以重写该方法，但是为了不要让牌的Animator组件运行报异常，
    /// 将预设设置成显示状态。
    /// </summary>
    public void InitHeroCard<T>(int maxPerPage, int iRow, List<int> temp) where T : UICardBase
    {
        ReSetDragArea();
        // The template is enabled while cloning so clones start active, then disabled again at the
        // end.
        CardTemp.SetActive(true);
        for (int j = 0; j < (temp.Count - 1) / maxPerPage + 1; j++)
        {
            GameObject goSpr = GameObject.Instantiate(CardSpr) as GameObject;
            goSpr.name = "spr" + j;
            goSpr.transform.parent = cardGrid.transform;
            goSpr.transform.localScale = Vector3.one;
            goSpr.transform.localPosition = Vector3.zero;
            DragCont0.Add(goSpr);
            cardGrid.AddChild(goSpr.transform);
            for (int i = 0; i < maxPerPage; i++)
            {
                GameObject cardTemp = GameObject.Instantiate(CardTemp) as GameObject;
                if (cardTemp != null)
                {
                    cardTemp.transform.parent = DragCont0[j].transform;
                    // Wider spacing than InitCard: 265 per column, 240 per row, full scale.
                    cardTemp.transform.localPosition = new Vector3(-260 + (i - i / iRow * iRow) * 265, 50 + (i / iRow) * -240, 0);
                    cardTemp.transform.localScale = Vector3.one;
                    cardTemp.name = "card" + (j * maxPerPage + i);
                    T cardT = cardTemp.GetComponent<T>();
                    if (cardT != null)
                    {
                        cardT.Init();
                        m_DragList.Add(cardT);
                    }
                }
            }
        }
        CardTemp.SetActive(false);
    }

    /// <summary>
    /// 初始化魔法卡界面，因为要求精准到像素点，所以重写该方法，但是为了不要让牌的Animator组件运行报异常，
    /// 将预设设置成显示状态。
    /// </summary>
    public void InitMagicCard<T>(int maxPerPage, int iRow, List<int> temp) where T : UICardBase
    {
        // Same steps and spacing as InitHeroCard, including enabling the template only while it is
        // cloned.
        ReSetDragArea();
        CardTemp.SetActive(true);
        for (int j = 0; j < (temp.Count - 1) / maxPerPage + 1; j++)
        {
            GameObject goSpr = GameObject.Instantiate(CardSpr) as GameObject;
            goSpr.name = "spr" + j;
            goSpr.transform.parent = cardGrid.transform;
            goSpr.transform.localScale = Vector3.one;
            goSpr.transform.localPosition = Vector3.zero;
            DragCont0.Add(goSpr);
            cardGrid.AddChild(goSpr.transform);
            for (int i = 0; i < maxPerPage; i++)
            {
                GameObject cardTemp = GameObject.Instantiate(CardTemp) as GameObject;
                if (cardTemp != null)
                {
                    cardTemp.transform.parent = DragCont0[j].transform;
                    cardTemp.transform.localPosition = new Vector3(-260 + (i - i / iRow * iRow) * 265, 50 + (i / iRow) * -240, 0);
                    cardTemp.transform.localScale = Vector3.one;
                    cardTemp.name = "card" + (j * maxPerPage + i);
                    T cardT = cardTemp.GetComponent<T>();
                    if (cardT != null)
                    {
                        cardT.Init();
                        m_DragList.Add(cardT);
                    }
                }
            }
        }
        CardTemp.SetActive(false);
    }
    /// <summary>
    /// 初始化兵种界面，与武将不同的是兵种卡牌的间距不同
    /// </summary>
    public void InitArmsIntoCard<T>(int maxPerPage, int iRow, List<int> temp) where T : UICardBase
    {
        ReSetDragArea();
        // Unlike the hero and magic variants this does not toggle CardTemp, so clones take
        // whatever active state the template has.
        for (int j = 0; j < (temp.Count - 1) / maxPerPage + 1; j++)
        {
            GameObject goSpr = GameObject.Instantiate(CardSpr) as GameObject;
            goSpr.name = "spr" + j;
            goSpr.transform.parent = cardGrid.transform;
            goSpr.transform.localScale = Vector3.one;
            goSpr.transform.localPosition = Vector3.zero;
            DragCont0.Add(goSpr);
            cardGrid.AddChild(goSpr.transform);
            for (int i = 0; i < maxPerPage; i++)
            {
                GameObject cardTemp = GameObject.Instantiate(CardTemp) as GameObject;
                if (cardTemp != null)
                {
                    cardTemp.transform.parent = DragCont0[j].transform;
                    // Arms cards use a tighter 156 by 162 grid starting higher at y 200.
                    cardTemp.transform.localPosition = new Vector3(-240 + (i - i / iRow * iRow) * 156, 200 + (i / iRow) * -162, 0);
                    cardTemp.transform.localScale = Vector3.one;
                    cardTemp.name = "card" + (j * maxPerPage + i);
                    T cardT = cardTemp.GetComponent<T>();
                    if (cardT != null)
                    {
                        cardT.Init();
                        m_DragList.Add(cardT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An external false lasts only until the next press, which sets the flag back to true.
    /// </summary>
    public void SetDragEnable(bool bValue)
    {
        bDragEnable = bValue;
    }

    void onItemDrag(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    void OnItemPress(GameObject go, bool isPressed)
    {
        OnPress(isPressed);
    }
    void OnPress(bool pressed)
    {
        // Init sets goCurrent; a press before that is ignored.
        if (target == null || goCurrent == null)
            return;

        if (!pressed)
        {
            // An untouched release returns before bDragEnable is cleared and before the page
            // callback runs.
            if (goCurrent.transform.localPosition.x == 0)
                return;

            TweenPosition tweenPosCurrent = goCurrent.gameObject.AddComponent<TweenPosition>();
            TweenPosition tweenPosNext = goNext.gameObject.AddComponent<TweenPosition>();

            // Example: with fWidth 800 the threshold is -200, so a release at x = -250 commits to
            // the next page and -150 snaps back.
            if (goCurrent.transform.localPosition.x < -fWidth / 4)         // 左移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(-fWidth, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                goCurrent = goNext;
                // After the swap goNext is recomputed as whichever panel is not current.
                goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];

                iCurrPage++;
            }
            else if (goCurrent.transform.localPosition.x < 0)     // 回撤左移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                // On a short left drag the neighbour sat to the right, so it returns to +fWidth.
                tweenPosNext.to = new Vector3(fWidth, goCurrent.transform.localPosition.y, 0);
            }
            else if (goCurrent.transform.localPosition.x > fWidth / 4)     // 右移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                // A right drag past a quarter width moves the old panel off to the right and
                // brings the neighbour to 0, going back one page.
                tweenPosCurrent.to = new Vector3(fWidth, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);


                goCurrent = goNext;
                goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];
                iCurrPage--;
            }
            else if (goCurrent.transform.localPosition.x > 0)     // 回撤右移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(-fWidth, goCurrent.transform.localPosition.y, 0);
            }

            tweenPosCurrent.duration = 0.3f;
            tweenPosNext.duration = 0.3f;

            tweenPosCurrent.PlayForward();
            tweenPosNext.PlayForward();

            // The page callback runs after iCurrPage changes but before the tweens finish.
            if (DelegateM.kSetDragCurrentPage != null)
            {
                DelegateM.kSetDragCurrentPage();
            }
            // Called at once so active cards refresh while the panels are still moving;
            // ResetShowList repeats this when the tweens end.
            RefreshShowList();
            // Both tweens call ResetShowList, so it runs twice per swipe; the second pass finds no
            // tween to remove.
            EventDelegate.Add(tweenPosCurrent.onFinished, ResetShowList);
            EventDelegate.Add(tweenPosNext.onFinished, ResetShowList);
            // Further drags are blocked until the next press re-enables them, so the tweening
            // panel is not moved mid-animation.
            bDragEnable = false;

        }
        if (pressed)
        {
            bDragEnable = true;
            // Screen-space mouse position is used, so drag distance is in screen pixels, not in
            // panel-local units.
            offset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            fStartX = goCurrent.transform.localPosition.x;
            fStartY = goCurrent.transform.localPosition.y;
        }
    }
    /// <summary>
    /// Public, so callers can force the same off-and-on refresh of visible cards outside a swipe.
    /// </summary>
    public void RefreshShowList()
    {
        for (int i = 0; i < DragList.Count; i++)
        {
            bool bFlag = DragList[i].gameObject.activeSelf;
            if (bFlag == true)
            {
                // Toggling only active cards off and on refreshes them without showing hidden
                // ones.
                DragList[i].gameObject.SetActive(!bFlag);
                DragList[i].gameObject.SetActive(bFlag);
            }
        }
    }

    /// <summary>
    /// Runs from both tween finish events. It refreshes the active cards again and then strips the
    /// tween components from whichever panels are current and next at that moment.
    /// </summary>
    void ResetShowList()
    {
        for (int i = 0; i < DragList.Count; i++)
        {
            bool bFlag = DragList[i].gameObject.activeSelf;
            if (bFlag == true)
            {
                DragList[i].gameObject.SetActive(!bFlag);
                DragList[i].gameObject.SetActive(bFlag);
            }
        }

        // Tween components are removed after each swipe so the next release adds fresh ones
        // instead of stacking them.
        TweenPosition temp = goCurrent.gameObject.GetComponent<TweenPosition>();
        if (temp != null)
        {
            GameObject.DestroyImmediate(temp);
        }

        temp = goNext.gameObject.GetComponent<TweenPosition>();
        if (temp != null)
        {
            GameObject.DestroyImmediate(temp);
        }

    }

    /// <summary>
    /// The delta argument is unused; position is the start x plus total finger travel. Example:
    /// fStartX 0, press at 500, mouse now at 380 gives x = -120, and the neighbour goes to -120 +
    /// fWidth.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!bDragEnable)
        {
            return;
        }


        Vector3 curPos = new Vector3(Input.mousePosition.x - offset.x, fStartY, 0);
        curPos.x += fStartX;

        // These checks run before any movement, so at a bound the panel keeps its last position
        // instead of being clamped to 0.
        if (curPos.x < 0 && iCurrPage >= iMaxPage)
            return;
        if (curPos.x > 0 && iCurrPage <= iMinPage)
            return;
        goCurrent.transform.localPosition = curPos;

        // Recomputed on every drag, so the neighbour always tracks the current panel even after a
        // swap on release.
        goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];

        // Here the neighbour offset uses the collider width, as in ArmsDrag.
        if (Input.mousePosition.x - offset.x > 0)
            curPos.x -= fWidth;
        else
            curPos.x += fWidth;
        // The neighbour keeps the y stored at press time, so both panels stay on the same row.
        goNext.transform.localPosition = curPos;
    }
}
