/*
 * Holds the NGUI colour-tagged strings for a stronghold panel, along with the UIBase panel that
 * shows them. Initialization finds the three labels and hides the panel. InitData shows the panel,
 * loads the stronghold's static row and resets both lines to neutral. UpdateOnSecond rebuilds the
 * state line from the current activity and the owner line from the result camp. InitData must run
 * before UpdateOnSecond, because the in-progress text reads the limit time from the row InitData
 * loads.
 */
using UnityEngine;
using ClientUI;
using Logic;

/// <summary>
/// NGUI colour-tagged text for the stronghold labels.
/// </summary>
public class OccupyLebelDes
{
    /// <summary>
    /// In NGUI markup the bracketed hex sets the text colour and [-] restores the previous one.
    /// </summary>
    public static string szLeftCamp  =  "[0000FF]蓝色[-]";
    public static string szRightCamp  =  "[FF0000]红色[-]";
    public static string szOccupyState1 = "据点状况：未被占据";
    /// <summary>
    /// Both the left and right "occupied" states show the same text.
    /// </summary>
    public static string szOccupyState2 = "据点状况：已被占据";
    public static string szOccupyState3 = "据点状况：已被占据";
    /// <summary>
    /// The camp strings are embedded here, so only the camp name is coloured inside the state line.
    /// </summary>
    public static string szOccupyState4 = "据点状况：" + szLeftCamp + "正在占据中";
    public static string szOccupyState5 = "据点状况：" + szRightCamp + "正在占据中";
    public static string szOccupyProp = "据点属性：";
    public static string szOccupyCamp1 = "据点所属：中立";
    public static string szOccupyCamp2 = "据点所属：" + szLeftCamp + "";
    public static string szOccupyCamp3 = "据点所属：" + szRightCamp + "";
    
}

public class OccupyDesUI : UIBase
{
    private UILabel m_kOccupyStateLb;
    private UILabel m_kOccupyCampLb;
    private UILabel m_kOccupyPropLb;
    private OccupyBase.OccupyCamp m_eOccupyCamp = OccupyBase.OccupyCamp.No;
    /// <summary>
    /// Set by InitData; supplies acName for the property label and iLimitTime for the in-progress
    /// count.
    /// </summary>
    private Table.Occupybase m_kOccupybase;

    protected override void Init()
    {
        m_kOccupyStateLb = this.FindChild<UILabel>("OccupyState");
        m_kOccupyCampLb = this.FindChild<UILabel>("OccupyCamp");
        m_kOccupyPropLb = this.FindChild<UILabel>("OccupyProp");

    }

    public override void Initialization()
    {
        Init();

        // The panel stays hidden until InitData activates it.
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes the panel visible and shows the neutral state until the first update.
    /// </summary>
    public void InitData(uint uID)
    {
        base.gameObject.SetActive(true);
        m_kOccupybase = StaticData.kOccupybaseInfo.Get(uID);
        m_kOccupyPropLb.text = OccupyLebelDes.szOccupyProp + m_kOccupybase.acName;
        SetLabel(OccupyLebelDes.szOccupyState1, OccupyLebelDes.szOccupyCamp1);
    }

    public void SetLabel(string szDes1, string szDes2)
    {
        m_kOccupyStateLb.text = szDes1;
        m_kOccupyCampLb.text = szDes2;
    }

    /// <summary>
    /// eOccupyCamp is the current activity; eOccupyCampResult is the owner. Capture in progress
    /// shows elapsed over limit, e.g. (3/10).
    /// </summary>
    public void UpdateOnSecond(OccupyBase.OccupyCamp eOccupyCamp, OccupyBase.OccupyCamp eOccupyCampResult, int iRealOccupyTime)
    {
        string szDes1 = string.Empty;
        string szDes2 = string.Empty;

        // Unlisted values leave the text empty.
        switch (eOccupyCamp)
        {
            case OccupyBase.OccupyCamp.No:
                szDes1 = OccupyLebelDes.szOccupyState1;
                break;
            case OccupyBase.OccupyCamp.OccupyLeft:
                szDes1 = OccupyLebelDes.szOccupyState2;
                break;
            case OccupyBase.OccupyCamp.OccupyRight:
                szDes1 = OccupyLebelDes.szOccupyState3;
                break;
            case OccupyBase.OccupyCamp.OnLeft:
                // The count is appended straight after the text with no space.
                szDes1 = OccupyLebelDes.szOccupyState4 + "(" + iRealOccupyTime + "/" + m_kOccupybase.iLimitTime + ")";
                break;
            case OccupyBase.OccupyCamp.OnRight:
                szDes1 = OccupyLebelDes.szOccupyState5 + "(" + iRealOccupyTime + "/" + m_kOccupybase.iLimitTime + ")";
                break;

        }

        // OnLeft and OnRight are not matched here, so passing either as the result camp leaves the
        // owner line empty.
        switch (eOccupyCampResult)
        {
            case OccupyBase.OccupyCamp.No:
                szDes2 = OccupyLebelDes.szOccupyCamp1;
                break;
            case OccupyBase.OccupyCamp.OccupyLeft:
                szDes2 = OccupyLebelDes.szOccupyCamp2;
                break;
            case OccupyBase.OccupyCamp.OccupyRight:
                szDes2 = OccupyLebelDes.szOccupyCamp3;
                break;
        }




        // Both labels are written on every call, so an unmatched case blanks its label rather than
        // keeping the old text.
        SetLabel(szDes1, szDes2);

    }


}
