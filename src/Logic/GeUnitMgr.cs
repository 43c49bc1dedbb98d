/*
 * Keeps the render-side GeUnit for each logic unit, keyed by unit id, in a lazily created
 * singleton. UpdateInLogic syncs after each logic step: it creates missing units through AddUnit,
 * pushes attributes to units still alive in logic, and calls OnDead on the rest. A dead GeUnit
 * later removes itself through RemoveUnit. UpdateInRender refreshes health boards every frame,
 * AddUnit decides whether a board is made and in what colour, and the lookup methods return null
 * for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	public class GeUnitMoveData
	{
		public long iUnitID = 0;
		public long iTarUnitID = 0;
		public int iTarPosX = 0;
		public int iTarPosY = 0;
	}

	public class GeUnitAttachDelayData
	{
		public long iUnitID = 0;		
		public string kUnitAttachTo;
		public string kUnitAttachModle;		
		public int iUnitRemoveTime = 0;
		public bool bUnitOnly = false;
		public Int32 iTryCount = 0;
	}

	public class GeUnitMgr:IClientUnitMgr
	{
		/// <summary>
		/// Entries leave only through RemoveUnit, which runs at the end of a unit's death teardown,
		/// or through ClearAllUnit.
		/// </summary>
		private Dictionary<long, GeUnit> m_kAllClientUnitDict = new Dictionary<long, GeUnit>();
		//上一帧要删除的单位列表
		List<GeUnit> m_kTempUnitDeleteList = new List<GeUnit>();
		//单位位置的暂存队列
		Dictionary<long, GeUnitMoveData> m_kUnitMoveDataDict = new Dictionary<long, GeUnitMoveData>();

		public Dictionary<long, GeUnit> AllClientUnit
		{
			get { return m_kAllClientUnitDict; }
		}

		private static GeUnitMgr kUnitMgr = null;

		/// <summary>
		/// 获得唯一的 GeUnitMgr实例
		/// </summary>

		public static GeUnitMgr Instance
		{
			get
			{
				if (kUnitMgr == null)
				{
					kUnitMgr = new GeUnitMgr();
				}
				return kUnitMgr;
			}
		}

		#region 资源更新(每帧)

		/// <summary>
		/// 每帧更新单位资源
		/// </summary>
		public void UpdateInRender()
		{
			foreach (KeyValuePair<long, GeUnit> v in m_kAllClientUnitDict)
			{
				//更新血条
				v.Value.UpdateHP();
			}
		}

		/// <summary>
		/// 每次逻辑层更新后，更新表现状态
		/// </summary>
		public void UpdateInLogic()
		{
			FreeList list = Singleton<ClientMain>.Instance.m_mLogic.GetAllUnitList();

			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				BeUnit kLogicUnit = (BeUnit)list[ i].v;
                if (kLogicUnit == null)
				{
					continue;
				}

                // A unit whose model fails to load is not stored, so it is tried again on the next
                // update.
                if ((!m_kAllClientUnitDict.ContainsKey(kLogicUnit.KAttr.iUnitID)) && (!AddUnit(kLogicUnit.KAttr)))
				{
					continue;
				}
			}

			//生成删除单位
			m_kTempUnitDeleteList.Clear();
			// Units alive in logic get fresh attributes. Units gone or dead in logic that are not
			// already dying are collected and handled after the loop ends.
			foreach (KeyValuePair<long, GeUnit> v in m_kAllClientUnitDict  )
			{
				BeUnit kLogicUnit = BeMain.KLogicMain.ActGetUnitByID(v.Key);
				if (kLogicUnit != null && kLogicUnit.IsAlive())
				{
					//更新渲染层单位参数
                    v.Value.UpdateUnit(kLogicUnit.KAttr);
				}
				else if(!v.Value.IsDeading)
				{
					//删除渲染层单位
					m_kTempUnitDeleteList.Add(v.Value);
				}
			}

			int itmp =m_kTempUnitDeleteList.Count ;
			// Walks the collected units from last to first.
			while (itmp-- > 0)
			{
				GeUnit pkGeUnit = m_kTempUnitDeleteList[itmp  ];
				pkGeUnit.OnDead();
			}
		}

        /// <summary>
        /// Hides the boards of all units still alive in logic. Non-building units in the winning
        /// camp then face 3π/2, which is a yaw of -180, and play Stand_A.
        /// </summary>
        public void HintUnitHp()
        {
            FreeList list = Singleton<ClientMain>.Instance.m_mLogic.GetAllUnitList();

            foreach (KeyValuePair<long, GeUnit> v in m_kAllClientUnitDict)
            {
                BeUnit kLogicUnit = BeMain.KLogicMain.ActGetUnitByID(v.Key);
                if (kLogicUnit != null && kLogicUnit.IsAlive())
                {
                    if (v.Value.Board != null)
                    {
                        v.Value.Board.SetVisiable(false);
                    }
                }

                // Units in the winning camp turn to face 3PI/2 and play Stand_A. Towers only lose
                // their board.
                if (v.Value.KAttr.ICamp != Singleton< LevelDataMgr>.Instance.IWinCamp)
                    continue;

                GeUnit unit = Instance.GetUnitByID(v.Value.KAttr.iUnitID);
                if (unit != null && unit.KAttr.uUnitRace != UnitRaceType.U_Building)
                {
                    unit.SetUnitFace(3 * Math.PI / 2);
                    unit.KUnitAction.UpdateAction(UnitActionType.Stand_A);
                }
            }
        }
		#endregion

		/// <summary>
		/// Returns the stored move data and removes it, or returns null when there is none.
		/// </summary>
		public GeUnitMoveData PopUnitMoveData(long iUnitID)
		{
			GeUnitMoveData moveData = null;
			m_kUnitMoveDataDict.TryGetValue(iUnitID, out moveData);
			m_kUnitMoveDataDict.Remove(iUnitID);

			return moveData;
		}

		/// <summary>
		/// Writes world x and z back in hundredths, truncated (x 12.345 gives 1234). Leaves both
		/// refs unchanged for an unknown id.
		/// </summary>
		public void PvEGetUnitPos(long iUnitID, ref int iX, ref int iY)
		{
			GameObject pkUnit = GetUnitObjectByID(iUnitID);
			if (pkUnit != null)
			{
				iX = (Int32)(pkUnit.transform.position.x * 100);
				iY = (Int32)(pkUnit.transform.position.z * 100);
			}
		}

		public void SetUnitFace(long iUnitID, double dFace)
		{
			GeUnit pkGeUnit = GetUnitByID(iUnitID);
			if (pkGeUnit != null)
			{
				pkGeUnit.SetUnitFace(dFace);
			}
		}
	

		#region 增加删除单位

		/// <summary>
		/// Dictionary.Add throws on an id that is already present, so callers must check first, as
		/// UpdateInLogic does. No board is made when the NewGeneralBoard UI is absent or the unit
		/// type is "UD18".
		/// </summary>
		public bool AddUnit(BeUnitAttr kAttr)
		{
			GeUnit geUnit = GeUnit.CreateUnit(kAttr);

			if (geUnit == null)
				return false;

			m_kAllClientUnitDict.Add(kAttr.iUnitID, geUnit);

	        // Outside PvP the board type is the camp value cast to UnitType.
	        UnitType type = (UnitType)kAttr.ICamp;
            if (UISystem.IsUIExist<NewGeneralBoard>() && kAttr.iUnitTypeID != BeSupport.IDStrToInt("UD18"))
	        {
                if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
                {
                    // In PvP, boards are coloured relative to the local player: Friend for the
                    // local camp and Enemy for the others.
                    type = (BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == kAttr.ICamp ? UnitType.Friend : UnitType.Enemy);
                }

                // In the two treasure-hunt battle states, U_Ani units get no board.
                if (!((Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER
                    || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
                    && kAttr.uUnitRace == UnitRaceType.U_Ani))
                {
				//判断一个单位在创建时是否有board的配置，有就添加
                NewGeneralBoardInfo board = UISystem.GetUI<NewGeneralBoard>().CreateBoard(type, kAttr.uUnitRace == UnitRaceType.U_Building
                    , kAttr.bBaseBuilding && type == UnitType.Friend, kAttr.ICamp);
				geUnit.Board = board;
                }
			}

            // Each new building is announced with its camp, id and type id.
            if (kAttr.uUnitRace == UnitRaceType.U_Building)
            {
                Messenger.Broadcast<Int32,Int64,Int32>("UpdateBuildUnit",kAttr.ICamp,kAttr.iUnitID, kAttr.iUnitTypeID);
            }
			return true;
		}

        public void DeleteBuildingIcon(long iUnitID)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.DeleteBuildingIcon(iUnitID);
            }
        }

		public void RemoveUnit(long iUnitID)
		{
			m_kAllClientUnitDict.Remove(iUnitID);
		}

		public void DestroyAllBoard()
		{
			if(!UISystem.IsUIExist<NewGeneralBoard>())
				return;

			NewGeneralBoard board = UISystem.GetUI<NewGeneralBoard>();
			board.DestroyAllBoard();
		}

		/// <summary>
		/// Returns every model to the pool directly, without OnDead, so there is no death action
		/// and no per-unit board teardown. Instead all boards go at once before the dictionary is
		/// emptied.
		/// </summary>
		public void ClearAllUnit()
		{
			//销毁UnityObject
			List<long > lUnitIDs = new List<long>(m_kAllClientUnitDict.Keys);
			foreach (long id in lUnitIDs)
			{
				GeUnit pkUnit = m_kAllClientUnitDict[id];
				if (pkUnit == null)
				{
					continue;
				}
				
				if (pkUnit.UnitObiectWrap != null)
					pkUnit.UnitObiectWrap.Despawn(true);

			}

			DestroyAllBoard();

			//清空map
			m_kAllClientUnitDict.Clear();
		}

		#endregion

		#region 获取单位

		/// <summary>
		/// Each lookup below returns null for an id that is not in the dictionary.
		/// </summary>
		public GameObject GetUnitObjectByID(long iUnitID)
		{
			GeUnit kUnit = null;
			bool bFlag =m_kAllClientUnitDict .TryGetValue(iUnitID, out kUnit);
			if (bFlag)
			{
				return kUnit.GetUnitObiect;
			}
			return null;
		}

		public UnityObjectWrap GetUnitObjectWrapByID(long iUnitID)
		{
			GeUnit kUnit = null;
			bool bFlag = m_kAllClientUnitDict.TryGetValue(iUnitID, out kUnit);
			if (bFlag)
			{
				return kUnit.UnitObiectWrap;
			}
			return null;
		}

		public GeUnit GetUnitByID(long iUnitID)
		{
			GeUnit kUnit = null;
			bool bFlag = m_kAllClientUnitDict.TryGetValue(iUnitID, out kUnit);
			if (bFlag)
			{
				return kUnit;
			}
			return null;
		}

		public bool HasUnit(long iUnitID)
		{
            return m_kAllClientUnitDict.ContainsKey(iUnitID);
		}

		#endregion

		#region 逻辑接口函数

		/// <summary>
		/// Sets a uniform absolute scale, replacing any percentage applied at creation.
		/// </summary>
		public void SetUnitScaleByID(Int64 iID, float fScale)
		{
			GeUnit pkUnit = GetUnitByID(iID);
			if (pkUnit != null)
			{
				pkUnit.GetUnitObiect.transform.localScale = new Vector3(fScale, fScale, fScale);
			}
		}

        /// <summary>
        /// Recolours the unit's board from its current logic attributes, e.g. after a camp change.
        /// </summary>
        public void ChangeBoardCamp(BeUnit kBeUnit)
        {
            GeUnit kGeUnit = Instance.GetUnitByID(kBeUnit.ActGetUnitID());
            if (kGeUnit != null && kGeUnit.Board != null)
                kGeUnit.Board.SetBloodSprite(kBeUnit.KAttr);
        }

		#endregion

	}
}
