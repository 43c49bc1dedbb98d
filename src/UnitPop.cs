/*
 * A text pop-up tied to one unit. UnitPopMGR fills its properties and calls Initialization once
 * the unit's view object exists. Initialization parents the widget under the UI root at the screen
 * position of a named child transform and sizes the background to the text. UnitPopMGR then moves
 * it each pass and counts ITime down.
 */
using UnityEngine;

public class UnitPop : UIBase
{
    public UISprite spBackground;
    public UILabel lbContent;

    private int iTime;
    private GameObject goParent;
    private float yOffSet;
    private float xOffSet;
    private int iUpdateT;
    private long iUnitID;
    private string text;
    private string hPoint;
    private Transform tfPoint;

    public Transform TfPoint
    {
        get { return tfPoint; }
        set { tfPoint = value; }
    }

    public long IUnitID
    {
        get { return iUnitID; }
        set { iUnitID = value; }
    }

    public int IUpdateT
    {
        get { return iUpdateT; }
        set { iUpdateT = value; }
    }

    public string HPoint
    {
        get { return hPoint; }
        set { hPoint = value; }
    }

    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public float YOffSet
    {
        get { return yOffSet; }
        set { yOffSet = value; }
    }

    public float XOffSet
    {
        get { return xOffSet; }
        set { xOffSet = value;  }
    }


    public GameObject GoParent
    {
        get { return goParent; }
        set { goParent = value; }
    }

    public int ITime
    {
        get { return iTime; }
        set { iTime = value; }
    }

    public static string GetUIName_Impl()
    {
        return "Widgets/UnitPop";
    }

    /// <summary>
    /// If the view unit, its object or the HPoint child is missing, this returns early. The widget
    /// stays inactive and TfPoint and GoParent stay unset, so UnitPopMGR neither moves nor times
    /// it.
    /// </summary>
    public override void Initialization()
    {
        Logic.GeUnit geUnit = Logic.GeUnitMgr.Instance.GetUnitByID(IUnitID);
        if (geUnit == null)
        { return; }

        GameObject goClone = geUnit.GetUnitObiect;
        if (goClone == null)
        { return; }

        Transform tfBack = goClone.transform.Find(HPoint);
        if (tfBack == null)
        { return; }

        Vector3 point = UIMain.Instance.WoldToScreenPoint(tfBack.position);
        gameObject.transform.parent = UISystem.UIRootGameObject.transform;
        gameObject.transform.position = new Vector3(point.x, point.y, 0.0f);
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Background width is text length × font size × 2, so 5 characters at size 20 give 200;
        // the label takes the same width.
        spBackground.width = text.Length*lbContent.fontSize*2;
        ITime = ITime;
        TfPoint = tfBack;
        GoParent = goClone;
        lbContent.text = text;
        lbContent.width = spBackground.width;
        YOffSet = YOffSet;
        gameObject.SetActive(true);
    }
}
