/*
 * Tracks which side holds a neutral capture point and what holding it pays out. It is built from
 * an Occupybase table row that supplies the capture time, the summon cooldown, unit and count, the
 * buff list and the gold rate. UpdateOnSecond drives it once a second in a fixed order: it reads
 * the forefront units to start a capture, advances the capture timer, and spawns units and adds
 * money for the current owner. Two enum fields carry the state: m_eOccupyCamp is the side
 * currently capturing or holding, and m_eOccupyCampResult is the last side to finish a capture. A
 * side is paid only after it finishes. CalcEffectShow turns the state into three numbers for the
 * UI.
 */
using Table;
using System;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 占领基地
    /// </summary>
    public class OccupyBase
    {
        /// <summary>
        /// OccupyLeft and OccupyRight equal camps 0 and 1, so they are cast straight to camp
        /// indices. IsOccupy relies on both being below No.
        /// </summary>
        public enum OccupyCamp:int
        {
            OccupyLeft = 0,     //左方完成占领
            OccupyRight,        //右方完成占领
            No,                 //没有占领方
            OnLeft,             //左方正在占领中
            OnRight,            //右方正在占领中

        }

        public OccupyCamp eOccupyCamp { get { return m_eOccupyCamp; } }             //当前占领方

        public OccupyCamp eOccupyCampResult { get { return m_eOccupyCampResult; } } //占领方

        public int iOccupyTimes { get { return m_iOccupyTimes; } }                  //当前占领时间

        /// <summary>
        /// Capture thresholds on the X axis. The left side must pass iLeftOccupyPos going right,
        /// and the right side must drop below iRightOccupyPos.
        /// </summary>
        private int iLeftOccupyPos = 6000;                  //左方占领位置的坐标
        private int iRightOccupyPos = 4000;                 //右方占领位置的坐标

        private int m_iOccupyTimes = 0;                     //当前占领时间
        private int m_iOccupyNeedTimes = 10;                //占领玩一个基地所需要的时间

        private OccupyCamp m_eOccupyCamp = OccupyCamp.No;   //当前占领方
        private OccupyCamp m_eOccupyCampResult = OccupyCamp.No; //占领方

        private int m_iSummonIntervalTime = 0;              //刷兵的间隔时间
        /// <summary>
        /// Seconds since the last spawn. It starts at -1, and OccupyCampSuccess resets it to 0.
        /// </summary>
        private int m_iSummonSpendTime = -1;                 //出兵间隔的时间
        private int m_iSummonNumber;                        //出兵数量
        private int m_iUnitID = 0;                          //兵的Id

        private int m_iGoldIncrease;
        private List<int> m_Bufflt;


        /// <summary>
        /// If the table row is missing, the warning is logged and the defaults stay: 10 seconds to
        /// capture, cooldown 0, unit ID 0 (so no spawns), a null buff list (so no buffs) and 0
        /// gold.
        /// </summary>
        public OccupyBase(int iLeftPos, int iRightPos, uint iOccupyID)
        {
            iLeftOccupyPos = iLeftPos;
            iRightOccupyPos = iRightPos;

            Table.Occupybase kOccupybase = StaticData.kOccupybaseInfo.Get(iOccupyID);
            if(kOccupybase == null)
            {
                Log.Warning("传进来的OccupyID有问题");
                return;
            }

            m_iOccupyNeedTimes = kOccupybase.iLimitTime;
            m_iSummonIntervalTime = kOccupybase.iCD;
            
            if(kOccupybase.sSummonUnit == null || kOccupybase.sSummonUnit == "")
                m_iUnitID = 0;
            else
                m_iUnitID = BeSupport.IDStrToInt(kOccupybase.sSummonUnit);
            m_iSummonNumber = kOccupybase.iSummonNumber;

            m_Bufflt = kOccupybase.auBuffLt;
            m_iGoldIncrease = kOccupybase.iGoldIncrease;
        }
        /// <summary>
        /// 行军占领
        /// </summary>
        public void OnOccupyCamp()
        {
            #region 没有占领方收兵回城
            BeUnit uLeftSoldier = null;
            BeUnit uRightSoldier = null;
            BeMain.KLogicMain.ForefrontUnit(ref uLeftSoldier, (int)BeCampType.BCT_LEFT, true);
            BeMain.KLogicMain.ForefrontUnit(ref uRightSoldier, (int)BeCampType.BCT_RIGHT, true);
            if (uLeftSoldier == null && uRightSoldier == null)
            {
                return;
            }
            else if (uLeftSoldier != null && uRightSoldier == null)
            {
                if (m_eOccupyCamp != OccupyCamp.OccupyLeft && m_eOccupyCamp != OccupyCamp.OnLeft && uLeftSoldier.KAttr.iPosX > iLeftOccupyPos)
                {
                    SetOccupyData(OccupyCamp.OnLeft);
                }
            }
            else if (uLeftSoldier == null && uRightSoldier != null)
            {
                if (m_eOccupyCamp != OccupyCamp.OccupyRight && m_eOccupyCamp != OccupyCamp.OnRight && uRightSoldier.KAttr.iPosX < iRightOccupyPos)
                {
                    SetOccupyData(OccupyCamp.OnRight);
                }
            }
            else
            {
                // When both sides have units, the left starts capturing only if both forefront
                // units are past the left threshold. The right starts only if both are below the
                // right threshold. Otherwise the state stays as it is.
                if (m_eOccupyCamp != OccupyCamp.OccupyLeft && m_eOccupyCamp != OccupyCamp.OnLeft && uLeftSoldier.KAttr.iPosX > iLeftOccupyPos && uRightSoldier.KAttr.iPosX > iLeftOccupyPos)
                {
                    SetOccupyData(OccupyCamp.OnLeft);
                }
                else if (m_eOccupyCamp != OccupyCamp.OccupyRight && m_eOccupyCamp != OccupyCamp.OnRight && uLeftSoldier.KAttr.iPosX < iRightOccupyPos && uRightSoldier.KAttr.iPosX < iRightOccupyPos)
                {
                    SetOccupyData(OccupyCamp.OnRight);
                }
            }
            #endregion
        }
        /// <summary>
        /// 计算占领时间
        /// </summary>
        public void CalcOccupyTimes()
        {
            // The timer runs only while a side is OnLeft or OnRight. For example, with a need of
            // 10, the 10th second of capturing completes the capture.
            if (m_eOccupyCamp != OccupyCamp.OccupyRight && m_eOccupyCamp != OccupyCamp.OccupyLeft && m_eOccupyCamp != OccupyCamp.No)
            {
                m_iOccupyTimes++;
                Log.Debug("**************m_iOccupyTimes:" + m_iOccupyTimes);
                if (m_iOccupyTimes >= m_iOccupyNeedTimes)
                {
                    if (m_eOccupyCamp == OccupyCamp.OnLeft)
                    {
                        OccupyCampSuccess(OccupyCamp.OccupyLeft);
                    }
                    else if (m_eOccupyCamp == OccupyCamp.OnRight)
                    {
                        OccupyCampSuccess(OccupyCamp.OccupyRight);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the side both current and resulting owner, restarts the spawn timer and buffs that
        /// camp's units. It also spawns one batch at once and strips the buffs from the other camp.
        /// </summary>
        public void OccupyCampSuccess(OccupyCamp eOccupyCamp)
        {
            Log.Debug("**************OccupyCampSuccess**************");

            m_eOccupyCamp = eOccupyCamp;
            m_eOccupyCampResult = eOccupyCamp;

            int iCamp = (int)eOccupyCamp;
            m_iSummonSpendTime = 0;
            // AddBuff only accepts units of m_eOccupyCampResult, so the result must be set before
            // this call.
            SameCampAddBuff(iCamp);
            CreateUnit(iCamp);

            if (0 == iCamp)
                SameCampDelBuff(1);
            else
                SameCampDelBuff(0);
        }

        /// <summary>
        /// Spawns m_iSummonNumber units at the camp's birth point and sends them to its attack
        /// point. Right-camp units face π. Nothing spawns when the unit ID is 0.
        /// </summary>
        public void CreateUnit(int iCamp,int iLevel = 30)
        {
            if(m_iUnitID == 0)
                return;

            double fOrient = 0;
            BeCampData kCampData = BeMain.KLogicMain.GetBeCampData(iCamp);
            if (iCamp == (int)BeCampType.BCT_RIGHT)
            {
                fOrient = Math.PI;
            }
            for (int i = 0; i < m_iSummonNumber; i++)
            {
                BeUnit kCurUnit = BeMain.KLogicMain.ActCreateUnit(m_iUnitID, kCampData.iBornX, kCampData.iBornY, fOrient, iCamp, iLevel);
                kCurUnit.SetUnitMoveTargetPos(kCampData.iAttackX, kCampData.iAttackY);
            }
        }

        /// <summary>
        /// 定时出兵
        /// </summary>
        public void CreateUnitOnSecond()
        {
            // After the reset in OccupyCampSuccess, a batch spawns when the counter passes the
            // cooldown. With iCD 5, that is the 6th increment, and then it restarts.
            if (!IsOccupy())
                return;
            m_iSummonSpendTime++;
            if (m_iSummonSpendTime > m_iSummonIntervalTime)
            {
                CreateUnit((int)m_eOccupyCampResult);
                m_iSummonSpendTime = 0;
            }
        }

        /// <summary>
        /// 加钱
        /// </summary>
        public void AddMoneyOnSeconds()
        {
            // For every entry the logic main returns for the owning camp, adds that value scaled
            // by the percentage. For example, 50 at 20% adds 10.
            if(!IsOccupy())
                return;
            Dictionary<int, int> kMoneyList = BeMain.KLogicMain.GetSecondMoney((int)m_eOccupyCampResult);
            foreach (KeyValuePair<int, int> kItem in kMoneyList)
            {
                BeMain.KLogicMain.AddPlayerMoney(kItem.Key, kItem.Value * m_iGoldIncrease / 100);
            }
        }

        /// <summary>
        /// 给兵种添加buff
        /// </summary>
        /// <param name="iCamp"></param>
        public void SameCampAddBuff(int iCamp)
        {
            List<BeUnit> kUnitList = BeMain.KLogicMain.GetSameCampUnit(iCamp);
            foreach(BeUnit kItem in kUnitList)
            {
                AddBuff(kItem);
            }
        }

        /// <summary>
        /// 去除兵种buff
        /// </summary>
        /// <param name="iCamp"></param>
        public void SameCampDelBuff(int iCamp)
        {
            List<BeUnit> kUnitList = BeMain.KLogicMain.GetSameCampUnit(iCamp);
            foreach(BeUnit kItem in kUnitList)
            {
                DelBuff(kItem);
            }

        }

        public void DelBuff(BeUnit kBeUnit)
        {
            if(m_Bufflt == null)
                return;
            foreach(int item in m_Bufflt)
            {
                kBeUnit.DelUnitBuff(item, kBeUnit);
            }
        }

        /// <summary>
        /// Skips units that are not in the owning camp, so only that side is buffed.
        /// </summary>
        public void AddBuff(BeUnit kBeUnit)
        {
            if(m_Bufflt == null || kBeUnit.KAttr.ICamp != (int)m_eOccupyCampResult )
                return;
            foreach(int item in m_Bufflt)
            {
                kBeUnit.AddUnitBuff(kBeUnit, item);
            }
        }

        /// <summary>
        /// 当前基地是否是被占领状态
        /// </summary>
        /// <returns></returns>
        public bool IsOccupy()
        {
            // True only for OccupyLeft or OccupyRight.
            if (m_eOccupyCampResult < OccupyCamp.No)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The order matters: a capture that finishes in CalcOccupyTimes is already counted by the
        /// spawn and money steps in the same second.
        /// </summary>
        public void UpdateOnSecond()
        {
            OnOccupyCamp();      //行军占领
            CalcOccupyTimes();   //计算占领时间
            CreateUnitOnSecond();    //定时出兵
            AddMoneyOnSeconds();

        }

        /// <summary>
        /// Resets the timer whenever a new capture starts, including when the capturing side
        /// switches.
        /// </summary>
        public void SetOccupyData(OccupyCamp eOccupyCamp)
        {
            m_iOccupyTimes = 0;
            m_eOccupyCamp = eOccupyCamp;
        }

		#region UI显示相关

		/// <summary>
		/// 光效组合设置
		/// </summary>
		/// <param name="i0">第0个元素</param>
		/// <param name="i1">第1个元素</param>
		/// <param name="i2">第2个元素</param>
		/// <returns></returns>
		public int[] SetCalcEffect(int i0,int i1, int i2)
		{
			// Packs the UI state as {owner, side currently capturing, progress}.
			return new int[] { i0, i1, i2 };
		}

		/// <summary>
		/// 根据需求，返回与对应占领状态。
		/// </summary>
		/// <returns></returns>
		public int[] CalcEffectShow()
		{
			int[] i = new int[3];
			switch (m_eOccupyCampResult)
			{
				case OccupyCamp.No:
					float fTemp = m_iOccupyTimes / (m_iOccupyNeedTimes / 5f);
					if (m_eOccupyCamp == OccupyCamp.OnLeft)
					{
						i = SetCalcEffect(0, 1, (int)fTemp);
					}
					else if (m_eOccupyCamp == OccupyCamp.OnRight)
					{
						i = SetCalcEffect(0, 2, (int)fTemp);
					}
					else
						i = SetCalcEffect(0, 0, (int)fTemp);
					break;

				case OccupyCamp.OccupyLeft:
					float fTemp2 = m_iOccupyTimes / (m_iOccupyNeedTimes / 5f);
					if (m_eOccupyCamp == OccupyCamp.OnRight)
					{
						i = SetCalcEffect(1, 2, (int)fTemp2);
					}
					else
						i = SetCalcEffect(1, 1, (int)fTemp2);
					break;

				case OccupyCamp.OccupyRight:
					float fTemp3 = m_iOccupyTimes / (m_iOccupyNeedTimes / 5f);
					if (m_eOccupyCamp == OccupyCamp.OnLeft)
					{
						i = SetCalcEffect(2, 1, (int)fTemp3);
					}
					else
						i = SetCalcEffect(2, 2, (int)fTemp3);
					break;
			}
			return i;
		}
		#endregion
	}
}
