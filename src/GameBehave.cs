/*
 * Draws two kinds of floating UI text over battle units. The first is a level and name tag over
 * each living hero. The second is a short info tip over a non-hero unit the player clicks.
 * UpdateHeroLevel keeps one tag per player index in a dictionary. It creates a tag by cloning a
 * hidden template label, moves tags each call to follow the hero's overhead attach point, and
 * destroys tags whose unit has died or left the board. UpdateUnit first reads a click through a
 * physics raycast, then positions the tip, refreshes it and times it out. Init must run first, to
 * find and hide both template labels.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

/// <summary>
/// Pairs a cloned label with the hero unit it follows, so stale tags can be found when the unit
/// goes away.
/// </summary>
public class LevelTips
{
    public UILabel m_kLabel;
    public GeUnit m_kUnit;

    public LevelTips(UILabel kLabel = null, GeUnit kUnit = null)
    {
        m_kLabel = kLabel;
        m_kUnit = kUnit;
    }
}

public class GameBehave : MonoBehaviour
{


    /// <summary>
    /// Keyed by the hero's player index, so each player has at most one tag.
    /// </summary>
    private Dictionary<int, LevelTips> m_kHeroLevelDict = new Dictionary<int, LevelTips>();              //用于存放显示英雄等级的文本
    /// <summary>
    /// Scratch list reused across calls; keys are gathered here because removing entries while
    /// enumerating a Dictionary throws.
    /// </summary>
    private List<int> m_kRemoveList = new List<int>();
    /// <summary>
    /// Accumulates the delta passed to UpdateUnit since the last click, and hides the tip at 2000.
    /// </summary>
    private float m_ClickedUnitSpendTime;                   //单位消息持续显示时间
    private UILabel m_UnitTipsDes;                          //"UnitTips"中的UILabel
    /// <summary>
    /// Object hit by the last accepted click; null means no tip is active.
    /// </summary>
    private GameObject m_ClickedUnit;                       //玩家正在点击的单位
    /// <summary>
    /// Hidden template that each hero tag is cloned from; it is never shown itself.
    /// </summary>
    private GameObject m_HeroLevel;                         //UILabel,用于复制显示的等级文本;
    public void Init()
    {
        m_UnitTipsDes = UISystem.FindChild<UILabel>(this.gameObject, "UnitTipsDes");
        m_UnitTipsDes.gameObject.SetActive(false);
        m_HeroLevel = UISystem.FindChild(this.gameObject, "HeroLevel").gameObject;
        m_HeroLevel.SetActive(false);
    }

    /// <summary>
    /// First prunes tags whose unit is gone or off the board, then walks every client unit,
    /// refreshing living heroes and deleting the tags of dead ones.
    /// </summary>
    public void UpdateHeroLevel()
    {
        foreach (KeyValuePair<int, LevelTips> item in m_kHeroLevelDict)
        {
            if (item.Value.m_kUnit == null || item.Value.m_kUnit.Board == null)
            {
                m_kRemoveList.Add(item.Key);
            }
        }
        if (m_kRemoveList.Count != 0)
        {
            foreach (int iIndex in m_kRemoveList)
            {
                DelHeroLevel(iIndex);
            }
            m_kRemoveList.Clear();
        }
        // Non-hero units, and units without attributes, are skipped here, so only heroes ever get
        // tags.
        Dictionary<Int64, GeUnit> kUnitAll = GeUnitMgr.Instance.AllClientUnit;
        foreach (GeUnit kUnit in kUnitAll.Values)
        {
            if (kUnit.KAttr == null || kUnit.KAttr.uUnitRace != UnitRaceType.U_Hero)
            {
                continue;
            }
            if (kUnit.IsAlive())
            {
                OnUpdateHeroLevel(kUnit);
            }
            else
            {
                DelHeroLevel(kUnit.KAttr.iPlayerIndex);
            }
        }
    }

    /// <summary>
    /// Destroys the label object immediately and drops the entry; an index with no tag is ignored.
    /// </summary>
    private void DelHeroLevel(int iIndex)
    {
        if (m_kHeroLevelDict.ContainsKey(iIndex))
        {
            DestroyImmediate(m_kHeroLevelDict[iIndex].m_kLabel.gameObject);
            m_kHeroLevelDict[iIndex] = null;
            m_kHeroLevelDict.Remove(iIndex);
        }
    }

    /// <summary>
    /// 显示英雄的等级
    /// </summary>
    private void OnUpdateHeroLevel(GeUnit kUnit)
    {
        // Heroes without an overhead attach point get no tag and are not moved this call.
        GameObject kAttachPtOverHead = kUnit.GetUnitAttachPtOverHead();
        if (kAttachPtOverHead == null)
        {
            return;
        }
        int iIndex = kUnit.KAttr.iPlayerIndex;

        string szName = "";
        // In PVP and world-boss games each index has its own player name; in other modes the local
        // character's name is used for every hero.
        if (ClientMain.Instance.EGameState == GameState.GS_PVP || ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS)
        {
            szName = PvpDataMgr.Instance.GetPlayerNameByIndex(iIndex);
        }
        else
        {
            szName = CharacterDataMgr.Instance.GetName();
        }

        LevelTips kLevelTips = null;
        // The text is written only when the tag is first created, so later calls only reposition
        // it and the level shown is the one at creation.
        if (!m_kHeroLevelDict.TryGetValue(iIndex, out kLevelTips))
        {
            GameObject kHeroLevelObj = GameObject.Instantiate(m_HeroLevel) as GameObject;
            if (kHeroLevelObj == null)
            {
                Log.Debug("英雄等级那个为空");
                return;
            }
            kHeroLevelObj.SetActive(true);
            UILabel lab = kHeroLevelObj.GetComponent<UILabel>();
            if (lab == null)
            {
                return;
            }
            kLevelTips = new LevelTips(lab, kUnit);
            m_kHeroLevelDict[iIndex] = kLevelTips;
            lab.gameObject.SetActive(true);
            // Reparented under this panel and given unit scale so the clone renders at the
            // template's size.
            lab.transform.parent = this.gameObject.transform;
            lab.gameObject.name = "HeroLevel";
            lab.transform.localScale = new Vector3(1, 1, 1);
            // The local player's tag has no color prefix; heroes in the local camp get the NGUI
            // green prefix, all others red.
            if (iIndex == GeMain.Instance.iPvPLocalIndex)
            {
                lab.text = "lv:" + kUnit.KAttr.iLevel.ToString() + " " + szName;
            }
            else if (kUnit.KAttr.ICamp == BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
            {
                lab.text = "[00ff00]lv:" + kUnit.KAttr.iLevel.ToString() + " " + szName;
            }
            else
            {
                lab.text = "[ff0000]lv:" + kUnit.KAttr.iLevel.ToString() + " " + szName;
            }
        }


        // Screen position from the attach point, lifted by 0.15 so the tag sits above the head.
        Vector3 vPosition = UIMain.Instance.WoldToScreenPoint(kAttachPtOverHead.transform.position);
        vPosition.y += 0.15f;
        if (kLevelTips != null && kLevelTips.m_kLabel != null)
        {
            kLevelTips.m_kLabel.transform.position = vPosition;
        }
    }

    /// <summary>
    /// The click is read before the tip updates, so a new click resets the timer in the same call.
    /// </summary>
    public void UpdateUnit(int iDetlaTime)
    {
        GetUnitTipsDes();
        UpdateUnitTips(iDetlaTime);
    }

    /// <summary>
    /// 显示单位信息
    /// </summary>
    private void UpdateUnitTips(int iDetlaTime)
    {
        // Text is rebuilt every call, so level changes show while the tip is visible.
        if (m_ClickedUnit != null)
        {
            GeUnit unitControl = m_ClickedUnit.transform.GetComponent<AnimationControl>().Unit;
            m_UnitTipsDes.text = unitControl.KAttr.kUnitRes.sName + "  LV:" + unitControl.KAttr.iLevel;
            BeUnit kUnit = BeMain.KLogicMain.ActGetUnitByID(unitControl.UnitID);
            if (kUnit != null)
            {
                // HP, attack and type ID are appended only on the Windows player, the Windows web
                // player and the editor.
                if (Application.platform == RuntimePlatform.WindowsPlayer
                    || Application.platform == RuntimePlatform.WindowsWebPlayer
                    || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    m_UnitTipsDes.text += " HP:" + kUnit.KAttr.iUnitMaxHp + "/" + kUnit.KAttr.IUnitHp
                        + ". Attack:" + kUnit.KAttr.iUnitAtkNum + ". ID:" + BeSupport.IDIntToStr(kUnit.KAttr.iUnitTypeID);
                }
            }
            Vector3 vPosition = UIMain.Instance.WoldToScreenPoint(m_ClickedUnit.transform.position);
            vPosition.y -= 0.03f;
            m_UnitTipsDes.transform.position = vPosition;
            // For example, at 40 per call the tip hides after 50 calls and the clicked unit is
            // cleared.
            m_ClickedUnitSpendTime += iDetlaTime;

            if (m_ClickedUnitSpendTime >= 2 * 1000)
            {
                m_UnitTipsDes.gameObject.SetActive(false);
                m_ClickedUnit = null;
            }
        }
        else if (m_UnitTipsDes != null)
        {
            // With no clicked unit the tip is kept hidden on every call.
            m_UnitTipsDes.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取单位信息
    /// </summary>
    private void GetUnitTipsDes()
    {
        // Clicks are ignored while the magic tip is open.
        if (FighterView.Instance.GameUIInstance.MagicTip != null
            && FighterView.Instance.GameUIInstance.MagicTip.gameObject.activeSelf)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Hits up to 100 units along the ray, on layer 0 only.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100, 1);

            // Hits are scanned from the end of the array; objects without AnimationControl and
            // hero units are skipped, and the first remaining hit wins.
            for (int i = hits.Length - 1; i >= 0; i--)
            {
                AnimationControl unitAnimation = hits[i].transform.GetComponent<AnimationControl>();
                if (unitAnimation == null)
                {
                    continue;
                }
                GeUnit unitControl = unitAnimation.Unit;
                if (unitControl == null || unitControl.KAttr.uUnitRace == UnitRaceType.U_Hero)
                {
                    continue;
                }
                // Selecting a unit restarts the display timer at zero.
                m_ClickedUnit = hits[i].transform.gameObject;
                m_UnitTipsDes.transform.parent = this.gameObject.transform;
                m_UnitTipsDes.text = unitControl.KAttr.kUnitRes.sName + "  LV:" + unitControl.KAttr.iLevel;
                m_UnitTipsDes.gameObject.SetActive(true);
                m_ClickedUnitSpendTime = 0;
                break;
            }
        }
    }
}
