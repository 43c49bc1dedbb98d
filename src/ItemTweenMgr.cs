/*
 * Spawns flying icon sprites that move from a source transform to a HUD target: the gold, diamond
 * or power labels found in Start, or the town's item-system transform. Callers reach it through
 * the static Instance set in Awake. The public entry points map a tween type or an item ID to a
 * target and a sprite count, then hand off to a coroutine that clones m_TweenSprite every 0.1 s.
 * Each clone runs a linear TweenTransform and destroys itself when the tween finishes. A separate
 * "geted" sprite can fade and move once per call.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using static Logic.StaticData;

using Table;

public class ItemTweenMgr : MonoBehaviour
{
    /// <summary>
    /// Holds the live instance. It is cleared in OnDestroy, so callers see null after the object is
    /// gone.
    /// </summary>
    private static ItemTweenMgr m_Inst = null;
    public static ItemTweenMgr Instance {
        get { return m_Inst; }
    }

    public GameObject m_TweenSprite;
    public GameObject m_TweenGetedSprite;

    private Transform m_GoldPos;
    private Transform m_DiaPos;
    private Transform m_PowerPos;
    private Transform m_ItemSysPos;

    public enum Enum_TweenItemType : byte
    {
        EIR_GoldITEM = 0,
        EIR_DiaITEM,
        EIR_PowerITEM,
        EIR_GeneralITEM,
    }

    /// <summary>
    /// The item-system target is taken here only if a TownUI exists at this point. The item-ID
    /// entry points fetch it again if it is still null.
    /// </summary>
    void Start()
    {
        m_GoldPos = UISystem.FindChild(gameObject, "Right/PlayerGold/gold");
        m_DiaPos = UISystem.FindChild(gameObject, "Right/PlayerGem/diamond");
        m_PowerPos = UISystem.FindChild(gameObject, "Right/PlayerPower/Lb_PlayerPower");
        if(UISystem.IsUIExist<TownUI>()) {
            m_ItemSysPos = UISystem.GetUI<TownUI>().ItemSysTransfrom;
        }
    }

    void Awake()
    {
        m_Inst = this;
    }

    void OnDestroy()
    {
        m_Inst = null;
    }

    public void ShowTweenAction(Enum_TweenItemType eType, Transform from, int num, string spriteName = "", bool bShowGeted = false)
    {
        switch(eType)
        {
            case Enum_TweenItemType.EIR_GoldITEM:   ///< 金币飞动
                {
                    StartCoroutine(InstantiateSprite("icon_gold", from, m_GoldPos, num));
                }
                break;
            case Enum_TweenItemType.EIR_DiaITEM:    ///< 钻石飞动
                {
                    StartCoroutine(InstantiateSprite("icon_diamond", from, m_DiaPos, num));
                }
                break;
            case Enum_TweenItemType.EIR_PowerITEM:  ///< 体力飞动
                {
                    StartCoroutine(InstantiateSprite("ICON_staminas", from, m_PowerPos, num));
                }
                break;
            case Enum_TweenItemType.EIR_GeneralITEM:///< 物品飞动
                {
                    // General items are skipped when the item-system target was never found, since
                    // there is nowhere to fly to.
                    if(m_ItemSysPos != null)
                    {
                        ShowItemTween(spriteName, from, m_ItemSysPos, num, bShowGeted);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 显示网页活动领取的物品
    /// </summary>
    public void ShowOnlineAction(uint uItemID, int num)
    {
        Item stItem = KItemsInfo.Get(uItemID);
        if(stItem != null)
        {
            if(m_ItemSysPos == null)
            {
                m_ItemSysPos = UISystem.GetUI<TownUI>().ItemSysTransfrom;
            }

            Transform toTransform = m_ItemSysPos;
            // The raw amount is reduced to a sprite count. For ID 3, 25000 gives 2 and 5000 gives
            // 0. For ID 4, 350 gives 3, and 1000 or more caps at 10. Other items are halved up to
            // 10, so 7 gives 3, and anything above 10 caps at 5.
            if(stItem.uID == 3u)    ///< 金币
            {
                toTransform = m_GoldPos;

                if(num < 100000)
                {
                    num = num / 10000;
                }
                else
                {
                    num = 10;
                }
            }
            else if(stItem.uID == 4u)   ///< 钻石
            {
                toTransform = m_DiaPos;

                if(num < 1000)
                {
                    num = num / 100;
                }
                else
                {
                    num = 10;
                }
            }
            else
            {
                if(num <= 10)
                {
                    num = num / 2;
                }
                else
                {
                    num = 5;
                }
            }

            // A zero result still shows one sprite. A negative amount stays negative, and the
            // spawn loop then runs no times.
            if(num == 0)
            {
                num = 1;
            }

            // Starts from the town's online-activity transform and does not play the geted sprite.
            ShowItemTween(stItem.acIcon, UISystem.GetUI<TownUI>().OnlineActivityTransform, toTransform, num);
        }
    }

    /// <summary>
    /// Uses the same scaling as ShowOnlineAction, but starts from the caller's transform and always
    /// plays the geted sprite.
    /// </summary>
    public void ShowTweenAction(uint uItemID, Transform from, int num)
    {
        Item stItem = KItemsInfo.Get(uItemID);
        if(stItem != null)
        {
            if(m_ItemSysPos == null)
            {
                m_ItemSysPos = UISystem.GetUI<TownUI>().ItemSysTransfrom;
            }

            Transform toTransform = m_ItemSysPos;
            if(stItem.uID == 3u)    ///< 金币
            {
                toTransform = m_GoldPos;

                if(num < 100000)
                {
                    num = num / 10000;
                }
                else
                {
                    num = 10;
                }
            }
            else if(stItem.uID == 4u)   ///< 钻石
            {
                toTransform = m_DiaPos;

                if(num < 1000)
                {
                    num = num / 100;
                }
                else
                {
                    num = 10;
                }
            }
            else
            {
                if(num <= 10)
                {
                    num = num / 2;
                }
                else
                {
                    num = 5;
                }
            }

            if(num == 0)
            {
                num = 1;
            }

            ShowItemTween(stItem.acIcon, from, toTransform, num, true);
        }
    }

    public void ShowItemTween(string itemName, Transform from, Transform to, int num, bool bShowGeted = false)
    {
        StartCoroutine(InstantiateSprite(itemName, from, to, num, bShowGeted));
    }

    /// <summary>
    /// inum is the number of clones, so zero spawns nothing. The geted sprite starts before the
    /// first clone.
    /// </summary>
    IEnumerator InstantiateSprite(string _name, Transform from, Transform to, int inum = 0, bool bShowGeted = false)
    {
        if(bShowGeted)
        {
            StartGetedTween();
            // When the fade completes, the finish callback rewinds the geted sprite and hides it.
            m_TweenGetedSprite.GetComponent<TweenAlpha>().AddOnFinished(GetedTweenEnd);
        }

        for (int i = 0; i < inum; i++)
        {
            InstantSprite(_name, from, to);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void GetedTweenEnd()
    {
        m_TweenGetedSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        m_TweenGetedSprite.GetComponent<TweenPosition>().ResetToBeginning();
        m_TweenGetedSprite.SetActive(false);
    }

    /// <summary>
    /// Rewinding before activation makes each play start from the first frame, even if a previous
    /// play was cut short.
    /// </summary>
    public void StartGetedTween()
    {
        m_TweenGetedSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        m_TweenGetedSprite.GetComponent<TweenPosition>().ResetToBeginning();
        m_TweenGetedSprite.SetActive(true);
        m_TweenGetedSprite.GetComponent<TweenAlpha>().PlayForward();
        m_TweenGetedSprite.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// UITweener.current is the tweener raising onFinished, so this destroys exactly the clone
    /// whose flight ended.
    /// </summary>
    public void TweenEnd()
    {
        GameObject.DestroyImmediate(UITweener.current.gameObject);
    }

    private void InstantSprite(string _name, Transform from, Transform to)
    {
        if (from == null)
        {
            return;
        }
        GameObject gb = Instantiate(m_TweenSprite.gameObject) as GameObject;
        if(gb != null)
        {
            gb.GetComponent<UISprite>().spriteName = _name;
            // Clones share the template's parent and start at its local origin with unit scale.
            // The TweenTransform then drives the path from the source to the target.
            gb.transform.parent = m_TweenSprite.transform.parent;
            gb.transform.localPosition = new Vector3(Vector3.zero.x, Vector3.zero.y, Vector3.zero.z);
            gb.transform.localScale = new Vector3(Vector3.one.x, Vector3.one.y, Vector3.one.z);
            gb.SetActive(true);
        
            TweenTransform com = gb.gameObject.GetComponent<TweenTransform>();
            com.to = to;
            com.from = from;
            Vector3 temp = com.from.localPosition;
            com.from.localPosition = new Vector3(temp.x, temp.y, temp.z);
            EventDelegate.Add(com.onFinished, TweenEnd);
            com.method = UITweener.Method.Linear;
        }
    }
}
