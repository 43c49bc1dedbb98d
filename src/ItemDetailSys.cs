/*
 * Shows an item's detail panel. Given an item GUID, it finds the item ID, fetches that item's
 * detail entries and clones one row per entry into either the usage grid or the access grid. It
 * then resizes the access area to fit. SetItemDetailInfo is the entry point and also wires the
 * close button, and rows from an earlier call are destroyed before new ones are built.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Table;
using Client;

/// <summary>
/// 道具详细信息界面
/// </summary>
public class ItemDetailSys : MonoBehaviour
{
    public UIGrid UseagePanelGrid;

    public UITable AccessPanelGrid;

    private UIScrollView m_Scrollview;

    public GameObject itemDetailObj;

    public UIButton m_Btn_Close;//关闭BTN

    private List<GameObject> m_DetailItemArray = new List<GameObject>();

    public void SetItemDetailInfo(ulong _guid)
    {
        // Looked up on every call rather than cached; the scroll view is reset so a reopened panel
        // starts at the top.
        m_Scrollview = UISystem.FindChild<UIScrollView>(gameObject, "DragArea/scrollView");
        m_Scrollview.ResetPosition();

        uint m_uID = ItemDataManager.GetItemFromIGUID(_guid).uItemID;

        m_Btn_Close = UISystem.FindChild<UIButton>(gameObject, "Btn_Close");
        m_Btn_Close.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_Btn_Close.gameObject).onClick = CloseUI;

        InstantDetailItem(ItemDataManager.GetDetailfromUid(m_uID));
    }

    void CloseUI(GameObject go)
    {
        gameObject.SetActive(false);
    }

    void InstantDetailItem(List<Itemdetaildesc> list)
    {
        // DestroyImmediate, not Destroy, so the old rows leave the grids now and are not counted
        // by the reposition and height steps below.
        foreach (GameObject obj in m_DetailItemArray)
        {
            DestroyImmediate(obj);
        }

        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Itemdetaildesc iDesc = list[i];
                // Entries of type 1 go to the usage grid; every other type goes to the access
                // grid.
                if (iDesc.uType == 1)
                {
                    UseGetAttribute(iDesc, UseagePanelGrid);
                }
                else 
                {
                    UseGetAttribute(iDesc, AccessPanelGrid);
                }
            }
        }

        //重新计算获取途径区域的高度
        RepositionVariableSizeNew();
    }
    //重新计算获取途径区域的高度
    private void RepositionVariableSizeNew()
    {
        UIWidget panelWidget = AccessPanelGrid.gameObject.GetComponent<UIWidget>();

        // With fewer than 6 access rows the area keeps a fixed height of 150.
        if (AccessPanelGrid.GetChildList().Count < 6)
        {
            panelWidget.height = 150;
            panelWidget.Update();
            return;
        }

        List<Transform> childList = AccessPanelGrid.GetChildList();
        Transform trans = childList[0];

        int rows = 0;
        // Rows round up: 7 children in 2 columns give 3 full rows plus 1, so 4 rows.
        if (childList.Count % AccessPanelGrid.columns == 0)
        {
            rows = childList.Count / AccessPanelGrid.columns;
        }
        else
        {
            rows = childList.Count / AccessPanelGrid.columns + 1;
        }

        int columns = AccessPanelGrid.columns > 0 ? AccessPanelGrid.columns : childList.Count;
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(trans);
        // The first child's bound height is used for every row; 4 rows of 40 give 160 + 6 = 166.
        float h = bound.size.y * rows;
        panelWidget.height = Mathf.RoundToInt(h) + 6;
        panelWidget.Update();
    }

    void UseGetAttribute(Itemdetaildesc iDesc, UIWidgetContainer iGrid)//将获得途径的子项加入到显示中
    {
        GameObject go = Instantiate(itemDetailObj) as GameObject;
        if (go != null)
        {
            // Setting parent keeps the world transform, so local position and scale are reset to
            // seat the clone in the grid.
            go.transform.parent = iGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;//缩放比例
            go.name = "itemDetail";
            go.SetActive(true);

            go.transform.FindChild("Btn_Icon").GetComponent<UIButton>().ButtonSound = "UISound/Icon";

            ItemDetailInfo iT = go.GetComponent<ItemDetailInfo>();
            iT.SetItemDetailAttribute(iDesc);

            iGrid.Reposition();

        }
        m_DetailItemArray.Add(go);

    }

}
