/*
 * Shows the items won from a lucky-draw spin and offers buttons to draw again or close.
 * LuckDrawDropOutShow starts the GoodShow coroutine, which walks
 * LuckDrawMgr.Instance.LuckDrawGoodList one good at a time. For each good, the first
 * InstLuckDrawGoodByuType overload rewrites hero and troop rewards into their break items.
 * InstLuckDrawGood then spawns an animated slot in the grid, and the second overload opens
 * RewardUI and sets the LuckDraw pause flag, which GoodShow waits on before moving on. Closing or
 * buying again clears both the shared good list and the spawned slots.
 */
using UnityEngine;
using System.Collections;
using Client;

namespace LuckDrawSpace
{
    public class LuckDrawShowGood : MonoBehaviour
    {
        UIButton m_Again_Btn;
        UIButton m_Sure_Btn;

        UILabel m_AgainLb;
        UILabel m_AgainDes;
        UILabel m_AgainLotteryDes;
        UISprite m_AgainPic;

        UIGrid m_ShowGrid;

        /// <summary>
        /// Owner panel that provides the slot prefab, the skip button, the pause flag read by
        /// GoodShow, and the rest of the draw screen.
        /// </summary>
        LuckDraw m_kLuckDraw;

        /// <summary>
        /// Local start offset for each new slot's fly-in tween. GoodShow sets it before spawning:
        /// (0,170,0) for a single good, (220,70,0) for several.
        /// </summary>
        Vector3 m_FlyIntoFrom = Vector3.zero;

        /// <summary>
        /// Spin tween on the most recently spawned slot only. GoodShow switches it from Loop to
        /// Once once that good has been presented, so the spinning stops.
        /// </summary>
        TweenRotation kTweenRotation;

        public void Init(LuckDraw kLuckDraw)
        {
            m_AgainLotteryDes = UISystem.FindChild<UILabel>(gameObject, "panel/Again_Btn/AgainLotteryDes");
            m_AgainDes = UISystem.FindChild<UILabel>(gameObject, "panel/Again_Btn/AgainDes");

            m_AgainLb = UISystem.FindChild<UILabel>(gameObject, "panel/Again_Btn/AgainLabel");
            m_AgainPic = UISystem.FindChild<UISprite>(gameObject, "panel/Again_Btn/AgainPic");

            m_Again_Btn = UISystem.FindChild<UIButton>(gameObject, "panel/Again_Btn");
            // Both buttons stay hidden until GoodShow has spawned every good and calls
            // AgainBtnShow(true).
            UIEventListener.Get(m_Again_Btn.gameObject).onClick = BuyAgainClick;
            m_Again_Btn.ButtonSound = "UISound/SmallButton";

            m_Sure_Btn = UISystem.FindChild<UIButton>(gameObject, "panel/Sure_Btn");
            UIEventListener.Get(m_Sure_Btn.gameObject).onClick = CancelLuckDrawShowPanel;
            m_Sure_Btn.ButtonSound = "UISound/SmallButton";

            m_ShowGrid = UISystem.FindChild<UIGrid>(gameObject, "panel/ShowGrid");

            // Must be assigned before any show or cancel call, because those methods dereference
            // it.
            m_kLuckDraw = kLuckDraw;
        }
        /// <summary>
        /// 再购买一次的按钮逻辑
        /// </summary>
        /// <param name="go"></param>
        void BuyAgainClick(GameObject go)
        {
            // The grid and the shared good list are cleared only when the manager accepts the new
            // purchase, so a failed purchase keeps the list intact. The panel is hidden in both
            // cases.
            if (LuckDrawMgr.Instance.BuyClick(LuckDrawShowType.Normal))
            {
                DestroyShowGrid();
                AgainBtnShow(false);
            }
            LuckDrawShowPanel(false);
        }
        /// <summary>
        /// 控制显示奖品界面
        /// </summary>
        /// <param name="bState"></param>
        void LuckDrawShowPanel(bool bState)
        {
            gameObject.SetActive(bState);
        }
        /// <summary>
        /// 是否再来一次或者确定按钮状态
        /// </summary>
        /// <param name="bState"></param>
        public void AgainBtnShow(bool bState)
        {
            // One flag drives both buttons, so the player can never get one choice without the
            // other.
            m_Sure_Btn.gameObject.SetActive(bState);
            m_Again_Btn.gameObject.SetActive(bState);
        }
        /// <summary>
        /// 显示再购买一次的按钮描述
        /// </summary>
        public void ShowPanelDes(string szDes, BuyState eBuyState, string szIconName)
        {
            // Defaults to the single-draw caption. Only the two ten-draw types switch to the
            // ten-draw caption.
            m_AgainLb.text = "再来一次";
            if (LuckDrawMgr.Instance.eCurrDrawTpye == DrawType.GoldTen || LuckDrawMgr.Instance.eCurrDrawTpye == DrawType.DiaTen)
            {
                m_AgainLb.text = "再来十次";
            }

            switch (eBuyState)
            {
                // Free and currency purchases show the description next to the given icon. A
                // lottery purchase uses its own label and clears the icon.
                case BuyState.Free:
                case BuyState.ByCurrency:
                    m_AgainDes.text = szDes;
                    m_AgainPic.spriteName = szIconName;
                    SetAgainLabelState(true);
                    break;
                case BuyState.ByLottery:
                    m_AgainLotteryDes.text = szDes;
                    m_AgainPic.spriteName = string.Empty;
                    SetAgainLabelState(false);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置显示描述
        /// </summary>
        /// <param name="bState"></param>
        void SetAgainLabelState(bool bState)
        {
            // The two description labels are mutually exclusive, so exactly one is visible after
            // any call.
            m_AgainDes.gameObject.SetActive(bState);
            m_AgainLotteryDes.gameObject.SetActive(!bState);
        }
        /// <summary>
        /// 取消转盘奖品展示界面
        /// </summary>
        /// <param name="go"></param>
        public void CancelLuckDrawShowPanel(GameObject go)
        {
            // Restores the draw screen and resets the current draw type to None, then raises both
            // exit events whichever draw type was active.
            m_kLuckDraw.SetShowObjState(true);
            LuckDrawShowPanel(false);
            AgainBtnShow(false);
            DestroyShowGrid();
            LuckDrawMgr.Instance.eCurrDrawTpye = DrawType.None;
            LuckDrawEventMgr.ClickLuckMoneyExitBtn();
            LuckDrawEventMgr.ClickLuckGoldExitBtn();
        }
        /// <summary>
        /// 删除展示的道具
        /// </summary>
        void DestroyShowGrid()
        {
            // Clears the manager's list as well as the visuals, so the next GoodShow only sees
            // newly drawn goods. Unity's Destroy is deferred until the end of the frame.
            LuckDrawMgr.Instance.LuckDrawGoodList.Clear();
            foreach (Transform Child in m_ShowGrid.gameObject.transform)
            {
                Destroy(Child.gameObject);
            }
        }
        /// <summary>
        /// 转盘奖品首次出现动画
        /// </summary>
        public void LuckDrawDropOutShow()
        {
            // The skip button is disabled while goods are being revealed.
            m_kLuckDraw.SetSkipBtnState(false);
            LuckDrawShowPanel(true);
            StartCoroutine(GoodShow());
        }
        /// <summary>
        /// 转盘奖品展示动画
        /// </summary>
        /// <returns></returns>
        IEnumerator GoodShow()
        {
            // A lone good uses its own grid anchor and drops in from above. Several goods use the
            // shared anchor and fly in from the right.
            if (LuckDrawMgr.Instance.LuckDrawGoodList.Count == 1)
            {
                m_ShowGrid.gameObject.transform.localPosition = LuckDrawData.iShowOneGoodPos;
                
                m_FlyIntoFrom = new Vector3(0, 170, 0);
            }
            else
            {
                m_ShowGrid.gameObject.transform.localPosition = LuckDrawData.iShowGoodPos;

                m_FlyIntoFrom = new Vector3(220, 70, 0);
            }

            for (int i = 0; i < LuckDrawMgr.Instance.LuckDrawGoodList.Count; i++)
            {
                //先转换为材料
                InstLuckDrawGoodByuType(LuckDrawMgr.Instance.LuckDrawGoodList[i], i);

                GameObject go = InstLuckDrawGood(LuckDrawMgr.Instance.LuckDrawGoodList[i]);

                yield return new WaitForSeconds(0.2f);

                // Opens RewardUI for a hero or troop and sets bPauseInstGoods. The loop below then
                // blocks until other code clears that flag, normally when the popup is dismissed.
                InstLuckDrawGoodByuType(LuckDrawMgr.Instance.LuckDrawGoodList[i]);              

                while (m_kLuckDraw.bPauseInstGoods)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(0.2f);
                
                if (kTweenRotation != null)
                {
                    // Lets the current spin cycle finish and then stop, so only the newest slot
                    // keeps spinning.
                    kTweenRotation.style = UITweener.Style.Once;
                }
            }
            // Reached only after every good has been shown, so the buttons cannot appear
            // mid-animation.
            AgainBtnShow(true);
        }
        /// <summary>
        /// 实例化转盘奖品类型（装备碎片类型）
        /// </summary>
        /// <param name="m_kLuckDrawGood"></param>
        public void InstLuckDrawGoodByuType(LuckDrawGood m_kLuckDrawGood, int i)
        {
            // Items pass through unchanged. For a Hero or Arms reward, the original ID and
            // category move into m_uID2 and m_eRewardType2, and m_uID becomes the table's break
            // item ID. If the reward was already owned, it also becomes an Item reward with
            // iBreakItemNum as its count. Writes go through LuckDrawGoodList[i], so i must be the
            // good's index in that list.
            switch (m_kLuckDrawGood.m_eRewardType)
            {
                case RewardGoodType.Item:

                    break;

                case RewardGoodType.Hero:
                    if (m_kLuckDrawGood.m_bExist)
                    {
                        Table.Hero _HeroDate = Logic.StaticData.KHeroTableInfo.Get((int)m_kLuckDrawGood.m_uID);
                        // The hero table row is read again below even when this branch ran, so a
                        // missing row fails in either case.
                        LuckDrawMgr.Instance.LuckDrawGoodList[i].SetLuckDrawGood(_HeroDate.iBreakItemNum, RewardGoodType.Item);
                    }                  

                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID2 = LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID;
                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID = Logic.StaticData.KHeroTableInfo.Get((int)m_kLuckDrawGood.m_uID).uBreakItemID;
                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_eRewardType2 = RewardGoodType.Hero;
                    break;

                case RewardGoodType.Arms:
                    if (m_kLuckDrawGood.m_bExist)
                    {
                        Table.Unit _UnitDate = Logic.StaticData.KUnitTableInfo.Get((int)m_kLuckDrawGood.m_uID);
                        LuckDrawMgr.Instance.LuckDrawGoodList[i].SetLuckDrawGood(_UnitDate.iBreakItemNum, RewardGoodType.Item);
                    }

                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID2 = LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID;
                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_uID = Logic.StaticData.KUnitTableInfo.Get((int)m_kLuckDrawGood.m_uID).uBreakItemID;
                    LuckDrawMgr.Instance.LuckDrawGoodList[i].m_eRewardType2 = RewardGoodType.Arms;
                    break;

                default:
                    Log.Debug("RewardGoodType错误！！");
                    break;
            }
        }
        /// <summary>
        /// 实例化转盘奖品类型（装备碎片类型）
        /// </summary>
        /// <param name="m_kLuckDrawGood"></param>
        public void InstLuckDrawGoodByuType(LuckDrawGood m_kLuckDrawGood)
        {
            // Branches on the category saved by the first overload, so a hero is still presented
            // as a hero after it was turned into items. It must therefore run after
            // InstLuckDrawGoodByuType(good, i).
            switch (m_kLuckDrawGood.m_eRewardType2)
            {
                case RewardGoodType.Item:

                    break;

                case RewardGoodType.Hero:
                    m_kLuckDraw.bPauseInstGoods = true;
                    UISystem.ShowUI<RewardUI>();
                    string szHint = string.Empty;
                    // m_eRewardType is Item here only if the first overload converted an
                    // already-owned hero. The hint then states the break item count from the hero
                    // table; for example, iBreakItemNum 30 puts 30 into the message.
                    if (m_kLuckDrawGood.m_eRewardType == RewardGoodType.Item)
                    {
                        szHint = "英雄已经拥有,转化成" + Logic.StaticData.KHeroTableInfo.Get((int)m_kLuckDrawGood.m_uID2).iBreakItemNum + "个心魂";
                    }
                    UISystem.GetUI<RewardUI>().LuckDrawRewardUI(RewardUI.RewardType.HERO, m_kLuckDrawGood.m_uID2, szHint);
                    break;

                case RewardGoodType.Arms:
                    // Same flow as the Hero case, using the unit table and the troop reward type.
                    m_kLuckDraw.bPauseInstGoods = true;
                    UISystem.ShowUI<RewardUI>();
                    szHint = string.Empty;

                    if (m_kLuckDrawGood.m_eRewardType == RewardGoodType.Item)
                    {
                        szHint = "兵种已经拥有,转化成" + Logic.StaticData.KUnitTableInfo.Get((int)m_kLuckDrawGood.m_uID2).iBreakItemNum + "个心魂";
                    }
                    UISystem.GetUI<RewardUI>().LuckDrawRewardUI(RewardUI.RewardType.BARRACK, m_kLuckDrawGood.m_uID2, szHint);
                    break;

                default:
                    Log.Debug("RewardGoodType错误！！");
                    break;
            }
        }
        /// <summary>
        /// 实例化转盘一个奖品
        /// </summary>
        /// <param name="m_kLuckDrawGood"></param>
        /// <returns></returns>
        public GameObject InstLuckDrawGood(LuckDrawGood m_kLuckDrawGood)
        {
            // With no slot prefab on the owner panel, nothing is spawned and null is returned.
            // GoodShow does not use the return value.
            if (!m_kLuckDraw.m_kItemslot)
            {
                return null;
            }
            GameObject go = Instantiate(m_kLuckDraw.m_kItemslot) as GameObject;
            if (go != null)
            {
                go.transform.parent = m_ShowGrid.gameObject.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = "Good";
                // The grid places the new child before the fly tween reads its position, so the
                // tween ends exactly in the slot the grid assigned.
                m_ShowGrid.Reposition();
                // 添加飞入动画和缩放动画
                TweenPosition pTweenFly = go.AddComponent<TweenPosition>();
                pTweenFly.from = m_FlyIntoFrom;
                pTweenFly.to = go.transform.localPosition;
                pTweenFly.duration = 0.4f;
                pTweenFly.PlayForward();
                TweenScale tTweenScale = go.AddComponent<TweenScale>();
                tTweenScale.from = Vector3.zero;
                tTweenScale.to = Vector3.one;
                tTweenScale.duration = 0.6f;
                tTweenScale.PlayForward();

                kTweenRotation = go.AddComponent<TweenRotation>();
                kTweenRotation.from = new Vector3(360f, 0f, 360f);
                kTweenRotation.to = Vector3.zero;
                // A full turn every 0.02 seconds on Loop gives a fast spin until GoodShow switches
                // the style to Once.
                kTweenRotation.duration = 0.02f;
                kTweenRotation.style = UITweener.Style.Loop;
                kTweenRotation.PlayForward();

                go.SetActive(true);
                // Copies the panel's layer so the slot is drawn by the same UI camera as the
                // panel.
                NGUITools.SetLayer(go,gameObject.layer);

                ItemslotInfo _ItemslotInfo = go.GetComponent<ItemslotInfo>();

                _ItemslotInfo.SetItemAttribute(m_kLuckDrawGood.m_uID, m_kLuckDrawGood.m_eRewardType, m_kLuckDrawGood.m_uID2);
                _ItemslotInfo.PlayColorEffect(m_kLuckDrawGood.m_uID);

                string szTip = null;
                // Item rewards, including converted duplicates, show name and count. Any other
                // type shows the unlock caption.
                if (m_kLuckDrawGood.m_eRewardType == RewardGoodType.Item)
                {
                    szTip = _ItemslotInfo.ItemName + " * " + m_kLuckDrawGood.m_iCount;
                }
                else
                {
                    szTip = "解锁" + _ItemslotInfo.ItemName;
                }
                _ItemslotInfo.SetItemTipDes(szTip, true);
            }
            return go;
        }
    }
}
