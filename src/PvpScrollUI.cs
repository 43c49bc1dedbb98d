/*
 * Slides a scroll view sideways by a set distance each time a new player id arrives, and keeps the
 * panel's clip offset matched to the view so the visible window moves with the content. Init
 * gathers up to three player card components, which both setter methods fill with the user's head
 * picture. SetTweenStart records a target position and arms Update, which steps the view toward
 * the target and snaps to it once it is reached. Init must run first, because it supplies the
 * scroll view and panel references.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpScrollUI : MonoBehaviour {
    const int m_ItemNum = 3;
    public int m_Distance;
    UIScrollView m_ScrollView;
    UIPanel m_Panel;
    private bool bNeedUpdate;
    private int m_PlayerID;
    private List<GamePlayerInfo> m_PlayerList = new List<GamePlayerInfo>();
    private float m_Offset;
    private Vector3 m_Pos;
    public float speed = -100f;
    private float m_curTick;
    float m_StopTick = 3f;
    public void Init() {
        m_ScrollView = gameObject.GetComponent<UIScrollView>();

        m_Panel = gameObject.GetComponent<UIPanel>();

        // The loop returns at the first missing card or component, so m_PlayerList can hold fewer
        // than three entries; later loops go by its Count.
        for (int i = 0; i < m_ItemNum; ++i) {
            Transform card = UISystem.FindChild(gameObject, "UIWrap Content/Txt_PVPPlayer" + i);
            if (card == null) {
                Log.Error("cant find UIWrap Content/Txt_PVPPlayer" + i);
                return;
            }
            GamePlayerInfo info = card.GetComponent<GamePlayerInfo>();
            if (info == null) {
                Log.Error("cant find script GamePlayerInfo in " + card.gameObject.name);
                return;
            }
            info.Initialization();
            m_PlayerList.Add(info);
        }
    }
    public void SetFirstPlayerInfo(int index) {
        for (int i = 0; i < m_PlayerList.Count; ++i) {
            m_PlayerList[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
        }
    }
    public void SetSecondPlayerInfo(int index) {
        for (int i = 0; i < m_PlayerList.Count; ++i) {
            m_PlayerList[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
        }
    }
    public void SetTweenStart(int playerId) {
        if (!gameObject.activeInHierarchy) {
            return;
        }
        // Passing the same id again does nothing, so a slide starts only when the id changes.
        if (m_PlayerID == playerId) {
            return;
        }
        m_Offset = m_Panel.clipOffset.x;
        m_PlayerID = playerId;
        // The target is relative to the current position: at x = -200 with m_Distance 300, the
        // target x is 100.
        m_Pos = m_ScrollView.transform.localPosition + new Vector3(m_Distance, 0f, 0);
        m_curTick = 0f;
        bNeedUpdate = true;
    }
    private void Update() {
        if (!bNeedUpdate) {
            return;
        }
        // m_curTick accumulates scaled fixed delta time, and a step runs only once it reaches
        // m_StopTick, after which it resets to 0.
        m_curTick += Time.fixedDeltaTime * speed;
        if (m_curTick >= m_StopTick) {
            m_curTick = 0f;
            m_ScrollView.transform.localPosition += new Vector3(m_Distance * Time.fixedDeltaTime, 0f, 0f);
            // The clip offset is the negated x, which keeps the clipping window lined up with the
            // moved content.
            m_Panel.clipOffset = new Vector2(-m_ScrollView.transform.localPosition.x, 0);
            // Magnitudes are compared rather than signed values, then the view snaps exactly onto
            // the target and Update goes idle.
            if (Mathf.Abs(m_ScrollView.transform.localPosition.x) >= Mathf.Abs(m_Pos.x)) {
                m_ScrollView.transform.localPosition = new Vector3(m_Pos.x, m_Pos.y, 0);
                m_Panel.clipOffset = new Vector2(-m_Pos.x, 0);
                bNeedUpdate = false;
                m_curTick = 0;
            }
        }
    }
}
