/*
 * Holds the display text for each update event and a lookup table from UpdateEvent to that text.
 * The dictionary stays empty until UpdateEventDicInit is called. Calling it again reassigns the
 * same nine keys through the indexer, so repeated calls never throw on duplicates.
 */
using System.Collections.Generic;

/// <summary>
/// 事件的文字说明
/// </summary>
public static class UpdateEventDes
{
	public static string pUpdateEvent_SetupUpdateInfo = "进入更新检测";
	/// <summary>
	/// Wi-Fi and non-Wi-Fi variants of the download message; the caller chooses between the two
	/// events.
	/// </summary>
	public static string pUpdateEvent_DownLoadResOnWifi = "玩命更新中...(在wifi环境下)";
	public static string pUpdateEvent_DownLoadRes = "玩命更新中...（你不在wifi环境下，请注意流量）";
	public static string pUpdateEvent_RemoveRes = "正在删除无用资源";
	public static string pUpdateEvent_DownLoadApp = "版本过低，请点击确定进行更新";
	public static string pUpdateEvent_DetectApp = "开始检测APP版本";
	public static string pUpdateEvent_DetectRes = "开始检测资源版本";
	public static string pUpdateEvent_CopyFile = "开始拷贝文件";
	public static string pUpdateEvent_LoadRes = "玩命加载中...";

	/// <summary>
	/// Filled only by UpdateEventDicInit, which copies the field values current at that call;
	/// changing a field later has no effect until the method is called again.
	/// </summary>
	public static Dictionary<UpdateEvent, string> UpdateEventDic = new Dictionary<UpdateEvent, string>();

	public static void UpdateEventDicInit()
	{
		UpdateEventDic[UpdateEvent.UpdateEvent_DetectApp] = pUpdateEvent_DetectApp;
		UpdateEventDic[UpdateEvent.UpdateEvent_DetectRes] = pUpdateEvent_DetectRes;
		UpdateEventDic[UpdateEvent.UpdateEvent_DownLoadApp] = pUpdateEvent_DownLoadApp;
		UpdateEventDic[UpdateEvent.UpdateEvent_DownLoadRes] = pUpdateEvent_DownLoadRes;
		UpdateEventDic[UpdateEvent.UpdateEvent_DownLoadResOnWifi] = pUpdateEvent_DownLoadResOnWifi;
		UpdateEventDic[UpdateEvent.UpdateEvent_RemoveRes] = pUpdateEvent_RemoveRes;
		UpdateEventDic[UpdateEvent.UpdateEvent_SetupUpdateInfo] = pUpdateEvent_SetupUpdateInfo;
		UpdateEventDic[UpdateEvent.UpdateEvent_CopyFile] = pUpdateEvent_CopyFile;
		UpdateEventDic[UpdateEvent.UpdateEvent_LoadRes] = pUpdateEvent_LoadRes;
	}
}
