/*
 * Spawns extra units for a player in one burst. DoApply reads the unit type and count from the
 * science row, and SetUnitData splits the count into rows no wider than the column limit for that
 * unit's collision size. CreateUnit then places each row at the camp's birth point, sends every
 * unit toward the camp's attack point along its road points, and plays one flash effect at the
 * birth point.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    ///加速出兵
    /// </summary>
    public class GameFeature_02:GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType,UnitScienceType eScienceType)
        {
            // Acts only when the row's buff timing matches the current trigger, the row names at
            // least one target, and the science type is Normal. Only the first target is used as
            // the unit type.
            BeBuffActTimeType eBeBuffActTimeType = (BeBuffActTimeType)kUnitScience.iBuffActTime;
            if (eBeBuffActTimeType != eCurType)
            { 
                return; 
            }
            if (kUnitScience.sFeatureTarget.Count == 0)
            {
                return;
            }
            if (eScienceType != UnitScienceType.Normal)
                return;
            int iPlayerIndexTemp = iPlayerIndex;
            int iCreateCount = kUnitScience.iFeatureNum;//创建个数
            int iUnitTypeID = kUnitScience.sFeatureTarget[0];
            BeCampData pkCampData = BeMain.KLogicMain.GetBeCampData(BeMain.KLogicMain.GetPlayerCamp(iPlayerIndexTemp));

            if (pkCampData == null)
            {
                Log.Debug("GameFeature_02！不存在这样的BeCampData");
                return;
            }
            List<CreateUnitData> kSortUnitLt = new List<CreateUnitData>();
            SetUnitData(iCreateCount, iUnitTypeID,ref kSortUnitLt);
            CreateUnit(pkCampData, BeMain.KLogicMain.GetPlayerCamp(iPlayerIndexTemp), kSortUnitLt);
        }
        
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }

        /// <summary>
        /// Fills kSortUnitLt with rows, each capped by GetColummMaxNum for the unit's collision.
        /// With 30 units and a cap of 12, iCount goes 30, 18, 6, -6, giving rows of 12, 12 and 6.
        /// Because this is a do-while, a count of 0 still yields one row with zero units.
        /// </summary>
        private void SetUnitData(int iCreateCount, int iUnitTypeID, ref List<CreateUnitData> kSortUnitLt)
        {
            int iLineNum = 12;//一行最大可创建个数
            kSortUnitLt.Clear(); 
            int iCount = iCreateCount;//总个数
            do
            {
                CreateUnitData kCreateUnitData = new CreateUnitData();         
                kCreateUnitData.iMoveSpeed = StaticData.KUnitTableInfo.Get(iUnitTypeID).iMoveSpeed;
                kCreateUnitData.iUnitTypeID = iUnitTypeID;
                kCreateUnitData.iCollision = StaticData.KUnitTableInfo.Get(iUnitTypeID).iCollision;
                iLineNum = BeMain.KLogicMain.GetColummMaxNum(kCreateUnitData.iCollision);
                kCreateUnitData.iUnitNum = iCount > iLineNum ? iLineNum : iCount;
                iCount = iCount - iLineNum;
                kSortUnitLt.Add(kCreateUnitData);
            }while(iCount>0);           
        }

        /// <summary>
        /// Within a row, an even j adds j steps of GetColumnDis and an odd j adds -j steps, because
        /// the C# remainder keeps the dividend's sign. From a start Y0 with step d, units land at
        /// Y0, Y0-d, Y0+d, Y0-2d, Y0+2d, fanning out on both sides, and all share iBornX.
        /// </summary>
        private void CreateUnit(BeCampData kCampData, int iCamp, List<CreateUnitData> kSortUnitLt)
        {
            int iBornX=kCampData.iBornX;
            int iBornY = kCampData.iBornY;
        
            CreateUnitData kCreateUnitData=null;
            for (int i = 0; i < kSortUnitLt.Count; i++)
            {
                kCreateUnitData = kSortUnitLt[i];
                for (int j = 0; j < kCreateUnitData.iUnitNum; ++j)
                {                
                    if(j%2==0)
                        iBornY = (j % kCreateUnitData.iUnitNum) * BeMain.KLogicMain.GetColumnDis(kCreateUnitData.iCollision) + iBornY;
                    else
                        iBornY = (-j % kCreateUnitData.iUnitNum) * BeMain.KLogicMain.GetColumnDis(kCreateUnitData.iCollision) + iBornY;
                    // Card level and rank come from the current-turn player's card at the row's
                    // iIndex.
                    BeUnit pkUnit = BeMain.KLogicMain.KUnitMgr.CreateUnit(kCreateUnitData.iUnitTypeID, iBornX, iBornY, iCamp, kCampData.iCurTurnPlayerIndex, kCampData.kCurTurnPlayer.kCards[kCreateUnitData.iIndex].iCardLevel, kCampData.kCurTurnPlayer.kCards[kCreateUnitData.iIndex].iRank);
                    pkUnit.SetUnitMoveTargetPos(kCampData.iAttackX, kCampData.iAttackY);
                    pkUnit.SetUnitRoadPoint(kCampData.kPlayerRoadPoint); 
                }
            }
            //创建效果
            BeMain.KLogicMain.KEffectMgr.AddEffect(kCampData.iBornX, kCampData.iBornY, 0, null, "Com_flash", 1500, 0, false, "");
        }
    }    
}
