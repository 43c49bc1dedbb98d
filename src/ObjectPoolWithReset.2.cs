/*
 * Pooled wrapper for a Unity GameObject, plus a flag table that says whether pooled objects need
 * their scale reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameObjectWrap : IResetable
{
	public GameObject m_kGO;
	public Transform m_kTranform;
	
	/// <summary>
	/// Expects ctorArgs as prefab, position, rotation. Here the copy is placed in world space,
	/// whereas Reset sets the local position and rotation.
	/// </summary>
	void IResetable.Init(params object[] ctorArgs)
	{
		Log.Debug(ctorArgs.Length + " " + (Vector3)(ctorArgs[1]) + " " + (Quaternion)(ctorArgs[2]));
		m_kGO = (GameObject)UnityEngine.Object.Instantiate((GameObject)(ctorArgs[0]), (Vector3)(ctorArgs[1]), (Quaternion)(ctorArgs[2]));
        m_kTranform = m_kGO.transform;
        Log.Debug(m_kTranform.localPosition + " " + m_kTranform.localPosition);
		
	}
	
	
	void IResetable.Reset(params object[] ctorArgs)
	{
		m_kTranform.transform.localPosition = (Vector3)(ctorArgs[1]);
		m_kTranform.transform.localRotation = (Quaternion)(ctorArgs[2]);
		m_kGO.SetActive(true);
		
	}
	
	
	/// <summary>
	/// The object is deactivated, not destroyed, so Reset can show it again.
	/// </summary>
	void IResetable.Store()
	{
		m_kGO.SetActive(false);
	}
}

public class PoolObjectResetFlag : Singleton<PoolObjectResetFlag>
{
	protected Dictionary<string, bool> m_kNeedResetScaleDict = new Dictionary<string, bool>();
	public PoolObjectResetFlag()
	{
		m_kNeedResetScaleDict["UB11"] = true;
	}

	/// <summary>
	/// Returns true for any key.
	/// </summary>
	public bool IsNeedResetScale(string szKey)
	{
        return true;
	}
	
}
