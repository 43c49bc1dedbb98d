/*
 * Holds references assigned in the Inspector for a card upgrade panel, plus an open flag exposed
 * through IsOpen; it has no behaviour of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using ClientUI;

public class CardGradeUp:MonoBehaviour
{
    #region Attribute
    bool isOpen = false;
    public GameObject CloseBg;
    public UpgrageInfo m_UpGradeUI;
    public List<GameObject> m_Btn = new List<GameObject>();
    Vector3 Pos = new Vector3(16, -221, 0);
    public GameObject OpenButton;
    #endregion

    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }
}
