/*
 * Drives one draw button in the draw UI. It binds its child widgets, labels itself as a single or
 * ten draw, and shows the price, free countdown or item cost for its option. Initialize must run
 * after LuckDrawMgr.InitBuyInfoDic, because it takes the option's LuckDrawParameter from
 * BuyInfoDic and every later display method reads it. A click records the option as current in
 * LuckDrawMgr, swaps in a fixed reward during guide steps 5 and 6, and calls BuyClick. UpdateShow
 * recomputes the buy state on each call but redraws the price labels only when that state changes;
 * the countdown text is redrawn every time.
 */
using UnityEngine;
using Client;
using LuckDrawSpace;

namespace LuckDrawSpace
{
    public class LuckDrawBtn : MonoBehaviour
    {
        private UILabel m_TimeDes;
        private UILabel m_PriceDes;
        private UILabel m_LotteryNeedDes;
        private UILabel m_DrawBtnDes; 
        private UILabel m_DrawBtnDes1;
        private UISprite m_CurrencyPic;
        private UISprite m_FreeSign;
        private GameObject m_Discount;
        private LuckDrawParameter m_kLuckDrawParameter;
        private DrawType m_eDrawType = DrawType.None;

        /// <summary>
        /// Binds labels and sprites by child name and sets the click sound.
        /// </summary>
        private void Init()
        {
            m_PriceDes = UISystem.FindChild<UILabel>(gameObject, "TimeDes");
            m_LotteryNeedDes = UISystem.FindChild<UILabel>(gameObject, "LotteryNeedDes");
            m_TimeDes = UISystem.FindChild<UILabel>(gameObject, "TimeDes");
            m_PriceDes = UISystem.FindChild<UILabel>(gameObject, "PriceDes");
            m_FreeSign = UISystem.FindChild<UISprite>(gameObject, "FreeSign");
            m_Discount = UISystem.FindChild(gameObject, "Sprite").gameObject;
            m_DrawBtnDes = UISystem.FindChild<UILabel>(gameObject, "BtnDesLabel");
            m_DrawBtnDes1 = UISystem.FindChild<UILabel>(gameObject, "BtnDesLabel1");
            m_CurrencyPic = UISystem.FindChild<UISprite>(gameObject, "Pic");
            gameObject.GetComponent<UIButton>().ButtonSound = "UISound/SmallButton";
        }

        /// <summary>
        /// 初始化物体建立时数据 
        /// </summary>
        public void Initialize(DrawType eDrawType = DrawType.None)
        {
            // None is ignored, which leaves the button unbound.
            if(eDrawType == DrawType.None) return;
            Init();
            m_eDrawType = eDrawType;
            switch(eDrawType)
            {
                case DrawType.GoldOne:
                case DrawType.DiaOne:
                    DrawTypeOneInit(eDrawType);
                    break;
                case DrawType.GoldTen:
                case DrawType.DiaTen:
                    DrawTypeTenInit(eDrawType);
                    break;
                default:
                    break;
            }
            // The dictionary indexer throws KeyNotFoundException if this type is missing, for
            // example before InitBuyInfoDic has run.
            m_kLuckDrawParameter = LuckDrawMgr.Instance.BuyInfoDic[m_eDrawType];
        }

        /// <summary>
        /// 需要在引导步骤中重新设置好引导内容
        /// </summary>
        private void DrawTypeOneInit(DrawType eDrawType)
        {
            // Single draws hide the discount mark and the ten-draw caption, and show the
            // single-draw caption.
            m_Discount.gameObject.SetActive(false);
            m_DrawBtnDes.gameObject.SetActive(false);
            m_DrawBtnDes1.text = "抽一个";
            if (DrawType.GoldOne == eDrawType)
            {
                m_CurrencyPic.spriteName = LuckDrawData.szGoldPicName;
            }
            else
            {
                m_CurrencyPic.spriteName = "icon_zuanshi";
            }
        }

        private void DrawTypeTenInit(DrawType eDrawType)
        {
            // Ten-draws show the discount mark and their own caption. Their time label gets fixed
            // text, since they have no free countdown.
            m_Discount.gameObject.SetActive(true);
            m_DrawBtnDes.text = "抽十个";
            m_DrawBtnDes1.gameObject.SetActive(false);
            if (DrawType.GoldTen == eDrawType)
            {
                m_CurrencyPic.spriteName = LuckDrawData.szGoldPicName;
                m_TimeDes.text = LuckDrawData.szGoldTenTimeDes;
            }
            else
            {
                m_CurrencyPic.spriteName = "icon_zuanshi";
                m_TimeDes.text = LuckDrawData.szDiaTenTimeDes;
            }
        }
        /// <summary>
        /// 购买按钮消息
        /// </summary>
        private void OnClick()
        {
            // Set before BuyClick, because JudgeCurrency and the request read the current type
            // from the manager.
            LuckDrawMgr.Instance.eCurrDrawTpye = m_eDrawType;
            LuckDrawShowType eLuckDrawShowType = LuckDrawShowType.Normal;
            // Guide steps replace the result list with a preset reward and switch to the Guide
            // path, which skips the server. If both steps report as doing, step 6's reward is the
            // one kept.
            if(GuideManager.Instance.IsCurrentStepDoing(5))
            {
                SetMoneyGuideItem();
                eLuckDrawShowType = LuckDrawShowType.Guide;
            }

            if (GuideManager.Instance.IsCurrentStepDoing(6))
            {
                SetGoldGuideItem();
                eLuckDrawShowType = LuckDrawShowType.Guide;
            }
            // Reports single-draw clicks: GoldOne calls ClickMoneyChouQuBtn and DiaOne calls
            // ClickGoldChouQuBtn. Ten-draws report nothing.
            if (m_eDrawType == DrawType.GoldOne)
            {
                LuckDrawEventMgr.ClickMoneyChouQuBtn();
            }
            else if (m_eDrawType == DrawType.DiaOne)
            {
                LuckDrawEventMgr.ClickGoldChouQuBtn();
            }

            LuckDrawMgr.Instance.BuyClick(eLuckDrawShowType);
        }

        private void SetMoneyGuideItem()
        {
            LuckDrawMgr.Instance.LuckDrawGoodList.Clear();
            LuckDrawMgr.Instance.LuckDrawGoodList.Add(new LuckDrawGood(1, 3007u, RewardGoodType.Item));
        }

        private void SetGoldGuideItem()
        {
            LuckDrawMgr.Instance.LuckDrawGoodList.Clear();
            LuckDrawMgr.Instance.LuckDrawGoodList.Add(new LuckDrawGood(1,(uint)Logic.BeSupport.IDStrToInt("UA01"), RewardGoodType.Hero));
        }

        public void  UpdateShow()
        {
            // Labels are rebuilt only when the state differs from m_eLastState. The countdown is
            // then recomputed and its text redrawn on every call.
            m_kLuckDrawParameter.m_eCurrencyState = m_kLuckDrawParameter.SetBuyState();
            if(m_kLuckDrawParameter.m_eCurrencyState != m_kLuckDrawParameter.m_eLastState)                          // 只有设置状态状态发生了转换时才做相应显示刷新
            {
                UpdateAfterBuy();
                m_kLuckDrawParameter.m_eLastState = m_kLuckDrawParameter.m_eCurrencyState;
            }
            m_kLuckDrawParameter.SetToFreeTime();
            LabelTimeShow();
        }

        /// <summary>
        /// 抽卡后刷新显示
        /// </summary>
        public void UpdateAfterBuy()
        {
            if (UISystem.IsUIExist<LuckDraw>())
            {
                SetLabelShow();
                LabelPriceShow();
                string szLotteryDes = string.Empty;
                // The item label reads "owned name*count" when any are held and is empty
                // otherwise; it is set on the draw UI for this type.
                if (m_kLuckDrawParameter.GetLotteryNum() > 0)
                {
                    szLotteryDes = "拥有" + m_kLuckDrawParameter.m_szLotteryName + "*" + m_kLuckDrawParameter.GetLotteryNum();
                }
                UISystem.GetUI<LuckDraw>().SetLotteryLabel(m_eDrawType, szLotteryDes);
            }
        }

        public void  SetLabelShow()
        {
            // Free and currency states show the price and currency icon; the item state shows only
            // the item-cost label.
            switch (m_kLuckDrawParameter.m_eCurrencyState)
            {
                case Client.BuyState.Free:
                case Client.BuyState.ByCurrency:
                    SetNomalLabel(true);
                    SetLotteryLabel(false);
                    break;
                case Client.BuyState.ByLottery:
                    SetNomalLabel(false);
                    SetLotteryLabel(true);
                    break;
                default:
                    break;
            }
        }

        public void LabelPriceShow()
        {
            string szShowPriceDes = string.Empty;
            // Besides its own labels, this passes the chosen description, state and icon to the
            // result panel through the manager. In the item state the icon name is cleared, so the
            // panel receives an empty icon.
            switch (m_kLuckDrawParameter.m_eCurrencyState)
            {
                case Client.BuyState.ByCurrency:
                    {
                        m_FreeSign.gameObject.SetActive(false);
                        szShowPriceDes = m_kLuckDrawParameter.m_iPrice.ToString();
                        m_PriceDes.text = m_kLuckDrawParameter.m_iPrice.ToString();
                        if (m_kLuckDrawParameter.m_eCurrencyType == Client.CurrencyType.Dia)
                        {
                            m_CurrencyPic.spriteName = LuckDrawData.szDiaPicName;
                        }
                        else
                        {
                            m_CurrencyPic.spriteName = LuckDrawData.szGoldPicName;
                        }
                    }
                    break;
                case Client.BuyState.Free:
                    {
                        m_FreeSign.gameObject.SetActive(true);
                        szShowPriceDes = LuckDrawData.szFree;
                        m_PriceDes.text = LuckDrawData.szFree;
                    }
                    break;
                case Client.BuyState.ByLottery:
                    {
                        m_FreeSign.gameObject.SetActive(false);
                        m_CurrencyPic.spriteName = "";
                        szShowPriceDes = "消耗：" + m_kLuckDrawParameter.m_szLotteryName + "*" + m_kLuckDrawParameter.GetConsumeLottery().ToString();
                        m_LotteryNeedDes.text = "消耗：" + m_kLuckDrawParameter.m_szLotteryName + "*" + m_kLuckDrawParameter.GetConsumeLottery().ToString();
                    }
                    break;
                default:
                    break;
            }
            LuckDrawMgr.Instance.SetShowPanelPriceDes(szShowPriceDes, m_kLuckDrawParameter.m_eCurrencyState, m_CurrencyPic.spriteName);
        }

        public void SetNomalLabel(bool bShow)
        {
            m_PriceDes.gameObject.SetActive(bShow);
            m_CurrencyPic.gameObject.SetActive(bShow);
        }

        public void SetLotteryLabel(bool bShow)
        {
            m_LotteryNeedDes.gameObject.SetActive(bShow);
        }

        public void  LabelTimeShow()
        {
            // Ten-draws keep their fixed time text. For singles, a running countdown with free
            // draws left shows the countdown; otherwise the label shows free draws
            // remaining/total. For diamond singles, the countdown replaces that text even when no
            // free draws remain.
            if(DrawType.GoldTen == m_eDrawType || DrawType.DiaTen == m_eDrawType)
            {
                return;
            }
            if(m_kLuckDrawParameter.m_iToFreeTm > 0 && m_kLuckDrawParameter.m_iRemainCount > 0)
            {
                ShowRemindTime(m_kLuckDrawParameter.m_iToFreeTm);
            }
            else
            {
                m_TimeDes.text = "免费次数: " + m_kLuckDrawParameter.m_iRemainCount + "/" + m_kLuckDrawParameter.m_iFreeCount;
            }

            if (m_kLuckDrawParameter.m_eCurrencyType == CurrencyType.Dia)
            {
                if (m_kLuckDrawParameter.m_iToFreeTm > 0 && m_kLuckDrawParameter.m_iRemainCount >= 0)
                {
                    ShowRemindTime(m_kLuckDrawParameter.m_iToFreeTm);
                }
            }
        }

        public void ShowRemindTime(int iToFreeTime)
        {
            // Formats seconds as zero-padded hours:minutes:seconds inside a colour tag. For
            // example, 3725 gives 01:02:05; hours above 99 print all their digits.
            int hour = iToFreeTime / 3600;
            int minute = iToFreeTime % 3600 / 60;
            int second = iToFreeTime % 3600 % 60;
            m_TimeDes.text = "[11EC5B]" + (hour / 10) + hour % 10 + ":" + (minute / 10) + minute % 10 + ":" + (second / 10) + second % 10 + "[-]" + " 后免费";
        }
    }
}
