/*
 * Prepares a character or building model for pooling. InitTemplateObject swaps material quality,
 * adds a BattleMaterialUnit beside each UnitMaterialMan, shows the level-of-detail child that
 * matches the quality, and builds the animation template data. The other methods pass level,
 * texture and reset requests on to the collected UnitMaterialMan components. A spawned copy takes
 * its animation data from the template.
 */
using UnityEngine;
using System;
using Logic;

public class CharacterGORootWrap :UnityObjectRoot
{
	public BattleMaterialUnit[] BmuArray;
	public UnitMaterialMan[] kUnitMaterialMans;
	public string _baseName=string.Empty;
	public ModelQuality _modelQuality = ModelQuality.ModelQuality_Low;
	public BuildingModelState _BulidmodelQuality;

	public AnimationControl _kAnimationControl;

	public override void Init()
	{

	}

	Transform m_ShadowTrans;

	public void InitTemplateObject(string baseName,ModelQuality modelQuality){
		_baseName = baseName;
		_modelQuality = modelQuality;
		//根据Mat的后缀进行高中低配的替换
		ChangeMaterialquality(gameObject,_modelQuality);

		// Collected after ChangeMaterialquality so that the BattleMaterialUnit components it just
		// added are included.
		BmuArray = gameObject.GetComponentsInChildren<BattleMaterialUnit>(true);
		Transform t_lod0 = null;
		Transform t_lod1 = null;

		Transform t;
		// Only direct children are checked, by name suffix; if several share a suffix, the last
		// one found wins.
		for (int i = 0;i<gameObject.transform.childCount;i++)
		{
			t = gameObject.transform.GetChild(i);
			if (t != null)
			{
				if (t.name.EndsWith("_0"))
				{
					t_lod0 = t;
				}
				else if (t.name.EndsWith("_1"))
				{
					t_lod1 = t;
				}
			}
		}
        
		// High shows the _0 child and hides _1, and Low does the opposite; any other quality
		// leaves both as they are.
		if (_modelQuality == ModelQuality.ModelQuality_Hight)
		{
			if (t_lod0 != null)
			{
				t_lod0.gameObject.SetActive(true);
			}

			if (t_lod1 != null)
			{
				t_lod1.gameObject.SetActive(false);
			}
		}
		else if (_modelQuality == ModelQuality.ModelQuality_Low)
		{
			if (t_lod0 != null)
			{
				t_lod0.gameObject.SetActive(false);
			}

			if (t_lod1 != null)
			{
				t_lod1.gameObject.SetActive(true);
			}
		}

		_kAnimationControl = gameObject.GetComponent<AnimationControl>();
		_kAnimationControl.InitTemplateData();
	}

	public void ChangeMaterialquality(GameObject go,ModelQuality eMaterialquality)
	{
        kUnitMaterialMans = go.GetComponentsInChildren<UnitMaterialMan>(true);
		foreach(var unitMaterialMan in kUnitMaterialMans)
		{
			unitMaterialMan.ChangeUnitMatByQuality(eMaterialquality);
			unitMaterialMan.gameObject.AddComponent(typeof(BattleMaterialUnit));
		}
	}

	public void ChangeUnitTex(BuildingModelState eBulidingModelState=BuildingModelState.BuildingModel_Broken)
	{
		// Returns without touching materials when the state is unchanged; the loops over
		// kUnitMaterialMans need ChangeMaterialquality to have filled the array first.
		if (_BulidmodelQuality == eBulidingModelState)
		{
			return;
		}
		_BulidmodelQuality = eBulidingModelState;
		foreach(var unitMaterialMan in kUnitMaterialMans)
		{
			unitMaterialMan.ChangeMaterialTex();
		}
	}

	public void ChangeUnitMatByLevel(int nLevel)
	{
		foreach(var unitMaterialMan in kUnitMaterialMans)
		{
			unitMaterialMan.ChangeUnitMatByLevel(nLevel);
		}

	}

	public override void OnDespawn()
	{
		foreach (var unitMaterialMan in kUnitMaterialMans)
		{
			unitMaterialMan.ResetMaterial();
		}

		if(m_kUnityObjectWrap.m_kGO && m_kUnityObjectWrap.m_kGO.animation!=null)
		{
			m_kUnityObjectWrap.m_kGO.animation.Stop();
		}
	}

	public override void OnSpawn(GameObject kTempLate)
	{
		// Passes the template's animation data to this object's own AnimationControl.
		_kAnimationControl.OnSpawn(kTempLate.GetComponent<AnimationControl>().m_kAnimationTemplateData);
	}
}
