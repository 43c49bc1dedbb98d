/*
 * Copies the chosen arm IDs into the shared data manager's SelectArmsList, clearing it first so
 * the list holds only the latest selection.
 */
using UnityEngine;
using System.Collections.Generic;
public class PVPMatchIArmIntoHandler : iArmsIntoHandler 
{

    static public PVPMatchIArmIntoHandler Instance = new PVPMatchIArmIntoHandler();

    public void SaveSelectData(List<int> s_ArmsCurrentList)
    {
      Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList.Clear();
      for (int i = 0; i < s_ArmsCurrentList.Count;i++)
      {
        Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList.Add(s_ArmsCurrentList[i]);
      }
    }
}
