/*
 * Builds the list of gem top-up offers from the static shop table and keeps it in one process-wide
 * instance. ShopUI reads LtTopUpGemInfo and creates one card per offer. Each card shows the
 * offer's icon, gem count, bonus and price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Client
{
    /// <summary>
    /// One top-up offer: gems bought, bonus gems given, price and icon, copied from a shop table
    /// row.
    /// </summary>
    public class TopUpGemInfo:System.Object
    {
        public uint uID;            //编号
        public string sIcon = string.Empty;
        public int iTopUpGemCount;
        public int iSendGemCount;
        public int iBuyPrice;
    }

    public class ShopDataMgr
    {
        private static ShopDataMgr m_Inst = new ShopDataMgr();
        public static ShopDataMgr Instance
        {
            get { return m_Inst; }
        }

        List<TopUpGemInfo> ltTopUpGemInfo = new List<TopUpGemInfo>();
        public List<TopUpGemInfo> LtTopUpGemInfo
        {
            get { return ltTopUpGemInfo; }
            set { ltTopUpGemInfo = value; }
        }

        public void Init()
        {
            InitTopUpGemInfoList();

        }

        /// <summary>
        /// Takes only rows whose uType is 1. It appends them without clearing the list, so each
        /// extra call to Init adds the same offers again.
        /// </summary>
        private void InitTopUpGemInfoList()
        {

            for (int i = 0; i < Logic.StaticData.KGoodShopTableInfo.GetSize(); i++)
            {
                if (Logic.StaticData.KGoodShopTableInfo.At(i).uType == 1)        //充值类型
                {
                    TopUpGemInfo info = new TopUpGemInfo();
                    info.uID = Logic.StaticData.KGoodShopTableInfo.At(i).uID;
                    info.sIcon = Logic.StaticData.KGoodShopTableInfo.At(i).sIcon;
                    info.iBuyPrice = Logic.StaticData.KGoodShopTableInfo.At(i).iPrice;
                    info.iTopUpGemCount = Logic.StaticData.KGoodShopTableInfo.At(i).iNum;
                    info.iSendGemCount = Logic.StaticData.KGoodShopTableInfo.At(i).iPresentNum;
                    ltTopUpGemInfo.Add(info);
                }
            }           
        }
    }

}
