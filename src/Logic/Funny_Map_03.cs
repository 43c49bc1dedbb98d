/*
 * Runs a timed defence level in which three stationary defenders must survive waves of spider
 * units. OnGameBegin sets up the map, the money and star settings and the defenders, and
 * InitBattleSoldier stores the defenders in m_UnitDic under keys 0 to 2. Once the inherited iGtime
 * passes m_iWaitTime, each OnSecondEvent tick checks the time against the talk table and the wave
 * table. Spawned spiders attack-move to one shared point, and each dead UK11 releases UK12 units.
 * The alive count in m_UnitDic decides both the loss and the stars awarded on a win.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    // 地图信息。产生者应该是本类的FATHER类，但是因为本游戏不存在FATHER类所以产生者由自己来完成
    class Funny_Map_03 : BeFbBaseMap
    {
        const int  iMagicID = 6; //神秘商人增加星星
        Dictionary<int, BeUnit> m_UnitDic = new Dictionary<int, BeUnit>();
        /// <summary>
        /// szUnitArray, szUnitDesArray, szUnitPosArray, dFaceArray and StartTalkArray are parallel,
        /// so index i describes the same defender in all of them and is also its m_UnitDic key.
        /// </summary>
        string[]  szUnitArray ={"UK08","UK09","UK10"};
        string[] szUnitDesArray ={"天黑了，小心毒虫!", "嘘，别出声...", "什么?"};
        int[,]   szUnitPosArray ={ { 6100, 4800 }, { 5800, 4800 }, { 5950, 5060 } };
        double[] dFaceArray ={ 0, 0, Math.PI };
        int[] StartTalkArray ={4,6,8};
        string[] SpiderTypeID ={ "UK12", "UK11"};
        /// <summary>
        /// Wave times count from m_iWaitTime, not from iGtime; row i of SpiderArray holds the UK12
        /// and UK11 counts for wave i.
        /// </summary>
        int[] EmenyTimeArray ={1,10,25,40};
        /// <summary>
        /// Each count is multiplied by the three spawn points, so row {2,1} gives 6 UK12 and 3
        /// UK11.
        /// </summary>
        int[,] SpiderArray ={ { 2, 0 }, { 2, 1 }, { 3, 1 },{3,2}};
        int[] iPositionXArray ={4500,8000,4500}; //出生点X坐标
        /// <summary>
        /// Row i is the Z range for the X coordinate at the same index of iPositionXArray.
        /// </summary>
        int[,] iPositionZArray ={{6000,6500},{4500,5500},{3700,4200}};//出生点Z坐标范围
        /// <summary>
        /// Every spider made by SpawnEnemy is ordered to this single point, which lies near the
        /// defenders' positions.
        /// </summary>
        const int iSpiderAttackPositionX = 5950;
        const int iSpiderAttackPositionZ = 5930;
        const string sEnemySpawnEffect = "UB09_hit01";//产生特效
        const int iChildSpiderSpawnRadius = 100; //产生子蜘蛛距离
        /// <summary>
        /// 游戏开始
        /// </summary>
        public override void OnGameBegin()
        {
            SetMapParam(0, 3, 50, 1, false);
            BeMain.KIClientMain.SetMapDragArea(58, 58);

            //禁用金钱系统
            BeMain.KLogicMain.ActSetInitMoney(0);
            //神秘商人增加星星
            BeMain.KLogicMain.ActSetMagicTypeID(iMagicID, 1, 0);
            BeMain.KIClientUIInteractiveEx.SetGameMaigc(iMagicID,1,0);

            //隐藏按钮
            BarrierPubFunc.SetBarrierBtnVisible(false, false, false,false, false,false);

            //初始化玩家最后逃跑的兵
            InitBattleSoldier();

            // Stars start at 0, 0 for all three slots; SetStar changes them only when the level is
            // won.
            BeMain.KLogicMain.ActSetStarActive(0, 0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 0);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0);

            //提示横幅
            ShowBanner(5);

            BeMain.KIClientUIInteractiveEx.SetFinalTurnCamerPo(true);
        }

        //初始化存活到最后的兵
        public void InitBattleSoldier()
        {
            for (int i = 0; i < 3; i++)
            {
                BeUnit kUnit = BeMain.KLogicMain.ActCreateUnit(
                    this.szUnitArray[i], this.szUnitPosArray[i, 0], this.szUnitPosArray[i, 1],
                    this.dFaceArray[i], 0, 1, -1, 1);
                // Holds each defender in place for m_iWaitTime times 1000, matching the delay
                // before waves begin.
                kUnit.AddBufferStatus(BeBufferStatus.BBS_CANNOT_MOVE,m_iWaitTime * 1000);
                // Keys 0 to 2 come from the loop index, so a second call would throw on the
                // duplicate key.
                m_UnitDic.Add(i, kUnit);
            }
        }

        //计时器
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Talks and waves stay idle until the inherited wait time has passed.
            if (iGtime > m_iWaitTime)
            {
                StartTalk();
                EmenyToBattle();
            }
        }

        //开始对话
        private void StartTalk()
        {
            // Once past the last talk time nothing more can match, so the loop is skipped.
            if (iGtime > StartTalkArray[StartTalkArray.Length - 1])
                return;

            for(int i=0;i<StartTalkArray.Length;i++)
            {
                if (iGtime == StartTalkArray[i])
                {
                    // Entry i shows line i over defender i; break stops the loop because at most
                    // one time can match a given second.
                    BeMain.KIClientMain.AddUnitPop(m_UnitDic[i].ActGetUnitID(), szUnitDesArray[i],
                    "Origin Ref",0.3f,2500);
                    break;
                }
            }
        }


        //发出进攻命令
        private void EmenyToBattle()
        {
            // For example, with relative time 10 the second entry matches, so wave 1 spawns.
            if (iGtime - m_iWaitTime > EmenyTimeArray[EmenyTimeArray.Length-1])
                return;

            for (int i = 0; i < EmenyTimeArray.Length; i++)
            {
                if (EmenyTimeArray[i] == iGtime - m_iWaitTime)
                {
                    // Defenders are re-ordered before each wave: every living unit attack-moves to
                    // its own starting position, which is looked up by its dictionary key.
                    SetAttackPosition();

                    SpawnEnemyAtTurn(i);
                    break;
                }
            }
        }

        private void SetAttackPosition()
        {
            foreach (KeyValuePair<int, BeUnit> item in m_UnitDic)
            {
                if (!item.Value.IsAlive())
                    continue;
                item.Value.ActAttackPosition(szUnitPosArray[item.Key,0], szUnitPosArray[item.Key,1]);
            }
        }

        //生成对应回合数的敌方怪物
        private void SpawnEnemyAtTurn(int iTurn)
        {
            if (iTurn > SpiderArray.Length)
                return;

            int iPosX = 0;
            int iPosZ = 0;

            // Round 0 spawns UK12 and round 1 spawns UK11; each count repeats over all three spawn
            // points.
            for (int iRound = 0; iRound < 2; iRound++)
            {
                for (int iSpiderCount = 0; iSpiderCount < SpiderArray[iTurn,iRound]; iSpiderCount++)
                {
                    for (int iUnitCount = 0; iUnitCount < this.iPositionXArray.Length; iUnitCount++)
                    {
                        SelectSpawnPoint(iUnitCount,ref iPosX, ref iPosZ);
                        SpawnEnemy(SpiderTypeID[iRound], iPosX, iPosZ);
                    }
                }
            }
        }

        //预设点中随机选小点
        private void SelectSpawnPoint(int i,ref int iPosX, ref int iPosZ)
        {
            if (i > this.iPositionXArray.Length||i> this.iPositionZArray.Length)
                return;
            
            iPosX = this.iPositionXArray[i];
            // X is fixed per point and only Z is randomised within that point's range.
            iPosZ = BeMain.KLogicMain.ActGetRandNum(this.iPositionZArray[i,0],
                this.iPositionZArray[i,1]);
        }

        /// <summary>
        /// 判定失败
        /// </summary>
        protected override void LoseGame()
        {
            // This path ends as a win whenever any defender is alive; base.LoseGame runs only when
            // none are left.
            int iSoldierNum = JudgeUnit();
            if (iSoldierNum != 0)
            {
                WinGame();
                return;
            }
            base.LoseGame();
        }

        //存活单位数
        private int JudgeUnit()
        {
    		int num = 0;
            foreach (KeyValuePair<int, BeUnit> item in m_UnitDic)
            {
                if(item.Value.IsAlive())
                {
                    num++;
                }
            }
            return num;
        }

        protected override void WinGame()
        {
            SetStar();
            base.WinGame();
        }

        //设置星星数量
        private void SetStar()
        {

            // Three, two or one survivors activate that many star slots from slot 0 upward; any
            // other count leaves the slots unchanged.
            switch (JudgeUnit())
            {
                    
                case 3:
                    BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                    BeMain.KLogicMain.ActSetStarActive(1, -1, -1);
                    BeMain.KLogicMain.ActSetStarActive(2, -1, -1);
                    break;
                case 2:
                    BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                    BeMain.KLogicMain.ActSetStarActive(1, -1, -1);
                    break;
                case 1:
                    BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                    break;
             }
          }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        { 
            // This runs for every death, including spiders, and ends the game once all three
            // defenders are dead.
            if (JudgeUnit() == 0)
            {
                LoseGame();
            }

            // Only UK11 deaths spawn children, and the UK12 children never trigger more spawns.
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt(SpiderTypeID[1]))
            {
                MotherSpawnChild(kDeadUnit.PosX,kDeadUnit.PosZ);
            }
        }

        /// <summary>
        /// 母蛛死亡后孵化子蛛
        /// </summary>
        private void MotherSpawnChild(int iSpawnPointX,int iSpawnPointZ)
        {
            // ActGetRandNum(2, 5) sets how many children appear.
            int iChildSpawnCount = BeMain.KLogicMain.ActGetRandNum(2, 5);

            for (int i = 0; i < iChildSpawnCount; i++)
            {
                // Each child lands inside a square within 100 of the mother's position on each
                // axis, so a death at (5000,5000) draws X and Z from 4900 to 5100.
                int iRandX = BeMain.KLogicMain.ActGetRandNum(iSpawnPointX - iChildSpiderSpawnRadius,
                                                             iSpawnPointX + iChildSpiderSpawnRadius);
                int iRandZ = BeMain.KLogicMain.ActGetRandNum(iSpawnPointZ - iChildSpiderSpawnRadius,
                                                             iSpawnPointZ + iChildSpiderSpawnRadius);

                SpawnEnemy(SpiderTypeID[0], iRandX, iRandZ);
            }
        }

        /// <summary>
        /// 生成蜘蛛
        /// </summary>
        /// <param name="sEnemyID">单位STRID</param>
        /// <param name="iPositionX">生成X坐标</param>
        /// <param name="iPositionZ">生成Z坐标</param>
        private void SpawnEnemy(string sEnemyID ,int iPositionX, int iPositionZ)
        {
            // The spawn effect plays at the unit's position before the unit is created, with the
            // same 100 constant as its third argument.
            BeMain.KLogicMain.KEffectMgr.AddEffect(iPositionX, iPositionZ, iChildSpiderSpawnRadius,
                null, sEnemySpawnEffect, 1500, 0d, false, "");
            BeUnit temp = BeMain.KLogicMain.ActCreateUnit(sEnemyID, 
                iPositionX, iPositionZ, 0, 1, 1, -1, 1);
            temp.ActAttackPosition(iSpiderAttackPositionX, iSpiderAttackPositionZ);
        }
    }
}
