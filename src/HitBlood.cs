/*
 * Shows floating numbers above units. HitBloodShow adds amounts into per-unit totals: values at or
 * below zero go to the damage map and positive values to the heal map. UpdateBlood later drains
 * both maps and shows one summed number per unit. Each number is a pooled copy of the prefab that
 * Init loads. It is placed at the unit's screen position, tweened upward with random drift, and
 * returned to the pool when the move completes. SkillShow floats a skill name through the same
 * pool. Init must run before any display call.
 */
using System.Collections.Generic;
using Logic;
using DG.Tweening;
using System;

using UnityEngine;
using UnityEngine.UI;

public class HitBlood : UIBase
{
    private Dictionary<Int64, BloodParam> m_kDamageObjDic = new Dictionary<long, BloodParam>(); //伤害数字
    private Dictionary<Int64, BloodParam> m_kAddObjDic = new Dictionary<long, BloodParam>(); //加血数字
    private GameObject kBloodObj=null;
    private UnityObjectPool kUnityObjectPool;
    public GradientColor kGradientColor;
    /// <summary>
    /// These hold only the most recently started tweens; every new number overwrites them.
    /// </summary>
    private Tweener m_pos;
    private Tweener m_scale;
    private Tweener m_color;

    /// <summary>
    /// Running total for one unit, plus the unit used later to place the number.
    /// </summary>
    private class BloodParam {
        public int m_iDamage;
        public BeUnit m_kBeUnit;
        public BloodParam(int iDamage, BeUnit kBeUnit)
        {
            m_iDamage = iDamage;
            m_kBeUnit = kBeUnit;
        }
    }

    public void Init()
    {
        kBloodObj =SingletonBehaviourGO< LoadRealization>.Instance.LoadUI("GameUI/HitBlood");
        // The pool spawns copies of the loaded prefab, and the prefab itself is hidden so only
        // spawned copies appear.
        kUnityObjectPool = new UnityObjectPool(20, kBloodObj);
        kBloodObj.SetActive(false);
    }
    //伤害飘字
    public void HitBloodShow(BeUnit kBeUnit, int iDamage,bool bAdd = false)
    {
        // The sign alone picks the map. For example, -30 and then -12 for one unit in the same
        // step sum to -42, while positive amounts sum separately.
        if (iDamage <= 0)
        {
            if (m_kDamageObjDic.ContainsKey(kBeUnit.ActGetUnitID()))
            {
                m_kDamageObjDic[kBeUnit.ActGetUnitID()].m_iDamage += iDamage;
            }
            else
            {
                m_kDamageObjDic.Add(kBeUnit.ActGetUnitID(), new BloodParam(iDamage, kBeUnit));
            }
        }
        else {
            if (m_kAddObjDic.ContainsKey(kBeUnit.ActGetUnitID()))
            {
                m_kAddObjDic[kBeUnit.ActGetUnitID()].m_iDamage += iDamage;
            }
            else
            {
                m_kAddObjDic.Add(kBeUnit.ActGetUnitID(), new BloodParam(iDamage, kBeUnit));
            }
        }
    }

    public void UpdateBlood() {
        // Entries are copied before the loop because removing from a dictionary while enumerating
        // it would throw. Each unit's total is shown once and then its entry is removed.
        List<KeyValuePair<long, BloodParam>> ltValue = new List<KeyValuePair<long, BloodParam>>(m_kDamageObjDic);
        for (int i = 0; i < ltValue.Count; i++)
        {
            BloodShow(ltValue[i].Value.m_kBeUnit, ltValue[i].Value.m_iDamage);
            m_kDamageObjDic.Remove(ltValue[i].Key);
        }

        ltValue = new List<KeyValuePair<long, BloodParam>>(m_kAddObjDic);
        for (int i = 0; i < ltValue.Count; i++)
        {
            BloodShow(ltValue[i].Value.m_kBeUnit, ltValue[i].Value.m_iDamage, true);
            m_kAddObjDic.Remove(ltValue[i].Key);
        }
    }

    //销毁出现过的数字
    public void DestroyAllHitBlood()
    {
        // Clears the pool and destroys the loaded prefab; Init must run again before the next
        // display call.
        kUnityObjectPool.Clear();
        UnityEngine.Object.Destroy(kBloodObj);
    }

    public void SkillShow(BeUnit kBeUnit, string szSkillName,float fHeight)
    {
        if (kBeUnit == null)
        {
            Log.Debug("kBeUnit传入有问题！！");
            return;
        }

        if (!UISystem.IsUIExist<GameUI>())
        {
            Log.Debug("gameUI不存在");
            return;
        }

        // Unit positions are divided by 100 before conversion. The unit's Y attribute feeds world
        // Z, and world height is fixed at 0.
        Vector3 pos = UIMain.Instance.WoldToScreenPoint(new Vector3(kBeUnit.KAttr.iPosX / 100, 0,
            kBeUnit.KAttr.iPosY / 100));
        // If the pool yields nothing, the name is skipped with a log entry.
        UnityObjectWrap go = kUnityObjectPool.Spawn();
        if (go == null)
        {
            Log.Debug("飙血数字创建有问题！！");
            return;
        }
        go.m_kGO.SetActive(true);
        go.m_kGO.transform.SetParent(Main.Instance.UICanvas.transform);
        go.m_kGO.transform.position = new Vector3(pos.x, pos.y + fHeight, pos.z);
        go.m_kGO.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        go.m_kGO.SetActive(true);
        Text text = go.m_kGO.GetComponentInChildren<Text>();
       
        if (text != null)
        {
            GradientColor gradient = go.m_kGO.GetComponentInChildren<GradientColor>();

            text.text = szSkillName;

            gradient.topColor = new Color(1, 0, 1.08f, 1);
        }
        TweenPlayTest(go);
    }
    public void BloodShow(BeUnit kBeUnit, int iDamage, bool bAdd = false)
    {
        if (kBeUnit == null)
        {
            Log.Debug("kBeUnit传入有问题！！");
            return;
        }
        // Damage is negative, so it passes this check. Zero and positive values below 10 are
        // dropped: -5 shows as a number, but +5 does not.
        if (iDamage >= 0 && iDamage < 10)
        {
            return;
        }

        if (!UISystem.IsUIExist<GameUI>())
        {
            Log.Debug("gameUI不存在");
            return;
        }

        Vector3 pos = UIMain.Instance.WoldToScreenPoint(new Vector3(kBeUnit.KAttr.iPosX / 100, 0,
            kBeUnit.KAttr.iPosY / 100));
        UnityObjectWrap go = kUnityObjectPool.Spawn();
        if (go==null)
        {
            Log.Debug("飙血数字创建有问题！！");
            return;
        }
        go.m_kGO.SetActive(true);
        go.m_kGO.transform.SetParent(Main.Instance.UICanvas.transform);
        go.m_kGO.transform.position = new Vector3(pos.x, pos.y + 0.16f, pos.z);
        go.m_kGO.transform.localScale = Vector3.one;
        go.m_kGO.SetActive(true);
        Text text = go.m_kGO.GetComponentInChildren<Text>();
        if (text != null)
        {
            GradientColor gradient = go.m_kGO.GetComponentInChildren<GradientColor>();
            text.color = new Color(1, 1, 0, 1);

            if (!bAdd)
            {
                // Damage is stored negative and negated for display, so -42 shows as "- 42".
                text.text = "- " + (-iDamage);

                gradient.topColor = new Color(1f, 0.98f, 0.45f, 1f);
                gradient.bottomColor = new Color(1f, 0.23f, 0f, 1f);
            }
            else
            {
                text.text = "+ " + iDamage;

                gradient.topColor = new Color(0.68f, 0.99f, 0f, 1f);
                gradient.bottomColor = new Color(0f, 1f, 0.38f, 1f);
            }
        }
        TweenPlayTest(go);
    }

    private void TweenPlayTest(UnityObjectWrap go)
    {
        Vector3 iniPos = go.m_kGO.transform.position;
        // Drifts sideways by 0.002 times a random integer from -40 to 39, which is at most about
        // 0.08. It rises by a random 0.18 to 0.25 over 0.6 seconds. On completion, TweenPlay hides
        // the object and returns it to the pool.
        m_pos = go.m_kGO.transform.DOMove(new Vector3(go.m_kGO.transform.position.x + 0.002f * UnityEngine.Random.Range(-40, 40),
            go.m_kGO.transform.position.y + UnityEngine.Random.Range(0.18f, 0.25f), go.m_kGO.transform.position.z), 0.6f).OnComplete(() =>
        {
            TweenPlay(go);
        });
        m_pos.SetEase(Ease.InOutCirc);
        // Starts at half size and grows to full size in 0.3 seconds, replacing whatever scale the
        // caller set.
        go.m_kGO.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        m_scale = go.m_kGO.transform.DOScale(new Vector3(1f,1f,1f), 0.3f);
        m_scale.SetEase(Ease.Linear);
    }
    /// <summary>
    /// Fades the text's material toward white at 30% alpha over 0.3 seconds.
    /// </summary>
    private void AlphaShow(UnityObjectWrap go)
    {
        Text text = go.m_kGO.GetComponentInChildren<Text>();
        
        m_color = text.material.DOColor(new Color(1, 1, 1, 0.3f), 0.3f);
        m_color.SetEase(Ease.Linear);
    }
    void SetObjectToPool(UnityObjectWrap go)
    {
        kUnityObjectPool.Despawn(go);
    }

    /// <summary>
    /// Runs from the move tween's completion callback: the object is deactivated first, then handed
    /// back to the pool.
    /// </summary>
    void TweenPlay(UnityObjectWrap go)
    {
        go.m_kGO.SetActive(false);
        SetObjectToPool(go);
    }
}
