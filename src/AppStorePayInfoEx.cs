/*
 * Plain holder of four strings, area, role, product id and product name, each starting empty.
 */
using System;

/// <summary>
/// 不适合放到支付参数中的支付相关数据
/// </summary>
public class AppStorePayInfoEx
{
    public String   kAreaId     = String.Empty;
    public String   kRoleId     = String.Empty;
    public String   kProId      = String.Empty;
    public String   kProName    = String.Empty;
}
