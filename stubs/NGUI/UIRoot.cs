// Stand-in for NGUI: UIRoot (top of the UI hierarchy)
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
