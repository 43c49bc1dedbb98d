/*
 * Renders one logic unit in the Unity scene. CreateUnit loads the model's object pool, spawns an
 * instance, and places and turns it from the logic attributes, which store positions in
 * hundredths. It then registers the unit's sound. After each logic step UpdateUnit copies
 * position, facing and action from fresh attributes, and every render frame UpdateHP moves the
 * health board to the overhead point's screen position and shows the hp. OnDead plays the death
 * action once; unless the unit is a base or can be reborn, it then waits that long, tears down the
 * board, base model and pooled object, and removes the unit from GeUnitMgr.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Logic
{
	public class GeUnit
	{
		private long m_iUnitID = -1;
		private Int32 m_iUnitTypeID = -1;

		/// <summary>
		/// Caches attach-point lookups by child name. A null result is cached too, so a missing
		/// point is never searched for again.
		/// </summary>
		System.Collections.Generic.Dictionary<string, GameObject> m_kAttachPtCache = new Dictionary<string,GameObject>();
		GameObject m_kAttachPtOverHead;
		UnityObjectWrap kGameObject;
		GameObject goModelBase;
		AnimationControl m_kAnimationControl;
		private bool m_bBaseBuilding;
		private FighterSound m_kFighterSound;
		private NewGeneralBoardInfo m_Board;

		UnityObjectWrap kGoRing;
		UnityObjectWrap kGoShadow;

		/// <summary>
		/// Reports the OnDead latch rather than the hp; UpdateUnit clears it again.
		/// </summary>
		public bool IsDeading { get { return m_bIsDead; } }
		private bool m_bIsDead;

		protected GeUnit(BeUnitAttr kAttr)
		{
			// The base flag is fixed here from the model file name. A base keeps its object after
			// OnDead and is never torn down by the death coroutine.
			m_bIsBase = (kAttr.kUnitRes.sModelFile == "UZ23" || kAttr.kUnitRes.sModelFile == "UZ24");

			m_kAttr = kAttr;
			m_iUnitID = kAttr.iUnitID;
			m_iUnitTypeID = kAttr.iUnitTypeID;

            m_bBaseBuilding = kAttr.bBaseBuilding;
		}

		Vector3 kUnitPos = new Vector3();

		Vector3 kUnitFace = new Vector3();

		#region 属性
		BeUnitAttr m_kAttr;

        public bool BBaseBuilding
        {
            get { return m_bBaseBuilding; }
            set { m_bBaseBuilding =value; }
        }

		public AnimationControl KUnitAction
		{
			get { return m_kAnimationControl; }
		}

		private bool m_bIsBase;

		public long UnitID
		{
			get { return m_iUnitID; }
		}

		public Int32 UnitTypeID { get { return m_iUnitTypeID; } }

		public BeUnitAttr KAttr { get { return m_kAttr; } }

		public bool IsAlive()
		{
			return KAttr.IUnitHp > 0;
		}

		/// <summary>
		/// Hp of exactly 0 already counts as dead, matching IsAlive's strict greater-than test.
		/// </summary>
		public bool IsDead()
		{
			return KAttr.IUnitHp <= 0;
		}

		public bool IsCanReborn()
		{
			return KAttr.bCanReborn;
		}

        public bool IsBase { get { return m_bIsBase; } }

		public GameObject GoModelBase
		{
			get { return goModelBase; }
			set { goModelBase = value; }
		}

		public GameObject GetUnitObiect
		{
            get
            {
                return kGameObject.m_kGO;
            }

		}

		public UnityObjectWrap UnitObiectWrap
		{
			get { return kGameObject; }
		}

		public NewGeneralBoardInfo Board
		{
			get { return m_Board; }
			set { m_Board = value; }
		}

		/// <summary>
		/// 销毁血条相关
		/// </summary>
		public void DestroyBoard()
		{
			if (m_Board != null)
			{
				m_Board.Destory();
				m_Board = null;
			}
		}

		#endregion

		#region 单位初始化

		/// <summary>
		/// Returns null when the model pool cannot be loaded, and AddUnit then reports failure.
		/// Logic Y becomes world Z and logic Z becomes height: iPosX 1250, iPosY 300, iPosZ 0 gives
		/// (12.5, 0, 3). SetUnitPos and SetUnitFace use kGameObject, so InitUnitModle must run
		/// first.
		/// </summary>
		public static GeUnit CreateUnit(BeUnitAttr kAttr)
		{
			UnityObjectPool uop = ResManager.Instance.lowResMgr.LoadResUnityObjectPool(kAttr.kUnitRes.sModelFile, ResType.RT_CHARACTER);
			if (uop == null)
				return null;

			GeUnit geUnit = new GeUnit(kAttr);

			geUnit.InitUnitModle(uop);
            geUnit.SetUnitPos(kAttr.iPosX / 100f, kAttr.iPosZ / 100f, kAttr.iPosY / 100f);
			geUnit.SetUnitFace(kAttr.fFace);
			geUnit.InitSound();

			return geUnit;
		}

        /// <summary>
        /// True only when the object has a ModelBase component whose first entry is set.
        /// </summary>
        private bool ModelBaseJudge(GameObject go)
        {
            if (go == null )
                return false;
            ModelBase comp = go.GetComponent<ModelBase>();
            if (comp == null || comp.mModelBase[0] == null)
                return false;
            return true;
        }

        /// <summary>
        /// Spawns a copy of the base model at the unit position and lifts the unit's local height
        /// by the base's rendered height times 100. When the base prefab has no renderer, nothing
        /// is spawned or moved.
        /// </summary>
        private void AddModelBase(GameObject go, Vector3 kUnitPos)
        {
            ModelBase comp = go.GetComponent<ModelBase>();
            if(comp.mModelBase[0].renderer == null)
                return;
            GoModelBase = UnityEngine.Object.Instantiate(comp.mModelBase[0]) as GameObject;
            GoModelBase.transform.localPosition = kUnitPos;
            go.transform.localPosition = new Vector3(kUnitPos.x, GoModelBase.renderer.bounds.size.y * 100f, kUnitPos.z);
        }

		public void InitUnitModle(UnityObjectPool ob)
		{
            // Ground height is 0 here; CreateUnit overwrites the position with the full attributes
            // right afterwards.
            kUnitPos.Set(KAttr.iPosX / 100f, 0, KAttr.iPosY / 100f);

			kGameObject = ob.Spawn();
			kGameObject.m_kGO.SetActive(true);
            if (ModelBaseJudge(kGameObject.m_kGO))
                AddModelBase(kGameObject.m_kGO, kUnitPos);
            else
                kGameObject.m_kTranform.position = kUnitPos;

            // Re-enables the collider, which OnAfterDeathAction turns off before the object goes
            // back to the pool.
            Collider kCollider = kGameObject.m_kGO.GetComponent<Collider>();
            if (kCollider != null)
            {
                kCollider.enabled = true;
            }

			kGameObject.m_kTranform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;

			m_kAnimationControl = GetUnitObiect.GetComponent<AnimationControl>();
			m_kAnimationControl.Init(this, KAttr);

			CharacterGORootWrap cgw = (kGameObject.m_kUnityObjectRoot as CharacterGORootWrap);
			cgw.ChangeUnitMatByLevel(BeMain.GetFeatureLv(KAttr.iFeatureIdx));

			// The scale is a percentage on every axis, e.g. 150 gives 1.5. A value of 0 keeps the
			// prefab's own scale.
			int iModelScale = m_kAttr.kUnitRes.iModelScale;
			if (iModelScale != 0)
			{
				kGameObject.m_kGO.transform.localScale = new Vector3(iModelScale / 100.0f, iModelScale / 100.0f, iModelScale / 100.0f);
			}

			GameObject kAttachTo = GetUnitAttachPt("Origin Ref");
			// A shadow is added only while Origin Ref has no child yet, so a point that already
			// holds one gets no second.
			if (kAttachTo != null && (kAttachTo.transform.childCount < 1))
			{
				kGoShadow = ResManager.Instance.lowResMgr.LoadResUnityObjectWrap("shadow_round", ResType.RT_EFFECT);
				if (kGoShadow != null)
				{
					kGoShadow.m_kTranform.parent = kAttachTo.transform;
					kGoShadow.m_kTranform.localPosition = Vector3.zero;

					// The shadow size follows the collision size: a collision of 40 gives 0.5 wide
					// and 0.6 deep.
					float fScale = KAttr.kUnitRes.iCollision / 80.0f;
					kGoShadow.m_kTranform.localScale = new Vector3(fScale, fScale + 0.1f, 1);
				}
			}

			AddHeroRing(KAttr);
		}

		/// <summary>
		/// Only heroes get a ring: blue for the local player's own unit, green for units in the
		/// local player's camp, red for all others. The ring is parented at local zero so it moves
		/// with the unit.
		/// </summary>
		void AddHeroRing(BeUnitAttr kAttr)
		{
			string sRingName = string.Empty;
            if (kGameObject != null && kAttr.uUnitRace == UnitRaceType.U_Hero)
			{
				if (kAttr.iPlayerIndex == GeMain.Instance.iPvPLocalIndex)
				{
					sRingName = "Ring_blue";
				}
				else if (kAttr.ICamp == BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
				{
					sRingName = "Ring_green";
				}
				else
				{
					sRingName = "Ring_red";
				}
			}

			if (sRingName != string.Empty)
			{
				kGoRing = ResManager.Instance.lowResMgr.LoadResUnityObjectWrap(sRingName, ResType.RT_EFFECT);
                
                if (kGoRing == null)
                    return;

				kGoRing.m_kTranform.parent = kGameObject.m_kTranform;
				kGoRing.m_kTranform.localPosition = Vector3.zero;
			}
		}
		#endregion

		#region 单位HUD相关

		/// <summary>
		/// 获取HUD挂载点
		/// </summary>
		/// <returns></returns>
		public GameObject GetUnitAttachPtOverHead()
		{
			// A null result is requested again on each call, but GetUnitAttachPt then answers from
			// its cache.
			if (m_kAttachPtOverHead == null)
				m_kAttachPtOverHead = GetUnitAttachPt("OverHead Ref");
			return m_kAttachPtOverHead;
		}

		/// <summary>
		/// 获取特效等挂载点
		/// </summary>
		/// <param name="kTempAttachTo"></param>
		/// <returns></returns>
		public GameObject GetUnitAttachPt(string kTempAttachTo)
		{
			// Returns null before the model exists, and caches nothing in that case.
			if(kGameObject == null)return null;
			//FindChild很慢,用Dictionary缓存一下,避免频繁查找
			GameObject kAttachObj = null;
			if (!m_kAttachPtCache.TryGetValue(kTempAttachTo, out kAttachObj))
			{
				kAttachObj = Utils.FindChildInGameObject(kGameObject.m_kGO, kTempAttachTo);
				m_kAttachPtCache.Add(kTempAttachTo, kAttachObj);
			}
			return kAttachObj;
		}

		/// <summary>
		/// 每帧更新血条显示
		/// </summary>
		public void UpdateHP()
		{
			if (Camera.main == null)
			{
				return;
			}

			if (GetUnitObiect != null)
			{
				GameObject kCamAttachTo = GetUnitAttachPtOverHead();
				if (kCamAttachTo == null)
				{
					Log.Warning("can not find OverHead Ref in " + GetUnitObiect.name);
					return;
				}
                Vector3 v = Camera.main.WorldToScreenPoint(kCamAttachTo.transform.position);

				if (UICamera.currentCamera == null)
				{
					return;
				}

                // Keeps the screen x and y and sets a fixed depth of 2 for the board.
                v = new Vector3(v.x, v.y, 2f);

				if (Board == null)
				{
					return;
				}

				Board.SetPos(v);

                // Recolours the board when the unit's camp no longer matches the board's camp.
                if (KAttr.ICamp != Board.ICamp)
                {
                    Board.SetBloodSprite(KAttr);
                }

                // At full hp nothing below runs, so the board keeps whatever visibility it had. A
                // dead unit that can be reborn only hides its board for later reuse; any other
                // dead unit destroys it.
                if (KAttr.IUnitHp != KAttr.iUnitMaxHp)
                {
                    if (IsDead())
                    {
                        if (IsCanReborn())
                        {
                            Board.SetVisiable(false );
                        }
                        else
                        {
                            DestroyBoard();
                        }
                    }
                    else
                    {
                        float fPct = ((float)m_kAttr.IUnitHp / (float)m_kAttr.iUnitMaxHp);

                        Board.SetHp(fPct);

                        Board.UpdateNoticeBoard(m_kAttr.IUnitHp);

                        // A building switches to its broken texture below 70%: hp 349 of 500
                        // (0.698) switches, 350 (0.7) does not.
                        if (fPct < 0.7f && m_kAttr.uUnitRace == UnitRaceType.U_Building)
                        {
                            CharacterGORootWrap cgw = (kGameObject.m_kUnityObjectRoot as CharacterGORootWrap);
                            cgw.ChangeUnitTex(BuildingModelState.BuildingModel_Broken);
                        }

                        Board.SetVisiable(true);
                    }

                    // The null check is needed because DestroyBoard may have just run above.
                    if (!KAttr.bShowBlood && Board != null)
                        Board.SetVisiable(false );
                }
			}
		}

		#endregion

		#region 单位位置,朝向
		public void SetUnitPos(float fX, float fY, float fZ)
		{
			kUnitPos.Set(fX, fY, fZ);
			kGameObject.m_kTranform.position = kUnitPos;
		}

		/// <summary>
		/// Turns the logic facing in radians into a Unity yaw of 90 minus the degrees: 0 gives 90,
		/// π/2 gives 0, and 3π/2 gives -180.
		/// </summary>
		public void SetUnitFace(double fFace)
		{
			float fAngel = (float)(fFace * 180 / Mathf.PI);
			fAngel += 90;
			fAngel = 180 - fAngel;
			kUnitFace.Set(0,fAngel, 0);
			kGameObject.m_kTranform.localEulerAngles = kUnitFace;
		}
		#endregion

		#region 音效相关

		public void InitSound()
		{
			m_kFighterSound = FighterSoundMgr.Instance.AddFighterSound(KAttr );
		}

		#endregion

		#region 死亡
		/// <summary>
		/// The latch makes repeated calls during one death do nothing. The sound and death
		/// animation play only when the unit has a death action and the game is not over; otherwise
		/// the delay is 0.
		/// </summary>
		public void OnDead()
		{
			if (m_bIsDead)
				return;

			m_bIsDead = true;

			//死亡动作
			float fDeathActionTime = 0f;
            if (KAttr.bDeathAction && (!BeMain.KLogicMain.BGameOver ))
			{
				m_kFighterSound.PlaySound(SoundType.Death);
				fDeathActionTime = m_kAnimationControl.DoDeathAction();
			}

			// Bases and reborn-capable units stop here and stay in GeUnitMgr's dictionary.
			if (IsBase  || IsCanReborn() )
				return;

			//隐藏单位并删除
			Main.Instance.StartCoroutine(OnAfterDeathAction(fDeathActionTime));
		}

		/// <summary>
		/// Teardown order is: board, base model, collider off, return to pool, and only then
		/// removal from the manager and deletion of the building icon.
		/// </summary>
		IEnumerator OnAfterDeathAction(float fDeathActionTime)
		{
			yield return new WaitForSeconds(fDeathActionTime);

            DestroyBoard();

            if (goModelBase != null)
                GameObject.DestroyImmediate(goModelBase);

            GameObject kCurUnitObject = GetUnitObiect;
			if (kCurUnitObject != null)
			{
				Collider gCollider = kCurUnitObject.GetComponent<Collider>();
				if (gCollider !=null)
				{
					gCollider.enabled = false;
				}
			}

            UnityObjectWrap goUnit = UnitObiectWrap;
            if (goUnit != null)
            {
                goUnit.Despawn(true);
            }

			GeUnitMgr.Instance.RemoveUnit(UnitID);
            GeUnitMgr.Instance.DeleteBuildingIcon(UnitID);
		}

		#endregion

		public void PlaySound(SoundType type)
		{
			m_kFighterSound.PlaySound(type);
		}

		#region 资源更新

		/// <summary>
		/// Clears the death latch so a unit that logic reports alive again can die again later.
		/// Returns early once the model is gone.
		/// </summary>
		public void UpdateUnit(BeUnitAttr kAttr)
		{

			m_bIsDead = false;

			if (kGameObject == null || kGameObject.m_kGO == null)
				return;

			UpdateUnitMovement(kAttr);
			UpdateUnitAttachEffectData();

			if (m_kAnimationControl != null)
			{
				m_kAnimationControl.UpdateAction(kAttr.uUnitAction);
			}
		}

		private void UpdateUnitAttachEffectData()
		{

		}

		/// <summary>
		/// 从参数更新渲染层坐标
		/// </summary>
		private void UpdateUnitMovement(BeUnitAttr kAttr)
		{
			// Uses the same axis swap and hundredths scale as CreateUnit.
			SetUnitPos(kAttr.iPosX / 100f, kAttr.iPosZ / 100f, kAttr.iPosY / 100f);
			SetUnitFace(kAttr.fFace);
		}

		#endregion

	}
}
